// Ambient behaviours, helpers and debug scripts that scenes hold (J71–J73), added to a scene as the player's `add` does.
using System;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using com.alnelio.edge;

namespace Game.Tests
{
	/// <summary>
	/// Every test builds a fresh App, and the asserts find objects by their clone names. A renamed
	/// prefab therefore breaks the lookups, not the behaviour under test.
	/// </summary>
	public class AmbientTests
	{
		/// <summary>
		/// Presses Escape once on a new App. Tests that need the AR scene instead build their own
		/// App and open the lion sheet with a three-second wait.
		/// </summary>
		static App Menu() => new App().Do("key Escape");

		[Fact]
		public void J71_FishSwimsAheadAndTurnsBackAfterTwoUnits()
		{
			// Behaviours added by name arrive as clones, hence the (Clone) suffix in the lookups.
			App app = Menu().Do("add FishMovement", "wait 1");
			Transform fish = app.Go("FishMovement(Clone)").transform;
			// After one second the fish must be 0.6 to 0.8 units from the origin. A window rather
			// than an exact value lets frame timing vary.
			Assert.InRange(fish.position.magnitude, 0.6f, 0.8f);
			app.Do("wait 2");
			// Two more seconds take it past two units, so its forward vector must now point
			// against world +z. A negative dot product checks the turn without fixing the exact
			// heading.
			Assert.True(Vector3.Dot(fish.forward, Vector3.forward) < 0);
		}

		[Fact]
		public void J71_SnailWaitsItsDelayThenCrawls()
		{
			App app = Menu().Do("add SnailMovement", "wait 1");
			Transform snail = app.Go("SnailMovement(Clone)").transform;
			// Still exactly at the origin after one second, because the start delay has not run
			// out.
			Assert.Equal(Vector3.zero, snail.position);
			app.Do("wait 1");
			// Only the sign of z is checked, so any crawl speed passes.
			Assert.True(snail.position.z > 0);
		}

		[Fact]
		public void J71_AFishAndASnailPlacedAwayFromTheOriginStartWhereTheyArePlaced()
		{
			App app = Menu();
			var fish = new GameObject("Fish");
			// Both positions are set before the first wait. The asserts then check that the
			// behaviours work from these points rather than from the origin.
			fish.transform.position = new Vector3(5, 0, 0);
			fish.AddComponent<FishMovement>();
			var snail = new GameObject("Snail");
			snail.transform.position = new Vector3(0, 0, 5);
			snail.AddComponent<SnailMovement>();
			app.Do("wait 1");
			// The fish may drift up to half a unit either way on x. The snail, still inside its
			// delay, must not have moved at all.
			Assert.InRange(fish.transform.position.x, 4.5f, 5.5f);
			Assert.Equal(new Vector3(0, 0, 5), snail.transform.position);
		}

		[Fact]
		public void J71_SpawnEffectsCloseTogetherGrowEachTargetBackToItsOwnScale()
		{
			// Both Lion and Elephant are set as targets before the sheet opens, so both models
			// exist when the effects run.
			App app = new App().Do("key Escape", "set LionSheet.ImageTargetElement.imageTarget Lion Elephant", "call LionSheet.ImageTargetElement.OnClicked", "wait 3");
			// A non-unit scale on the elephant separates growing back to its own scale from
			// growing to one.
			app.Go("elephant").transform.localScale = new Vector3(2, 2, 2);
			// The two elephant calls come back to back, overlapping each other. After two seconds
			// each model must still end at the scale it had before.
			app.Do("call CharacterPFX.UI_ShowARSpawnPFX lion", "wait 0.5", "call CharacterPFX.UI_ShowARSpawnPFX elephant", "call CharacterPFX.UI_ShowARSpawnPFX elephant", "wait 2");
			Assert.Equal(Vector3.one, app.Go("lion").transform.localScale);
			Assert.Equal(new Vector3(2, 2, 2), app.Go("elephant").transform.localScale);
		}

		[Fact]
		public void J71_BillboardAndPathParticlesAndPterosaurHeight()
		{
			App app = Menu().Do("add RotateCanvas", "add PathIndicator", "add QuetzalcoatlusScript", "wait 1");
			// Forward z of 1 to three decimals means the canvas faces straight along world +z
			// after a second.
			Assert.Equal(1f, app.Go("RotateCanvas(Clone)").transform.forward.z, 3);
			// Four to six live particles after one second leaves room for emission timing.
			Assert.InRange(app.Get<ParticleSystem>("Particles").particleCount, 4, 6);
			var agent = app.Get<UnityEngine.AI.NavMeshAgent>("QuetzalcoatlusScript(Clone)");
			agent.SetDestination(new Vector3(10, 0, 0));
			app.Do("frame");
			// Height 4 one frame after a destination 10 units away is set, and height 0 after six
			// more seconds.
			Assert.Equal(4f, agent.transform.position.y, 3);
			app.Do("wait 6");
			Assert.Equal(0f, agent.transform.position.y, 3);
		}

		[Fact]
		public void J71_PingPongerGoesThereAndBackFlippingItsTarget()
		{
			App app = Menu().Do("add SoloPingPonger", "wait 1.1");
			// At 1.1 s the ponger is near its far end, 260 to 300 on x, with targetRT flipped to
			// -1. One second later it is back within 0 to 40 and unflipped.
			Assert.InRange(app.Go("SoloPingPonger(Clone)").transform.position.x, 260f, 300f);
			Assert.Equal(-1f, app.Go("targetRT").transform.localScale.x);
			app.Do("wait 1");
			Assert.InRange(app.Go("SoloPingPonger(Clone)").transform.position.x, 0f, 40f);
			Assert.Equal(1f, app.Go("targetRT").transform.localScale.x);
		}

		[Fact]
		public void J71_ABalloonFliesUpAndIsGone()
		{
			App app = Menu().Do("add CreateAndFlyBalloon");
			// Before any call, the animator sits in the dots state.
			Assert.Equal("dots", app.Get<Animator>("CreateAndFlyBalloon(Clone)").CurrentState());
			app.Do("call CreateAndFlyBalloon.UI_OnSingleSpringAction", "wait 2");
			// A precision of 0 rounds to whole numbers, so y may lie anywhere from 199.5 to 200.5
			// after two seconds.
			Assert.Equal(200f, app.Go("Balloon(Clone)").transform.position.y, 0);
			app.Do("wait 4");
			// Four more seconds and the balloon clone is gone from the whole engine, not just
			// hidden.
			Assert.Null(Engine.FindAny("Balloon(Clone)"));
		}

		[Fact]
		public void J71_TheRopeDropsTheBearThenThePingPongerShows()
		{
			App app = Menu().Do("add LearnScreen2", "call LearnScreen2Rope.UI_ShowPingPongerGO");
			// The rope hides at once while the bear clone still exists, so the bear's removal is
			// delayed. That removal is checked after 2.2 seconds.
			Assert.False(app.Go("ropeAnimatorGO").activeSelf);
			Assert.NotNull(Engine.FindAny("Bear(Clone)"));
			app.Do("wait 2.2");
			Assert.Null(Engine.FindAny("Bear(Clone)"));
			Assert.True(app.Go("pingPongerGO").activeSelf);
			Assert.False(app.Go("ball").activeSelf);
		}

		[Fact]
		public void J71_NameBoardsReverseWhenHiddenAndTheCrocWalksItsPath()
		{
			App app = Menu().Do("add ResetNameBoardAnimation", "add CrocScript", "call CrocScript.StartMove", "wait 1");
			// Deactivating the board's root must put every child animator into reverse. The true
			// argument includes inactive animators.
			app.Go("ResetNameBoardAnimation(Clone)").SetActive(false);
			foreach (Animator a in app.Go("ResetNameBoardAnimation(Clone)").GetComponentsInChildren<Animator>(true)) Assert.Equal("reverse", a.CurrentState());
			Transform croc = app.Go("Croc").transform;
			Assert.True(croc.position.x > 0);
			app.Do("call CrocScript.StopMove");
			// StopMove leaves the croc at local x of -2 and in Idle, although it had moved to
			// positive world x.
			Assert.Equal(-2f, croc.localPosition.x, 3);
			Assert.Equal("Idle", app.Get<Animator>("Croc").CurrentState());
		}

		[Fact]
		public void J71_FoodDrawsAboveItsMaskAndTheFishSwimsAcrossThenHides()
		{
			App app = Menu().Do("add SetHigherRenderQ", "add FishMove", "call FishMove.UI_DelayedMove", "call SetHigherRenderQ.PlayMaskingAnimation");
			// Plate at 2100 against Mask at 2000: the higher queue draws later, so the plate
			// appears over its mask.
			Assert.Equal(2100, app.Get<MeshRenderer>("Plate").material.renderQueue);
			Assert.Equal(2000, app.Get<MeshRenderer>("Mask").material.renderQueue);
			Assert.False(app.Go("fish").activeSelf);
			app.Do("wait 1.5");
			Assert.True(app.Go("fish").activeSelf);
			// At 1.5 s the fish shows, sits between x 2 and 4, and the mask's z scale is part-way,
			// between 0.2 and 0.99.
			Assert.InRange(app.Go("FishMove(Clone)").transform.position.x, 2f, 4f);
			Assert.InRange(app.Go("FoodMask(Clone)").transform.localScale.z, 0.2f, 0.99f);
			// Deactivating SetHigherRenderQ mid-animation still lets the fish finish at x 6 and
			// hide, and the mask settles at a z scale of 0.1.
			app.Go("SetHigherRenderQ(Clone)").SetActive(false);
			app.Do("wait 1");
			Assert.Equal(6f, app.Go("FishMove(Clone)").transform.position.x, 2);
			Assert.False(app.Go("fish").activeSelf);
			Assert.Equal(0.1f, app.Go("FoodMask(Clone)").transform.localScale.z, 3);
		}

		[Fact]
		public void J72_FocusWireframeUnderwaterEffectsAndWalls()
		{
			App app = new App().Do("key Escape", "call LionSheet.ImageTargetElement.OnClicked", "wait 3", "add CameraFocusController", "add CamSettings",
				"add WireframeTrackableEventHandler", "add ManageColliders", "add MinigameDownloadView", "frame");
			// The focus mode is read from app.Output, the text log that holds the platform calls.
			Assert.Contains("focus: FOCUS_MODE_CONTINUOUSAUTO", app.Output);
			// Every MonoBehaviour under the CamSettings clone other than CamSettings itself must
			// end disabled.
			Assert.All(app.Go("CamSettings(Clone)").GetComponentsInChildren<MonoBehaviour>(true), b => Assert.True(b is CamSettings || !b.enabled));
			// lose and scan drive the tracking handler. Losing hides the model's renderer and
			// wireframe, and scanning again re-enables its collider.
			app.Do("lose WireframeTrackableEventHandler(Clone)");
			Assert.False(app.Get<MeshRenderer>("Model").enabled);
			Assert.False(app.Get<Vuforia.WireframeBehaviour>("Model").enabled);
			app.Do("scan WireframeTrackableEventHandler(Clone)");
			Assert.True(app.Get<BoxCollider>("Model").enabled);
			// The left wall's 2D collider is 20 by 620.
			Assert.Equal(new Vector2(20, 620), app.Get<BoxCollider2D>("Left").size);
			Assert.Equal(Color.gray, app.Get<Button>("MinigameDownloadView(Clone)").colors.disabledColor);
		}

		[Fact]
		public void J72_DragSafeButtonFormFieldsAndNativeAlerts()
		{
			App app = Menu().Do("add CustomButton", "add SyInputField");
			int clicks = 0;
			// clicks counts onClick. The tap adds one and the drag that follows must add none, so
			// the total is 1.
			app.Get<CustomButton>("CustomButton(Clone)").onClick.AddListener(() => clicks++);
			app.Do("tap CustomButton(Clone)", "drag CustomButton(Clone) Canvas");
			Assert.Equal(1, clicks);
			var field = app.Get<SyInputField>("SyInputField(Clone)");
			app.Do("tap SyInputField(Clone)");
			// The tap shows the small placeholder. After text is entered and focus changes, it
			// stays shown and the field reports filled and clicked.
			Assert.True(field.m_placeHolderSmall.gameObject.activeSelf);
			field.m_mainText.text = "Ann";
			app.Do("call SyInputField.OnFocusChanged");
			Assert.True(field.IsFilled() && field.IsClicked && field.m_placeHolderSmall.gameObject.activeSelf);
			// Init builds the caption from m_captionString before the tap, which leaves the
			// dropdown in Clicked.
			app.Do("add SyDropdown", "set SyDropdown.m_captionString Age", "call SyDropdown.Init", "tap SyDropdown(Clone)");
			var dropdown = app.Get<SyDropdown>("SyDropdown(Clone)");
			Assert.Equal(SyDropdown.State.Clicked, dropdown.DropdownState);
			dropdown.m_captionText.captionText.text = "5";
			// With a caption value of 5 and m_initialChildCount equal to the current child count,
			// 0.2 s moves the dropdown from Clicked to Selected.
			app.Do("set SyDropdown.m_initialChildCount " + dropdown.transform.childCount, "wait 0.2");
			Assert.Equal(SyDropdown.State.Selected, dropdown.DropdownState);
			bool alerted = false;
			// SendMessage with "2" to the MobileNative object must reach onClickButton2 on the
			// shared instance.
			MobileNativeBehaviour.instance.onClickButton2 = () => alerted = true;
			app.Go("MobileNative").SendMessage("OnClickAlert", "2");
			Assert.True(alerted);
		}

		[Fact]
		public void J72_ParticleEffectsAreMadeAndRemovedAfterTheirLifetime()
		{
			App app = Menu().Do("add ParticleEffectsManager");
			// Spawned at (1, 2, 3) with a 0.5 s lifetime, so after the one-second wait the clone
			// must be gone.
			Manager<ParticleEffectsManager>.Instance.GenerateParticleEffect(ParticleEffects.TapEffect, new Vector3(1, 2, 3), 0.5f);
			Assert.Equal(new Vector3(1, 2, 3), app.Go("TapEffect(Clone)").transform.position);
			app.Do("wait 1");
			Assert.Null(Engine.FindAny("TapEffect(Clone)"));
		}

		[Fact]
		public void J72_BirdListIsFilledByNameAndTheVuforiaStartUpRuns()
		{
			App app = Menu().Do("add BirdActionManager", "add TransportActionManager");
			Assert.Contains("vuforia: init", app.Output);
			// Data saved before a name was added to the enum lacks its entry; loading a copy of it rebuilds the lookup.
			foreach ((string type, string list) in new[] { ("BirdActionManager", "birds"), ("TransportActionManager", "transports") })
			{
				// The list field is private, so it is reached by reflection and shortened by its
				// first entry before the component is copied.
				Component manager = app.Go(type + "(Clone)").GetComponent(type);
				((System.Collections.IList)manager.GetType().GetField(list, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(manager)).RemoveAt(0);
				UnityEngine.Object.Instantiate(manager);
			}
			// Neither copy's setup nor the start-up may log an error.
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void J73_DebugKeysLogAndLoadTheTestLevel()
		{
			// Keys H and D must log Hello! and Red! as errors. Adding General twice and the other
			// scripts must add nothing to Engine.Errors.
			App app = Menu().Do("add Debug", "key H", "key D", "add TestSquare", "add General", "add General", "add LineRendererAttributes", "call LineRendererAttributes.SetRandomColor");
			Assert.Empty(Engine.Errors);
			// After SetRandomColor, the behaviour and its line renderer must hold the same
			// material object.
			Assert.Same(app.Get<LineRendererAttributes>("LineRendererAttributes(Clone)").material, app.Get<LineRenderer>("LineRendererAttributes(Clone)").material);
			Assert.Contains("log error: Hello!", app.Output);
			Assert.Contains("log error: Red!", app.Output);
			Assert.Equal("Color", app.Get<Animator>("TestSquare(Clone)").CurrentState());
			app.Do("call TestSquare.UI_SetScaleAnimation");
			Assert.False(app.Get<Animator>("TestSquare(Clone)").GetBool("Color"));
			// Key N loads pm_test2. The Debug and General clones survive the load, while
			// LineRendererAttributes does not.
			app.Do("key N");
			Assert.Equal("pm_test2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.NotNull(Engine.FindAny("Debug(Clone)"));
			Assert.NotNull(Engine.FindAny("General(Clone)"));
			Assert.Null(Engine.FindAny("LineRendererAttributes(Clone)"));
		}

		[Fact]
		public void J73_InformationScriptWritesItsFileAndItsPagerThrowsUnopened()
		{
			App app = Menu().Do("add InformationScript", "call InformationScript.OnNext_BtnClicked");
			// app.Data is the player's data folder, where the script's file must appear.
			Assert.True(File.Exists(Path.Combine(app.Data, "WriteText.txt")));
			// The pager is clicked before it was ever opened, so a NullReferenceException naming
			// OnNext_BtnClicked is expected in Engine.Errors.
			Assert.Contains(Engine.Errors, e => e.StartsWith("NullReferenceException") && e.Contains("OnNext_BtnClicked"));
		}

		[Fact]
		public void J73_TestScenesSwitchObjectsByKeyAndTheWheelTakesTorque()
		{
			App app = Menu().Do("add TestAnimation", "key Alpha2");
			var test = app.Get<TestAnimation>("TestAnimation(Clone)");
			// Alpha2 shows the second action object and hides MoveGO and the first one; Escape
			// then brings MoveGO back.
			Assert.True(test.ActionGO[1].activeSelf && !test.MoveGO.activeSelf && !test.ActionGO[0].activeSelf);
			app.Do("key Escape");
			Assert.True(test.MoveGO.activeSelf);
			app.Do("add ExampleWheelController", "set ExampleWheelController.acceleration 30", "key UpArrow");
			// With acceleration 30 and UpArrow held, angular velocity on x turns negative.
			Assert.True(app.Get<Rigidbody>("ExampleWheelController(Clone)").angularVelocity.x < 0);
			// A fresh App replaces the first one here, and the duck is looked up under birdParent
			// in the lion sheet's scene.
			app = new App().Do("key Escape", "call LionSheet.ImageTargetElement.OnClicked", "wait 3", "add TestCharacter", "click eatButton");
			Assert.Equal("IdleToEat", app.Get<Animator>("birdParent/duck/Character").CurrentState());
			app.Do("add CharacterAction");
			// ActionRun is raised directly with the origin. The ?. leaves nothing to call if no
			// handler subscribed.
			SceneUIHandler.ActionRun?.Invoke(Vector3.zero);
			Assert.Contains("log error: The run action", app.Output);
		}
	}
}
