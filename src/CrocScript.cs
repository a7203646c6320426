/*
 * Controls one crocodile. StartMove triggers the walk animation and starts spline movement, Jump
 * only triggers an animation, and StopMove plays idle, stops the spline and puts the crocodile
 * back at its Start position.
 */
using SWS;
using UnityEngine;

public class CrocScript : MonoBehaviour
{
    private Animator anim;
    private splineMove sMove;
    private Vector3 m_initialPos;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        sMove = GetComponent<splineMove>();
        m_initialPos = transform.localPosition;
    }

    public void StartMove()
    {
        anim.SetTrigger("Walk");
        sMove.StartMove();
    }

    public void Jump()
    {
        anim.SetTrigger("Jump");
    }

    public void StopMove()
    {
        anim.SetTrigger("Idle");
        sMove.Stop();
        // Resets the spline flag before the next StartMove.
        sMove.moveToPath = true;
        transform.localPosition = m_initialPos;
    }
}
