/*
 * Drives one puzzle entry in the menu. The entry can be played only once the version of its asset
 * bundle is in Unity's cache; otherwise it offers a download. Pressing play copies this module's
 * settings into the shared managers and then switches scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
using UnityEngine.Analytics;
using com.alnelio.edge;

public class PuzzleScreenModule : UIModule {

	public Button PlayBtn;
	public Button DownloadButton;
	public ImageTargetName[] imageTarget;
	public AssetBundleName bundleName;
	public VuforiaDB vuforiaDatabse;
	public UImoduleName uiModule;
	public Scenes targetScene;
	public GameMode m_gameMode;
	public bool m_offlineLearnGames;

	public LearnGames[] LearnGames;

	void Start() {
		Hash128 bundleHash = AssetBundleManager.GetBundleHash (bundleName);
		// A cached entry with a different hash does not count as cached. In that case stale copies
		// under the URL are deleted, and any error from deleting is only logged.
		if (Caching.IsVersionCached (AssetBundleUrls.GetUrl (bundleName), bundleHash)) {

			DownloadButton.gameObject.SetActive (false);
			PlayBtn.interactable = true;
		} else {
			DownloadButton.gameObject.SetActive (true);
			PlayBtn.interactable = false;
			try {
				Caching.DeleteFromCache (AssetBundleUrls.GetUrl (bundleName));
			} catch (System.Exception) {
				Debug.Log ("handled caching clean exception");
			}
		}
	}

	public override void OnClicked () {
		
		// The coroutine runs on the GameManager rather than on this module, so it is tied to that
		// object's lifetime instead of this module's.
		Manager<GameManager>.Instance.StartCoroutine(AssetBundleManager.DownloadAssetBundle (bundleName, null));

		Manager<GameManager>.Instance.uiModule = uiModule;
		Manager<GameManager>.Instance.LoadDatabase (vuforiaDatabse);

		//coloring sheet specifics
		Manager<ImageTargetManager>.Instance.currentImageTarget = this.imageTarget;
		Manager<MinigameManager>.Instance.LearnGames = this.LearnGames;
		Manager<MinigameManager>.Instance.m_offlineLearnGames = m_offlineLearnGames;

		Manager<GameManager>.Instance.gameMode = m_gameMode;
		Manager<ImageTargetManager>.Instance.isBorderedColoringSheet = false;

		// The scene switch comes last, so every manager field set above is already in place when
		// the scene loads.
		Manager<GameManager>.Instance.switchScene (this.targetScene, false, Manager<NotificationManager>.Instance.OpenLoadingScreen());
	}

	public void DownloadButtonClicked() {
		StartCoroutine (AssetBundleManager.DownloadAssetBundle (bundleName, Manager<NotificationManager>.Instance.ShowAssetDownloadScreen (), DownloadFailed, DownloadCompleted));
	}

	void DownloadCompleted() {
		Manager<NotificationManager>.Instance.CloseAssetDownloadScreen ();
		DownloadButton.gameObject.SetActive (false);
		PlayBtn.interactable = true;
		// The event name is built from the bundle name: a bundle X logs "X_downloaded".
		FirebaseAnalytics.LogEvent (bundleName.ToString () + "_downloaded");
		Analytics.CustomEvent (bundleName.ToString () + "_downloaded");
	}

	void DownloadFailed(bool _cancel) {
		Manager<NotificationManager>.Instance.CloseAssetDownloadScreen ();
		// A cancelled download skips the notification. A real failure shows it, and in both cases
		// the download button comes back.
		if (!_cancel) {
			Manager<NotificationManager>.Instance.ShowNotification ();
		}
		DownloadButton.gameObject.SetActive (true);
		PlayBtn.interactable = false;
	}
}
