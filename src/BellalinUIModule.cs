/*
 * Drives the menu entry for one asset bundle. Start checks whether the bundle's current hash is
 * cached. If it is, Start shows the play controls; if not, it shows the download controls and
 * removes cached copies for its URL. The download button runs the download as a coroutine, and
 * DownloadCompleted or DownloadFailed closes the progress screen. OnPlayClicked hands control to
 * the game manager, which loads the Bellalin database.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
using System;

public class BellalinUIModule : MonoBehaviour
{
    public AssetBundleName m_bundleName;
    [Header("Bellalin free sheet component")]
    public GameObject m_downloadButton;
    public GameObject m_downloadBanner;
    public GameObject m_playButton;
    public GameObject m_playBanner;
    public Panels screenName;
    private bool m_downloaded;

    /// <summary>
    /// Setting this shows one pair of objects and hides the other: true shows the play button and
    /// banner, false shows the download button and banner. Callers set the play button's
    /// interactable flag themselves.
    /// </summary>
    public bool Downloaded
    {
        get
        {
            return m_downloaded;
        }
        set
        {
            m_downloaded = value;
            if (value)
            {
                m_downloadButton.SetActive(false);
                m_downloadBanner.SetActive(false);
                m_playButton.SetActive(true);
                m_playBanner.SetActive(true);
            }
            else
            {
                m_downloadButton.SetActive(true);
                m_downloadBanner.SetActive(true);
                m_playButton.SetActive(false);
                m_playBanner.SetActive(false);
            }
        }
    }

    void Start()
    {
        // Forcing false first puts the objects in the download layout before the cache check runs.
        Downloaded = false;
       
             Hash128 bundleHash = AssetBundleManager.GetBundleHash(m_bundleName);

        // The check matches both URL and hash, so an older cached version counts as not
        // downloaded.
        if (Caching.IsVersionCached(AssetBundleUrls.GetUrl(m_bundleName), bundleHash))
        {
            m_downloadButton.gameObject.SetActive(false);
            m_playButton.GetComponent<Button>().interactable = true;
            Downloaded = true;
        }
        else
        {
            m_downloadButton.gameObject.SetActive(true);
            m_playButton.GetComponent<Button>().interactable = false;
                // Any exception here is only logged, and Start ends with the download layout.
                try {
                        Caching.DeleteFromCache(AssetBundleUrls.GetUrl(m_bundleName));
                } 
                catch (Exception) {
                        Debug.Log("handled caching clean exception");
                }

        }
       
    }

    void OnEnable()
    {
    }

    public void downloadButtonClicked()
    {
        // ShowAssetDownloadScreen is evaluated before the coroutine starts, so the screen opens as
        // soon as the button is clicked.
        StartCoroutine(AssetBundleManager.DownloadAssetBundle(m_bundleName, Manager<NotificationManager>.Instance.ShowAssetDownloadScreen(), DownloadFailed, DownloadCompleted));
    }

    void DownloadCompleted()
    {
        Manager<NotificationManager>.Instance.CloseAssetDownloadScreen();
        Downloaded = true;
        m_downloadButton.gameObject.SetActive(false);
        m_playButton.GetComponent<Button>().interactable = true;
        FirebaseAnalytics.LogEvent(m_bundleName +"_downloaded");
    }

    /// <summary>
    /// A cancel closes the screen quietly; any other failure also shows a notification.
    /// </summary>
    void DownloadFailed(bool _cancel)
    {
        Manager<NotificationManager>.Instance.CloseAssetDownloadScreen();
        if(!_cancel)
            Manager<NotificationManager>.Instance.ShowNotification();
    }

    /// <summary>
    /// The coroutine runs on the GameManager instead of this component, so it keeps going after
    /// this panel is switched off. It has no callbacks, so its result is not reported here.
    /// </summary>
    public void OnPlayClicked()
    {
        //check if we need to download assets not cached already
        Manager<GameManager>.Instance.StartCoroutine(AssetBundleManager.DownloadAssetBundle(m_bundleName, null, null, null));

        //turn off icons and stuff
        (Manager<GameManager>.Instance.uiHandler as MainUiHandler).switchPanel(screenName, false);
        (Manager<GameManager>.Instance.uiHandler as MainUiHandler).ArrangeForBellalin();
        Manager<GameManager>.Instance.LoadDatabase(VuforiaDB.Bellalin);
        Manager<GameManager>.Instance.uiModule = UImoduleName.None;
    }
}
