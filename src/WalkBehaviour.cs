using UnityEngine;
using SWS;

/// <summary>
/// A crocodile that walks a spline path and jumps while counting. The croc marked last hands
/// control back to the character when its count sound finishes.
/// </summary>
public class WalkBehaviour : MonoBehaviour
{
    /* ANIMATOR */
    // anim is equal to the Animator script connected to the character 
    public AudioSource m_audioSource;
    public AudioClip m_sound;
    public bool m_lastCroc;
    public Character2_3 m_character;
    Animator anim;

    //SWS is the SplineWayPointSystem script 
    splineMove smove;

    //_start means the amount of time the animatino will take to start 
    public float _start;
    public float _start1;
    public GameObject _myCanvas;

    void Start()
    {
        //anim stores the animator component connected to the character 
        //smove stores the splineMove script component connected to the character 
        anim = gameObject.GetComponent<Animator>();
        smove = GetComponent<splineMove>();
    }

    public void OnWalkClicked()
    {
        // _start staggers the crocs, so each one begins moving after its own delay.
        Invoke("Generate", _start);
    }

    //just a simple function the start the WayPointSystem movemnet 
    public void Generate()
    {
        smove.StartMove();
    }
    public void OnCount()
    {
        Invoke("Jump", _start);
    }
    //just a simple function that starts the animation 
    public void Jump()
    {
        anim.SetTrigger("Jump");
        // The count sound and label come 0.4 s after the jump trigger, and the label hides 0.5 s
        // after that.
        Invoke("OnEnabled1", 0.4f);
    }

    public void OnEnabled1()
    {
        m_audioSource.clip = m_sound;
        m_audioSource.Play();
        if (m_lastCroc)
        {
            // Only the last croc waits out its own count clip before telling the character that
            // counting is over.
            Invoke("CountingEnds", m_sound.length);
        }
        _myCanvas.SetActive(true);
        Invoke("OnDisabled1", 0.5f);
    }

    public void Reset(Vector3 initialPos)
    {
        if (smove)
        {
            smove.Stop();
            // moveToPath is set again so the next StartMove begins from the path after the object
            // has been placed back at its start position.
            smove.moveToPath = true;
        }
        transform.localPosition = initialPos;
    }

    private void CountingEnds()
    {
        m_character.MathLastAnim();
    }

    public void OnDisabled1()
    {
        _myCanvas.SetActive(false);
    }
}
