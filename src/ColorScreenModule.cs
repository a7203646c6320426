using UnityEngine;
using com.alnelio.edge;

/// <summary>
/// Menu entry for one colouring pack. A click asks which sheets the child has (with or without
/// border, or old or new transport sheets) and the choice launches the pack's scene.
/// </summary>
public class ColorScreenModule : UIModule {

	public ImageTargetName[] imageTarget;
	public AssetBundleName bundleName;
	public VuforiaDB vuforiaDatabse;
	public UImoduleName uiModule;
	public Scenes targetScene;
	public bool m_offlineLearnGames;
	public bool isTransport;

	public LearnGames[] LearnGames;

	public override void OnClicked () {
		Manager<NotificationManager>.Instance.ShowNotification (this);
	}

	public void WithOutBorderSheetSelected () {
		Launch (false, false, vuforiaDatabse, bundleName);
	}

	/// <summary>
	/// Bordered sheets use the database named like the pack's own with "_Bordered" appended (the
	/// pack's own when it is bordered already) and, as the old transport sheets, the pack's bundle.
	/// </summary>
	public void WithBorderSelected () {
		string db = vuforiaDatabse.ToString ();
		Launch (true, false, (VuforiaDB)System.Enum.Parse (typeof(VuforiaDB), db.EndsWith ("_Bordered") ? db : db + "_Bordered"), bundleName);
	}

	/// <summary>
	/// Transport sheets are all bordered; the old ones have their own database but share the
	/// pack's bundle.
	/// </summary>
	public void OldTransportSelected () {
		Launch (true, true, VuforiaDB.Transport_Bordered_Old, bundleName);
	}

	public void NewTransportSelected () {
		Launch (true, false, vuforiaDatabse, bundleName);
	}

	/// <summary>
	/// Closes the choice popup and starts the scene as PuzzleScreenModule.OnClicked does, with
	/// the chosen database and bundle.
	/// </summary>
	void Launch (bool _bordered, bool _oldTransport, VuforiaDB _db, AssetBundleName _bundle) {
		Manager<NotificationManager>.Instance.ClosePopUp ();

		// Runs on GameManager so the download is not tied to this object, which the scene switch
		// below leaves behind.
		Manager<GameManager>.Instance.StartCoroutine (AssetBundleManager.DownloadAssetBundle (_bundle, null));

		Manager<GameManager>.Instance.uiModule = uiModule;
		Manager<GameManager>.Instance.LoadDatabase (_db);

		Manager<ImageTargetManager>.Instance.currentImageTarget = this.imageTarget;
		Manager<ImageTargetManager>.Instance.isBorderedColoringSheet = _bordered;
		Manager<ImageTargetManager>.Instance.isOldTransport = _oldTransport;
		Manager<MinigameManager>.Instance.LearnGames = this.LearnGames;
		Manager<MinigameManager>.Instance.m_offlineLearnGames = m_offlineLearnGames;

		Manager<GameManager>.Instance.gameMode = GameMode.ColoringSheet;

		Manager<GameManager>.Instance.switchScene (this.targetScene, false, Manager<NotificationManager>.Instance.OpenLoadingScreen ());
	}
}
