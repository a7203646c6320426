using UnityEngine;
using UnityEngine.UI;

public class CalroriaInfoScreenScript : MonoBehaviour
{
    /// <summary>
    /// Info popup with three pages. Page 1 leads to page 2 or page 3, and Back returns to page 1.
    /// </summary>
    public GameObject m_screen1, m_screen2, m_screen3;

    private void OnEnable()
    {
        // Every time the popup is opened it starts again on the first page.
        ShowScreen(m_screen1);
    }

    //reset the screens to default and screen is made active by the available screen
    
    private void ShowScreen(GameObject screen)
    {
        // All pages are hidden first, so exactly one is visible afterwards.
        m_screen1.SetActive(false);
        m_screen2.SetActive(false);
        m_screen3.SetActive(false);
        screen.SetActive(true);
    }
    
    // closing the popup screen of info
    
    public void CloseInfoPopUp ()
    {
        
        gameObject.SetActive(false);

    }

    public void OnStage_BtnClicked (bool _stage1)
    {
        if (_stage1)
        {
            ShowScreen(m_screen2);
        }
        else
        {
            ShowScreen(m_screen3);
        }
    }

    public void OnBack_BtnClicked ()
    {
        ShowScreen(m_screen1);
    }
}
