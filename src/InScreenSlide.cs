using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pager that slides screens in and out with iTween and enables Prev and Next only where a move is
/// possible.
/// </summary>
public class InScreenSlide : MonoBehaviour
{
    //screen array used

    public GameObject[] m_screens;
    public bool m_bIsSlider;
    public GameObject[] m_slidingGO;
    public GameObject m_slider;

    //Buttons are used to assume for left and right screens

    public Button m_nextButton, m_prevButton;

    //reference for the presentscreen variable is referred as byte datatype and its declared accordingly for the move transition time variable for its sake

    private byte presentScreen;
    private Rect screenRect;
    public float m_moveTransitionTime = 0.6f;

    private byte PresentScreen
    {
        get
        {
            return presentScreen;
        }
        set
        {
            // Clamping to 0–Length−1 keeps ToByte from overflowing and the index on a screen.
            // Decrementing from 0 wraps the byte to 255 and clamps to the last screen.
            var newScreen = System.Convert.ToByte(Mathf.Clamp(value, 0, m_screens.Length - 1));
            if (presentScreen > newScreen)
            {
                ShowScreen(newScreen, false);
            }
            else if (presentScreen < newScreen)
            {
                ShowScreen(newScreen, true);
            }
            else
            {
                // Setting the same value does nothing, so no tween starts and no button state
                // changes.
                return;
            }
            // presentScreen is updated only after ShowScreen, because ShowScreen reads the old
            // value to find the outgoing screen.
            presentScreen = newScreen;
            Setbuttons();
        }
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    //the rect referral from the WorldInScene is required for converting the sliding value for the forward /backward buttons 
    
    private void Init ()
    {
        screenRect = m_screens[0].GetComponent<RectTransform>().rect;
        // The backing field is written directly, so no slide plays on start.
        presentScreen = 0;
        Setbuttons();
    }

    //button function declaration for the bwteen the onnextbutton and onpreviousbutton

    public void OnNextBtnClicked()
    {
        PresentScreen++;
    }

    public void OnPreviousBtnClicked()
    {
        PresentScreen--;
    }

    //the sliding screen is declared with the transition time initiated and there is an handmade slider that is moving accordingly 
    //and there is also another tool titled iTween script positioned at the scene for the sake of hnadling the GameObject's transition 
    //with respect to its Position in the worldSpace

    private void ShowScreen (int screenNumber,bool _shiftLeft)
    {
        var current = m_screens[screenNumber];
        var old = m_screens[PresentScreen];

        if (_shiftLeft)
        {
            // The incoming screen starts just off one side, level with the outgoing one, and then
            // tweens to the centre.
            current.transform.localPosition = new Vector3(Screen.width, old.transform.localPosition.y);
        }
        else
        {
            current.transform.localPosition = new Vector3(-1*Screen.width, old.transform.localPosition.y);
        }
        current.SetActive(true);
        
        if (_shiftLeft)
        {
            
            // The outgoing screen is moved 1920 local units, which assumes a canvas 1920 wide.
            iTween.MoveTo(old, iTween.Hash("position", new Vector3(-1920, 0), "islocal", true, "time", m_moveTransitionTime));
        }
        else
        {
            iTween.MoveTo(old, iTween.Hash("position", new Vector3(1920, 0), "islocal", true, "time", m_moveTransitionTime));
        }
            
        iTween.MoveTo(current, iTween.Hash("position", Vector3.zero, "islocal", true, "time", m_moveTransitionTime));

        if (m_bIsSlider)
        {
            // m_slidingGO needs one marker per screen. The slider tweens to the marker for the new
            // screen.
            iTween.MoveTo(m_slider, iTween.Hash("position", m_slidingGO[screenNumber].transform.localPosition, "islocal", true, "time", m_moveTransitionTime));
        }
    }

    //setbuttons chooses the present screen and the button is interactable when it comes to the previous and next buttons 

    private void Setbuttons()
    {
        if (PresentScreen == 0)
        {
            m_prevButton.interactable = false;
            m_nextButton.interactable = true;
        }
        else if (PresentScreen == (m_screens.Length - 1))
        {
            m_prevButton.interactable = true;
            m_nextButton.interactable = false;
        }
        else
        {
            m_prevButton.interactable = true;
            m_nextButton.interactable = true;
        }
    }
}
