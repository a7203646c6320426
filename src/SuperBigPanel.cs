/*
 * Drives the flashcards download panel. Start checks Unity's cache for the bundle's URL and hash,
 * and if it is there, hides the download button and enables play. Downloading runs the bundle
 * download with failure and completion callbacks, and completion updates the panel and logs an
 * event to Firebase and Unity Analytics. Playing starts the bundle coroutine on the game manager
 * and switches to the AR cards scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using Firebase.Analytics;

public class SuperBigPanel : MonoBehaviour
{
	public Button DownloadButton;
	public Button PlayBtn;
    public Text playText;

    AssetBundleName bundleName = AssetBundleName.flashcards;

	void Start()
	{
		Hash128 hash = AssetBundleManager.GetBundleHash(bundleName);

		if(Caching.IsVersionCached(AssetBundleUrls.GetUrl(bundleName), hash))
		{
			UI_OnDownloaded();
		}
	}

	void UI_OnDownloaded()
	{
		DownloadButton.gameObject.SetActive(false);
		PlayBtn.interactable = true;
        playText.alignment = TextAnchor.MiddleCenter;


	}

    public void UI_LoadFlashCardScene()
    {
        Manager<GameManager>.Instance.StartCoroutine(AssetBundleManager.DownloadAssetBundle(bundleName, null, null, null));
        Manager<GameManager>.Instance.switchScene(Scenes.ARCards, false, Manager<NotificationManager>.Instance.OpenLoadingScreen());
		Manager<GameManager>.Instance.gameMode = GameMode.ARCards;
	}

    public void UI_DownloadFlashCards()
    {
        StartCoroutine(AssetBundleManager.DownloadAssetBundle(bundleName, Manager<NotificationManager>.Instance.ShowAssetDownloadScreen(), DownloadFailed, DownloadCompleted));
    }

    void DownloadFailed(bool _cancel)
    {
        Manager<NotificationManager>.Instance.CloseAssetDownloadScreen();
        // A cancelled download only closes the screen; any other failure also shows a
        // notification.
        if (!_cancel)
        {
            Manager<NotificationManager>.Instance.ShowNotification();
        }
    }

    void DownloadCompleted()
    {
        Manager<NotificationManager>.Instance.CloseAssetDownloadScreen();

        UI_OnDownloaded();

        // The enum member name forms the event name, e.g. flashcards_downloaded.
        FirebaseAnalytics.LogEvent(bundleName + "_downloaded");
        Analytics.CustomEvent(bundleName + "_downloaded");
    }

}
