/*
 * When clicked, hands its inspector-set image targets, database, UI module and mini-game list to
 * the manager singletons and puts the game into coloring-sheet mode. It then switches scene behind
 * a loading screen.
 */
using com.alnelio.edge;

/// <summary>
/// Free sheet target element.
/// </summary>
public class FreeSheetTargetElement : UIModule 
{
	public ImageTargetName[] imageTarget;
	public Scenes targetScene;
	public UImoduleName uiModule;
	public LearnGames[] m_games;
	public VuforiaDB VuforiaDatabase;

	/// <summary>
	/// Executes the on clicked operation.
	/// </summary>
	public override void OnClicked()
	{
		Manager<ImageTargetManager>.Instance.currentImageTarget = imageTarget;
		Manager<GameManager>.Instance.LoadDatabase(VuforiaDatabase);
		Manager<GameManager>.Instance.uiModule = uiModule;
		Manager<GameManager>.Instance.gameMode = GameMode.ColoringSheet;
		Manager<MinigameManager>.Instance.LearnGames = m_games;
		// This runs after every setting above, so the new scene starts with them. The loading
		// screen opens first, because it is evaluated as an argument.
		Manager<GameManager>.Instance.switchScene(targetScene, false, Manager<NotificationManager>.Instance.OpenLoadingScreen());
	}
}
