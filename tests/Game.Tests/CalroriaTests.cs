// Jobs of the age-group scenes Calroria_2_3 … Calroria_5_6, run from MainUI through the age-pack tile: J49–J64.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Helpers build on each other: Scene downloads and opens an age pack, Scanned adds the scan,
	/// and Minigame adds the subject steps. Each test starts from the deepest helper it needs.
	/// </summary>
	public class CalroriaTests
	{
		/// <summary>
		/// Age suffixes shared by the scene, manager and character names.
		/// </summary>
		static readonly string[] Ages = { "2_3", "3_4", "4_5", "5_6" };
		/// <summary>
		/// Subject handler names; Awareness has no underscore before Btn, so J50 picks it
		/// separately.
		/// </summary>
		const string Math = "OnMath_BtnClicked", Language = "OnLanguage_BtnClicked", Awareness = "OnAwarenessBtnClicked";

		/// <summary>The manager of the scene: "call CalroriaSceneManager_x_y.".</summary>
		static string M(string age) => "call CalroriaSceneManager_" + age + ".";

		/// <summary>MainUI, the age packs, the pack downloaded and opened: its scene waits for the scan.</summary>
		static App Scene(string age) => new App().Do("key Escape", "call MainUiHandler.OnCalroriaClicked",
			"call Calroria_" + age + ".PuzzleScreenModule.DownloadButtonClicked", "wait 1", "click Calroria_" + age, "wait 4");

		/// <summary>
		/// 2.1 s covers the scan effect; J49 shows the particles and AR camera until then.
		/// </summary>
		static App Scanned(string age) => Scene(age).Do("scan Calroria", "wait 2.1");

		/// <summary>The intro and the subject's lesson skipped, and the subject's minigame opened.</summary>
		static App Minigame(string age, string subject) =>
			Scanned(age).Do(M(age) + "OnSkip_BtnClicked", M(age) + subject, M(age) + "OnSkip_BtnClicked", M(age) + "Minigame_BtnClicked");

		static bool Active(App app, string name) => app.Go(name).activeInHierarchy;
		/// <summary>
		/// The presenter's Animator state; subject lessons use the subject's name as the state.
		/// </summary>
		static string State(App app) => app.Get<Animator>("Character").CurrentState();
		static string Text(App app, string name) => app.Get<Text>(name).text;
		static string Sprite(App app, string name) => app.Get<Image>(name).sprite.name;
		/// <summary>The clips played since the output had that many characters.</summary>
		static string[] Said(App app, int from = 0) => Regex.Matches(app.Output.Substring(from), "audio: (\\S+)").Select(m => m.Groups[1].Value).ToArray();
		/// <summary>
		/// The last clip in the whole output, not just since a point.
		/// </summary>
		static string LastSaid(App app) => Said(app).Last();

		[Fact]
		public void J49_EachAgeSceneWaitsForTheScanThenShowsItsGameplayAndTheIntro()
		{
			// All four age scenes must behave alike.
			foreach (string age in Ages)
			{
				App app = Scene(age);
				Assert.Equal("Calroria_" + age, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				Assert.Contains("firebase: calroria_" + age, app.Output);
				Assert.True(Active(app, "m_scanScreen"));
				// The age's prefab clone exists only after the scan.
				Assert.False(Active(app, "calroria_" + age + "(Clone)"));
				app.Do("scan Calroria");
				Assert.Contains("analytics: CalroriaScanned", app.Output);
				Assert.True(Active(app, "m_particleEffect") && Active(app, "ARCamera"));
				app.Do("wait 2.1");
				// After the delay the scan objects are gone and the gameplay and intro are up.
				Assert.False(Active(app, "ARCamera") || Active(app, "m_particleEffect") || Active(app, "m_scanScreen"));
				Assert.True(Active(app, "calroria_" + age + "(Clone)") && Active(app, "m_animationScreen"));
				Assert.Equal("Intro", State(app));
				Assert.Equal("m_introClip", LastSaid(app));
			}
		}

		[Fact]
		public void J50_TheMathLessonOf2_3WalksTheCrocsCountsThemAndEndsOnOneToTen()
		{
			// For 2_3, skipping the intro then choosing Math opens the lesson.
			App app = Scanned("2_3").Do(M("2_3") + "OnSkip_BtnClicked", M("2_3") + Math);
			Assert.Equal("Math", State(app));
			Assert.True(Active(app, "m_mathSpecificGO0"));
			// The crocs appear only after 1.5 s of the lesson.
			Assert.False(Active(app, "Crocs"));
			app.Do("wait 1.5");
			Assert.True(Active(app, "Crocs"));
			// Walker0 has already moved past x=1 while Walker2 is still at 0, so the walkers move
			// one after another.
			Assert.True(app.Go("Walker0").transform.position.x > 1 && app.Go("Walker2").transform.position.x == 0);
			// Marks the output length so Said counts only clips after this point.
			int from = app.Output.Length;
			app.Do("wait 1");
			Assert.True(Active(app, "Walker0/_myCanvas"));
			app.Do("wait 2.5");
			// One count clip per walker, then the one-to-ten clip that Math2 opens with.
			Assert.Equal(new[] { "count1", "count2", "count3", "m_mathOneToTenClip" }, Said(app, from));
			Assert.Equal("Math2", State(app));
			// Ending the animation directly stands in for waiting it out.
			app.Do("call Character2_3.AnimationEnds");
			Assert.True(Active(app, "m_playGameScreen"));
			Assert.False(Active(app, "Crocs"));
			// The last walker is reset to its start for a replay.
			Assert.Equal(Vector3.zero, app.Go("Walker2").transform.localPosition);
		}

		[Fact]
		public void J50_LessonsPlayTheirSubjectEndInThePlayScreenAndRepeatReplaysThem()
		{
			// 2_3 is covered by the test above. For the other ages, ending the intro animation
			// leads straight to the subject screen.
			foreach (string age in Ages.Skip(1))
			{
				App app = Scanned(age).Do("call Character" + age + ".AnimationEnds");
				Assert.True(Active(app, "m_subjectChooseScreen"));
				foreach (string subject in new[] { "Math", "Language", "Awareness" })
				{
					app.Do(M(age) + (subject == "Awareness" ? Awareness : "On" + subject + "_BtnClicked"));
					Assert.Equal(subject, State(app));
					// The clip name is built from the subject, e.g. "Math" gives "m_mathClip".
					Assert.Equal("m_" + subject.ToLower() + "Clip", LastSaid(app));
					Assert.True(Active(app, "m_animationScreen"));
					Assert.Equal(subject == "Math", Active(app, "m_mathSpecificGO0"));
					app.Do("call Character" + age + ".AnimationEnds");
					// Only 3_4's Language lesson ends on its sound board (J57); every other lesson
					// ends on the play screen.
					Assert.True(Active(app, age == "3_4" && subject == "Language" ? "AlphabetSoundScreen" : "m_playGameScreen"));
					// Repeat restarts the same lesson state, and back returns to the subject
					// screen.
					app.Do(M(age) + "OnRepeat_BtnClicked");
					Assert.Equal(subject, State(app));
					app.Do(M(age) + "OnBack_BtnClicked");
					Assert.True(Active(app, "m_subjectChooseScreen"));
				}
			}
		}

		[Fact]
		public void J51_AMinigameOpensHelpsCompletesAndBackLeavesTheSceneForThePackPanel()
		{
			App app = Minigame("2_3", Math);
			// A minigame opens with its skip panel showing.
			Assert.True(Active(app, "MathGame") && Active(app, "CountGame/m_skipPanel"));
			// Help after skip reopens the panel and replays the intro clip.
			app.Do("call CalroriaCountGame.OnSkip_BtnCLicked", "call CalroriaCountGame.OnHelp_BtnClicked");
			Assert.True(Active(app, "CountGame/m_skipPanel"));
			Assert.Equal("m_introClip", LastSaid(app));
			// The help panel closes itself within 1.1 s.
			app.Do("wait 1.1");
			Assert.False(Active(app, "CountGame/m_skipPanel"));
			app.Do("call CalroriaCountGame.MinigameCompleted");
			Assert.False(Active(app, "MathGame"));
			Assert.True(Active(app, "m_playGameScreen"));
			// Back from the minigame returns to the same play screen as completing it.
			app.Do(M("2_3") + "Minigame_BtnClicked", "call CalroriaCountGame.OnBack_BtnClicked");
			Assert.False(Active(app, "MathGame"));
			Assert.True(Active(app, "m_playGameScreen"));
			// Two backs go from the play screen to the subject screen and then out of the scene.
			app.Do(M("2_3") + "OnBack_BtnClicked", M("2_3") + "OnBack_BtnClicked");
			Assert.True(Active(app, "m_loadingScreen"));
			// The pack's bundle reference is cleared on leaving.
			Assert.Null(AssetBundleManager.bundleRef);
			Assert.Contains("analytics: playTime_2_3_H playTime=", app.Output);
			app.Do("wait 3");
			// After loading, MainUI shows the pack panel the trip came from.
			Assert.True(Active(app, "m_packChoosePanel"));
		}

		[Fact]
		public void J51_HomeFromAMinigameEmptiesTheSceneStackAndStartsTheMenuAfresh()
		{
			// Home from the 5_6 coin game skips the pack panel and goes straight to the menu.
			App app = Minigame("5_6", Awareness).Do("call RandomCoinGenerator.OnHome_BtnClicked", "wait 3");
			Assert.Equal("MainUI", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.True(Active(app, "MainPanel"));
			Assert.False(Active(app, "m_packChoosePanel"));
		}

		[Fact]
		public void J52_CountingTheSpokenNumberOfCrocsFiveTimesEndsTheGameAndAWrongCountDoesNotCount()
		{
			App app = Minigame("2_3", Math).Do("call CalroriaCountGame.OnSkip_BtnCLicked");
			// Six rounds: round 0 is a wrong count, and the five right ones end the game.
			for (int round = 0; round < 6; round++)
			{
				// The spoken clip is "number" plus the count, e.g. "number4" gives a target of 4.
				int target = int.Parse(LastSaid(app).Substring("number".Length));
				// Round 0 taps one croc too few; with a target of 1 that is zero taps.
				int taps = round == 0 ? target - 1 : target;
				for (int i = 1; i <= taps; i++) app.Do("call CalroriaCountGame.OnCrocClicked Croc" + i);
				Assert.Equal(taps.ToString(), Text(app, "m_scoreTxt"));
				// A tapped croc is hidden, so Croc1 stays active only when nothing was tapped.
				Assert.False(taps > 0 && Active(app, "Croc1"));
				app.Do("call CalroriaCountGame.OnBoinkClicked");
				Assert.Equal(round == 0 ? "m_wrongClip" : "m_correctClip", LastSaid(app));
				Assert.False(Active(app, "CountGame/m_gameOverPnl"));
				// 1.1 s lets the feedback finish and the next round start.
				app.Do("wait 1.1");
			}
			Assert.True(Active(app, "CountGame/m_gameOverPnl"));
			app.Do("call CalroriaCountGame.OnRestart_BtnClicked");
			Assert.False(Active(app, "CountGame/m_gameOverPnl"));
			// Restart brings the crocs back.
			Assert.True(Active(app, "Croc1"));
		}

		/// <summary>Waits for the cloud of the target letter and taps it.</summary>
		static void TapTarget(App app)
		{
			// The letter asked for is shown in myText.
			string target = Text(app, "myText");
			// Waits at most 20 one-second steps for a cloud with that letter; First throws if none
			// came.
			for (int i = 0; i < 20 && !Clouds().Any(c => Letter(c) == target); i++) app.Do("wait 1");
			StandIn.Player.Player.Tap(Clouds().First(c => Letter(c) == target));
		}
		/// <summary>
		/// Only active clones count, so hidden clouds are left out.
		/// </summary>
		static GameObject[] Clouds() => Engine.LiveObjects().Where(g => g.name == "Cloud(Clone)" && g.activeInHierarchy).ToArray();
		static string Letter(GameObject cloud) => cloud.GetComponentInChildren<Text>().text;

		[Fact]
		public void J53_TappingTheCloudOfTheSpokenLetterFiveTimesEndsTheGameAndOtherCloudsAreWrong()
		{
			// A fixed seed makes the letters and clouds the same on every run.
			UnityEngine.Random.InitState(7);
			App app = Minigame("2_3", Language).Do("call Alphabet_Manager.OnSkip_BtnCLicked", "wait 1.1");
			string target = Text(app, "myText");
			// The round opens with the find prompt and then the letter's clip.
			Assert.Equal(new[] { "_findAudio", "letter" + target }, Said(app).TakeLast(2));
			Assert.Single(Clouds());
			app.Do("wait 4");
			// One cloud at first and a second after 4 s, so a wrong cloud is there to tap.
			Assert.Equal(2, Clouds().Length);
			StandIn.Player.Player.Tap(Clouds().First(c => Letter(c) != target));
			Assert.Equal("_wrongAudio", LastSaid(app));
			// A wrong tap counts as an attempt and as a false attempt.
			Assert.Equal((1, 1), (App.Find<Alphabet_Manager>().attempts, App.Find<Alphabet_Manager>().falseAttempts));
			for (int i = 0; i < 5; i++)
			{
				Assert.False(Active(app, "AlphabetGame/m_gameOverPnl"));
				TapTarget(app);
				// The correct clip may be followed by the next letter's clip, so the last two
				// clips are checked.
				Assert.Contains("_correctAudio", Said(app).TakeLast(2));
			}
			Assert.True(Active(app, "AlphabetGame/m_gameOverPnl"));
			app.Do("call Alphabet_Manager.OnReplay_BtnClicked");
			Assert.False(Active(app, "AlphabetGame/m_gameOverPnl"));
			// Replay clears every cloud.
			Assert.Empty(Clouds());
		}

		[Fact]
		public void J53_HomeFromThePausedAlphabetGameReachesTheMenu()
		{
			App app = Minigame("2_3", Language).Do("call Alphabet_Manager.OnSkip_BtnCLicked", "call Alphabet_Manager.PauseGame", "call Alphabet_Manager.OnHome_BtnClicked", "wait 5");
			Assert.Equal("MainUI", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			// Home from the paused game must leave time running at normal speed.
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void J53_HelpAndSkipDuringTheGameKeepTheCloudsComing()
		{
			App app = Minigame("2_3", Language).Do("call Alphabet_Manager.OnSkip_BtnCLicked", "wait 1.1", "call Alphabet_Manager.OnHelp_BtnClicked", "call Alphabet_Manager.OnSkip_BtnCLicked", "wait 4");
			// Help and skip mid-game must not stop the cloud spawning.
			Assert.Equal(2, Clouds().Length);
		}

		[Fact]
		public void J54_CookiesDroppedOnTheMugOfTheirColourStayThereAndFiveFullMugRoundsEndTheGame()
		{
			App app = Minigame("2_3", Awareness).Do("call ColorSortingManager2_3.OnSkip_BtnClicked");
			// Five rounds of seven cookies each.
			for (int round = 0; round < 5; round++)
			{
				for (int i = 0; i < 7; i++)
				{
					GameObject cookie = app.Go("Cookie" + i);
					// A cookie belongs on Mug0 if its colour matches Mug0's, otherwise on Mug1.
					string mug = cookie.GetComponent<ItemProperty>().color == app.Get<ItemProperty>("Mug0").color ? "Mug0" : "Mug1";
					if (round == 0 && i == 0)
					{
						// A drop on the wrong mug sends the cookie back under Cookies.
						app.Do("drag Cookie0 " + (mug == "Mug0" ? "Mug1" : "Mug0"));
						Assert.Equal("Cookies", cookie.transform.parent.name);
					}
					app.Do("drag Cookie" + i + " " + mug);
					Assert.Equal(mug, cookie.transform.parent.name);
				}
				// The correct clip plays once all seven cookies are placed.
				Assert.Equal("correctAudio", LastSaid(app));
				app.Do("wait 1.1");
				// After 1.1 s the cookies are back under Cookies for the next round.
				Assert.Equal("Cookies", app.Go("Cookie0").transform.parent.name);
			}
			Assert.True(Active(app, "ColorSorting/m_gameOverPanel"));
		}

		[Fact]
		public void J55_ChoosingTheBasketWithMoreOrLessFiveTimesShowsTheEndPanel()
		{
			App app = Minigame("3_4", Math);
			var game = App.Find<MoreLessManager>();
			// Six answers: round 0 is wrong and does not count toward the five.
			for (int round = 0; round < 6; round++)
			{
				// Round 1, the one after the wrong answer, is not checked for the question clip.
				if (round != 1) Assert.Equal(Text(app, "questionText") + "Audio", LastSaid(app));
				bool more = Text(app, "questionText") == "more", firstMore = game.ObjectInBasket_1 > game.ObjectInBasket_2;
				// Basket 1 is right when "more" matches it holding more; e.g. "more" with 3
				// against 5 gives basket 2.
				int right = more == firstMore ? 1 : 2;
				// 3 - right picks the other basket.
				app.Do("call MoreLessManager.CheckAnswer " + (round == 0 ? 3 - right : right));
				Assert.Equal(round == 0 ? "m_wrongAnswer" : "m_correctAnswer", LastSaid(app));
				Assert.Equal("fruit", Sprite(app, "Basket1/Item0").Substring(0, 5));
				app.Do("wait 1.1");
			}
			// Five attempts counted from six answers, so the wrong one is not counted.
			Assert.Equal(5, game.totalAttempts);
			Assert.True(Active(app, "myPanel3"));
		}

		[Fact]
		public void J56_PickingTheTwoPicturesThatBeginWithTheLetterFiveTimesEndsTheGame()
		{
			App app = Minigame("3_4", Language).Do("call BeginSoundGame.OnSkipBtnClicked");
			for (int round = 0; round < 6; round++)
			{
				string letter = Text(app, "m_mainTxt");
				if (round != 1) Assert.Equal("letter" + letter, LastSaid(app));
				var options = Enumerable.Range(0, 4).Select(i => "Option" + i).ToArray();
				// Exactly two of the four captions start with the letter.
				var right = options.Where(o => Text(app, o + "/Caption").StartsWith(letter)).ToArray();
				Assert.Equal(2, right.Length);
				// In round 0 the second pick is a picture that does not match.
				string second = round == 0 ? options.Except(right).First() : right[1];
				app.Do("call BeginSoundGame.OnOptionClicked " + right[0]);
				Assert.False(app.Get<Button>(right[0]).interactable);
				app.Do("call BeginSoundGame.OnOptionClicked " + second);
				Assert.Equal(round == 0 ? "m_wrongAudio" : "m_correctAudio", LastSaid(app));
				app.Do("wait 1.1");
				// After a wrong pair, the first pick becomes clickable again.
				if (round == 0) Assert.True(app.Get<Button>(right[0]).interactable);
			}
			Assert.True(Active(app, "BeginSound/m_gameOverPanel"));
		}

		[Fact]
		public void J57_AfterTheLanguageLessonOf3_4TheSoundBoardPlaysLettersAndBackGoesToThePlayScreen()
		{
			App app = Scanned("3_4").Do(M("3_4") + "OnSkip_BtnClicked", M("3_4") + Language, "call Character3_4.AnimationEnds");
			Assert.True(Active(app, "AlphabetSoundScreen"));
			// Index 2 on the board plays soundC.
			app.Do("call AlphabetSound_3_4.PlaySound 2");
			Assert.Equal("soundC", LastSaid(app));
			app.Do("call AlphabetSound_3_4.OnBack_BtnClicked");
			Assert.False(Active(app, "AlphabetSoundScreen"));
			Assert.True(Active(app, "m_playGameScreen"));
			// Choosing Language again and skipping the lesson lands on the play screen instead of
			// the sound board.
			app.Do(M("3_4") + "OnBack_BtnClicked", M("3_4") + Language, M("3_4") + "OnSkip_BtnClicked");
			Assert.True(Active(app, "m_playGameScreen"));
		}

		[Fact]
		public void J58_TappingTheNamedShapeFourTimesShowsPlayAgainAndAWrongShapeFlashesRed()
		{
			App app = Minigame("3_4", Awareness).Do("call ShapeManager.OnSkip_BtnClicked");
			// Round 0 only makes a wrong tap and keeps the same question, so four right taps end
			// the game.
			for (int round = 0; round < 5; round++)
			{
				string name = Text(app, "findShape");
				if (round != 1) Assert.Equal(name.ToLower() + "Audio", LastSaid(app));
				var shapes = Enumerable.Range(0, 4).Select(i => "Shape" + i).ToArray();
				// The right shape is the one whose sprite name equals the prompt text.
				string right = shapes.Single(s => Sprite(app, s) == name);
				if (round == 0)
				{
					string wrong = shapes.First(s => s != right);
					app.Do("call ShapeManager.CheckAnswer " + wrong);
					Assert.Equal(Color.red, app.Get<Image>(wrong).color);
					Assert.Equal("m_wrongAnswer", LastSaid(app));
					app.Do("wait 0.4");
					// The red flash is gone within 0.4 s.
					Assert.Equal(Color.white, app.Get<Image>(wrong).color);
					continue;
				}
				app.Do("call ShapeManager.CheckAnswer " + right, "wait 1.1");
			}
			Assert.True(Active(app, "playAgainPanel"));
			// The prompt is cleared when the game ends.
			Assert.Equal("", Text(app, "findShape"));
		}

		[Fact]
		public void J58_ASecondTapOnTheRightShapeCountsOnceAndOneOnAFlashingShapeKeepsItsShape()
		{
			App app = Minigame("3_4", Awareness).Do("call ShapeManager.OnSkip_BtnClicked");
			var shapes = Enumerable.Range(0, 4).Select(i => "Shape" + i).ToArray();
			string right = shapes.Single(s => Sprite(app, s) == Text(app, "findShape")), wrong = shapes.First(s => s != right), shape = Sprite(app, wrong);
			// Tapping the same wrong shape twice during its flash must not change its sprite.
			app.Do("call ShapeManager.CheckAnswer " + wrong, "call ShapeManager.CheckAnswer " + wrong, "wait 0.5");
			Assert.Equal(shape, Sprite(app, wrong));
			app.Do("call ShapeManager.CheckAnswer " + right, "call ShapeManager.CheckAnswer " + right, "wait 1.1");
			// Four taps, two on each shape, give 2 attempts: each double tap counts once.
			Assert.Equal(2, App.Find<ShapeManager>().attempts);
		}

		[Fact]
		public void J59_DroppingTheSumsTileOnTheAnswerSlotFiveTimesEndsTheGameAndOtherTilesGoBack()
		{
			App app = Minigame("4_5", Math).Do("call AddManager.OnSkip_BtnClicked");
			for (int round = 0; round < 6; round++)
			{
				int sum = int.Parse(Text(app, "m_quesFirstTxt")) + int.Parse(Text(app, "m_questionSecondTxt"));
				var tiles = Enumerable.Range(0, 4).Select(i => app.Go("Tile" + i)).ToArray();
				// Takes a tile with the sum in every round except round 0, where it takes a tile
				// without it.
				GameObject tile = tiles.First(t => (t.GetComponent<AddGameDragMe>().value == sum) != (round == 0));
				Vector3 at = tile.transform.position;
				app.Do("drag " + tile.name + " AnswerSlot");
				// The dragged tile returns to its place either way; a right tile is hidden and its
				// value shown in the slot.
				Assert.Equal(at, tile.transform.position);
				Assert.Equal(round != 0, !tile.GetComponent<Image>().enabled);
				Assert.Equal(round == 0 ? "" : sum.ToString(), Text(app, "AnswerSlot"));
				Assert.Equal(round == 0 ? "m_wringClip" : "m_correctClip", LastSaid(app));
				app.Do("wait 1.1");
			}
			Assert.True(Active(app, "Addition/m_gameOverPnl"));
		}

		[Fact]
		public void J60_PickingTheTwoRhymingPicturesFiveTimesShowsPlayAgain()
		{
			App app = Minigame("4_5", Language).Do("call RhymingWordManager.OnSkip_BtnClicked");
			var game = App.Find<RhymingWordManager>();
			for (int round = 0; round < 6; round++)
			{
				// The pair is the two indices whose rhyming word occurs exactly twice among the
				// four.
				int[] pair = Enumerable.Range(0, 4).Where(i => Enumerable.Range(0, 4).Count(j => game.rhymingWord[j] == game.rhymingWord[i]) == 2).ToArray();
				Assert.Equal(2, pair.Length);
				Assert.Equal(game.question[pair[0]].sprite.name, Text(app, pair[0] + "/Caption"));
				// Round 0 pairs the first rhyme with a picture outside the pair.
				int second = round == 0 ? Enumerable.Range(0, 4).Except(pair).First() : pair[1];
				app.Do("call RhymingWordManager.CheckAnswer " + pair[0], "call RhymingWordManager.CheckAnswer " + second);
				Assert.Equal(round == 0 ? "wrongAudio" : "correctAudio", LastSaid(app));
				app.Do("wait 1.1");
			}
			Assert.True(Active(app, "playAgainPanel"));
			app.Do("call RhymingWordManager.PlayAgain");
			Assert.False(Active(app, "playAgainPanel"));
		}

		[Fact]
		public void J61_PicturesSortedIntoTheBasketsOfTheirColourFiveTimesEndTheGameAndWrongOnesComeBack()
		{
			App app = Minigame("4_5", Awareness).Do("call ImageManager.OnSkip_BtnClicked");
			for (int round = 0; round < 5; round++)
			{
				// Ten pictures per round, each dropped on the basket named after its colour.
				for (int i = 0; i < 10; i++)
				{
					var colour = app.Get<ItemProperty>("Picture" + i).color;
					// Round 0 sends Picture0 to the other basket, Green for red and Red otherwise.
					app.Do("drag Picture" + i + " " + (round == 0 && i == 0 ? (colour == ItemProperty.ColorType.Red ? "Green" : "Red") : colour.ToString()) + "Basket");
				}
				if (round == 0)
				{
					// A dropped picture cannot be dragged until the answer is checked.
					Assert.False(app.Get<DragDrop>("Picture0").enabled);
					app.Do("call ImageManager.CheckAnswer");
					Assert.Equal("wrongAudio", LastSaid(app));
					// The check sends the misplaced picture back under Pictures and makes it
					// draggable again.
					Assert.Equal("Pictures", app.Go("Picture0").transform.parent.name);
					Assert.True(app.Get<DragDrop>("Picture0").enabled);
					app.Do("wait 1.1", "drag Picture0 " + app.Get<ItemProperty>("Picture0").color + "Basket");
				}
				app.Do("call ImageManager.CheckAnswer");
				Assert.Equal("correctAudio", LastSaid(app));
				app.Do("wait 1.1");
				// After a right round, the pictures are dealt back under Pictures.
				Assert.Equal("Pictures", app.Go("Picture9").transform.parent.name);
			}
			Assert.True(Active(app, "ImageSort/gameOverPnl"));
		}

		[Fact]
		public void J61_ColoursWithTwoPicturesEachStillDealARound()
		{
			App app = Minigame("4_5", Awareness);
			// Cuts every colour's picture list to two before the round is dealt.
			foreach (var colour in App.Find<ImageManager>()._colorPics) colour.ColorPic = colour.ColorPic.Take(2).ToArray();
			app.Do("call ImageManager.OnSkip_BtnClicked");
			// Each of the ten pictures still gets a sprite named after its own colour.
			Assert.All(Enumerable.Range(0, 10).Select(i => "Picture" + i), p => Assert.StartsWith(app.Get<ItemProperty>(p).color.ToString(), Sprite(app, p)));
		}

		[Fact]
		public void J62_TappingTheDifferenceFiveTimesEndsTheGameAndAWrongAnswerTurnsRed()
		{
			App app = Minigame("5_6", Math).Do("call SubtractionManager.OnSkip_BtnClicked", "wait 3.1");
			for (int round = 0; round < 6; round++)
			{
				// Parses a question such as "7-3=" into 7 and 3, giving the answer "4".
				string[] q = Text(app, "m_questionTxt").TrimEnd('=').Split('-');
				string answer = (int.Parse(q[0]) - int.Parse(q[1])).ToString();
				// Takes the right label, or in round 0 any label that is wrong.
				string button = Enumerable.Range(0, 4).Select(i => "Answer" + i).First(b => (Text(app, b + "/Label") == answer) != (round == 0));
				app.Do("call SubtractionManager.CheckAnswer " + button);
				Assert.Equal(round == 0 ? Color.red : Color.green, app.Get<Image>(button).color);
				Assert.Equal(round == 0 ? "wrongAud" : "correctAud", LastSaid(app));
				// A right answer needs 5.1 s before the next question, a wrong one 1.1 s.
				app.Do("wait " + (round == 0 ? 1.1 : 5.1));
			}
			Assert.True(Active(app, "Subtraction/m_gameOverPnl"));
		}

		[Fact]
		public void J63_PicturesDroppedInAlphabeticalOrderFiveTimesEndTheGameAndWrongSlotsAreBlanked()
		{
			App app = Minigame("5_6", Language).Do("call AlphabeticalOrderGame.OnSkip_BtnClicked");
			for (int round = 0; round < 5; round++)
			{
				// Orders the pictures by the first letter of their sprite names.
				string[] sorted = Enumerable.Range(0, 4).Select(i => "Picture" + i).OrderBy(p => Sprite(app, p)[0]).ToArray();
				if (round == 0)
				{
					// Round 0 swaps the first two, places the third right and leaves Slot3 empty.
					app.Do("drag " + sorted[1] + " Slot0", "drag " + sorted[0] + " Slot1", "drag " + sorted[2] + " Slot2", "call AlphabeticalOrderGame.CheckAnswer");
					// The check blanks the wrong and empty slots back to mySprite and keeps the
					// right one.
					Assert.Equal(new[] { "mySprite", "mySprite", Sprite(app, sorted[2]), "mySprite" }, Enumerable.Range(0, 4).Select(i => Sprite(app, "Slot" + i)));
					Assert.Equal("wrongAud", LastSaid(app));
					app.Do("wait 1.1");
				}
				for (int i = 0; i < 4; i++) app.Do("drag " + sorted[i] + " Slot" + i);
				// No object named "icon" is left once all four are placed.
				Assert.Null(Engine.FindAny("icon"));
				app.Do("call AlphabeticalOrderGame.CheckAnswer");
				Assert.Equal("correctAud", LastSaid(app));
				app.Do("wait 1.4");
			}
			Assert.True(Active(app, "AlphabeticalOrder/m_gameOverPnl"));
		}

		/// <summary>Drops coins making the target sum (or none) into the tray and checks.</summary>
		static void PaySum(App app, bool right)
		{
			// One coin per holder tagged "1" to "6", each coin being the holder's first child.
			GameObject[] coins = Enumerable.Range(1, 6).Select(i => GameObject.FindGameObjectWithTag(i.ToString()).transform.GetChild(0).gameObject).ToArray();
			int target = int.Parse(Text(app, "Sum"));
			// Tries every bitmask 1–63 over the six coins, e.g. 5 means coins 0 and 2, and takes
			// the first whose values reach the target. A coin's value is parsed from its tag after
			// the first four characters. First throws if no subset fits.
			int set = Enumerable.Range(1, 63).First(s => Enumerable.Range(0, 6).Where(i => (s >> i & 1) == 1).Sum(i => int.Parse(coins[i].tag.Substring(4))) == target);
			// With right false, nothing is dropped and an empty tray is checked.
			if (right) foreach (int i in Enumerable.Range(0, 6).Where(i => (set >> i & 1) == 1)) StandIn.Player.Player.Drag(coins[i], app.Go("Tray"));
			// One frame lets the drops register before validate runs.
			app.Do("frame", "call DropMeCoinGame.validate");
		}

		[Fact]
		public void J64_CoinsDroppedToTheTargetSumFiveTimesEndTheGameAndAWrongSumRebuildsTheSameCoins()
		{
			App app = Minigame("5_6", Awareness).Do("call RandomCoinGenerator.OnSkip_BtnCLicked");
			// The coin tags in holder order, used to compare the deal before and after.
			string Coins() => string.Join(",", Enumerable.Range(1, 6).Select(i => GameObject.FindGameObjectWithTag(i.ToString()).transform.GetChild(0).tag));
			string before = Coins();
			PaySum(app, false);
			Assert.Equal("m_wrongAud", LastSaid(app));
			app.Do("wait 1.1");
			// A wrong sum leaves the same coins dealt.
			Assert.Equal(before, Coins());
			for (int round = 0; round < 5; round++)
			{
				PaySum(app, true);
				Assert.Equal("m_correctAud", LastSaid(app));
				// Input is blocked while the right-answer feedback plays.
				Assert.False(App.Find<RandomCoinGenerator>().interactable);
				app.Do("wait 1.4");
			}
			Assert.True(Active(app, "Coins/m_gameOverPnl"));
		}

		[Fact]
		public void J64_WithTheSixSlotsFullAReopenedGameTakesNoMoreCoins()
		{
			App app = Minigame("5_6", Awareness).Do("call RandomCoinGenerator.OnSkip_BtnCLicked");
			GameObject Coin(int i) => GameObject.FindGameObjectWithTag(i.ToString()).transform.GetChild(0).gameObject;
			// Three coins go to the tray, one frame each.
			for (int i = 1; i <= 3; i++) { StandIn.Player.Player.Drag(Coin(i), app.Go("Tray")); app.Do("frame"); }
			app.Do("call RandomCoinGenerator.OnBack_BtnClicked", M("5_6") + "Minigame_BtnClicked", "call RandomCoinGenerator.OnSkip_BtnCLicked");
			for (int i = 1; i <= 6; i++) { StandIn.Player.Player.Drag(Coin(i), app.Go("Tray")); app.Do("frame"); }
			// After reopening, dragging all six coins still leaves exactly three holders with a
			// coin.
			Assert.Equal(3, Enumerable.Range(1, 6).Count(i => GameObject.FindGameObjectWithTag(i.ToString()).transform.childCount > 0));
		}

		[Fact]
		public void InTestModeTheIntroStartsWithoutAScanAndAScanIsReportedOnce()
		{
			// Loads the scene directly and turns test mode on instead of scanning.
			App app = new App().Do("key Escape", "call MainUiHandler.OnCalroriaClicked", "call Calroria_4_5.PuzzleScreenModule.DownloadButtonClicked", "wait 1",
				"load Calroria_4_5", "set CalroriaSceneManager_4_5.m_testMode true", "wait 0.5");
			// In test mode the scan screen and AR camera stay off and the intro starts.
			Assert.False(Active(app, "m_scanScreen") || Active(app, "ARCamera"));
			Assert.Equal("Intro", State(app));
			// Losing the target and scanning again must not log a second scan.
			app = Scanned("4_5").Do("lose Calroria", "scan Calroria", "wait 2.1");
			Assert.Single(Regex.Matches(app.Output, "CalroriaScanned"));
		}

		[Fact]
		public void The2_3PresenterChainsItsClipsAndEveryStateChangeCutsTheChain()
		{
			// The 2_3 intro chains m_introClip2 about a second after the scan.
			Assert.Equal("m_introClip2", LastSaid(Scanned("2_3").Do("wait 1")));
			App app = Scanned("2_3").Do(M("2_3") + "OnSkip_BtnClicked", "wait 1.5");
			// Skipping cuts that chain.
			Assert.DoesNotContain("m_introClip2", Said(app));
			app.Do(M("2_3") + Math, M("2_3") + "OnBack_BtnClicked", "wait 2");
			// Back during the Math lesson stops its clips and crocs and returns to Idle.
			Assert.DoesNotContain("m_mathCrocClip", Said(app));
			Assert.False(Active(app, "Crocs"));
			Assert.Equal("Idle", State(app));
		}

		[Fact]
		public void WithoutAChosenSubjectRepeatAndMinigameOpenNothingAndBackWalksUpToLeavingTheScene()
		{
			// With no subject chosen, repeat and minigame leave the subject screen as it is.
			App app = Scanned("5_6").Do(M("5_6") + "OnSkip_BtnClicked", M("5_6") + "OnRepeat_BtnClicked", M("5_6") + "Minigame_BtnClicked");
			Assert.True(Active(app, "m_subjectChooseScreen"));
			Assert.False(Active(app, "MathGame") || Active(app, "LanguageGame") || Active(app, "AwarenessGame"));
			app.Do(M("5_6") + "OnBack_BtnClicked");
			// Back from the subject screen first steps to the play screen, then back again.
			Assert.True(Active(app, "m_playGameScreen"));
			app.Do(M("5_6") + "OnBack_BtnClicked");
			Assert.True(Active(app, "m_subjectChooseScreen"));
			Assert.False(Active(app, "m_loadingScreen"));
			// For 3_4, back right after the scan leaves the scene.
			Assert.True(Active(Scanned("3_4").Do(M("3_4") + "OnBack_BtnClicked"), "m_loadingScreen"));
		}
	}
}
