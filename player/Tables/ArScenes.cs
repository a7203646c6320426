// The scene table of the AR scenes (ColouringSheet, Puzzles, FreeSheet, ARCards).
using System;
using System.Collections.Generic;
using System.Linq;
using com.alnelio.edge;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

namespace StandIn.Player
{
	public static partial class SceneTable
	{
		/// <summary>The AR camera, the secondary camera (given to the scan manager at that path), the movement plane and the scene's UI.</summary>
		static void ArCameras(string scanManagerPath)
		{
			Obj("ARCamera", typeof(Camera), typeof(VuforiaBehaviour)).tag = "MainCamera";
			Obj("ARCamera/BackgroundPlane", typeof(BackgroundPlaneBehaviour));
			Obj("SecondaryCamera", typeof(SecondaryCameraBehaviour));
			Obj("SecondaryCamera/Camera", typeof(Camera));
			Inactive("SecondaryCamera/Camera");
			Pre<SecondaryCameraBehaviour>("SecondaryCamera", c =>
			{
				c.m_cam = Obj("SecondaryCamera/Camera");
				c.m_smallCharPos = new Vector3(0, 1, -3); c.m_bigCharPos = new Vector3(0, 2, -6);
			});
			if (scanManagerPath != null) Pre<ScanManager>(scanManagerPath, m =>
			{
				Field(m, "AR_Camera", Obj("ARCamera"));
				Field(m, "Secondary_Camera", Obj("SecondaryCamera/Camera"));
			});
			Obj("MovementPlane", typeof(BoxCollider)).tag = GameStrConst.MovementPlane.ToString();
			Obj("CaptureAndSave", typeof(CaptureAndSave));
			Obj("Canvas", typeof(SceneUIHandler));
			Obj("Canvas/m_mainPnl");
			Obj("Canvas/customerCare_GO");
			// The screen behind the buttons: a tap on it is relayed to the characters.
			Obj("Canvas/TouchPanel", typeof(Image), typeof(UnityEngine.EventSystems.EventTrigger));
			Set<UnityEngine.EventSystems.EventTrigger>("Canvas/TouchPanel", t =>
			{
				var entry = new UnityEngine.EventSystems.EventTrigger.Entry();
				entry.callback.AddListener(d => Obj("Canvas").GetComponent<SceneUIHandler>().Move());
				t.triggers.Add(entry);
			});
			for (int i = 0; i < 5; i++) Obj("Canvas/m_mainPnl/Action" + i + "/Label", typeof(Text));
			Pre<SceneUIHandler>("Canvas", h => h.m_buttonsText = Enumerable.Range(0, 5).Select(i => Obj("Canvas/m_mainPnl/Action" + i + "/Label").GetComponent<Text>()).ToArray());
			Set<SceneUIHandler>("Canvas", h => h.saveNotificationPrefab = Assets.Prefab("SaveNotification"));
			// The thumbnail strip: four thumbnails a hundred wide.
			for (int i = 0; i < 4; i++)
			{
				GameObject thumb = Obj("Canvas/m_mainPnl/Thumbs/thumbnailHolder/Thumb" + i, typeof(Image), typeof(Button));
				thumb.transform.localPosition = new Vector3(i * 100, 0, 0);
			}
			Obj("Canvas/m_mainPnl/Thumbs", typeof(ScrollToElement));
			CharacterSceneObjects();
		}

		/// <summary>A colouring-sheet or puzzle scene: its scan manager places the sheets chosen in the menu.</summary>
		static void ArScene(Type scanManager)
		{
			Common();
			Obj("ScanManager", scanManager);
			ArCameras("ScanManager");
			// A food card: the camera finding it reports where the food is.
			Obj("FoodTarget", typeof(ImageTargetBehaviour));
			Obj("FoodTarget/Food", typeof(foodBehaviour));
		}

		static void FreeSheet()
		{
			Common();
			Obj("ScanManager", typeof(FreeSheetSceneManager));
			Obj("ScanManager/imageTarget", typeof(ImageTargetBehaviour)).GetComponent<ImageTargetBehaviour>().TrackableName = "FreeSheet";
			// The model the sheet's colours go onto: a lion on a swing; the ground keeps its own colours.
			Obj("ScanManager/gamePlay/Lion", typeof(MeshRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(FreeSheetLionCharacter)).tag = "Character";
			Obj("ScanManager/gamePlay/Swing", typeof(MeshRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(FreeSheetSwingControl));
			Obj("ScanManager/gamePlay/Ground", typeof(MeshRenderer)).tag = GameStrConst.noColor.ToString();
			Pre<FreeSheetSwingControl>("ScanManager/gamePlay/Swing", s => s.characterRbd2D = Obj("ScanManager/gamePlay/Lion").GetComponent<Rigidbody2D>());
			Obj("ScanManager/regionCapture", typeof(Region_Capture));
			Obj("RenderTextureCamera", typeof(RenderTextureCamera));
			ArCameras("ScanManager");
		}

		/// <summary>The flash-card scene: each card is an image target whose first child becomes visible when it is seen.</summary>
		static void ARCards()
		{
			Common();
			Obj("LoadOnVisible", typeof(LoadOnVisible));
			foreach (string card in new[] { "lion", "duck", "airplane", "shark" })
			{
				Obj("Cards/" + card, typeof(ImageTargetBehaviour), typeof(ARCardManager));
				Obj("Cards/" + card + "/" + card, typeof(MeshRenderer), typeof(TestVisible));
			}
			ArCameras(null);
		}
	}
}
