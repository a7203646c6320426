// Jobs of the partner scene (Bellalin), run from MainUI through the Bellalin tile as a registered user: J66–J70, J16, J17, J20.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GreenerGames;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test builds a fresh App with the Bellalin helper, drives it with Do command strings,
	/// and then checks scene objects, PlayerPrefs counters and the App's text output.
	/// </summary>
	public class BellalinTests
	{
		/// <summary>MainUI as user 7 (on the data folder of an earlier run, if given), then a Bellalin sheet's tile to its scene.</summary>
		static App Bellalin(string data = null, string sheet = "Cricketer")
		{
			// When no folder is given, a throwaway App is created only for its data folder.
			// Passing an earlier App's Data instead carries its saved prefs and files into this
			// run, as the totals test does with first.Data.
			data = data ?? new App().Data;
			// The user id is stored before the App is built, so every server line the tests check
			// carries "id=7".
			PlayerPrefs.SetString(PlayerPrefKeys.BellalinID.ToString(), "7");
			// The order is fixed: Escape in MainUI, then the named sheet's tile handler, then
			// three seconds for the scene to load. The default sheet is Cricketer (sheet0 in the
			// uploads), and the scan tests pass Doctor so that "scan BellalinDoctor" matches.
			return new App(data).Do("key Escape", "call " + sheet + "Sheet.ImageTargetElement.OnClickBellalinBtn", "wait 3");
		}

		/// <summary>
		/// activeInHierarchy is false when any parent is inactive, so this also checks the
		/// enclosing panels.
		/// </summary>
		static bool Active(App app, string name) => app.Go(name).activeInHierarchy;

		/// <summary>
		/// A counter that was never written reads as 0.
		/// </summary>
		static int Pref(PlayerPrefKeys key) => PlayerPrefs.GetInt(key.ToString(), 0);

		/// <summary>The play time of each usage upload the server stand-in received.</summary>
		static float[] PlayTimes(App app) => app.Output.Split('\n').Where(l => l.StartsWith("partner server: /bellalin/updateUserInfo"))
			.Select(l => float.Parse(l.Substring(l.IndexOf("playTime=") + 9).Trim(), CultureInfo.CurrentCulture)).ToArray();

		/// <summary>
		/// Returns local time minus the given minutes in round-trip "o" format. For example, Ago(3)
		/// backdates a start time by three minutes, so the reported playTime comes out at about 3
		/// without the test waiting.
		/// </summary>
		static string Ago(int minutes) => DateTime.Now.AddMinutes(-minutes).ToString("o");

		[Fact]
		public void J66_TheSceneCountsTheTilesSheetAndAScanShowsTheScannedState()
		{
			// Entering through the Doctor tile is what J66 counts, not the scan.
			App app = Bellalin(sheet: "Doctor");
			Assert.Equal("Bellalin", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.True(Active(app, "Canvas/m_instructionScreen"));
			app.Do("scan BellalinDoctor");
			Assert.Equal("Scanned", app.Get<Animator>("m_mainAnimator").CurrentState());
			// Exactly one handler on TargetFound shows the scene subscribed once.
			Assert.Single(App.Find<ScanManager>().TargetFound.GetInvocationList());
			app.Do("pause true");
			// Doctor is the fourth of four sheets, so only index 3 is 1. The counts are read after
			// "pause true", where the test expects them saved.
			Assert.Equal(new[] { 0, 0, 0, 1 }, PlayerPrefsX.GetIntArray(PlayerPrefKeys.Bellalin_SheetsScanned.ToString()));
			Assert.Empty(Engine.Errors);
			// Deactivating the Canvas must remove the handler, leaving TargetFound null.
			app.Go("Canvas").SetActive(false);
			Assert.Null(App.Find<ScanManager>().TargetFound);
		}

		[Fact]
		public void J67_TheActionPlaysOnTheScannedSheetsCharacterOnlyFromIdleAndHidesItsBubble()
		{
			App app = Bellalin(sheet: "Doctor").Do("scan BellalinDoctor", "call BellalinUI.OnActionOne");
			BellalinCharacterScript2 acting = UnityEngine.Object.FindObjectsOfType<BellalinCharacterScript2>().Single();
			// The only character present is the scanned sheet's, named in lower case.
			Assert.Equal(("bellalindoctor", "Action"), (acting.name, acting.GetComponent<Animator>().CurrentState()));
			Assert.False(acting.m_thoughtBubbleGO.activeSelf);
			// The second press comes mid-Action and must be ignored. About 1.1 s after the first
			// press the animator is back in Idle.
			app.Do("wait 0.5", "call BellalinUI.OnActionOne", "wait 0.6");
			Assert.Equal("Idle", acting.GetComponent<Animator>().CurrentState());
			// From Idle the same press starts Action again.
			app.Do("call BellalinUI.OnActionOne");
			Assert.Equal("Action", acting.GetComponent<Animator>().CurrentState());
		}

		[Fact]
		public void J68_LearnReplacesTheMainPanelAndCountsAPlayWhileTheCalculatorIsNotCounted()
		{
			App app = Bellalin().Do("call BellalinUI.OnLearnBtnClicked");
			Assert.False(Active(app, "m_mainPnl"));
			Assert.True(Active(app, "m_minigameGO"));
			app.Do("call BellalinUI.OnCalculator_BtnClicked", "pause true");
			Assert.True(Active(app, "m_calculatorGO"));
			// "\r" is stripped so the two log lines match as one block whatever the line ending.
			// The calculator is logged after the minigame.
			Assert.Contains("minigame: m_minigameGO\nminigame: m_calculatorGO", app.Output.Replace("\r", ""));
			// One play is counted even though the calculator was also opened.
			Assert.Equal(1, Pref(PlayerPrefKeys.Bellalin_NumberOfTimesMiniGamePlayed));
		}

		[Fact]
		public void J69_TheVideoPlaysThenShowsItsPanelAndContactUsReachesTheServer()
		{
			// One "frame" lets the movie call and the panel switch happen.
			App app = Bellalin().Do("call BellalinUI.OnVideo_BtnClicked", "frame");
			Assert.Contains("movie: bellalin.mp4", app.Output);
			Assert.True(Active(app, "m_videoPanelGO"));
			app.Do("call BellalinUI.OnContactUs_BtnClicked", "wait 0.5");
			Assert.False(Active(app, "m_videoPanelGO"));
			Assert.True(Active(app, "m_thankYouBox1"));
			Assert.Contains("partner server: /bellalin/contactUs id=7", app.Output);
			// The contacted flag is saved only after the server call; J69's unreachable case
			// expects it false.
			Assert.True(PlayerPrefManager.GetPlayerPrefBool(PlayerPrefKeys.BellalinHasContacted));
			app.Do("pause true");
			Assert.Equal(1, Pref(PlayerPrefKeys.Bellalin_NumberOfTimesVideoWatched));
		}

		[Fact]
		public void J70_BackClosesOneLayerPerPressInOrderThenUploadsTheCountsAndLeaves()
		{
			// Two video clicks give videosWatched=2 later. The minigame start is backdated 176
			// minutes so Bellalin_MiniGameTime reads 176.
			App app = Bellalin().Do("call BellalinUI.OnVideo_BtnClicked", "call BellalinUI.OnContactUs_BtnClicked", "call BellalinUI.OnVideo_BtnClicked",
				"call BellalinUI.OnLearnBtnClicked", "call BellalinUI.OnCalculator_BtnClicked", "set BellalinRecorder.miniGameStartTime " + Ago(176));
			// The second thank-you box is switched on by hand so the chain covers both boxes.
			app.Go("m_thankYouBox2").SetActive(true);
			// The layers in the order back must close them, top layer first.
			string[] chain = { "m_thankYouBox1", "m_thankYouBox2", "m_calculatorGO", "m_videoPanelGO", "m_minigameGO", "Canvas/m_instructionScreen" };
			for (int i = 0; i < chain.Length; i++)
			{
				Assert.Equal(i == 5, Active(app, "m_mainPnl"));
				// Even steps press Escape and odd steps the back button, showing both close the
				// same single layer.
				app.Do(i % 2 == 0 ? "key Escape" : "call BellalinUI.OnBackBtnClicked");
				// After press i, exactly the layers after index i are still active. The main panel
				// shows only once the minigame layer has closed, before the last press.
				Assert.Equal(chain.Skip(i + 1), chain.Where(n => Active(app, n)));
			}
			Assert.True(Active(app, "m_mainPnl"));
			// Closing layers uploads nothing; only leaving the scene does.
			Assert.DoesNotContain("updateUserInfo", app.Output);
			app.Do("set BellalinUI.startTime " + Ago(3), "key Escape");
			Assert.True(Active(app, "m_loadingPanel"));
			app.Do("wait 3");
			// sheet0=1 comes from entering through the Cricketer tile, since no scan happens in
			// this test.
			Assert.Contains("partner server: /bellalin/updateUserInfo id=7 videosWatched=2 sheet0=1 sheet1=0 sheet2=0 sheet3=0 miniGamesPlayed=1 playTime=", app.Output);
			// playTime is in minutes: the backdated 3 plus the few seconds the test takes.
			Assert.InRange(PlayTimes(app).Single(), 3f, 3.1f);
			Assert.Equal(176, Pref(PlayerPrefKeys.Bellalin_MiniGameTime));
			Assert.Equal("MainUI", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void J70_TotalsAddUpOverVisitsAndAPauseAndResumeReportTheSameSessionOnce()
		{
			// The first visit watches one video and leaves with three presses after about 3
			// minutes.
			App first = Bellalin().Do("call BellalinUI.OnVideo_BtnClicked", "set BellalinUI.startTime " + Ago(3), "key Escape", "key Escape", "key Escape", "wait 3");
			// The second visit runs on the first one's data, backdated 2 minutes, and is paused
			// and resumed.
			App app = Bellalin(first.Data).Do("set BellalinUI.startTime " + Ago(2), "pause true", "pause false", "wait 0.5");
			// Totals are cumulative: sheet0=2 from two entries through the Cricketer tile.
			Assert.Contains("partner server: /bellalin/updateUserInfo id=7 videosWatched=1 sheet0=2 sheet1=0 sheet2=0 sheet3=0 miniGamesPlayed=0 playTime=", app.Output);
			Assert.Equal(2, PlayTimes(app).Length);
			// Both uploads report about 5 minutes (3 saved plus 2 now), so pause and resume do not
			// add the session twice.
			Assert.All(PlayTimes(app), t => Assert.InRange(t, 5f, 5.1f));
		}

		[Fact]
		public void J70_FromThePlayButtonTheTripEndsInTheBellalinPanelAndBackWalksToTheMainPanel()
		{
			string data = new App().Data;
			PlayerPrefs.SetString(PlayerPrefKeys.BellalinID.ToString(), "7");
			// The same user reaches the scene through the free-sheet panel, download and play,
			// then taps the Doctor sheet.
			App app = new App(data).Do("key Escape", "call MainUiHandler.OnFreeSheetBtnClicked", "call Bellalin.BellalinUIModule.downloadButtonClicked", "wait 1",
				"call Bellalin.BellalinUIModule.OnPlayClicked", "click DoctorSheet", "wait 3", "scan BellalinDoctor", "key Escape", "key Escape", "wait 3");
			// Only sheet3 (Doctor) is counted on this route.
			Assert.Contains("updateUserInfo id=7 videosWatched=0 sheet0=0 sheet1=0 sheet2=0 sheet3=1 ", app.Output);
			Assert.Equal("MainUI", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			// Leaving returns to the panel the trip began from, and each further Escape walks one
			// panel up.
			Assert.True(Active(app, "BellalinPanel"));
			app.Do("key Escape");
			Assert.True(Active(app, "FreeSheetPanel"));
			app.Do("key Escape");
			Assert.True(Active(app, "MainPanel"));
		}

		[Fact]
		public void J69_WithTheServerUnreachableContactIsNotSavedAndTheSceneStillLeaves()
		{
			App app = Bellalin();
			// .invalid is a reserved top-level domain that never resolves, so both server calls
			// fail.
			BellalinApi.ServerUrl = "http://partner.invalid/bellalin/";
			app.Do("call BellalinUI.OnContactUs_BtnClicked", "wait 0.5");
			// The thank-you box shows even when the call fails.
			Assert.True(Active(app, "m_thankYouBox1"));
			Assert.Contains("Bellalin contactUs failed", app.Output);
			Assert.False(PlayerPrefManager.GetPlayerPrefBool(PlayerPrefKeys.BellalinHasContacted));
			// Three presses leave the scene even though the usage upload fails.
			app.Do("key Escape", "key Escape", "key Escape", "wait 3");
			Assert.Contains("Bellalin updateUserInfo failed", app.Output);
			Assert.Equal("MainUI", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void J16_TheFlashButtonTogglesTheTorchInBellalin()
		{
			App app = Bellalin().Do("call BellalinUI.OnFlashButton", "call BellalinUI.OnFlashButton");
			// Two presses switch the torch on and then off.
			Assert.Contains("torch: on\ntorch: off", app.Output.Replace("\r", ""));
		}

		[Fact]
		public void J17_AScreenshotInBellalinIsShownAndSavedToTheGallery()
		{
			App app = Bellalin().Do("call BellalinUI.OnSnapClicked", "frame");
			Assert.NotNull(app.Get<RawImage>("m_capturedImage").texture);
			// The Capture flag is reset by the frame after the snap.
			Assert.False(app.Get<Animator>("m_mainAnimator").GetBool("Capture"));
			// Exactly one PNG is written to the data folder's Gallery.
			Assert.Single(Directory.GetFiles(Path.Combine(app.Data, "Gallery"), "*.png"));
		}

		[Fact]
		public void J20_PhoneCallFromBellalin()
		{
			Assert.Contains("open URL: tel:+10000000000", Bellalin().Do("call BellalinUI.UI_PhoneCall").Output);
		}
	}
}
