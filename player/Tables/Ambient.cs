// The prefab table of the ambient behaviours, helpers and debug scripts that scenes hold (added with `add <name>`).
using System;
using SWS;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Vuforia;
using com.alnelio.edge;

namespace StandIn.Player
{
	public static partial class SceneTable
	{
		/// <summary>
		/// Picks a factory by prefab name. The switch only chooses a lambda, so no object exists
		/// until the factory is called. Each call then builds a fresh set of objects named after
		/// the requested name, which the lambdas capture. A name this table does not list gives
		/// null.
		/// </summary>
		static Assets.GameObjectFactory AmbientPrefab(string name)
		{
			switch (name)
			{
				case "PathIndicator": return () =>
				{
					var go = new GameObject(name, typeof(PathIndicator));
					Node(go, "Particles", typeof(ParticleSystem));
					return Made(go);
				};
				case "ResetNameBoardAnimation": return () =>
				{
					var go = new GameObject(name, typeof(ResetNameBoardAnimation));
					// Two nested levels: the inner "Name Board" with its Animator sits under an
					// outer "Name Board" that has an Animator as well.
					Node(Node(go, "Name Board", typeof(Animator)), "Name Board", typeof(Animator));
					return Made(go);
				};
				case "QuetzalcoatlusScript": return () =>
				{
					var go = new GameObject(name, typeof(NavMeshAgent), typeof(QuetzalcoatlusScript));
					go.GetComponent<NavMeshAgent>().speed = 2; go.GetComponent<QuetzalcoatlusScript>().m_maxHeight = 4;
					return Made(go);
				};
				case "CrocScript": return () =>
				{
					var go = new GameObject(name);
					// The path's two waypoints are set in world space: Start at the origin and End
					// four units along x. The croc below is placed by local position, at x -2.
					GameObject path = Node(go, "Path", typeof(PathManager));
					Node(path, "Start").transform.position = new Vector3(0, 0, 0);
					Node(path, "End").transform.position = new Vector3(4, 0, 0);
					GameObject croc = Node(go, "Croc", typeof(Animator), typeof(splineMove), typeof(CrocScript));
					croc.transform.localPosition = new Vector3(-2, 0, 0);
					// Linking splineMove to this PathManager ties the croc to the two waypoints,
					// which it moves along at speed 2.
					croc.GetComponent<splineMove>().pathContainer = path.GetComponent<PathManager>();
					croc.GetComponent<splineMove>().speed = 2;
					return Made(go);
				};
				case "FishMove": return () =>
				{
					var go = new GameObject(name, typeof(FishMove));
					// The destination sits six units along x from the FishMove object; delay and
					// time are both one.
					Node(go, "destination").transform.localPosition = new Vector3(6, 0, 0);
					go.GetComponent<FishMove>().delay = 1; go.GetComponent<FishMove>().time = 1;
					return Made(go);
				};
				// Balloon and Bear are bare Images; CreateAndFlyBalloon and the learn screens take
				// them by name through Assets.Prefab.
				case "Balloon": return () => Made(new GameObject(name, typeof(Image)));
				case "Bear": return () => Made(new GameObject(name, typeof(Image)));
				case "CreateAndFlyBalloon": return () =>
				{
					var go = new GameObject(name, typeof(Animator), typeof(CreateAndFlyBalloon));
					go.GetComponent<CreateAndFlyBalloon>().balloonPrefab = Assets.Prefab("Balloon");
					return Made(go);
				};
				case "LearnScreen2": case "LearnScreen3": return () =>
				{
					var go = new GameObject(name, typeof(RectTransform));
					// AddComponent returns a plain Component here, so the screen's fields are set
					// by name through Field below. LearnScreen2 gets LearnScreen2Rope on its rope
					// node, and LearnScreen3 gets LearnScreen3Rope.
					Component screen = go.AddComponent(name == "LearnScreen2" ? typeof(LearnScreen2) : typeof(LearnScreen3));
					Node(go, "ropeAnimatorGO", typeof(Animator), name == "LearnScreen2" ? typeof(LearnScreen2Rope) : typeof(LearnScreen3Rope));
					Node(go, "bearCharacterPrefabParent");
					Node(go, "fallingBearTweenTargetGO").transform.localPosition = new Vector3(0, -300, 0);
					Field(screen, "bearCharacterPrefab", Assets.Prefab("Bear"));
					Field(screen, "speed", 150f);
					return Made(go);
				};
				case "ManageColliders": return () =>
				{
					var go = new GameObject(name, typeof(ManageColliders));
					go.GetComponent<ManageColliders>().m_walls = new[] { Node(go, "Left", typeof(BoxCollider2D)), Node(go, "Right", typeof(BoxCollider2D)) };
					// The cast assumes each wall's transform is a RectTransform and throws
					// otherwise; both walls get a 50 by 600 size.
					foreach (GameObject wall in go.GetComponent<ManageColliders>().m_walls) ((RectTransform)wall.transform).sizeDelta = new Vector2(50, 600);
					return Made(go);
				};
				case "WireframeTrackableEventHandler": return () =>
				{
					var go = new GameObject(name, typeof(ImageTargetBehaviour), typeof(WireframeTrackableEventHandler));
					Node(go, "Model", typeof(MeshRenderer), typeof(BoxCollider), typeof(WireframeBehaviour));
					return Made(go);
				};
				case "SoloPingPonger": return () =>
				{
					var go = new GameObject(name, typeof(SoloPingPonger));
					Node(go, "targetRT");
					// Made with new GameObject rather than Node, so it is a separate root object
					// at world x 300, not part of go. The cast below needs its transform to be a
					// RectTransform.
					var dest = new GameObject("destinationPositionRT");
					dest.transform.position = new Vector3(300, 0, 0);
					go.GetComponent<SoloPingPonger>().destinationPositionRT = (RectTransform)dest.transform;
					go.GetComponent<SoloPingPonger>().speed = 300;
					return Made(go);
				};
				case "RotateCanvas": return () =>
				{
					var go = new GameObject(name, typeof(RotateCanvas));
					// The camera is likewise its own root object, ten units back on z.
					var cam = new GameObject("m_camera", typeof(Camera));
					cam.transform.position = new Vector3(0, 0, -10);
					go.GetComponent<RotateCanvas>().m_camera = cam.GetComponent<Camera>();
					return Made(go);
				};
				case "MinigameDownloadView": return () => Made(new GameObject(name, typeof(Image), typeof(Button), typeof(MinigameDownloadView)));
				case "LineRendererAttributes": return () => Made(new GameObject(name, typeof(LineRenderer), typeof(LineRendererAttributes)));
				case "ExampleWheelController": return () => Made(new GameObject(name, typeof(Rigidbody), typeof(ExampleWheelController)));
				case "TestSquare": return () => Made(new GameObject(name, typeof(Animator), typeof(TestSquare)));
				case "Debug": return () => Made(new GameObject(name, typeof(RedCube), typeof(SomeUtil)));
				case "SyDropdown": return () =>
				{
					var go = new GameObject(name, typeof(Image), typeof(Dropdown), typeof(SyDropdown));
					go.GetComponent<Dropdown>().captionText = Node(go, "Label", typeof(Text)).GetComponent<Text>();
					// m_captionText receives the Dropdown component itself, while the Dropdown's
					// captionText is the Text on the Label node.
					go.GetComponent<SyDropdown>().m_captionText = go.GetComponent<Dropdown>();
					return Made(go);
				};
				case "SetHigherRenderQ": return () =>
				{
					var go = new GameObject(name, typeof(SetHigherRenderQ));
					Node(go, "Plate", typeof(MeshRenderer));
					Node(go, "Mask", typeof(MeshRenderer), typeof(FoodMask));
					return Made(go);
				};
				case "TestCharacter": return () =>
				{
					var go = new GameObject(name, typeof(TestCharacter));
					// SetParent with false keeps the Duck model's local position, rotation and
					// scale, so it sits relative to birdParent.
					CharacterModel("Duck").transform.SetParent(Node(go, "birdParent").transform, false);
					return Made(go);
				};
				default: return null;
			}
		}
	}
}
