// Jobs of the learn games (from the AR scene's learn screen) and the downloadable minigames (from MainUI's
// minigame list into scene MiniGames): J38–J48.
using System.IO;
using System.Linq;
using Alnelio.Edge.MatchTheShape;
using com.alnelio.edge;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Drives the game through the App harness with text commands (key, call, click, set, wait,
	/// touch, tap, drag) and checks the live objects, animator states, Time.timeScale and the
	/// logged App.Output of each learn game and downloadable minigame. The helpers LearnScreen,
	/// ModuleGame and Minigame bring a fresh App to each game's start, and each test then steps it
	/// forward with waits in seconds. Asserts placed between two waits check what is shown before
	/// and after a timed step. Tests that must keep downloads or cached bundles across runs build
	/// the next App from the previous app.Data.
	/// </summary>
	public class MinigameTests
	{
		/// <summary>The jungle colouring pack (lion and elephant, sheets without border), its learn screen open.</summary>
		static App LearnScreen(params string[] before) => new App().Do("key Escape").Do(before)
			.Do("call JungleSafari.ColorScreenModule.OnClicked", "click m_sheetTypePopUp/m_button1", "wait 3", "call SceneUIHandler.OnLearnBtnClicked");

		/// <summary>The pack set to another module and target, its one learn game ("Quiz") opened.</summary>
		static App ModuleGame(string module, string target) => LearnScreen("set JungleSafari.ColorScreenModule.uiModule " + module,
			"set JungleSafari.ColorScreenModule.imageTarget " + target, "set JungleSafari.ColorScreenModule.LearnGames Quiz").Do("click m_learnScreen2/m_buttons0");

		/// <summary>MainUI's minigame list: the game downloaded (first click), then launched into MiniGames (second click).</summary>
		static App Minigame(int game) => new App().Do("key Escape", "call MainUiHandler.OnMinigamesClicked",
			"call MinigameManager.UI_OnMinigameClickedTest " + game, "wait 1", "call MinigameManager.UI_OnMinigameClickedTest " + game, "wait 4");

		/// <summary>
		/// Uses activeInHierarchy, so an object under an inactive parent counts as hidden; tests
		/// that must ignore the parent read Go(...).activeSelf instead.
		/// </summary>
		static bool Active(App app, string name) => app.Go(name).activeInHierarchy;
		static string State(App app, string name) => app.Get<Animator>(name).CurrentState();
		static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

		/// <summary>
		/// Gives the letter in each blank box in order, with an empty string for a box still
		/// unfilled.
		/// </summary>
		static string[] Boxes(QuestionPanel q) => q.m_blockText.Select(t => t.text).ToArray();

		[Fact]
		public void J38_FillTheBlanksTakesRightLettersOnlyAndMovesOnAfterTheLastBox()
		{
			// Button 0 of the learn screen opens the quiz, and the 2 second wait lets it appear
			// before the first question is read.
			App app = LearnScreen().Do("click m_learnScreen2/m_buttons0", "wait 2");
			// The first question of target 0, which the heading check below shows is the lion.
			QuestionPanel first = App.Find<QuizGame>().m_TargetQuestion[0].m_questions[0];
			Assert.Equal("Lion", app.Get<Text>("m_coloringText").text);
			Assert.Equal("Selected", first.m_blockText[0].transform.parent.GetComponent<Animator>().CurrentState());
			// A wrong letter only switches the selected box's animator to Wrong and fills nothing.
			app.Do("call QuizGame.OnKeyboardBtnClicked x");
			Assert.Equal("Wrong", first.m_blockText[0].transform.parent.GetComponent<Animator>().CurrentState());
			// Letters are typed in mixed case, yet the boxes show "M", "a", "n", "e": the first
			// box is upper case and the rest lower case, whatever the input's case.
			app.Do("call QuizGame.OnKeyboardBtnClicked m", "call QuizGame.OnKeyboardBtnClicked A", "call QuizGame.OnKeyboardBtnClicked n", "call QuizGame.OnKeyboardBtnClicked e");
			Assert.Equal(new[] { "M", "a", "n", "e" }, Boxes(first));
			// After the last box is filled, 3.6 seconds is enough for the game to hide this
			// question and show the next one, whose three boxes start empty.
			app.Do("wait 3.6");
			Assert.False(first.ParentReference.gameObject.activeSelf);
			Assert.Equal(new[] { "", "", "" }, Boxes(App.Find<QuizGame>().m_TargetQuestion[0].m_questions[1]));
			// Back destroys the quiz object and shows the learn screen again.
			app.Do("call QuizGame.OnBackBtnClicked");
			Assert.Null(App.Find<QuizGame>());
			Assert.True(App.Find<MinigameManager>().m_learnScreen2.m_screenGO.activeSelf);
		}

		[Fact]
		public void J38_TheClueShowsTheRestFor2sAndPuzzleSheetsSwitchTargetsByTab()
		{
			// After typing "m", the clue shows the whole answer; half a second in, all four boxes
			// are filled.
			App app = LearnScreen().Do("click m_learnScreen2/m_buttons0", "wait 2", "call QuizGame.OnKeyboardBtnClicked m", "call QuizGame.OnClue_BtnClicked", "wait 0.5");
			QuestionPanel first = App.Find<QuizGame>().m_TargetQuestion[0].m_questions[0];
			Assert.Equal(new[] { "M", "a", "n", "e" }, Boxes(first));
			// A letter typed while the clue shows is not kept: once the 2 second clue ends, only
			// the typed "M" remains.
			app.Do("call QuizGame.OnKeyboardBtnClicked a", "wait 2");
			Assert.Equal(new[] { "M", "", "", "" }, Boxes(first));

			// A fresh App opens the dino puzzle pack, whose quiz lists one tab button per target.
			app = new App().Do("key Escape", "call DinoPuzzle.PuzzleScreenModule.OnClicked", "wait 3", "call SceneUIHandler.OnLearnBtnClicked",
				"click m_learnScreen2/m_buttons0", "wait 2");
			QuizGame quiz = App.Find<QuizGame>();
			Assert.Equal(new[] { "Triceratops", "Stegosaurus" }, quiz.m_buttonTexts.Take(2).Select(t => t.text));
			// Tab 1 (Stegosaurus) shows target question 3 and hides 2, so the puzzle's targets
			// take indices 2 and 3 in m_TargetQuestion, and the chosen tab's text turns white.
			app.Do("call QuizGame.OnPuzzleBlockBtnClicked 1", "wait 2");
			Assert.True(quiz.m_TargetQuestion[3].m_questions[0].ParentReference.gameObject.activeSelf);
			Assert.False(quiz.m_TargetQuestion[2].m_questions[0].ParentReference.gameObject.activeSelf);
			Assert.Equal(Color.white, quiz.m_buttonTexts[1].color);
		}

		[Fact]
		public void J38_ASingleQuestionHasNoNextButton()
		{
			App app = LearnScreen();
			// LiveObjects also finds the quiz while it is still inactive, so the lion's questions
			// can be cut to one before the game starts.
			QuizTargets lion = Engine.LiveObjects().Select(g => g.GetComponent<QuizGame>()).First(q => q).m_TargetQuestion[0];
			lion.m_questions = lion.m_questions.Take(1).ToArray();
			app.Do("click m_learnScreen2/m_buttons0", "wait 2");
			// With one question there is nowhere to go, so the next button stays disabled.
			Assert.False(App.Find<QuizGame>().m_nextBtn.interactable);
		}

		[Fact]
		public void J39_MultipleChoiceMarksWrongAndRightOptionsAndEndsOnTheWinScreen()
		{
			// The Taj Mahal monuments quiz has two questions, whose right answers are INDIA and
			// MARBLE.
			App app = ModuleGame("Monuments", "TajMahal");
			string[] right = { "INDIA", "MARBLE" };
			for (int q = 0; q < 2; q++)
			{
				Text[] options = App.Find<QuizUIHandler>().m_optionTexts;
				// Picks one option that is not a right answer and the one that is, by their text.
				Text wrong = options.First(o => !right.Contains(o.text)), answer = options.First(o => right.Contains(o.text));
				app.Do("call QuizUIHandler.OnOption_BtnClicked " + wrong.name);
				// A wrong pick turns its button red and disables it, while the question stays open
				// for another try.
				Assert.Equal(Color.red, wrong.transform.parent.GetComponent<Image>().color);
				Assert.False(wrong.transform.parent.GetComponent<Button>().interactable);
				app.Do("call QuizUIHandler.OnOption_BtnClicked " + answer.name);
				Assert.False(answer.transform.parent.GetComponent<Button>().interactable);
				// 1.5 seconds after a right answer, the next question is shown.
				app.Do("wait 1.5");
			}
			// 1.5 seconds after the last answer the win screen is not yet up; one more second
			// brings it and the win clip.
			Assert.False(Active(app, "WinScreen"));
			app.Do("wait 1");
			Assert.True(Active(app, "WinScreen"));
			Assert.Contains("audio: m_winClip", app.Output);
		}

		[Fact]
		public void J40_KnowMorePagesThroughTheFactsWithTheSliderAndGreyedEnds()
		{
			// Button 1 opens Know More on the first fact, with previous disabled on that first
			// page.
			App app = LearnScreen().Do("click m_learnScreen2/m_buttons1");
			Assert.Equal("Lions live in groups called prides.", app.Get<Text>("m_mainTxt").text);
			Assert.False(app.Get<Button>("m_prevButton").interactable);
			// Two nexts reach the third and last fact: next is disabled and the slider sits at x
			// 100.
			app.Do("call KnowMoreScript.OnNextBtnClicked", "call KnowMoreScript.OnNextBtnClicked");
			Assert.Equal("Lions sleep up to 20 hours a day.", app.Get<Text>("m_mainTxt").text);
			Assert.False(app.Get<Button>("m_nextButton").interactable);
			Assert.Equal(100f, app.Go("Slider").transform.localPosition.x);
			// Next at the last page changes nothing, so one previous lands on the second fact.
			app.Do("call KnowMoreScript.OnNextBtnClicked", "call KnowMoreScript.OnPreviousBtnClicked");
			Assert.Equal("A lion's roar can be heard 8 km away.", app.Get<Text>("m_mainTxt").text);
			app.Do("call KnowMoreScript.OnBackBtnClicked");
			Assert.True(App.Find<MinigameManager>().m_learnScreen2.m_screenGO.activeSelf);
		}

		[Fact]
		public void J40_FromThePacksBundlePuzzleTabsShowEachTargetsPagesWithMarkersCentred()
		{
			// With m_offlineLearnGames false, the dino pack's Know More shows one tab per target,
			// the first labelled Triceratops.
			App app = new App().Do("key Escape", "set DinoPuzzle.PuzzleScreenModule.m_offlineLearnGames False", "call DinoPuzzle.PuzzleScreenModule.OnClicked", "wait 3", "call SceneUIHandler.OnLearnBtnClicked", "click m_learnScreen2/m_buttons1");
			Assert.Equal("Triceratops", app.Get<Text>("Tab0/Label").text);
			// Four page markers are spaced 100 apart and centred on 0: -150, -50, 50, 150.
			Assert.Equal(new[] { -150f, -50f, 50f, 150f }, App.Find<KnowMoreScript>().m_markers.Select(m => m.transform.localPosition.x));
			// Switching to tab 1 shows Stegosaurus's facts, and its two markers are re-centred at
			// -50 and 50.
			app.Do("call KnowMoreScript.OnPuzzleSwitchBtnClicked 1");
			Assert.Equal("Stegosaurus had plates on its back.", app.Get<Text>("m_mainTxt").text);
			Assert.Equal(new[] { -50f, 50f }, App.Find<KnowMoreScript>().m_markers.Select(m => m.transform.localPosition.x));
			// Stegosaurus is cut to one fact, then tab 1 is opened again and tab 0 after it; the
			// slider and every marker then still show.
			App.Find<KnowMoreScript>().m_blocks.Single(b => b.m_target == ImageTargetName.Stegosaurus).m_information = new[] { "Stegosaurus had plates on its back." };
			app.Do("call KnowMoreScript.OnPuzzleSwitchBtnClicked 1", "call KnowMoreScript.OnPuzzleSwitchBtnClicked 0");
			Assert.True(app.Go("Slider").activeSelf);
			Assert.All(App.Find<KnowMoreScript>().m_markers, m => Assert.True(m.activeSelf));
		}

		[Fact]
		public void J41_CountingTheScannedDigitsBallsScoresEachAndGoesBack()
		{
			// The digit three game shows three balls and hides the fourth, one ball per unit of
			// the digit.
			App app = ModuleGame("Digits", "DigitThree");
			Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(1, 4).Select(i => Active(app, "Ball" + i)));
			// Each tapped ball adds 1 to the score whatever its name, and the score is spoken:
			// after two taps the score is 2 and the Digit2 clip plays.
			app.Do("call CountGameManager.OnPlayerTapped Ball2", "call CountGameManager.OnPlayerTapped Ball1");
			Assert.Equal("2", app.Get<Text>("m_scoreTxt").text);
			Assert.Contains("audio: Digit2", app.Output);
			// A second after the third and last ball, back is disabled; 1.1 seconds more returns
			// the game to the learn screen.
			app.Do("call CountGameManager.OnPlayerTapped Ball3", "wait 1");
			Assert.False(app.Get<Button>("m_backButton").interactable);
			app.Do("wait 1.1");
			Assert.True(App.Find<MinigameManager>().m_learnScreen2.m_screenGO.activeSelf);
		}

		[Fact]
		public void J42_CricketScoresTheMatchingZoneAndCostsALifeElsewhere()
		{
			// The cricket game starts paused (timeScale 0) with its instructions shown.
			App app = ModuleGame("Cricket", "Sachin");
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Active(app, "Instructions"));
			// OK resumes play; 2.1 seconds later the ball count reads "0.1", as over and ball.
			app.Do("call ClickManagerCricket.OnClick_OK_Instruction", "wait 2.1");
			Assert.False(Active(app, "Instructions"));
			Assert.Equal("0.1", app.Get<Text>("ballcount_Lbl").text);
			// A ball of colour 2 reaching the hit trigger with a left swing puts the batsman in
			// the yellow state, and the ball reaching the Left zone adds 4 runs.
			app.Do("set BallManager.ballColor 2", "touch Ball HitTrigger", "call ClickManagerCricket.OnClick_Left");
			Assert.Equal("yellow", State(app, "Batsman"));
			app.Do("touch Ball Left");
			Assert.Equal("4", app.Get<Text>("totalRuns_Lbl").text);
			// A colour 1 ball ending in the Right zone leaves 3 runs shown and 2 lives, hides the
			// third life icon and vibrates.
			app.Do("set BallManager.ballColor 1", "touch Ball Right");
			Assert.Equal(("3", 2), (app.Get<Text>("totalRuns_Lbl").text, App.Find<GameManagerCricket>().TotalLives));
			Assert.False(Active(app, "life3"));
			Assert.Contains("vibrate", app.Output);
			// Pause also stops time; resume then quit sets timeScale back to 1 and returns to the
			// learn screen.
			app.Do("call ClickManagerCricket.OnClick_Pause");
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Active(app, "pauseUI"));
			app.Do("call ClickManagerCricket.OnClick_Resume", "call ClickManagerCricket.OnClick_Quit");
			Assert.Equal(1f, Time.timeScale);
			Assert.True(App.Find<MinigameManager>().m_learnScreen2.m_screenGO.activeSelf);
		}

		[Fact]
		public void J42_NoLivesLeftEndsTheGameAndRetryStartsAgainWithoutInstructions()
		{
			// With colour 4, balls to Left, Right and Ex-Left all miss, taking the three lives in
			// turn.
			App app = ModuleGame("Cricket", "Sachin").Do("call ClickManagerCricket.OnClick_OK_Instruction", "set BallManager.ballColor 4");
			app.Do("touch Ball Left", "touch Ball Right", "touch Ball Ex-Left");
			var game = App.Find<GameManagerCricket>();
			// Game over shows 0 runs and 0 lives, its panel is up and time is stopped.
			Assert.Equal((0, 0), (game.TotalRuns, game.TotalLives));
			Assert.True(Active(app, "gameOverUI"));
			Assert.Equal(0f, Time.timeScale);
			// Retry sets runs to 0, lives to 3 and timeScale to 1, and shows the third life again
			// without the instructions.
			app.Do("call ClickManagerCricket.OnClick_Retry");
			Assert.Equal((0, 3, 1f), (game.TotalRuns, game.TotalLives, Time.timeScale));
			Assert.True(Active(app, "life3"));
			Assert.False(Active(app, "Instructions"));
			// 12 seconds of play end the first over, so the over label reads "1.0".
			app.Do("wait 12");
			Assert.Equal("1.0", app.Get<Text>("over_Lbl").text);
		}

		[Fact]
		public void J43_ADownloadFillsTheBarThenTheGameLaunchesIntoMiniGamesAndBackReturns()
		{
			// Each game of the minigame list carries a download icon until its bundle is on the
			// device.
			App app = new App().Do("key Escape", "call MainUiHandler.OnMinigamesClicked");
			Assert.True(Active(app, "Download0"));
			// The first click starts the download; the bar is part filled, and Game1 stays
			// disabled until the download is done.
			app.Do("call MinigameManager.UI_OnMinigameClickedTest 0");
			Assert.True(Active(app, "Progress0"));
			Assert.InRange(app.Get<Image>("Progress0/Fill").fillAmount, 0.01f, 0.99f);
			Assert.False(app.Get<Button>("Game1").interactable);
			// One second finishes the download: icon and bar go away and Game1 is enabled again.
			app.Do("wait 1");
			Assert.False(Active(app, "Download0"));
			Assert.False(Active(app, "Progress0"));
			Assert.True(app.Get<Button>("Game1").interactable);
			// The second click loads the MiniGames scene with the game's bundle object created,
			// the loading panel hidden and an analytics event logged.
			app.Do("call MinigameManager.UI_OnMinigameClickedTest 0", "wait 4");
			Assert.Equal("MiniGames", Scene);
			Assert.NotNull(app.Go("Pair Match BundleGame(Clone)"));
			Assert.False(app.Go("LoadingPanel").activeSelf);
			Assert.Contains("firebase: MG", app.Output);
			// Escape and 4 seconds go back to MainUI.
			app.Do("key Escape", "wait 4");
			Assert.Equal("MainUI", Scene);
		}

		[Fact]
		public void J43_AFailedDownloadBringsTheButtonBackAndANewAppVersionDropsTheCachedBundle()
		{
			// An empty assets folder makes every bundle download fail.
			string assets = Path.Combine(Path.GetTempPath(), "game-tests", "no-bundles");
			Directory.CreateDirectory(assets);
			App app = new App(assets: assets).Do("key Escape", "call MainUiHandler.OnMinigamesClicked", "call MinigameManager.UI_OnMinigameClickedTest 2", "wait 1");
			Assert.True(Active(app, "Download2"));
			Assert.False(Active(app, "Progress2"));
			// After the failure the download icon is back and the bar hidden; only Game2 is
			// enabled.
			Assert.Equal(new[] { false, false, true }, new[] { "Game0", "Game1", "Game2" }.Select(b => app.Get<Button>(b).interactable));

			// Built on the same app.Data with the default assets, this App downloads game 2, and a
			// later App from that data shows it downloaded.
			app = new App(app.Data).Do("key Escape", "call MainUiHandler.OnMinigamesClicked", "call MinigameManager.UI_OnMinigameClickedTest 2", "wait 1");
			Assert.False(new App(app.Data).Do("key Escape", "call MainUiHandler.OnMinigamesClicked").Go("Download2").activeInHierarchy);
			// The version is restored in finally so that no other test runs under the changed
			// value.
			string version = Application.version;
			try
			{
				// Under a new app version the cached bundle is dropped: the download icon shows
				// again and the bundle at version 100 is no longer cached.
				Application.version = "1.0.1";
				app = new App(app.Data).Do("key Escape", "call MainUiHandler.OnMinigamesClicked");
				Assert.True(Active(app, "Download2"));
				Assert.False(Caching.IsVersionCached(AssetBundleUrls.GetUrl(MinigameName.connectdotsbundlegame), 100));
			}
			finally { Application.version = version; }
		}

		[Fact]
		public void J43_AMinigameWhoseBundleFailsToLoadIsNotStarted()
		{
			string assets = Path.Combine(Path.GetTempPath(), "game-tests", "no-bundles");
			Directory.CreateDirectory(assets);
			// OnMinigameClicked skips the download step; with no bundle the scene still loads.
			App app = new App(assets: assets).Do("key Escape", "call MainUiHandler.OnMinigamesClicked", "call MinigameManager.OnMinigameClicked 2", "wait 4");
			Assert.Equal("MiniGames", Scene);
			// The failed bundle load is logged as a plain log line with its HTTP status, and no
			// error is reported.
			Assert.DoesNotContain("error:", app.Output);
			Assert.Contains("log: minigame bundle load failed : 404 Not Found", app.Output);
		}

		[Fact]
		public void J44_TheColouringBookFillsPagesAndSavesOrShares()
		{
			// Game 3, the colouring book, opens on its list of sections.
			App app = Minigame(3);
			Assert.True(Active(app, "List"));
			// Choosing Birds hides the list and shows its first page.
			app.Do("call ColouringGame.OnClick_ListBtns Birds");
			Assert.False(Active(app, "List"));
			Assert.True(Active(app, "BirdsPage0"));
			// Tapping an area fills it with the chosen colour, and reset turns it white again.
			app.Do("call ColouringGame.OnClick_Color Red", "tap Area0");
			Assert.Equal(Color.red, app.Get<Image>("Area0").color);
			app.Do("call ColouringGame.OnClick_Reset");
			Assert.Equal(Color.white, app.Get<Image>("Area0").color);
			// Auto colour paints areas without any tap.
			app.Do("call ColouringGame.OnClick_AutoColor");
			Assert.NotEqual(Color.white, app.Get<Image>("Area1").color);
			// Next moves through the pages and wraps from page 1 back to page 0, so Birds has two
			// pages.
			app.Do("call ColouringGame.OnClick_Next");
			Assert.Equal((false, true), (Active(app, "BirdsPage0"), Active(app, "BirdsPage1")));
			app.Do("call ColouringGame.OnClick_Next");
			Assert.True(Active(app, "BirdsPage0"));
			// Each save takes a frame to finish; save alone writes to the gallery without sharing,
			// while save and share does both.
			app.Do("call ColouringGame.OnClick_Save", "frame");
			Assert.Contains("gallery: saved", app.Output);
			Assert.DoesNotContain("share:", app.Output);
			app.Do("call ColouringGame.OnCick_SaveNShare", "frame");
			Assert.Contains("share:", app.Output);
			// Escape on the page from the list closes the list; the next escape leaves for MainUI.
			app.Do("call ColouringGame.OnClick_OnList", "key Escape");
			Assert.False(Active(app, "List"));
			app.Do("key Escape", "wait 4");
			Assert.Equal("MainUI", Scene);
		}

		[Fact]
		public void J45_MatchingAllFourShapesShowsTheWinScreenAndNewShapes()
		{
			// Game 1 is the shape match; dropping the wrong picture on a target plays the wrong
			// clip and leaves its effect hidden at scale 1.5.
			App app = Minigame(1).Do("drag Picture1 FirstTarget");
			Assert.Contains("audio: m_wrongClip", app.Output);
			Assert.False(Active(app, "FirstTargetEffect"));
			Assert.Equal(1.5f, app.Go("FirstTargetEffect").transform.localScale.x);
			// A right drop shows the effect, which shrinks to scale 1 within a second.
			app.Do("drag Picture0 FirstTarget", "wait 1");
			Assert.True(Active(app, "FirstTargetEffect"));
			Assert.Equal(1f, app.Go("FirstTargetEffect").transform.localScale.x, 2);
			// Dropping Picture0 on its matched target again does not end the round early; the win
			// screen waits for the fourth match.
			app.Do("drag Picture0 FirstTarget", "drag Picture1 SecondTarget", "drag Picture2 ThirdTarget");
			Assert.False(app.Go("WinScreen").activeSelf);
			// 1.1 seconds after the fourth match the win screen shows and every matched flag is
			// cleared.
			app.Do("drag Picture3 FourthTarget", "wait 1.1");
			Assert.True(Active(app, "WinScreen"));
			Assert.Contains("audio: m_winClip", app.Output);
			Assert.DoesNotContain(App.Find<MatchTheShape>().dropMeGameObjects, d => d.matched);
			// Hiding the win screen loads the next four shapes, sprites 4 to 7, on both targets
			// and pictures.
			app.Do("call MatchTheShape.UI_HideWinScreen");
			Assert.Equal(new[] { "4", "5", "6", "7" }, App.Find<MatchTheShape>().dropMeGameObjects.Select(d => d.GetComponent<Image>().overrideSprite.name));
			Assert.Equal("4", app.Get<Image>("Picture0").sprite.name);
			// Back with How To Play open closes only that panel; a second back leaves the scene.
			app.Do("call MatchTheShape.UI_ShowHowToPlay", "call MatchTheShape.UI_Back");
			Assert.False(Active(app, "HowToPlay"));
			app.Do("call MatchTheShape.UI_Back", "wait 4");
			Assert.Equal("MainUI", Scene);
		}

		[Fact]
		public void J46_DotsJoinOnlyInOrderAndTheClosedShapeWinsAndLeadsToTheNextPicture()
		{
			App app = Minigame(2);
			// The active level's children are its dots plus two other objects, one of them the
			// "Image" shown on completion.
			GameObject level = App.Find<ConnectTheDots>().Levels.First(l => l.activeSelf);
			int dots = level.transform.childCount - 2;
			// Point_2 before Point_1 is rejected with a Wrong state and the wrong clip.
			app.Do("call ConnectTheDots.OnClick_Dots Point_2");
			Assert.Equal("Wrong", State(app, "Point_2"));
			Assert.Contains("audio: m_wrongClip", app.Output);
			// Joining 1 to n in order draws n lines, the last closing the shape back to Point_1,
			// enables the picture and plays the win clip.
			for (int i = 1; i <= dots; i++) app.Do("call ConnectTheDots.OnClick_Dots Point_" + i);
			Assert.Equal("Right", State(app, "Point_" + dots));
			Assert.Equal(dots, Object.FindObjectsOfType<ConnectingLine>().Length);
			Assert.True(level.transform.Find("Image").GetComponent<Image>().enabled);
			Assert.Contains("audio: m_winClip", app.Output);
			// 1.1 seconds later the Complete panel is up and all lines are removed.
			app.Do("wait 1.1");
			Assert.True(Active(app, "Complete"));
			Assert.Empty(Object.FindObjectsOfType<ConnectingLine>());
			// Next hides the finished level and the panel.
			app.Do("call ConnectTheDots.OnClick_Next");
			Assert.False(level.activeSelf);
			Assert.False(Active(app, "Complete"));
			// Escape closes How To Play first; a second escape returns to MainUI.
			app.Do("call ConnectTheDots.OnClick_HowToPlay", "key Escape");
			Assert.False(Active(app, "HowToPlay"));
			app.Do("key Escape", "wait 4");
			Assert.Equal("MainUI", Scene);
		}

		/// <summary>Taps two cards of the grid with equal (or different) pair numbers.</summary>
		static (CardBehaviour, CardBehaviour) TapPair(App app, bool same)
		{
			// Cards in state 1 are the face-down ones of the 2x2 grid; First throws if no card
			// pairs with the first as asked.
			CardBehaviour[] down = App.Find<Scene_Manager>().level2x2.GetComponentsInChildren<CardBehaviour>().Where(c => c.state == 1).ToArray();
			CardBehaviour a = down[0], b = down.Skip(1).First(c => (c.cardValue == a.cardValue) == same);
			app.Do("tap " + a.name, "tap " + b.name);
			return (a, b);
		}

		[Fact]
		public void J47_MemoryCardsKeepPairsTurnMissesBackAndWinIntoTheNextGrid()
		{
			App app = Minigame(0);
			// A missed pair flips both cards and sets the static DO_NOT flag, which blocks taps
			// while the pair is compared.
			var (a, b) = TapPair(app, false);
			Assert.Equal("Flip", State(app, a.name));
			Assert.True(CardBehaviour.DO_NOT);
			// FlipImage, called by hand, swaps to the face sprite.
			app.Do("call " + a.name + ".CardFlip.FlipImage");
			Assert.StartsWith("cardFaceSet", app.Get<Image>(a.name).sprite.name);
			// 1.1 seconds after a miss both cards are back in state 1 and taps are allowed again.
			app.Do("wait 1.1");
			Assert.Equal((1, 1, false), (a.state, b.state, CardBehaviour.DO_NOT));
			(a, b) = TapPair(app, true);
			Assert.Equal((3, 3, false), (a.state, b.state, CardBehaviour.DO_NOT));
			TapPair(app, true);
			Assert.False(Active(app, "WinPanel"));
			// The win panel shows 1.1 seconds after the last pair; 2.5 seconds more bring the next
			// grid, level 1 (2x3), all face down.
			app.Do("wait 1.1");
			Assert.True(Active(app, "WinPanel"));
			Assert.Contains("audio: m_winClip", app.Output);
			app.Do("wait 2.5");
			Assert.Equal((false, true), (Active(app, "Grid0"), Active(app, "Grid1")));
			Assert.Equal(1, App.Find<Scene_Manager>().level);
			Assert.True(App.Find<Scene_Manager>().level2x3.GetComponentsInChildren<CardBehaviour>().All(c => c.state == 1));
		}

		[Fact]
		public void J47_TapsWaitWhileAPairIsComparedAndLevelsStayWithin2x2And4x4()
		{
			App app = Minigame(0);
			// While a missed pair is compared, tapping a third card leaves it face down.
			var (a, b) = TapPair(app, false);
			CardBehaviour third = App.Find<Scene_Manager>().level2x2.GetComponentsInChildren<CardBehaviour>().First(c => c != a && c != b);
			app.Do("tap " + third.name);
			Assert.Equal(1, third.state);
			// Level stays within 0 to 4: going down from 0 keeps 0, and five steps up stop at 4,
			// whose grid is shown.
			app.Do("call Scene_Manager.ChangeLevel False");
			Assert.Equal(0, App.Find<Scene_Manager>().level);
			for (int i = 0; i < 5; i++) app.Do("call Scene_Manager.ChangeLevel True");
			Assert.Equal(4, App.Find<Scene_Manager>().level);
			Assert.True(Active(app, "Grid4"));
			// Escape closes the How To Play pop-up without leaving the MiniGames scene.
			app.Do("call Scene_Manager.OnClick_HowToPlay", "key Escape");
			Assert.False(Active(app, "HowToPlay_PopUp"));
			Assert.Equal("MiniGames", Scene);
		}

		[Fact]
		public void J48_ThePuzzleWinScreenHidesAndFadesTheHintIntoABiggerGrid()
		{
			// Game 4 starts with the 2x2 puzzle shown and the 3x3 puzzle hidden.
			App app = Minigame(4);
			Assert.Equal((true, false), (app.Go("P_2x2/Piece0").activeSelf, app.Go("P_3x3/Piece0").activeSelf));
			// The hint sprite is made clear and the win screen is forced on, as if the puzzle had
			// just been solved.
			app.Go("New Sprite").GetComponent<SpriteRenderer>().color = Color.clear;
			app.Go("WinScreen").SetActive(true);
			// After 2.6 seconds the win screen is hidden and the hint is shown in full white.
			app.Do("wait 2.6");
			Assert.False(app.Go("WinScreen").activeSelf);
			Assert.Equal(Color.white, app.Get<SpriteRenderer>("New Sprite").color);
			// A second later the hint has faded to alpha 30/255 and is hidden, and the 3x3 grid
			// has replaced 2x2.
			app.Do("wait 1");
			Assert.Equal(30f / 255f, app.Get<SpriteRenderer>("New Sprite").color.a, 3);
			Assert.False(app.Go("New Sprite").activeSelf);
			Assert.Equal((true, false), (app.Go("P_3x3/Piece0").activeSelf, app.Go("P_2x2/Piece0").activeSelf));
		}
	}
}
