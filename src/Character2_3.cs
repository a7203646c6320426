/*
 * Plays the character's narrated animations for the lesson scene and reports their end to
 * CalroriaSceneManager_2_3. Each subject method hides all subject-specific props, shows its own
 * props, plays one audio clip and fires an Animator trigger named after the enum value. Follow-up
 * clips are chained with Invoke using each clip's length, and the manager cancels that chain on
 * every state change. The math sequence runs narration, then a crocodile song with walking
 * crocodiles, then counting. AnimationEnds moves the manager from an animation state to the next
 * state.
 */
using UnityEngine;

public class Character2_3 : MonoBehaviour
{
    public GameObject[] m_mathSpecificGO;
    public GameObject[] m_languageSpecificGO;
    public WalkBehaviour[] m_crocsBehavior;
    public GameObject m_crocs;
    /// <summary>
    /// The first croc's local position at Start. Every croc is reset to this same position.
    /// </summary>
    private Vector3 m_crocInitialPos;

    [Header("AudioClips")]
    public AudioClip m_introClip;
    public AudioClip m_introClip2;
    public AudioClip m_mathClip;
    public AudioClip m_mathCrocClip;
    public AudioClip m_mathOneToTenClip;
    public AudioClip m_awarenessClip;
    public AudioClip m_languageClip;


    public CalroriaSceneManager_2_3 m_uiScript;

    public Animator m_animator;
    public AudioSource m_audioSource;
    private CalroriaAnimEnums presentAnim;
    private CalroriaAnimEnums lastAnim;
    public CalroriaAnimEnums PresentAnim
    { get { return presentAnim; } 
      // The previous value is kept in lastAnim.
      set { lastAnim = presentAnim; presentAnim = value; }
    } 

    /// <summary>
    /// This needs an object tagged SceneManager that carries CalroriaSceneManager_2_3, or this
    /// Awake throws. The character then registers itself with that manager.
    /// </summary>
    private void Awake()
    {
        m_uiScript = GameObject.FindGameObjectWithTag(GameStrConst.SceneManager.ToString()).GetComponent<CalroriaSceneManager_2_3>();
        m_uiScript.FixDependency(this);
    }

    void Start()
    {
        // Requires at least one WalkBehaviour in m_crocsBehavior.
        m_crocInitialPos = m_crocsBehavior[0].transform.localPosition;

        m_crocs.SetActive(false);
        CloseAllSpecificObjects();
    }

    private void CloseAllSpecificObjects()
    {
        for (int i = 0; i < m_mathSpecificGO.Length; i++)
        {
            m_mathSpecificGO[i].SetActive(false);
        }

        for (int i = 0; i < m_languageSpecificGO.Length; i++)
        {
            m_languageSpecificGO[i].SetActive(false);
        }
    }

    #region PLAY ANIMATIONS

    public void PlayAnimation(CalroriaAnimEnums anim)
    {
        switch (anim)
        {
            case CalroriaAnimEnums.Idle:
                // The trigger name is the enum name, so the Animator must have parameters with
                // matching names.
                m_animator.SetTrigger(anim.ToString());
                m_audioSource.Stop();
                break;
            case CalroriaAnimEnums.Intro:
                PlayIntro();
                break;
            case CalroriaAnimEnums.Math:
                PlayMath();
                break;
            case CalroriaAnimEnums.Language:
                PlayLanguage();
                break;
            case CalroriaAnimEnums.Awareness:
                PlayAwareness();
                break;
            // Repeat has no effect here.
            case CalroriaAnimEnums.Repeat:
                break;
            default:
                break;
        }
    }

    #region ALL GAME START

    private void PlayIntro()
    {
        CloseAllSpecificObjects();

        m_audioSource.clip = m_introClip;
        m_audioSource.Play();
        // The second clip starts once the first clip's length has passed, unless a state change
        // cancels the Invoke first.
        Invoke("PlayIntro2", m_introClip.length);
        m_animator.SetTrigger(CalroriaAnimEnums.Intro.ToString());
    }

    private void PlayIntro2()
    {
        m_audioSource.clip = m_introClip2;
        m_audioSource.Play();
    }
    #endregion


    #region MATH MINIGAME

    private void PlayMath()
    {
        CloseAllSpecificObjects();

        for (int i = 0; i < m_mathSpecificGO.Length; i++)
        {
            m_mathSpecificGO[i].SetActive(true);
        }

        // Crocs are hidden and reset before the song so that each run starts from the same spot.
        ToggleCrocs(false);
        m_audioSource.clip = m_mathClip;
        m_audioSource.Play();
        // The chain goes from the narration to PlayCrocSong, and after the croc clip to
        // BeginCounting. For example, clips of 4 s and 6 s start the song at 4 s and the counting
        // at 10 s.
        Invoke("PlayCrocSong", m_mathClip.length);
        m_animator.SetTrigger(CalroriaAnimEnums.Math.ToString());

    }

    private void PlayCrocSong()
    {
        m_audioSource.clip = m_mathCrocClip;
        m_audioSource.Play();
        EnableCrocs();
        Invoke("BeginCounting", m_mathCrocClip.length);
    }

    private void BeginCounting()
    {
        EnableCrocCounting();
    }

    /// <summary>
    /// Uses the Math2 trigger and the one-to-ten clip. Nothing in this class calls it.
    /// </summary>
    public void MathLastAnim()
    {
        m_audioSource.clip = m_mathOneToTenClip;
        m_audioSource.Play();
        m_animator.SetTrigger(CalroriaAnimEnums.Math2.ToString());
    }

    public void ToggleCrocs(bool enable)
    {
        if (!enable)
        {
            // Only disabling resets each croc's position and cancels its own pending Invoke calls.
            for (int i = 0; i < m_crocsBehavior.Length; i++)
            {
                m_crocsBehavior[i].Reset(m_crocInitialPos);
                m_crocsBehavior[i].CancelInvoke();
            }
        }
        m_crocs.SetActive(enable);
    }

    private void EnableCrocs()
    {
        ToggleCrocs(true);

        foreach (WalkBehaviour character in m_crocsBehavior)
        {
            character.OnWalkClicked();
        }
    }

    private void EnableCrocCounting()
    {
        foreach (WalkBehaviour character in m_crocsBehavior)
        {
            character.OnCount();
        }
    }
    #endregion

    #region LANGUAGE MINIGAME

    private void PlayLanguage()
    {
        CloseAllSpecificObjects();

        for (int i = 0; i < m_languageSpecificGO.Length; i++)
        {
            m_languageSpecificGO[i].SetActive(true);
        }

        m_audioSource.clip = m_languageClip;
        m_audioSource.Play();
        m_animator.SetTrigger(CalroriaAnimEnums.Language.ToString());
    }

    #endregion

    #region AWARENESS MINIGAME
    private void PlayAwareness()
    {
        CloseAllSpecificObjects();
        m_audioSource.clip = m_awarenessClip;
        m_audioSource.Play();
        m_animator.SetTrigger(CalroriaAnimEnums.Awareness.ToString());
    }
    #endregion

    #endregion

    /// <summary>
    /// None and ChooseSubject are ignored. The intro leads to subject choice, and each subject
    /// animation leads to the play screen.
    /// </summary>
    public void AnimationEnds()
    {
        switch (m_uiScript.PresentGameState)
        {
            case CalroriaSceneManager_2_3.GameState.None:
                break;
            case CalroriaSceneManager_2_3.GameState.IntroAnim:
                m_uiScript.SetGameState(CalroriaSceneManager_2_3.GameState.ChooseSubject);
                break;
            case CalroriaSceneManager_2_3.GameState.ChooseSubject:
                break;
            case CalroriaSceneManager_2_3.GameState.Math:
                m_uiScript.SetGameState(CalroriaSceneManager_2_3.GameState.PlayGameScreen);
                break;
            case CalroriaSceneManager_2_3.GameState.Language:
                m_uiScript.SetGameState(CalroriaSceneManager_2_3.GameState.PlayGameScreen);
                break;
            case CalroriaSceneManager_2_3.GameState.Awareness:
                m_uiScript.SetGameState(CalroriaSceneManager_2_3.GameState.PlayGameScreen);
                break;
            default:
                break;
        }
    }


}
