// Jobs of the AR scenes (ColouringSheet, Puzzles, FreeSheet, ARCards), run from MainUI through a tile: J14–J22, J33–J37.
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Scene helpers wait three seconds after the tile click, so each load has finished before any
	/// assert runs.
	/// </summary>
	public class ArSceneTests
	{
		/// <summary>MainUI, then the lion colouring sheet's scene.</summary>
		static App Lion(params string[] before) =>
			new App().Do("key Escape").Do(before).Do("call LionSheet.ImageTargetElement.OnClicked", "wait 3");

		/// <summary>
		/// Opens the dinosaur puzzle through MainUI's puzzle panel, then waits three seconds for
		/// its scene.
		/// </summary>
		static App DinoPuzzle() => new App().Do("key Escape", "call MainUiHandler.OnPuzzleClicked", "call DinoPuzzle.PuzzleScreenModule.OnClicked", "wait 3");

		/// <summary>
		/// Reads the labels of the active buttons among Action0 to Action4, in index order.
		/// Inactive slots are skipped, so a module with three actions yields three labels.
		/// </summary>
		static string[] Labels(App app) => Enumerable.Range(0, 5).Select(i => app.Go("Action" + i))
			.Where(b => b.activeSelf).Select(b => b.transform.Find("Label").GetComponent<Text>().text).ToArray();

		/// <summary>
		/// activeInHierarchy rather than activeSelf, so an object under a hidden parent counts as
		/// hidden.
		/// </summary>
		static bool Active(App app, string name) => app.Go(name).activeInHierarchy;

		[Fact]
		public void J14_TheSceneLabelsItsButtonsByModuleAndAScanShowsTheScannedState()
		{
			App app = Lion();
			Assert.Equal("ColouringSheet", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			// The default module gives four labels: Attack, Sound, Run, Eat.
			Assert.Equal(new[] { "Attack", "Sound", "Run", "Eat" }, Labels(app));
			Assert.True(Active(app, "customerCare_GO"));
			// The scan moves the main animator to Scanned, hides customerCare_GO and sets
			// IsTargetVisible.
			app.Do("scan Lion");
			Assert.Equal("Scanned", app.Get<Animator>("m_mainAnimator").CurrentState());
			Assert.False(Active(app, "customerCare_GO"));
			Assert.True(App.Find<ScanManager>().IsTargetVisible);
		}

		[Fact]
		public void J14_ButtonLabelsFollowTheModuleAndThePeacockGetsADance()
		{
			// Each Lion call builds a new App. The set commands run after Escape but before the
			// tile click, so the settings are in place when the scene opens.
			Assert.Equal(new[] { "Attack", "Duck", "Swim", "Eat" }, Labels(Lion("set LionSheet.ImageTargetElement.uiModule Underwater")));
			Assert.Equal(new[] { "Jump", "Roll", "Skid" }, Labels(Lion("set LionSheet.ImageTargetElement.uiModule Digits")));
			// Peacock under Birds adds a fifth button, Dance, which Duck lacks.
			Assert.Equal(new[] { "Walk", "Fly", "Sound", "Eat", "Dance" },
				Labels(Lion("set LionSheet.ImageTargetElement.uiModule Birds", "set LionSheet.ImageTargetElement.imageTarget Peacock")));
			Assert.Equal(new[] { "Walk", "Fly", "Sound", "Eat" },
				Labels(Lion("set LionSheet.ImageTargetElement.uiModule Birds", "set LionSheet.ImageTargetElement.imageTarget Duck")));
		}

		[Fact]
		public void J14_LosingAFoundSheetHandsTheViewToTheSecondaryCameraAndFindingItAgainSignalsAgain()
		{
			App app = Lion();
			int found = 0;
			// The subscription comes after the scene loaded, so found counts only the scans below:
			// the first scan plus the re-scan after the loss gives 2.
			App.Find<ScanManager>().TargetFound += () => found++;
			app.Do("scan Lion", "lose Lion");
			Assert.False(App.Find<ScanManager>().IsTargetVisible);
			// Once the sheet is lost, the secondary camera takes the view; the second scan turns
			// it off again.
			Assert.True(Active(app, "SecondaryCamera/Camera"));
			app.Do("scan Lion");
			Assert.Equal(2, found);
			Assert.False(Active(app, "SecondaryCamera/Camera"));
		}

		[Fact]
		public void J14_AHiddenSceneUIIsNoLongerToldOfScans()
		{
			App app = Lion();
			// activeSelf is checked below because activeInHierarchy would read false under the
			// hidden Canvas anyway.
			app.Go("Canvas").SetActive(false);
			app.Do("scan Lion");
			Assert.True(app.Go("customerCare_GO").activeSelf);
		}

		[Fact]
		public void J15_ActionButtonsFireTheirActionsAndTapsAreRelayedOnlyAfterAScan()
		{
			App app = Lion();
			int one = 0, five = 0, runs = 0;
			SceneUIHandler.ActionOne += () => one++;
			SceneUIHandler.ActionFive += () => five++;
			SceneUIHandler.ActionRun += p => runs++;
			// A tap on MovementPlane before any scan must not raise ActionRun, while the same tap
			// after the scan raises it once.
			app.Do("call SceneUIHandler.OnActionOne", "call SceneUIHandler.OnActionFive", "tap MovementPlane");
			Assert.Equal((1, 1, 0), (one, five, runs));
			app.Do("scan Lion", "tap MovementPlane");
			Assert.Equal(1, runs);
			// The run panel stays hidden until OnActionThree shows it.
			Assert.False(Active(app, "m_runPanel"));
			app.Do("call SceneUIHandler.OnActionThree");
			Assert.True(Active(app, "m_runPanel"));
		}

		[Fact]
		public void J16_TheFlashButtonTogglesTheTorch()
		{
			App app = Lion().Do("call SceneUIHandler.OnFlashButton", "call SceneUIHandler.OnFlashButton");
			// Output is compared with \r removed, so either line ending matches.
			Assert.Contains("torch: on\ntorch: off", app.Output.Replace("\r", ""));
		}

		[Fact]
		public void J17_AScreenshotIsShownSavedToTheGalleryAndToasted()
		{
			// One frame after the snap, the captured texture is shown and the Capture flag is
			// cleared.
			App app = Lion().Do("call SceneUIHandler.OnSnapClicked", "frame");
			Assert.NotNull(app.Get<RawImage>("m_capturedImage").texture);
			Assert.False(app.Get<Animator>("m_mainAnimator").GetBool("Capture"));
			// Exactly one png lands in the Gallery folder under app.Data.
			Assert.Single(Directory.GetFiles(Path.Combine(app.Data, "Gallery"), "*.png"));
			GameObject toast = app.Go("SaveNotification(Clone)");
			// The toast is parented to m_mainPnl, and UI_Destroy removes it.
			Assert.Equal("m_mainPnl", toast.transform.parent.name);
			app.Do("call SaveNotificationMono.UI_Destroy");
			Assert.Null(Engine.FindAny("SaveNotification(Clone)"));
		}

		[Fact]
		public void J18_BackClosesTheHelpBoxThenTheInstructionsThenTheListsThenLeavesTheScene()
		{
			App app = Lion();
			app.Go("Canvas/m_helpBox").SetActive(true);
			app.Go("Canvas/m_instructionScreen").SetActive(true);
			// Back peels layers in order: help box, instruction screen, then the minigame list,
			// which is closed here by its own escape button. The last Escape shows the loading
			// panel and, three seconds later, MainUI.
			app.Do("call SceneUIHandler.OnMinigameBtnClicked", "key Escape");
			Assert.False(Active(app, "Canvas/m_helpBox"));
			Assert.True(Active(app, "Canvas/m_instructionScreen"));
			app.Do("key Escape");
			Assert.False(Active(app, "Canvas/m_instructionScreen"));
			Assert.True(App.Find<com.alnelio.edge.MinigameManager>().m_minigameScreen.activeSelf);
			app.Do("call SceneUIHandler.OnEscapeBtnClicked");
			Assert.False(App.Find<com.alnelio.edge.MinigameManager>().m_minigameScreen.activeSelf);
			app.Do("key Escape");
			Assert.True(Active(app, "m_loadingPanel"));
			app.Do("wait 3");
			Assert.Equal("MainUI", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			// Re-entering the sheet must still reach Scanned, so nothing left from the first visit
			// may block a second scan.
			app.Do("call LionSheet.ImageTargetElement.OnClicked", "wait 3", "scan Lion");
			Assert.Equal("Scanned", app.Get<Animator>("m_mainAnimator").CurrentState());
		}

		[Fact]
		public void J19_TheLearnScreenHasTwoSlotsForTwoGamesAndBackClosesIt()
		{
			App app = DinoPuzzle().Do("call SceneUIHandler.OnLearnBtnClicked");
			var minigames = App.Find<com.alnelio.edge.MinigameManager>();
			// The dino puzzle opens m_learnScreen2, the screen with two slots, and not
			// m_learnScreen3.
			Assert.True(minigames.m_learnScreen2.m_screenGO.activeSelf);
			Assert.False(minigames.m_learnScreen3.m_screenGO.activeSelf);
			app.Do("key Escape");
			Assert.False(minigames.m_learnScreen2.m_screenGO.activeSelf);
			Assert.True(Active(app, "m_mainPnl"));
			Assert.Equal("Puzzles", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void J20_PhoneCall()
		{
			// Only the tel: prefix is checked, not the number after it.
			Assert.Contains("open URL: tel:", Lion().Do("call SceneUIHandler.UI_PhoneCall").Output);
		}

		[Fact]
		public void J21_AThumbnailScrollsTheStripAndMovesTheHighlight()
		{
			App app = Lion().Do("click Thumb3");
			// Thumb3 sets the strip's normalised position to 300 / 400 = 0.75 and moves the
			// highlight to the thumb's x.
			Assert.Equal(300f / 400f, app.Get<ScrollRect>("mainHolderScrollRect").horizontalNormalizedPosition, 3);
			Assert.Equal(app.Go("Thumb3").transform.position.x, app.Go("highlightimage").transform.position.x, 3);
			app.Do("click Thumb1");
			// Thumb1 maps back to 0, the start of the strip.
			Assert.Equal(0f, app.Get<ScrollRect>("mainHolderScrollRect").horizontalNormalizedPosition, 3);
		}

		[Fact]
		public void J22_TheMiniCameraIsPlacedByModuleAndOrbitsWithADrag()
		{
			App app = Lion();
			// The default module places the mini camera at (0, 1, -3); Monuments places it at (0,
			// 2, -6).
			Assert.Equal(new Vector3(0, 1, -3), app.Go("SecondaryCamera/Camera").transform.localPosition);
			app.Do("swipe 100 0");
			// A 100-pixel swipe turns the rig 20°, which is 0.2° per pixel. -50 pixels takes 10°
			// back, leaving 10°.
			Assert.Equal(20f, app.Go("SecondaryCamera").transform.eulerAngles.y, 2);
			app.Do("swipe -50 0");
			Assert.Equal(10f, app.Go("SecondaryCamera").transform.eulerAngles.y, 2);
			Assert.Equal(new Vector3(0, 2, -6), Lion("set LionSheet.ImageTargetElement.uiModule Monuments").Go("SecondaryCamera/Camera").transform.localPosition);
		}

		[Fact]
		public void J33_AFlashCardShowsItsContentFromTheBundleWhileSeen()
		{
			App app = new App().Do("key Escape", "call MainUiHandler.UI_OpenSuperBigSheetPanel", "call FlashCards.SuperBigPanel.UI_DownloadFlashCards", "wait 1",
				"call FlashCards.SuperBigPanel.UI_LoadFlashCardScene", "wait 3");
			// The card's content is found by the path duck/duck under Cards and stays inactive
			// until its card is scanned.
			Assert.False(app.Go("Cards").transform.Find("duck/duck").gameObject.activeSelf);
			app.Do("scan duck");
			Assert.True(app.Go("Cards").transform.Find("duck/duck").gameObject.activeSelf);
			Assert.Equal(new[] { "Walk", "Fly", "Eat" }, Labels(app));
			Assert.Equal("Scanned", app.Get<Animator>("m_mainAnimator").CurrentState());
			// A duck clone exists only while the card is seen; losing the card destroys it.
			Assert.NotNull(Engine.FindAny("duck(Clone)"));
			app.Do("lose duck");
			Assert.Null(Engine.FindAny("duck(Clone)"));
			Assert.True(Active(app, "customerCare_GO"));
		}

		[Fact]
		public void J33_ACardLoadedFromTheBundleHandsBackItsSceneInstance()
		{
			new App().Do("key Escape", "call MainUiHandler.UI_OpenSuperBigSheetPanel", "call FlashCards.SuperBigPanel.UI_DownloadFlashCards", "wait 1",
				"call FlashCards.SuperBigPanel.UI_LoadFlashCardScene", "wait 3");
			// The loader must return the very clone placed in the scene, not a second copy.
			GameObject lion = LoadOnVisible.instance.UI_LoadFromResource("lion");
			Assert.Same(Engine.FindAny("lion(Clone)"), lion);
		}

		[Fact]
		public void J34_TheFreeSheetIsCapturedOnceInsideTheRegionAndColoursTheModel()
		{
			// The download step loads the bundle the FreeSheet scene uses; the next test omits it.
			App app = new App().Do("key Escape", "wait 1", "call MainUiHandler.OnPuzzleClicked", "call DinoPuzzle.PuzzleScreenModule.DownloadButtonClicked", "wait 1",
				"call FreeSheet.FreeSheetTargetElement.OnClicked", "wait 3");
			Assert.Contains("firebase: FreeSheet_Opened", app.Output);
			// MarkerIsIN is forced true: red shows before the scan, green after it, and gameplay
			// starts 0.5 s later.
			app.Do("set Region_Capture.MarkerIsIN true", "frame");
			Assert.True(Active(app, "m_redScreen"));
			app.Do("scan FreeSheet");
			Assert.True(Active(app, "m_greenScreen"));
			Assert.False(Active(app, "gamePlay"));
			Assert.Contains("firebase: dino_Scanned", app.Output);
			app.Do("wait 0.5");
			Assert.True(Active(app, "gamePlay"));
			// The captured texture goes onto Lion's material only, while Ground keeps its own
			// texture.
			Texture captured = RenderTextureCamera.Instance.coloredImage;
			Assert.Same(captured, app.Get<MeshRenderer>("Lion").sharedMaterial.mainTexture);
			Assert.NotSame(captured, app.Get<MeshRenderer>("Ground").sharedMaterial.mainTexture);
			app.Do("lose FreeSheet");
			Assert.True(Active(app, "SecondaryCamera/Camera"));
		}

		[Fact]
		public void J34_WithNoBundleLoadedTheScanStillCapturesButItsEventThrows()
		{
			// Without the download no bundle is loaded. The capture still reaches gameplay, but
			// FreeSheetSceneManager.FixedUpdate logs a NullReferenceException.
			App app = new App().Do("key Escape", "call FreeSheet.FreeSheetTargetElement.OnClicked", "wait 3", "scan FreeSheet", "wait 0.5");
			Assert.Contains(Engine.Errors, e => e.StartsWith("NullReferenceException") && e.Contains("FreeSheetSceneManager.FixedUpdate"));
			Assert.True(Active(app, "gamePlay"));
		}

		[Fact]
		public void J35_TheLionFallsWithGravityAndSwingsWhenItHitsTheSwing()
		{
			App app = new App().Do("key Escape", "call FreeSheet.FreeSheetTargetElement.OnClicked", "wait 3", "scan FreeSheet", "wait 0.5");
			float y = app.Go("Lion").transform.position.y;
			app.Do("call FreeSheetSwingControl.UI_SetCharacterGravity", "wait 0.2");
			// 0.2 seconds of gravity must drop the lion more than one unit below where it stood.
			Assert.True(app.Go("Lion").transform.position.y < y - 1f);
			// touch Swing Lion reports a contact between the two, which puts the swing's animator
			// in swing.
			app.Do("touch Swing Lion");
			Assert.Equal("swing", app.Get<Animator>("Swing").CurrentState());
		}

		[Fact]
		public void J36_ThePuzzleTrackerSetsTheScanManagersFlag()
		{
			App app = DinoPuzzle().Do("scan Triceratops");
			// The cast requires the puzzle scene's ScanManager to be a PuzzleScanManager; any
			// other type throws and fails the test.
			var scan = (PuzzleScanManager)App.Find<ScanManager>();
			Assert.True(scan.IsVisible);
			Assert.True(scan.IsTargetVisible);
			Assert.Equal("Scanned", app.Get<Animator>("m_mainAnimator").CurrentState());
			app.Do("lose Triceratops");
			Assert.False(scan.IsVisible);
		}

		[Fact]
		public void J37_AFoundFoodCardThrowsForWantOfASubscriber()
		{
			App app = Lion().Do("scan FoodTarget");
			// The food card logs food found, then its trackable handler throws a
			// NullReferenceException naming OnTrackableStateChanged.
			Assert.Contains("log: food found", app.Output);
			Assert.Contains(Engine.Errors, e => e.StartsWith("NullReferenceException") && e.Contains("OnTrackableStateChanged"));
		}
	}
}
