// Jobs of the main menu (scene MainUI), run in the player as a person would: J01–J13, J65.
using System;
using System.IO;
using com.alnelio.edge;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test starts its own App. Passing the Data of an earlier App starts the player again on
	/// that saved state, which the first-start, cache and registration tests rely on.
	/// </summary>
	public class MainMenuTests
	{
		/// <summary>A started app with the first-run login form closed.</summary>
		static App Menu() => new App().Do("key Escape");

		/// <summary>
		/// Uses activeInHierarchy, so a panel under a hidden parent counts as closed.
		/// </summary>
		static bool Active(App app, string name) => app.Go(name).activeInHierarchy;

		/// <summary>
		/// Opening the puzzle panel hides the colouring panel, and Escape brings the colouring
		/// panel back. The back button plus Escape then reach MainPanel with the colouring panel
		/// hidden, so each step back pops one panel.
		/// </summary>
		[Fact]
		public void J01_PanelsOpenOneAtATimeAndBackWalksTheStackDownToMain()
		{
			App app = Menu().Do("call MainUiHandler.OnColoringSheetClicked", "call MainUiHandler.OnPuzzleClicked");
			Assert.True(Active(app, "puzzlePanel"));
			Assert.False(Active(app, "ColoringSheetPanel"));
			app.Do("key Escape");
			Assert.True(Active(app, "ColoringSheetPanel"));
			app.Do("call MainUiHandler.OnBackBtnClicked", "key Escape");
			Assert.True(Active(app, "MainPanel"));
			Assert.False(Active(app, "ColoringSheetPanel"));
		}

		/// <summary>
		/// A fresh App without Escape shows the form. Submitting posts all three fields on one
		/// partner server line and saves Name in PlayerPrefs. A second App on the same Data must
		/// start with the form's own activeSelf off.
		/// </summary>
		[Fact]
		public void J02_LoginFormShowsOnFirstStartOnlyUntilTheFormIsFilled()
		{
			var app = new App();
			Assert.True(Active(app, "m_bellalinForm"));
			app.Do("set m_nameField.InputField.text Ann", "set m_phoneNumberField.InputField.text 555", "set m_emailField.InputField.text ann@example.org",
				"call BellalinFormScript.OnSubmit_BtnClicked", "wait 0.5");
			Assert.Contains("partner server: /bellalin/register name=Ann phone=555 email=ann@example.org", app.Output);
			Assert.Equal("Ann", PlayerPrefs.GetString("Name"));
			Assert.False(new App(app.Data).Go("m_bellalinForm").activeSelf);
		}

		/// <summary>
		/// The sound button toggles: the first press shows the mute button with the listener volume
		/// at 0, and the second hides it again.
		/// </summary>
		[Fact]
		public void J03_MuteShowsTheMuteButtonOnlyWhileMuted()
		{
			App app = Menu().Do("call MainUiHandler.OnSoundButtonClicked");
			Assert.True(Active(app, "m_muteBtn"));
			Assert.Equal(0f, AudioListener.volume);
			app.Do("call MainUiHandler.OnSoundButtonClicked");
			Assert.False(Active(app, "m_muteBtn"));
		}

		/// <summary>
		/// A wrong entry plays the wrong state on m_anim and opens nothing. After
		/// OnDeleteBtnClicked, the three keys pressed are the ones the test expects to pass; they
		/// open the URL and close the gate.
		/// </summary>
		[Fact]
		public void J04_ParentalGateOpensTheUrlOnlyForTheRightCode()
		{
			App app = Menu().Do("call MainUiHandler.OnFreeSheetDownloadBtnClicked", "call ParentalControl.OnKeyPressed 1", "call ParentalControl.OnKeyPressed 9",
				"call ParentalControl.SubmitBtnClicked");
			Assert.Equal("wrong", app.Get<Animator>("m_anim").CurrentState());
			Assert.DoesNotContain("open URL", app.Output);
			app.Do("call ParentalControl.OnDeleteBtnClicked", "call ParentalControl.OnKeyPressed 2", "call ParentalControl.OnKeyPressed 3", "call ParentalControl.OnKeyPressed 4",
				"call ParentalControl.SubmitBtnClicked");
			Assert.Contains("open URL: http://www.vendor.example/pages/edge", app.Output);
			Assert.False(Active(app, "m_parentalControlScript"));
		}

		/// <summary>
		/// Slot 1 of the password is set to 0 and only one key is pressed, so slot 1 is never
		/// filled. The gate must still fail, so an empty slot must not read as a zero digit.
		/// </summary>
		[Fact]
		public void J04_AnUnfilledSlotFailsEvenWhenThePasswordDigitIsZero()
		{
			App app = Menu().Do("set ParentalControl.m_password 1 0", "call MainUiHandler.OnFreeSheetDownloadBtnClicked", "call ParentalControl.OnKeyPressed 1",
				"call ParentalControl.SubmitBtnClicked");
			Assert.DoesNotContain("open URL", app.Output);
			Assert.Equal("wrong", app.Get<Animator>("m_anim").CurrentState());
		}

		/// <summary>
		/// Escape closes popups one at a time in priority order, not opening order. The parental
		/// gate goes first, though the FAQ opened after it, leaving the one-button popup and hiding
		/// m_bgImage. After that popup is closed, the FAQ is next. With the side panel and help
		/// screen both open, the side panel closes before help. The final Escape in the last step
		/// leaves the puzzle panel for MainPanel.
		/// </summary>
		[Fact]
		public void J05_BackClosesOnlyTheTopPopupInPriorityOrder()
		{
			App app = Menu().Do("call NotificationManager.ShowNotification", "call MainUiHandler.OnFreeSheetDownloadBtnClicked", "call NotificationManager.OpenFaqBox");
			Assert.True(Active(app, "m_bgImage"));
			app.Do("key Escape");
			Assert.False(Active(app, "m_parentalControlScript"));
			Assert.True(Active(app, "m_generalOneBtnPopUp"));
			Assert.False(Active(app, "m_bgImage"));
			app.Do("call PopUp.CloseBtnClicked");
			Assert.False(Active(app, "m_generalOneBtnPopUp"));
			Assert.True(Active(app, "m_faqScript"));
			app.Do("key Escape", "call NotificationManager.OpenSidePanel", "call NotificationManager.ShowHelpScreen", "key Escape");
			Assert.False(Active(app, "m_faqScript"));
			Assert.False(Active(app, "m_sidePanelScript"));
			Assert.True(Active(app, "m_helpScreen"));
			app.Do("key Escape", "call MainUiHandler.OnPuzzleClicked", "key Escape");
			Assert.False(Active(app, "m_helpScreen"));
			Assert.True(Active(app, "MainPanel"));
		}

		/// <summary>
		/// A colouring pack opens a sheet-type popup first. Its first button hides the popup and,
		/// after three seconds, opens ColouringSheet unbordered with only the Jungle dataset
		/// loaded.
		/// </summary>
		[Fact]
		public void J05_AColouringPackAsksForTheSheetTypeAndTheChoiceOpensItsScene()
		{
			App app = Menu().Do("call MainUiHandler.OnColoringSheetClicked", "call JungleSafari.ColorScreenModule.OnClicked");
			Assert.True(Active(app, "m_sheetTypePopUp"));
			app.Do("click m_sheetTypePopUp/m_button1");
			Assert.False(Active(app, "m_sheetTypePopUp"));
			app.Do("wait 3");
			Assert.Equal("ColouringSheet", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.False(App.Find<ImageTargetManager>().isBorderedColoringSheet);
			Assert.Equal(new[] { "Jungle" }, Vuforia.VuforiaAbstractConfiguration.Instance.DatabaseLoad.DataSetsToLoad);
		}

		/// <summary>
		/// The second button opens the bordered sheets with Jungle_Bordered, and a scanned lion
		/// still acts. The Birds pack is then set up with its own bordered dataset through the
		/// vuforiaDatabse field, spelt as in code. Its load must record no engine errors.
		/// </summary>
		[Fact]
		public void J10_WithBorderOpensTheBorderedSheetsFromThePacksOwnBundle()
		{
			App app = Menu().Do("call MainUiHandler.OnColoringSheetClicked", "call JungleSafari.ColorScreenModule.OnClicked", "click m_sheetTypePopUp/m_button2", "wait 3");
			Assert.Equal("ColouringSheet", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.True(App.Find<ImageTargetManager>().isBorderedColoringSheet);
			Assert.Equal(new[] { "Jungle_Bordered" }, Vuforia.VuforiaAbstractConfiguration.Instance.DatabaseLoad.DataSetsToLoad);
			app.Do("scan Lion", "call SceneUIHandler.OnActionOne");
			Assert.Equal("Attack", app.Get<Animator>("lion/Character").CurrentState());
			app = Menu().Do("call MainUiHandler.OnColoringSheetClicked", "set JungleSafari.ColorScreenModule.uiModule Birds", "set JungleSafari.ColorScreenModule.imageTarget Duck",
				"set JungleSafari.ColorScreenModule.vuforiaDatabse Birds_Bordered", "call JungleSafari.ColorScreenModule.OnClicked", "click m_sheetTypePopUp/m_button2", "wait 3");
			Assert.Equal(new[] { "Birds_Bordered" }, Vuforia.VuforiaAbstractConfiguration.Instance.DatabaseLoad.DataSetsToLoad);
			Assert.Empty(StandIn.Engine.Errors);
		}

		/// <summary>
		/// Escape must leave the download screen and the puzzle panel under it open.
		/// </summary>
		[Fact]
		public void J05_TheDownloadScreenSwallowsBack()
		{
			App app = Menu().Do("call MainUiHandler.OnPuzzleClicked", "call DinoPuzzle.PuzzleScreenModule.DownloadButtonClicked", "key Escape");
			Assert.True(Active(app, "m_assetDownloadScreen"));
			Assert.True(Active(app, "puzzlePanel"));
		}

		/// <summary>
		/// OnStage_BtnClicked with false jumps from screen 1 to screen 3. Escape steps back to
		/// screen 1, and a second Escape closes the popup.
		/// </summary>
		[Fact]
		public void J06_CalroriaInfoPopupPagesAndClose()
		{
			App app = Menu().Do("call NotificationManager.ShowCalroriaPopUp InfoScreen", "call CalroriaInfoScreenScript.OnStage_BtnClicked false");
			Assert.True(Active(app, "m_screen3"));
			Assert.False(Active(app, "m_screen1"));
			app.Do("key Escape");
			Assert.True(Active(app, "m_screen1"));
			app.Do("key Escape");
			Assert.False(Active(app, "m_CalroriaInfoScreen"));
		}

		/// <summary>
		/// The phone and mail actions open tel: and mailto: URLs, and the Okay button hides the
		/// contact panel again.
		/// </summary>
		[Fact]
		public void J07_ContactUsCallsMailsAndShowsThePanel()
		{
			App app = Menu().Do("call PluginManager.UI_PhoneCall", "call PluginManager.UI_SendEmail", "call contactUsPanel.enablePanel");
			Assert.Contains("open URL: tel:", app.Output);
			Assert.Contains("open URL: mailto:", app.Output);
			Assert.True(Active(app, "ContactUs"));
			app.Do("call contactUsPanel.OnOkayButtonClicked");
			Assert.False(Active(app, "ContactUs"));
		}

		/// <summary>
		/// The loading text reads "0 %" at once. After two seconds and a frame it must match a
		/// two-digit figure from 10 to 99, so neither 0 nor 100. The Puzzles scene then holds one
		/// SceneStack entry. Going back restores MainUI with the puzzle panel, not MainPanel.
		/// </summary>
		[Fact]
		public void J08_SceneSwitchShowsLoadingProgressAndBackRestoresThePanel()
		{
			App app = Menu().Do("call MainUiHandler.OnPuzzleClicked", "call DinoPuzzle.PuzzleScreenModule.OnClicked");
			Assert.Equal("0 %", app.Get<Text>("m_loadingText").text);
			app.Do("wait 2", "frame");
			Assert.Matches("^[1-9][0-9] %$", app.Get<Text>("m_loadingText").text);
			app.Do("wait 1");
			Assert.Equal("Puzzles", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.Single(App.Find<GameManager>().SceneStack);
			app.Do("call GameManager.GoToPreviousScene", "wait 3");
			Assert.Equal("MainUI", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.True(Active(app, "puzzlePanel"));
			app.Do("key Escape");
			Assert.True(Active(app, "MainPanel"));
		}

		/// <summary>
		/// Escape from the minigame returns to FreeSheet rather than MainUI, and only the scene's
		/// back button then reaches MainUI, so each scene step is undone one at a time.
		/// </summary>
		[Fact]
		public void J08_BackFromAMinigameToTheFreeSheetThenBackAgainReachesTheMenu()
		{
			App app = Menu().Do("call FreeSheet.FreeSheetTargetElement.OnClicked", "wait 3", "call SceneUIHandler.OnMinigameBtnClicked",
				"call MinigameManager.UI_OnMinigameClickedTest 0", "wait 1", "call MinigameManager.UI_OnMinigameClickedTest 0", "wait 4", "key Escape", "wait 3");
			Assert.Equal("FreeSheet", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			app.Do("call SceneUIHandler.OnBackBtnClicked", "wait 3");
			Assert.Equal("MainUI", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}

		/// <summary>
		/// Play starts disabled. The download shows a two-digit progress after one frame, and one
		/// second later it hides its screen and the download button, enables Play and logs the
		/// dino_downloaded event. Play then sets GameManager's scene, mode and module, the
		/// Dino_Puzz dataset and the dino bundle.
		/// </summary>
		[Fact]
		public void J09_PackDownloadEnablesPlayAndPlayLaunchesTheScene()
		{
			App app = Menu().Do("call MainUiHandler.OnPuzzleClicked");
			Assert.False(app.Get<Button>("DinoPuzzle/PlayBtn").interactable);
			app.Do("call DinoPuzzle.PuzzleScreenModule.DownloadButtonClicked", "frame");
			Assert.Matches("^[1-9][0-9] %$", app.Get<Text>("m_progressText").text);
			app.Do("wait 1");
			Assert.False(Active(app, "m_assetDownloadScreen"));
			Assert.False(Active(app, "DinoPuzzle/DownloadButton"));
			Assert.True(app.Get<Button>("DinoPuzzle/PlayBtn").interactable);
			Assert.Contains("firebase: dino_downloaded", app.Output);
			app.Do("call DinoPuzzle.PuzzleScreenModule.OnClicked", "wait 3");
			var gm = App.Find<GameManager>();
			Assert.Equal(Scenes.Puzzles, gm.currentScene);
			Assert.Equal(GameMode.Puzzle, gm.gameMode);
			Assert.Equal(UImoduleName.Dino, gm.uiModule);
			Assert.Equal(new[] { "Dino_Puzz" }, Vuforia.VuforiaAbstractConfiguration.Instance.DatabaseLoad.DataSetsToLoad);
			Assert.Equal(AssetBundleName.dino, AssetBundleManager.bundleRef.name);
		}

		/// <summary>
		/// The Underwater pack's download fails here: the one-button popup shows, and the download
		/// button stays with Play disabled.
		/// </summary>
		[Fact]
		public void J09_AFailedDownloadNotifiesAndKeepsPlayDisabled()
		{
			App app = Menu().Do("call MainUiHandler.OnPuzzleClicked", "call UnderwaterPuzzle.PuzzleScreenModule.DownloadButtonClicked", "wait 1");
			Assert.True(Active(app, "m_generalOneBtnPopUp"));
			Assert.True(Active(app, "UnderwaterPuzzle/DownloadButton"));
			Assert.False(app.Get<Button>("UnderwaterPuzzle/PlayBtn").interactable);
		}

		/// <summary>
		/// The assets are copied into a fresh temporary folder, so appending to its "dino" file
		/// changes nothing shared by other tests. After a first download, a restart on the same
		/// Data and folder starts with Play on. Once the file is changed, the test expects a new
		/// version: Play is off, the download button is back and the old hash is no longer cached.
		/// </summary>
		[Fact]
		public void J09_ACachedPackStartsWithPlayOnUntilTheServerHasANewVersion()
		{
			string assets = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(assets);
			foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "assets"))) File.Copy(f, Path.Combine(assets, Path.GetFileName(f)));
			var first = new App(null, assets).Do("key Escape", "wait 1", "call MainUiHandler.OnPuzzleClicked", "call DinoPuzzle.PuzzleScreenModule.DownloadButtonClicked", "wait 1");
			string url = AssetBundleUrls.GetUrl(AssetBundleName.dino);
			Hash128 old = AssetBundleManager.GetBundleHash(AssetBundleName.dino);
			Assert.True(Caching.IsVersionCached(url, old));

			App again = new App(first.Data, assets).Do("key Escape", "wait 1", "call MainUiHandler.OnPuzzleClicked");
			Assert.True(again.Get<Button>("DinoPuzzle/PlayBtn").interactable);
			Assert.False(Active(again, "DinoPuzzle/DownloadButton"));

			File.AppendAllText(Path.Combine(assets, "dino"), "Spell\n");
			App updated = new App(first.Data, assets).Do("key Escape", "wait 1", "call MainUiHandler.OnPuzzleClicked");
			Assert.False(updated.Get<Button>("DinoPuzzle/PlayBtn").interactable);
			Assert.True(Active(updated, "DinoPuzzle/DownloadButton"));
			Assert.False(Caching.IsVersionCached(url, old));
		}

		/// <summary>
		/// The sheet tile alone sets one target, Lion, and the Animals module before switching to
		/// ColouringSheet.
		/// </summary>
		[Fact]
		public void J10_SheetTileSetsTheTargetsAndSwitchesToItsScene()
		{
			App app = Menu().Do("call LionSheet.ImageTargetElement.OnClicked", "wait 3");
			Assert.Equal("ColouringSheet", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.Equal(new[] { ImageTargetName.Lion }, App.Find<ImageTargetManager>().currentImageTarget);
			Assert.Equal(UImoduleName.Animals, App.Find<GameManager>().uiModule);
		}

		/// <summary>
		/// A locked pack has its button off, a full bar (fillAmount 1) and its info text. The
		/// bundle is downloaded through a coroutine started on GameManager, then the app is
		/// restarted on the same Data. Only 2_3 is then unlocked with its bar hidden, and 3_4 stays
		/// locked.
		/// </summary>
		[Fact]
		public void J11_AgePacksAreLockedUntilTheirBundleIsCached()
		{
			App app = Menu().Do("call MainUiHandler.OnCalroriaClicked");
			Assert.False(app.Get<Button>("Calroria_2_3").interactable);
			Assert.Equal(1f, app.Get<Image>("Calroria_2_3/Bar").fillAmount);
			Assert.True(Active(app, "Calroria_2_3/InfoTxt"));
			App.Find<GameManager>().StartCoroutine(AssetBundleManager.DownloadAssetBundle(AssetBundleName.calroria_2_3));
			app.Do("wait 1");
			App again = new App(app.Data).Do("key Escape", "call MainUiHandler.OnCalroriaClicked", "frame");
			Assert.True(again.Get<Button>("Calroria_2_3").interactable);
			Assert.False(Active(again, "Calroria_2_3/Bar"));
			Assert.False(again.Get<Button>("Calroria_3_4").interactable);
		}

		/// <summary>
		/// A swipe of 100 turns the wheel 15 to 25 degrees. A swipe of -400 must stop between 0 and
		/// one degree below that angle. localEulerAngles reads 0 to 360, so a turn past zero would
		/// read near 360 and fail. With the side panel open, a swipe leaves the angle unchanged to
		/// three decimals.
		/// </summary>
		[Fact]
		public void J12_MenuWheelTurnsWithASwipeWithinItsRangeAndNotWithTheSideMenuOpen()
		{
			App app = Menu().Do("swipe 100 0");
			float z = app.Go("Wheel").transform.localEulerAngles.z;
			Assert.InRange(z, 15f, 25f);
			app.Do("swipe -400 0");
			float back = app.Go("Wheel").transform.localEulerAngles.z;
			Assert.InRange(back, 0f, z - 1f);
			app.Do("call NotificationManager.OpenSidePanel", "swipe 100 0");
			Assert.Equal(back, app.Go("Wheel").transform.localEulerAngles.z, 3);
		}

		/// <summary>
		/// On the first screen Previous is off. Next slides Screen1 to the centre and Screen0 to x
		/// = -1920, and moves the slider onto Marker1. A second Next reaches the last of three
		/// screens, which disables Next and enables Previous.
		/// </summary>
		[Fact]
		public void J13_PagerSlidesToTheNextScreenAndDisablesTheEndButtons()
		{
			App app = Menu().Do("call MainUiHandler.switchPanel HelpPanel");
			Assert.False(app.Get<Button>("m_prevButton").interactable);
			app.Do("call InScreenSlide.OnNextBtnClicked", "wait 1");
			Assert.True(Active(app, "Screen1"));
			Assert.Equal(Vector3.zero, app.Go("Screen1").transform.localPosition);
			Assert.Equal(-1920f, app.Go("Screen0").transform.localPosition.x, 1);
			Assert.Equal(app.Go("Marker1").transform.localPosition, app.Go("m_slider").transform.localPosition);
			app.Do("call InScreenSlide.OnNextBtnClicked");
			Assert.False(app.Get<Button>("m_nextButton").interactable);
			Assert.True(app.Get<Button>("m_prevButton").interactable);
		}

		/// <summary>
		/// With the screens cut to one, Next must log no engine errors and leave Screen0 at the
		/// centre.
		/// </summary>
		[Fact]
		public void J13_NextOnASingleScreenPagerStaysOnIt()
		{
			App app = Menu().Do("call MainUiHandler.switchPanel HelpPanel");
			app.Get<InScreenSlide>("Pager").m_screens = new[] { app.Go("Screen0") };
			app.Do("call InScreenSlide.OnNextBtnClicked", "wait 1");
			Assert.Empty(StandIn.Engine.Errors);
			Assert.Equal(Vector3.zero, app.Go("Screen0").transform.localPosition);
		}

		/// <summary>
		/// An unregistered user gets the form from the tile. An empty submit shows the fill-in
		/// message and sends nothing. A filled submit registers the user, hides the form and shows
		/// the loading screen, and the scene opens after three seconds.
		/// </summary>
		[Fact]
		public void J65_BellalinTileAsksUnregisteredUsersToRegisterFirst()
		{
			App app = Menu().Do("call CricketerSheet.ImageTargetElement.OnClickBellalinBtn");
			Assert.True(Active(app, "m_bellalinForm"));
			app.Do("call BellalinFormScript.OnSubmit_BtnClicked");
			Assert.Equal("Please fill in all the fields.", app.Get<Text>("m_messageText").text);
			Assert.DoesNotContain("partner server", app.Output);
			app.Do("set m_nameField.InputField.text Bo", "set m_phoneNumberField.InputField.text 1", "set m_emailField.InputField.text bo@example.org",
				"call BellalinFormScript.OnSubmit_BtnClicked", "wait 0.5");
			Assert.True(BellalinApi.IsUserRegistered());
			Assert.False(Active(app, "m_bellalinForm"));
			Assert.True(Active(app, "m_loadingScreen"));
			app.Do("wait 3");
			Assert.Equal("Bellalin", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}

		/// <summary>
		/// The close button must hide both the form and its m_bgImage background, as Escape does in
		/// the popup priority test.
		/// </summary>
		[Fact]
		public void J65_TheFormsCloseButtonHidesItAndItsBackgroundAsBackDoes()
		{
			App app = Menu().Do("call CricketerSheet.ImageTargetElement.OnClickBellalinBtn", "call BellalinFormScript.OnClose_BtnClicked");
			Assert.False(Active(app, "m_bellalinForm") || Active(app, "m_bgImage"));
		}

		/// <summary>
		/// Setting PlayerPrefKeys.BellalinID between runs is enough to count as registered, so the
		/// tile skips the form and goes straight to the loading screen.
		/// </summary>
		[Fact]
		public void J65_ARegisteredUserGoesStraightToTheScene()
		{
			var first = new App();
			PlayerPrefs.SetString(PlayerPrefKeys.BellalinID.ToString(), "7");
			App app = new App(first.Data).Do("key Escape", "call CricketerSheet.ImageTargetElement.OnClickBellalinBtn");
			Assert.False(Active(app, "m_bellalinForm"));
			Assert.True(Active(app, "m_loadingScreen"));
		}
	}
}
