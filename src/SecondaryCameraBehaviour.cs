/*
 * Spins this object about its vertical axis as the first touch is dragged sideways, after Start
 * has placed m_cam at one of two preset local positions. Began stores a start point. Each Moved
 * step turns the object by m_rotSpeed times the step length, then moves the start point forward.
 */
using UnityEngine;

public class SecondaryCameraBehaviour : MonoBehaviour
{
    public enum SwipeDirection
    {
        Right,
        Left,
        None
    }

    private Vector2 m_startPos;
    private Vector2 m_currentPos;
    public Vector3 m_smallCharPos;
    public Vector3 m_bigCharPos;
    public GameObject m_cam;
    public bool m_changePos;

    public float m_rotSpeed = 0.2f;

    private void Start()
    {
        // When m_changePos is set, m_cam keeps the position it already has.
        if (m_changePos) return;

        switch (Manager<GameManager>.Instance.uiModule)
        {
            // Digits and Monuments use m_bigCharPos; every other module uses m_smallCharPos.
            case UImoduleName.Digits:
            case UImoduleName.Monuments:
                m_cam.transform.localPosition = m_bigCharPos;
                break;
            default:
                m_cam.transform.localPosition = m_smallCharPos;
                break;
        }
        

    }

    private void Update()
    {
        UpdatePos();
    }



    private void UpdatePos()
    {
        if (Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);

            if(t.phase == TouchPhase.Began)
            {
                m_startPos = t.position;
            }

            if(t.phase == TouchPhase.Moved)
            {
                m_currentPos = t.position;
                SwipeDirection dir = GetDirection();
                
                float swipeMagn = (m_currentPos - m_startPos).magnitude;
                // A step of (-4, 3) is 5 pixels long, giving 1 degree about Vector3.down at the
                // default speed of 0.2.
                float angle = m_rotSpeed * swipeMagn;

                MoveCamera(dir, angle);
                
                m_startPos = m_currentPos;
            }
        }
    }

    private void MoveCamera(SwipeDirection dir, float angle)
    {

        if (dir == SwipeDirection.None) return;
        
        if (dir == SwipeDirection.Left)
        {
            transform.Rotate(Vector3.down, angle);
        }
        else
        {
            transform.Rotate(Vector3.up, angle);
        }

    }

    private SwipeDirection GetDirection()
    {
        SwipeDirection dir = SwipeDirection.None;
        Vector2 swipeVector = m_currentPos - m_startPos;

        float swipeX = swipeVector.x;

        // Any nonzero horizontal step sets a direction; only a purely vertical step is ignored.
        if(swipeX > 0)
        {
            dir = SwipeDirection.Right;
        }
        else if(swipeX < 0)
        {
            dir = SwipeDirection.Left;
        }
        
        return dir;
    }


}
