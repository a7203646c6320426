/*
 * Turns this object about its z axis as the first touch is dragged sideways. Each frame, Update
 * reads touch zero. Began stores a start point. Each Moved step takes a direction from its
 * horizontal part and an angle from its length times m_rotSpeed, then passes both to MoveCircle.
 * MoveCircle rotates the object and puts the old rotation back if canRot rejects the new z angle.
 */
using GUIAnimator;
using UnityEngine;
using UnityEngine.UI;

public class MainPanelRotate : MonoBehaviour
{

    public enum SwipeDirection
    {
        Right,
        Left,
        None
    }

    public GameObject sideMenu;
    public float m_startAngle;
    public float m_finishAngle;
    public bool m_clamp;
    public Transform m_scrollRect;
    private float m_initialPos;
        
    private Vector2 m_startPos;
    private Vector2 m_currentPos;

    public float m_rotationMultiplier = 1f;
    public float m_rotSpeed = 0.2f;

    
    private void Update()
    {
        UpdatePos();
    }

    private void UpdatePos()
    {

        if (Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);

            if (t.phase == TouchPhase.Began)
            {
                m_startPos = t.position;
            }

            if (t.phase == TouchPhase.Moved)
            {
                m_currentPos = t.position;

                SwipeDirection dir = GetDirection();

                // Length uses both axes, so vertical motion adds to the angle: a step of (5, 3) is
                // about 5.83 pixels, and at 0.2 it turns about 1.17 degrees.
                float swipeMagn = (m_currentPos - m_startPos).magnitude;
                float rots = m_rotSpeed * swipeMagn;
                

                MoveCircle(dir, rots);

                // Moving the start point forward makes each Moved frame rotate by its own step,
                // not by the whole drag so far.
                m_startPos = m_currentPos;
            }
        }
    }

    
    private void MoveCircle(SwipeDirection dir, float speed)
    {
        if (dir == SwipeDirection.None) return;
        Quaternion curRot = transform.localRotation;
        if (dir == SwipeDirection.Left)
        {
            transform.Rotate(Vector3.back, speed);
        }
        else
        {
            transform.Rotate(Vector3.forward, speed);
        }
        if (!canRot(transform.localRotation.eulerAngles.z)) transform.localRotation = curRot;

    }

    private bool canRot(float rot)
    {
        // Every rotation is refused while sideMenu is active in the hierarchy; otherwise z must
        // lie between m_finishAngle and m_startAngle inclusive.
        if (!sideMenu.activeInHierarchy)
        {
            if (m_finishAngle <= rot && rot <= m_startAngle) return true;
            else return false;
        }
        else return false;
    }

    private SwipeDirection GetDirection()
    {
        SwipeDirection dir = SwipeDirection.None;
        Vector2 swipeVector = m_currentPos - m_startPos;

        float deltaX = swipeVector.x;

        
        // A horizontal step of 2 pixels or less either way counts as no swipe.
        if (deltaX > 2)
        {
            dir = SwipeDirection.Right;
        }
        else if (deltaX < -2)
        {
            dir = SwipeDirection.Left;
        }
        
        return dir;
    }

    
}
