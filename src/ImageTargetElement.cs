/*
 * Sends the chosen image targets and UI module to the managers, then switches scene behind a
 * loading screen. The button handler reaches the same switch directly for a registered user.
 * Otherwise it passes the click handler to the form it shows.
 */
using com.alnelio.edge;

/// <summary>
/// Image target element.
/// </summary>
public class ImageTargetElement : UIModule {
	public ImageTargetName[] imageTarget;
	public Scenes targetScene;
	public UImoduleName uiModule;
	public AssetBundleName m_bundleName;

	/// <summary>
	/// Executes the clicked operation.
	/// </summary>
	public override void OnClicked()
	{
		Manager<ImageTargetManager>.Instance.currentImageTarget = imageTarget;
		Manager<GameManager>.Instance.uiModule = uiModule;
		Manager<GameManager>.Instance.switchScene(targetScene, false, Manager<NotificationManager>.Instance.OpenLoadingScreen());
	}

	public void OnClickBellalinBtn(){
		// This flag is cleared on both branches, before registration is checked.
		Manager<ImageTargetManager>.Instance.isBorderedColoringSheet = false;
		
		if(BellalinApi.IsUserRegistered()) { 
			OnClicked();
		}
		else{
			Manager<NotificationManager>.Instance.ShowBellalinForm(OnClicked);
		}
	}
}
