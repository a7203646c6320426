// Jobs of the AR characters, scanned on their sheets (or flash cards) and driven by the scene's buttons and taps: J23–J32.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test builds its own App, drives it with Do command strings (key, set, call, wait, scan,
	/// lose, tap, click, add, frame), then asserts on objects reached through Go and on lines
	/// written to Output; the static helpers below share no state, so tests do not depend on each
	/// other's order.
	/// </summary>
	public class CharacterTests
	{
		/// <summary>MainUI, then a colouring sheet of that module with these targets, scanned.</summary>
		static App Sheet(string module, params string[] targets) => new App().Do("key Escape", "set LionSheet.ImageTargetElement.uiModule " + module,
			"set LionSheet.ImageTargetElement.imageTarget " + string.Join(" ", targets), "call LionSheet.ImageTargetElement.OnClicked", "wait 3", "scan " + targets[0]);

		/// <summary>MainUI, then the old transport sheets (chosen in the colouring pack's popup) with these targets, scanned.</summary>
		static App OldTransport(params string[] targets) => new App().Do("key Escape", "set JungleSafari.ColorScreenModule.uiModule Transport",
			"set JungleSafari.ColorScreenModule.imageTarget " + string.Join(" ", targets), "set JungleSafari.ColorScreenModule.LearnGames", "call JungleSafari.ColorScreenModule.OldTransportSelected", "wait 3", "scan " + targets[0]);

		/// <summary>MainUI (or the menu the app is back in), then the flash-card scene with that card seen.</summary>
		static App Card(string card, App app = null) => (app ?? new App().Do("key Escape")).Do("call MainUiHandler.UI_OpenSuperBigSheetPanel", "call FlashCards.SuperBigPanel.UI_DownloadFlashCards", "wait 1",
			"call FlashCards.SuperBigPanel.UI_LoadFlashCardScene", "wait 3", "scan " + card);

		/// <summary>
		/// A character's moving body is the child named Character under its root object, so
		/// positions and the Animator are read there rather than on the root; Go takes a slash path
		/// such as "lion/Character".
		/// </summary>
		static Transform Body(App app, string character) => app.Go(character + "/Character").transform;
		/// <summary>
		/// Gives the state name from CurrentState on the body's Animator, which the tests compare
		/// with names such as Attack, Idle or FlySequence.
		/// </summary>
		static string State(App app, string character) => Body(app, character).GetComponent<Animator>().CurrentState();
		/// <summary>
		/// Uses activeInHierarchy, so an object counts as hidden when it or any parent is off; the
		/// monument check at the end of the scanned-sheet test uses activeSelf instead to look at
		/// the snow objects themselves.
		/// </summary>
		static bool Active(App app, string name) => app.Go(name).activeInHierarchy;
		/// <summary>
		/// Counts whole lines of Output equal to the text: carriage returns are removed first so
		/// CRLF line ends still match. Example: "vibrate\r\nvibrate\n" becomes
		/// "vibrate\nvibrate\n", splits into "vibrate", "vibrate", "" and counts 2; a line "vibrate
		/// twice" would not count.
		/// </summary>
		static int Count(App app, string line) => app.Output.Replace("\r", "").Split('\n').Count(l => l == line);

		/// <summary>
		/// Motion lands on float positions, so points match within 0.01 in straight-line distance;
		/// the message carries both vectors when a run misses.
		/// </summary>
		static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);

		/// <summary>
		/// Action One gives Attack with one vibrate and Action Two gives Sound. The audio count is
		/// taken over all of Output so far, not just this press. A tap sets Run until the lion
		/// reaches the point, and Action Four then sends Food to the first eat point with its
		/// appear effect.
		/// </summary>
		[Fact]
		public void J23_TheLionAttacksSoundsRunsToTheTappedPointAndEatsAtTheNextEatPoint()
		{
			App app = Sheet("Animals", "Lion").Do("call SceneUIHandler.OnActionOne");
			Assert.Equal("Attack", State(app, "lion"));
			Assert.Equal(1, Count(app, "vibrate"));
			app.Do("wait 1", "call SceneUIHandler.OnActionTwo");
			Assert.Equal("Sound", State(app, "lion"));
			Assert.Equal(2, Count(app, "audio: sound"));
			app.Do("wait 1", "tap MovementPlane 4 0 4");
			Assert.True(Body(app, "lion").GetComponent<Animator>().GetBool("Run"));
			// The touch effect is placed two units under the tapped point, so a tap at (4,0,4)
			// puts it at (4,-2,4); the card scene below puts it 3.5 under.
			Near(new Vector3(4, -2, 4), app.Go("TouchPFX(Clone)").transform.position);
			app.Do("wait 2");
			Near(new Vector3(4, 0, 4), Body(app, "lion").position);
			Assert.False(Body(app, "lion").GetComponent<Animator>().GetBool("Run"));
			app.Do("call SceneUIHandler.OnActionFour");
			Near(app.Go("lion/EatPoint1").transform.position, app.Go("lion/Food").transform.position);
			Assert.True(Active(app, "lion/Food/m_appearFX"));
			app.Do("wait 3");
			// The eat step is seen only as a logged error line "Eat" three seconds after Action
			// Four; by then the appear effect is off.
			Assert.Contains("log error: Eat", app.Output);
			Assert.False(Active(app, "lion/Food/m_appearFX"));
			// Ten more seconds, thirteen after Action Four, end the meal: the food's animator
			// object is hidden and its finish effect is shown.
			app.Do("wait 10");
			Assert.False(Active(app, "lion/Food/m_animator"));
			Assert.True(Active(app, "lion/Food/m_finishFX"));
		}

		/// <summary>
		/// The puzzle scene is given two targets, but only the scanned Triceratops is shown and
		/// acts. Scanning the Quetzalcoatlus hides the Triceratops. The same ground tap then lifts
		/// the flyer above y = 2 within half a second, and it lands on the point two seconds later.
		/// </summary>
		[Fact]
		public void J23_OnThePuzzleOnlyTheScannedDinosaurActsAndTheFlyingReptileFliesToTheTap()
		{
			App app = new App().Do("key Escape", "call MainUiHandler.OnPuzzleClicked", "set DinoPuzzle.PuzzleScreenModule.imageTarget Triceratops Quetzalcoatlus",
				"call DinoPuzzle.PuzzleScreenModule.OnClicked", "wait 3", "scan Triceratops", "call SceneUIHandler.OnActionOne");
			Assert.Equal("Attack", State(app, "triceratops"));
			Assert.False(Active(app, "quetzalcoatlus"));
			app.Do("wait 1", "tap MovementPlane 0 0 5", "wait 2.5");
			Near(new Vector3(0, 0, 5), Body(app, "triceratops").position);
			app.Do("scan Quetzalcoatlus", "tap MovementPlane 0 0 5", "wait 0.5");
			Assert.False(Active(app, "triceratops"));
			Assert.True(Body(app, "quetzalcoatlus").position.y > 2f);
			app.Do("wait 2");
			Near(new Vector3(0, 0, 5), Body(app, "quetzalcoatlus").position);
			// The two waits add up to fourteen seconds after Action Four, past the thirteen the
			// lion needed for its finish effect.
			app.Do("call SceneUIHandler.OnActionFour", "wait 4", "wait 10");
			Assert.True(Active(app, "quetzalcoatlus/Food/m_finishFX"));
		}

		/// <summary>
		/// Card characters are spawned as clones, so paths start with "lion(Clone)". A tap at
		/// (2,0,0) moves the body there in one second with the touch effect 3.5 below. The meal
		/// started by Action Three does not finish on its own, even after fourteen seconds. Only
		/// UI_EatToFalse shows the finish effect.
		/// </summary>
		[Fact]
		public void J23_TheLionCardRunsOnTheCardAndEatsUntilItsEatingIsEnded()
		{
			App app = Card("lion").Do("tap MovementPlane 2 0 0", "wait 1");
			Near(new Vector3(2, 0, 0), app.Go("lion(Clone)/Character").transform.position);
			Near(new Vector3(2, -3.5f, 0), app.Go("TouchPFX(Clone)").transform.position);
			app.Do("call SceneUIHandler.OnActionThree", "wait 14");
			Assert.False(Active(app, "lion(Clone)/Food/m_finishFX"));
			app.Do("call ARJungleCharacterScript.UI_EatToFalse");
			Assert.True(Active(app, "lion(Clone)/Food/m_finishFX"));
		}

		/// <summary>
		/// Night is decided by the test machine's clock: Hour &gt; 19 means the night path runs
		/// only from 20:00 to 23:59. At 21:00 the wake button, Sleep state and Zzz object must
		/// show. At 10:00 the dinosaur must be Idle with none of them.
		/// </summary>
		[Fact]
		public void J24_AtNightTheCharactersSleepUntilWokenAndRainIsOnForAllDropsOrNone()
		{
			bool night = DateTime.Now.Hour > 19;
			App app = new App().Do("key Escape", "call MainUiHandler.OnPuzzleClicked", "call DinoPuzzle.PuzzleScreenModule.OnClicked", "wait 3", "scan Triceratops");
			Assert.Equal(night, Active(app, "m_cancelSleep_GO"));
			Assert.Equal(night ? "Sleep" : "Idle", State(app, "triceratops"));
			Assert.Equal(night, Active(app, "triceratops/Character/sleep_GO/Zzz"));
			if (night)
			{
				app.Do("click CancelSleep");
				Assert.Equal("Idle", State(app, "triceratops"));
				Assert.False(Body(app, "triceratops").GetComponent<Animator>().GetBool("Sleep"));
				Assert.False(Active(app, "m_cancelSleep_GO"));
			}
			// Distinct over the activeSelf values of Rain's direct children must give exactly one
			// value, so all drops are on or all are off; a mix gives two, and a Rain with no
			// children gives zero and fails too.
			Assert.True(app.Go("Rain").transform.Cast<Transform>().Select(t => t.gameObject.activeSelf).Distinct().Count() == 1);
		}

		/// <summary>
		/// Night is forced with m_isNight on each dinosaur in turn, and both are scanned and lost
		/// again, so both have slept. After the last scan only the Stegosaurus is shown.
		/// CancelSleep must clear Sleep on that one alone and leave the hidden Triceratops's Sleep
		/// flag true.
		/// </summary>
		[Fact]
		public void J24_TheWakeButtonWakesOnlyTheDinosaurShownNotOneSleepingAtNightEarlier()
		{
			App app = new App().Do("key Escape", "call MainUiHandler.OnPuzzleClicked", "set DinoPuzzle.PuzzleScreenModule.imageTarget Triceratops Stegosaurus",
				"call DinoPuzzle.PuzzleScreenModule.OnClicked", "wait 3", "scan Triceratops", "set DinoCharacterBehaviour.m_isNight true", "lose Triceratops",
				"scan Stegosaurus", "set DinoCharacterBehaviour.m_isNight true", "lose Stegosaurus", "scan Triceratops", "lose Triceratops", "scan Stegosaurus");
			Assert.Equal(("Sleep", false), (State(app, "stegosaurus"), Active(app, "triceratops")));
			app.Do("click CancelSleep");
			Assert.False(Body(app, "stegosaurus").GetComponent<Animator>().GetBool("Sleep"));
			Assert.True(Body(app, "triceratops").GetComponent<Animator>().GetBool("Sleep"));
		}

		/// <summary>
		/// Each pass presses Four, One, Four while a trip may already be running: the state stays
		/// Run and Food sits on the pass's eat point, taken in the order 1, 2, 0. A tap to (5,0,5)
		/// three seconds in still leaves the lion at the eat point. Since Action One alone vibrates
		/// in the lion test above, zero vibrate lines show One was blocked in every pass.
		/// </summary>
		[Fact]
		public void J23_EatTripsGoToTheEatPointsInTurnAndBlockTheOtherActions()
		{
			App app = Sheet("Animals", "Lion");
			foreach (int point in new[] { 1, 2, 0 })
			{
				app.Do("call SceneUIHandler.OnActionFour", "call SceneUIHandler.OnActionOne", "call SceneUIHandler.OnActionFour");
				Assert.Equal("Run", State(app, "lion"));
				Near(app.Go("lion/EatPoint" + point).transform.position, app.Go("lion/Food").transform.position);
				app.Do("wait 3", "tap MovementPlane 5 0 5");
				Near(app.Go("lion/EatPoint" + point).transform.position, Body(app, "lion").position);
				app.Do("wait 10");
			}
			Assert.Equal(0, Count(app, "vibrate"));
		}

		/// <summary>
		/// Walk mode is chosen with Action One (walk panel shown). After five seconds the duck has
		/// stopped 1.2 to 2 units short of (0,0,8), with its NavMeshAgent off. In fly mode, a
		/// second tap to (5,0,5) two seconds into the flight does not change the target. The duck
		/// goes above y = 3 and ends on (0,0,-4). The two vibrate lines are counted over the whole
		/// run.
		/// </summary>
		[Fact]
		public void J25_ADuckWalksUntilNearlyThereThenFliesAnArcToTheTappedPoint()
		{
			App app = Sheet("Birds", "Duck").Do("call SceneUIHandler.OnActionOne");
			Assert.True(Active(app, "m_walkPanel"));
			app.Do("tap MovementPlane 0 0 8");
			Assert.Equal("IdleToWalk", State(app, "duck"));
			app.Do("wait 5");
			float left = Vector3.Distance(new Vector3(0, 0, 8), Body(app, "duck").position);
			Assert.InRange(left, 1.2f, 2f);
			Assert.False(Body(app, "duck").GetComponent<NavMeshAgent>().enabled);
			app.Do("call SceneUIHandler.OnActionTwo", "tap MovementPlane 0 0 -4");
			Assert.True(Active(app, "m_flyPanel"));
			Assert.Equal("FlySequence", State(app, "duck"));
			app.Do("tap MovementPlane 5 0 5", "wait 2");
			Assert.True(Body(app, "duck").position.y > 3f);
			app.Do("wait 6");
			Near(new Vector3(0, 0, -4), Body(app, "duck").position);
			Assert.Equal(2, Count(app, "vibrate"));
		}

		/// <summary>
		/// Each row is bird, climb time and peak: after the climb wait the body must be above peak
		/// - 1. Example: Sparrow after 1.5 s must be above 7, the others after 3.6 s above 11. Five
		/// seconds later the bird is on (0,0,12). Object names are the lower-cased sheet names,
		/// "Flamingo" to "flamingo".
		/// </summary>
		[Fact]
		public void J25_ALongFlightClimbsToItsPeakBeforeItComesDownOnTheTappedPoint()
		{
			foreach ((string bird, string climb, float peak) in new[] { ("Flamingo", "3.6", 12f), ("Pigeon", "3.6", 12f), ("Sparrow", "1.5", 8f), ("Parrot", "3.6", 12f), ("Peacock", "3.6", 12f) })
			{
				App app = Sheet("Birds", bird).Do("call SceneUIHandler.OnActionTwo", "tap MovementPlane 0 0 12", "wait " + climb);
				Assert.True(Body(app, bird.ToLower()).position.y > peak - 1, bird + " was at " + Body(app, bird.ToLower()).position);
				app.Do("wait 5");
				Near(new Vector3(0, 0, 12), Body(app, bird.ToLower()).position);
			}
		}

		/// <summary>
		/// The card duck flies to (0,0,6) within six seconds. The Penguin sheet turns the fly
		/// request into a walk: the logged message names the reason, and the state becomes
		/// IdleToWalk.
		/// </summary>
		[Fact]
		public void J25_TheCardDuckFliesAndABirdThatCannotFlyWalks()
		{
			App app = Card("duck").Do("call SceneUIHandler.OnActionTwo", "tap MovementPlane 0 0 6", "wait 6");
			Near(new Vector3(0, 0, 6), app.Go("duck(Clone)/Character").transform.position);
			app = Sheet("Birds", "Penguin").Do("call SceneUIHandler.OnActionTwo", "tap MovementPlane 4 0 0");
			Assert.Contains("log error: UI_Fly: Penguin cannot fly, so it will walk (if current state is idle)", app.Output);
			Assert.Equal("IdleToWalk", State(app, "penguin"));
		}

		/// <summary>
		/// One card scene serves every row: the duck was already seen by Card, so its pass only
		/// steps a frame, and each later bird is added. Flamingo waits 4.9 s and must be above 7;
		/// the others wait 2.9 s and must be above 8. Here the check is strict, with no minus one.
		/// Each must stand on (0,0,9) 3.2 s later.
		/// </summary>
		[Fact]
		public void J25_ALongFlightOfACardBirdClimbsToItsPeakBeforeItComesDown()
		{
			App app = Card("duck");
			foreach ((string bird, string climb, float peak) in new[] { ("duck", "2.9", 8f), ("pigeon", "2.9", 8f), ("eagle", "2.9", 8f), ("parrot", "2.9", 8f), ("peacock", "2.9", 8f), ("flamingo", "4.9", 7f) })
			{
				app.Do(bird == "duck" ? "frame" : "add " + bird, "call SceneUIHandler.OnActionTwo", "tap MovementPlane 0 0 9", "wait " + climb);
				Assert.True(app.Go(bird + "(Clone)/Character").transform.position.y > peak, bird + " was at " + app.Go(bird + "(Clone)/Character").transform.position);
				app.Do("wait 3.2");
				Near(new Vector3(0, 0, 9), app.Go(bird + "(Clone)/Character").transform.position);
			}
		}

		/// <summary>
		/// The Penguin sheet's walk mode is opened, then Escape and three seconds leave that scene,
		/// and Card goes on from the menu the app is back in. The tap must then move the card duck,
		/// and no UI_Walk line may appear, so the sheet's walk handling did not outlive its scene.
		/// </summary>
		[Fact]
		public void J25_ABirdsWalkHandlerGoesWithItsSceneSoTheNextCardTakesTheTap()
		{
			App app = Card("duck", Sheet("Birds", "Penguin").Do("call SceneUIHandler.OnActionOne", "key Escape", "wait 3")).Do("tap MovementPlane 0 0 6", "wait 6");
			Assert.DoesNotContain("UI_Walk", app.Output);
			Near(new Vector3(0, 0, 6), app.Go("duck(Clone)/Character").transform.position);
		}

		/// <summary>
		/// Four pressed in the same moment as Three is refused while the duck is in IdleToSound, so
		/// no food shows. One second later it gives IdleToEat with the popup effect. The food is
		/// still shown at 11.9 s and gone at 12.1 s. Food_Finished is searched with inactive
		/// children included, so Single finds it whatever its state, and then it must be active.
		/// </summary>
		[Fact]
		public void J26_ABirdSingsAndEatsOnlyFromIdleAndItsFoodHidesAfterTwelveSeconds()
		{
			App app = Sheet("Birds", "Duck").Do("call SceneUIHandler.OnActionThree", "call SceneUIHandler.OnActionFour");
			Assert.Equal("IdleToSound", State(app, "duck"));
			Assert.Equal(1, Count(app, "audio: duck"));
			Assert.False(Active(app, "duck/vegFood_GO"));
			app.Do("wait 1", "call SceneUIHandler.OnActionFour");
			Assert.Equal("IdleToEat", State(app, "duck"));
			Assert.True(Active(app, "duck/vegFood_GO/Food_Popup_FX"));
			app.Do("wait 11.9");
			Assert.True(Active(app, "duck/vegFood_GO"));
			app.Do("wait 0.2");
			Assert.False(Active(app, "duck/vegFood_GO"));
			Assert.True(app.Go("duck").GetComponentsInChildren<Transform>(true).Single(t => t.name == "Food_Finished").gameObject.activeInHierarchy);
		}

		/// <summary>
		/// The waits bracket each lifetime: the pigeon's food is gone at 8.1 s, and the ostrich's
		/// is still shown at 23.9 s and gone at 24.1 s.
		/// </summary>
		[Fact]
		public void J26_ThePigeonsFoodHidesAfterEightSecondsAndTheOstrichsAfterTwentyFour()
		{
			App app = Sheet("Birds", "Pigeon", "Ostrich").Do("call SceneUIHandler.OnActionFour", "wait 8.1");
			Assert.False(Active(app, "pigeon/vegFood_GO"));
			app.Do("scan Ostrich", "call SceneUIHandler.OnActionFour", "wait 23.9");
			Assert.True(Active(app, "ostrich/vegFood_GO"));
			app.Do("wait 0.2");
			Assert.False(Active(app, "ostrich/vegFood_GO"));
		}

		/// <summary>
		/// Two Action Five presses give one dance: the sound count is one at two seconds and two at
		/// sixteen, not more.
		/// </summary>
		[Fact]
		public void J27_ThePeacockDancesOnceWithItsSoundAtTwoAndSixteenSeconds()
		{
			App app = Sheet("Birds", "Peacock").Do("call SceneUIHandler.OnActionFive", "call SceneUIHandler.OnActionFive");
			Assert.Equal("IdleToDance", State(app, "peacock"));
			app.Do("wait 2");
			Assert.Equal(1, Count(app, "audio: peacock"));
			app.Do("wait 14");
			Assert.Equal(2, Count(app, "audio: peacock"));
		}

		/// <summary>
		/// The plane's arc height grows with distance. At 6 units it is above y = 2 after 1.5 s and
		/// lands by 4.5 s. At the 12-unit trip back to (-6,0,0) it is above 9 at 3.6 s. The boat
		/// pedals, then stops 1.2 to 2 units short with Pedalling false. The helicopter takes a tap
		/// without Action One and climbs above 9.
		/// </summary>
		[Fact]
		public void J28_ThePlaneFliesAnArcAndTheBoatPedalsTillNearlyThere()
		{
			App app = Sheet("Transport", "Airplane", "Boat", "Helicopter").Do("call SceneUIHandler.OnActionOne");
			Assert.True(Active(app, "m_runPanel"));
			app.Do("tap MovementPlane 6 0 0", "wait 1.5");
			Assert.True(Body(app, "airplane").position.y > 2f);
			app.Do("wait 3");
			Near(new Vector3(6, 0, 0), Body(app, "airplane").position);
			app.Do("tap MovementPlane -6 0 0", "wait 3.6");
			Assert.True(Body(app, "airplane").position.y > 9f);
			app.Do("wait 5");
			Near(new Vector3(-6, 0, 0), Body(app, "airplane").position);
			app.Do("scan Boat", "call SceneUIHandler.OnActionOne", "tap MovementPlane 6 0 0");
			Assert.True(Body(app, "boat").GetComponent<Animator>().GetBool("Pedalling"));
			app.Do("wait 4.5");
			Assert.InRange(6 - Body(app, "boat").position.x, 1.2f, 2f);
			Assert.False(Body(app, "boat").GetComponent<Animator>().GetBool("Pedalling"));
			Assert.Equal(3, Count(app, "vibrate"));
			app.Do("scan Helicopter", "tap MovementPlane 0 0 12", "wait 3.6");
			Assert.True(Body(app, "helicopter").position.y > 9f);
		}

		/// <summary>
		/// The old plane is redirected one second into its first flight. At three seconds it is
		/// above y = 5 with its AudioSource playing. By 7.5 s it sits on (0,0,6) with the engine
		/// silent.
		/// </summary>
		[Fact]
		public void J28_ASecondTapInFlightTakesTheOldPlaneToTheNewPointWithItsEngineOn()
		{
			App app = OldTransport("Airplane").Do("tap MovementPlane 6 0 0", "wait 1", "tap MovementPlane 0 0 6", "wait 2");
			Assert.True(Body(app, "airplane").position.y > 5f);
			Assert.True(Body(app, "airplane").GetComponent<AudioSource>().isPlaying);
			app.Do("wait 4.5");
			Near(new Vector3(0, 0, 6), Body(app, "airplane").position);
			Assert.False(Body(app, "airplane").GetComponent<AudioSource>().isPlaying);
		}

		/// <summary>
		/// While the old helicopter flies, its Animator is in rotor and its engine source plays;
		/// both stop on arrival five seconds later. The ship's y must equal 0 exactly, not just
		/// within tolerance. It is past x = 2 at two seconds and on (6,0,0) by five.
		/// </summary>
		[Fact]
		public void J28_TheOldHelicopterRunsItsRotorAndEngineWhileFlyingAndTheShipSailsLevel()
		{
			App app = OldTransport("Helicopter", "Ship").Do("tap MovementPlane 6 0 0");
			Assert.Equal("rotor", State(app, "helicopter"));
			Assert.True(Body(app, "helicopter").GetComponent<AudioSource>().isPlaying);
			Assert.Contains("audio: engine", app.Output);
			app.Do("wait 5");
			Near(new Vector3(6, 0, 0), Body(app, "helicopter").position);
			Assert.False(Body(app, "helicopter").GetComponent<AudioSource>().isPlaying);
			app.Do("scan Ship", "tap MovementPlane 6 0 0", "wait 2");
			Assert.Equal(0f, Body(app, "ship").position.y);
			Assert.True(Body(app, "ship").position.x > 2f);
			app.Do("wait 3");
			Near(new Vector3(6, 0, 0), Body(app, "ship").position);
		}

		/// <summary>
		/// On the old bus, Action One and the tap only write log lines ("OnActionOne", "Run"), and
		/// the bus stays at the origin. Action Two plays Sound. Action Four drives the bus body
		/// itself to EatPoint1 within two seconds, where the lion's Food was moved instead.
		/// </summary>
		[Fact]
		public void J29_TheOldBusSoundsAndEatsButItsMovesOnlyLog()
		{
			App app = OldTransport("Bus").Do("call SceneUIHandler.OnActionOne", "tap MovementPlane 4 0 4", "call SceneUIHandler.OnActionTwo");
			Assert.Contains("log error: OnActionOne", app.Output);
			Assert.Contains("log error: Run", app.Output);
			Near(Vector3.zero, Body(app, "bus").position);
			Assert.Equal("Sound", State(app, "bus"));
			Assert.Equal(1, Count(app, "audio: sound"));
			app.Do("call SceneUIHandler.OnActionFour", "wait 2");
			Near(app.Go("bus/EatPoint1").transform.position, Body(app, "bus").position);
			app.Do("wait 10");
			Assert.True(Active(app, "bus/Food/m_finishFX"));
		}

		/// <summary>
		/// Placing the digit vibrates, and buttons One, Two and Three map to Jump, Roll and Skip on
		/// the body of "digitone".
		/// </summary>
		[Fact]
		public void J30_ADigitJumpsRollsAndSkips()
		{
			App app = Sheet("Digits", "DigitOne");
			Assert.Contains("vibrate", app.Output);
			foreach (var (button, state) in new[] { ("One", "Jump"), ("Two", "Roll"), ("Three", "Skip") })
			{
				app.Do("call SceneUIHandler.OnAction" + button);
				Assert.Equal(state, State(app, "digitone"));
			}
		}

		/// <summary>
		/// The bowler enters Action, and five seconds later its Change flag is set. The batsman
		/// must land in one of four colour states with Change left false.
		/// </summary>
		[Fact]
		public void J31_TheBowlerBowlsAndChangesEveryFiveSecondsAndTheBatsmanPlaysAColourShot()
		{
			App app = Sheet("Cricket", "Warne", "Rohit").Do("call SceneUIHandler.OnActionOne");
			Assert.Equal("Action", State(app, "warne"));
			app.Do("wait 5");
			Assert.True(Body(app, "warne").GetComponent<Animator>().GetBool("Change"));
			app.Do("scan Rohit", "call SceneUIHandler.OnActionOne");
			Assert.Contains(State(app, "rohit"), new[] { "Red", "Blue", "Green", "Yellow" });
			Assert.False(Body(app, "rohit").GetComponent<Animator>().GetBool("Change"));
		}

		/// <summary>
		/// Placement vibrates once. One and Two turn on fireworks and snow, and a second One turns
		/// the fireworks off, so One toggles them.
		/// </summary>
		[Fact]
		public void J32_AMonumentVibratesWhenPlacedAndTogglesItsFireworksAndSnow()
		{
			App app = Sheet("Monuments", "TajMahal");
			Assert.Equal(1, Count(app, "vibrate"));
			app.Do("call SceneUIHandler.OnActionOne", "call SceneUIHandler.OnActionTwo");
			Assert.True(Active(app, "m_fireworksGO") && Active(app, "m_snowGO"));
			app.Do("call SceneUIHandler.OnActionOne");
			Assert.False(Active(app, "m_fireworksGO"));
		}

		/// <summary>
		/// With two targets loaded, only the scanned one shows and acts. Losing the Lion after
		/// finding the Elephant hides the Lion, and the secondary camera stays off. Losing the
		/// Elephant keeps it shown and turns the secondary camera on. Snow is checked with
		/// activeSelf because the unscanned Eiffel Tower is hidden as a whole, and it must stay off
		/// there.
		/// </summary>
		[Fact]
		public void OnlyTheScannedSheetsCharacterActsAndStaysShownUntilAnotherIsFound()
		{
			App app = Sheet("Animals", "Lion", "Elephant").Do("call SceneUIHandler.OnActionOne");
			Assert.Equal(("Attack", false), (State(app, "lion"), Active(app, "elephant")));
			Assert.Equal(1, Count(app, "audio: sound"));
			app.Do("scan Elephant", "lose Lion");
			Assert.Equal((false, true), (Active(app, "lion"), Active(app, "elephant")));
			Assert.False(Active(app, "SecondaryCamera/Camera"));
			app.Do("lose Elephant");
			Assert.True(Active(app, "elephant") && Active(app, "SecondaryCamera/Camera"));
			app = Sheet("Monuments", "TajMahal", "EiffelTower").Do("call SceneUIHandler.OnActionTwo");
			Assert.Equal((true, false), (app.Go("tajmahal/Character/m_snowGO").activeSelf, app.Go("eiffeltower/Character/m_snowGO").activeSelf));
		}

		/// <summary>
		/// While tracked, a tap on the lion's own collider does not move it. After the sheet is
		/// lost, only taps on MovementPlane move it, so the Character tap is ignored and the plane
		/// tap reaches (3,0,0). The duck in fly mode ignores the Character tap while lost (still
		/// Idle), but once rescanned it flies on a Character tap.
		/// </summary>
		[Fact]
		public void OnALostSheetOnlyTapsOnTheMovementPlaneCountWhileATrackedBirdTakesAnyCollider()
		{
			App app = Sheet("Animals", "Lion").Do("tap Character 3 0 0", "wait 2");
			Near(Vector3.zero, Body(app, "lion").position);
			app.Do("lose Lion", "tap Character 3 0 0", "wait 2");
			Near(Vector3.zero, Body(app, "lion").position);
			app.Do("tap MovementPlane 3 0 0", "wait 2");
			Near(new Vector3(3, 0, 0), Body(app, "lion").position);
			app = Sheet("Birds", "Duck").Do("call SceneUIHandler.OnActionTwo", "lose Duck", "tap Character 3 0 0");
			Assert.Equal("Idle", State(app, "duck"));
			app.Do("scan Duck", "tap Character 3 0 0");
			Assert.Equal("FlySequence", State(app, "duck"));
		}
	}
}
