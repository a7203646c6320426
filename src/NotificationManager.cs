/*
 * Central switch for the app's modal UI: the show methods turn on a popup, form or screen, often
 * together with the shared m_bgImage background, and ClosePopUp dismisses one layer per call. Only
 * the two-button popups are tracked in m_activePopUp; every other screen is found by checking
 * whether its GameObject is active. ClosePopUp checks these layers in a fixed order and handles
 * the first open one it finds, returning true, or returns false when none is open, so the caller
 * can tell whether anything was dismissed. The download and loading screens return the
 * Action<float> from their own Init so the caller can pass values to them.
 */
using System;
using DG.Tweening;
using GreenerGames;
using UnityEngine;
using UnityEngine.UI;

public class NotificationManager : Manager<NotificationManager>
{
    /// <summary>
    /// In this file only InfoScreen and ContactScreen are read, in ShowCalroriaPopUp.
    /// </summary>
    public enum Notifications
    {
        SheetType,
        No_Internet,
        BellalinForm,
        InfoScreen,
        ContactScreen,
        DownloadScreen,
        ParentalControl,
        InformationPopUp,
        HelpPopup,
    }

    public Image m_bgImage;
    public PopUp m_sheetTypePopUp;
    public PopUp m_generalOneBtnPopUp;
    /// <summary>
    /// Set by the ShowNotification overloads and cleared by ClosePopUp, which checks it right after
    /// the parental control screen.
    /// </summary>
    private PopUp m_activePopUp;
    public PopUp transportOldNewPopup;
    public BellalinFormScript m_bellalinForm;
    public GameObject m_CalroriaContactUsScreen;
    public GameObject m_CalroriaInfoScreen;
    public DownloadProgressScript m_assetDownloadScreen;
    public LoadingScreenScript m_loadingScreen;
    public ParentalControl m_parentalControlScript;
    public SidePanel m_sidePanelScript;
    public FaqScript m_faqScript;
    public InformationSelectionPanel m_instructionScreen;
    public InfoAnimationScreen m_infoAnimationScreen;
    public HelpScreenScript m_helpScreen;

    public GameObject m_aboutUsGO;

    /// <summary>
    /// Marks the one-button popup as active so that the next ClosePopUp call closes it through
    /// PopUp.Close.
    /// </summary>
    public void ShowNotification()
    {
        m_bgImage.gameObject.SetActive(true);
        m_activePopUp = m_generalOneBtnPopUp;
        m_activePopUp.gameObject.SetActive(true);
    }

/// <summary>
/// A transport module gets the old/new transport popup and any other module gets the sheet type
/// popup, with both buttons bound to that module's handlers.
/// </summary>
public void ShowNotification(ColorScreenModule _module)
{
m_bgImage.gameObject.SetActive(true);

        if (_module.isTransport)
        {
            transportOldNewPopup.gameObject.SetActive(true);
            // The same popup instance is reused for every module, so old listeners are removed
            // first; without this, a previous module's handlers would fire as well.
            transportOldNewPopup.m_button1.onClick.RemoveAllListeners();
            transportOldNewPopup.m_button2.onClick.RemoveAllListeners();
            m_activePopUp = transportOldNewPopup;
            transportOldNewPopup.m_button1.onClick.AddListener(_module.OldTransportSelected);
            transportOldNewPopup.m_button2.onClick.AddListener(_module.NewTransportSelected);
        }
        else
        {
            m_sheetTypePopUp.gameObject.SetActive(true);
            m_sheetTypePopUp.m_button1.onClick.RemoveAllListeners();
            m_sheetTypePopUp.m_button2.onClick.RemoveAllListeners();
            m_activePopUp = m_sheetTypePopUp;
            m_sheetTypePopUp.m_button1.onClick.AddListener(_module.WithOutBorderSheetSelected);
            m_sheetTypePopUp.m_button2.onClick.AddListener(_module.WithBorderSelected);
        }
}

    public void ShowBellalinForm(Action _loadScene)
    {
        m_bgImage.gameObject.SetActive(true);
        m_bellalinForm.Init(_loadScene);
    }

/// <summary>
/// Any other enum value does nothing, and neither screen turns on the background image.
/// </summary>
public void ShowCalroriaPopUp(Notifications _notification)
{
switch (_notification)
{
case Notifications.InfoScreen:
m_CalroriaInfoScreen.SetActive(true);
break;

case Notifications.ContactScreen:
m_CalroriaContactUsScreen.SetActive(true);
break;
}
}

    public void ShowParentalControl(ParentalControl.URLType _type)
    {
m_parentalControlScript.Initialize(_type);
    }

public bool ClosePopUp()
{
// The background is hidden before anything is checked, even when nothing is open or the open item
// never turned it on.
m_bgImage.gameObject.SetActive(false);
// The parental control screen is checked first, so it closes before any popup that is open beneath
// it.
if (m_parentalControlScript != null && m_parentalControlScript.gameObject.activeSelf)
{
m_parentalControlScript.gameObject.SetActive(false);
return true;
}
else if (m_activePopUp)
{
m_activePopUp.Close();
m_activePopUp = null;
        return true;
}
else if (m_bellalinForm != null && m_bellalinForm.gameObject.activeSelf)
{
m_bellalinForm.OnClose_BtnClicked();
        return true;
}
else if (m_CalroriaContactUsScreen != null && m_CalroriaContactUsScreen.activeSelf)
{
m_CalroriaContactUsScreen.SetActive(false);
        return true;
}
else if (m_CalroriaInfoScreen != null && m_CalroriaInfoScreen.activeSelf)
{
CalroriaInfoScreenScript _calroriaInfoScreen = m_CalroriaInfoScreen.GetComponent<CalroriaInfoScreenScript>();
// The info screen closes in two stages: from its first screen it closes the popup, and from any
// later screen it steps back.
if (_calroriaInfoScreen.m_screen1.activeSelf)
_calroriaInfoScreen.CloseInfoPopUp();
else
_calroriaInfoScreen.OnBack_BtnClicked();
        return true;
}
else if (m_infoAnimationScreen != null && m_infoAnimationScreen.gameObject.activeSelf)
{
m_infoAnimationScreen.gameObject.SetActive(false);
        return true;
}
else if (m_instructionScreen != null && m_instructionScreen.gameObject.activeSelf)
{
m_instructionScreen.gameObject.SetActive(false);
        return true;
}
else if (m_assetDownloadScreen != null && m_assetDownloadScreen.gameObject.activeSelf)
{
        // An active download screen counts as handled but stays open; only
        // CloseAssetDownloadScreen hides it.
        return true;
}
else if (m_faqScript != null && m_faqScript.gameObject.activeSelf)
{
m_faqScript.gameObject.SetActive(false);
        return true;
}
else if (m_aboutUsGO != null && m_aboutUsGO.activeSelf)
{
m_aboutUsGO.SetActive(false);
return true;
}
else if (m_sidePanelScript != null && m_sidePanelScript.gameObject.activeSelf)
{
m_sidePanelScript.CloseSidePAnel();
        return true;
}
else if (m_helpScreen != null && m_helpScreen.gameObject.activeSelf)
{
m_helpScreen.gameObject.SetActive(false);
        return true;
}
// No layer was open, and only the background was turned off.
return false;
}

/// <summary>
/// Returns whatever the screen's Init returns; the caller passes values to the screen through this
/// delegate.
/// </summary>
public Action<float> ShowAssetDownloadScreen()
{
return m_assetDownloadScreen.Init();
}

public void CloseAssetDownloadScreen()
{
m_assetDownloadScreen.gameObject.SetActive(false);
}

public Action<float> OpenLoadingScreen()
{
return m_loadingScreen.Init();
}

public void OpenSidePanel()
{
m_sidePanelScript.Initialize();
}

public void OpenFaqBox()
{
m_faqScript.Initialize();
}

public void ShowInstructionScreen()
{
m_instructionScreen.Initialize();
}

public void ShowInfoAnimationScreen()
{
m_infoAnimationScreen.Initialize();
}

public void ShowHelpScreen()
{
m_helpScreen.Initialize();
}


 public void ShowAboutUs()
{
m_aboutUsGO.SetActive(true);
}

}
