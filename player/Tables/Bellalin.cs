// The tables of the partner scene (Bellalin) and its character.
using System;
using System.Linq;
using UnityEngine;
using Vuforia;

namespace StandIn.Player
{
	public static partial class SceneTable
	{
		static readonly string[] s_bellalinTargets = { "BellalinCricketer", "BellalinDesigner", "BellalinEngineer", "BellalinDoctor" };

		/// <summary>The partner scene: its scan manager places the four sheets chosen in the menu; BellalinUI is its screen.</summary>
		static bool BellalinScene(string scene)
		{
			if (scene != "Bellalin") return false;
			Common();
			// The screen first: leaving the scene, it lets go of the scan manager before that goes.
			Obj("Canvas", typeof(BellalinUI));
			// The main buttons, and the instructions shown when the scene opens.
			Obj("Canvas/m_mainPnl");
			Obj("Canvas/m_instructionScreen");
			// The learn minigame and the calculator (their games are not in the scripts).
			Obj("Canvas/m_minigameGO", typeof(BellalinGame));
			Obj("Canvas/m_calculatorGO", typeof(BellalinGame));
			Inactive("Canvas/m_minigameGO"); Inactive("Canvas/m_calculatorGO");
			Obj("BellalinRecorder", typeof(BellalinRecorder));
			Obj("ScanManager", typeof(ColorScanManager));
			Obj("ARCamera", typeof(Camera), typeof(VuforiaBehaviour)).tag = "MainCamera";
			Obj("SecondaryCamera/Camera", typeof(Camera));
			Inactive("SecondaryCamera/Camera");
			Pre<ScanManager>("ScanManager", m =>
			{
				Field(m, "AR_Camera", Obj("ARCamera"));
				Field(m, "Secondary_Camera", Obj("SecondaryCamera/Camera"));
			});
			Obj("CaptureAndSave", typeof(CaptureAndSave));
			return true;
		}

		/// <summary>A Bellalin sheet's image target with the character on it, or the character alone.</summary>
		static Assets.GameObjectFactory BellalinPrefab(string name)
		{
			string last = name.Substring(name.LastIndexOf('/') + 1);
			if (!s_bellalinTargets.Contains(last)) return null;
			if (!name.StartsWith("ImageTargets/")) return () => BellalinCharacter(last);
			return () =>
			{
				var go = new GameObject(last, typeof(ImageTargetBehaviour));
				go.GetComponent<ImageTargetBehaviour>().TrackableName = last;
				BellalinCharacter(last).transform.SetParent(go.transform, false);
				return Made(go);
			};
		}

		/// <summary>Bellalin in the sheet's costume (its art is blank), with her thought bubble.</summary>
		static GameObject BellalinCharacter(string target) =>
			Made(new GameObject(target.ToLower(), typeof(MeshRenderer), typeof(Animator), typeof(BellalinCharacterScript2)));
	}

	/// <summary>Stands in for the Bellalin minigame and calculator, whose games are not in the scripts: shows itself when started.</summary>
	public class BellalinGame : MonoBehaviour, IMinigame
	{
		public void Initialize()
		{
			Engine.Print("minigame: " + name);
			GetMainGO().SetActive(true);
		}

		public string GetName() => name;

		public GameObject GetMainGO() => gameObject;
	}
}
