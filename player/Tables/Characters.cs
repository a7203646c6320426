// The prefab table of the AR characters: what comes alive on each scanned sheet, the AR-card contents, and the
// food and effect prefabs they load. A character is a holder named after its target (lower case) with the moving
// body "Character" (animator, audio, agent, collider), its eat points and its food beside it; the scripts sit on the
// body, or on the holder where they look for the body's Animator among their children.
using System;
using System.Linq;
using Alnelio.ColouringBook.Action;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace StandIn.Player
{
	public static partial class SceneTable
	{
		static readonly string[] s_jungle = { "Elephant", "Hippopotamus", "Lion", "Rhinoceros", "Gazelle", "Giraffe" };
		static readonly string[] s_dinos = { "Allosaurus", "Diplodocus", "Parasaurolophus", "Quetzalcoatlus", "Stegosaurus", "Triceratops" };
		static readonly string[] s_birds = { "Duck", "Eagle", "Flamingo", "Ostrich", "Owl", "Parrot", "Peacock", "Penguin", "Pigeon", "Sparrow" };
		static readonly string[] s_batsmen = { "Rohit", "Sachin", "Smith", "Yusuf" }, s_bowlers = { "Irfan", "Warne" };
		static readonly string[] s_monuments = { "TajMahal", "StatueOfLiberty", "OperaHouse", "Jesus", "PyramidGiza", "ChichenItza", "StoneHenge", "EiffelTower", "BasilCathedral", "LeaningTower" };

		/// <summary>What the AR scenes hold for the characters: the touch effect, the cancel-sleep button and the rain.</summary>
		static void CharacterSceneObjects()
		{
			Obj("CharacterPFX", typeof(com.alnelio.edge.CharacterPFX));
			Pre<com.alnelio.edge.CharacterPFX>("CharacterPFX", p => p.touchMovePFXPrefab = Assets.Prefab("TouchPFX"));
			Obj("Canvas/m_cancelSleep_GO/CancelSleep", typeof(Image), typeof(Button));
			Inactive("Canvas/m_cancelSleep_GO");
			Obj("Rain/Drops", typeof(ParticleSystem));
			Inactive("Rain/Drops");
		}

		/// <summary>The character of a sheet's target, or null for a plain model.</summary>
		static GameObject CharacterModel(string target)
		{
			string lower = target.ToLower();
			if (s_jungle.Contains(target)) return Animal(lower, typeof(JungleCharacterScript), f => { f.isJungleCharacter = target != "Hippopotamus" && target != "Giraffe"; f.isHippo = target == "Hippopotamus"; f.isGiraffe = target == "Giraffe"; });
			if (target == "Quetzalcoatlus") return Animal(lower, typeof(BirdCharacterBehaviour), null, typeof(QuetzalcoatlusScript));
			if (target == "Diplodocus") return Diplo(lower);
			if (s_dinos.Contains(target)) return Animal(lower, typeof(DinoCharacterBehaviour), null);
			if (s_birds.Contains(target)) return Bird(lower, Type.GetType("Alnelio.ColouringBook.Action." + target + "Action, Game"));
			switch (target)
			{
				case "Airplane": return Vehicle(lower, typeof(AeroplaneAction));
				case "Helicopter": return Vehicle(lower, typeof(HelicopterAction));
				case "Boat": return Vehicle(lower, typeof(BoatAction));
				case "Bus": return Vehicle(lower, typeof(BusAction));
				case "Ship": return Vehicle(lower, typeof(ShipAction));
				case "Train": return Vehicle(lower, typeof(TrainAction));
			}
			if (target.StartsWith("Digit")) return Made(Holder(lower, Body(typeof(DigitCharacterScript))));
			if (s_batsmen.Contains(target) || s_bowlers.Contains(target))
			{
				GameObject body = Body(typeof(CricketPlayer));
				body.GetComponent<CricketPlayer>().m_batsman = s_batsmen.Contains(target);
				return Made(Holder(lower, body));
			}
			if (s_monuments.Contains(target)) return Made(Holder(lower, Body(typeof(Building))));
			return null;
		}

		/// <summary>
		/// Prefabs asked by name: the old transport sheets' targets, the AR-card contents (lower-case names, loaded from
		/// the flash-card bundle; the birds there are the global bird scripts), and the food and effect prefabs.
		/// </summary>
		static Assets.GameObjectFactory CharacterPrefab(string name)
		{
			string last = name.Substring(name.LastIndexOf('/') + 1);
			if (name.StartsWith("ImageTargets/") && name.Contains("/Old/")) return () => OldTarget(last, OldVehicle(last));
			switch (name)
			{
				case "lion": return () => Animal(name, typeof(ARJungleCharacterScript), f => f.isJungleCharacter = true);
				case "airplane": return () => OldVehicle("Airplane");
				case "TouchPFX": return () => new GameObject(name, typeof(ParticleSystem));
				case "Cube": return () => new GameObject(name, typeof(MeshRenderer));
				case "Eat/FoodMask": return () => { var mask = new GameObject("FoodMask", typeof(MeshRenderer), typeof(FoodMask)); mask.transform.localScale = new Vector3(1, 1, 0.1f); return mask; };
			}
			if (s_birds.Any(b => b.ToLower() == name)) return () =>
			{
				GameObject bird = Bird(name, Type.GetType(char.ToUpper(name[0]) + name.Substring(1) + "Script, Game"));
				bird.GetComponent<ABirdAction>().isARCard = true;
				return bird;
			};
			return null;
		}

		/// <summary>An old transport sheet's image target with this vehicle.</summary>
		static GameObject OldTarget(string target, GameObject model)
		{
			var go = new GameObject(target, typeof(Vuforia.ImageTargetBehaviour));
			go.GetComponent<Vuforia.ImageTargetBehaviour>().TrackableName = target;
			model.transform.SetParent(go.transform, false);
			return Made(go);
		}

		/// <summary>The moving body: a blank mesh with a collider, an animator, audio with its clip and a navigation agent.</summary>
		static GameObject Body(params Type[] scripts)
		{
			var go = new GameObject("Character", typeof(MeshRenderer), typeof(BoxCollider), typeof(Animator), typeof(AudioSource), typeof(NavMeshAgent));
			go.GetComponent<AudioSource>().clip = (AudioClip)Assets.Placeholder(typeof(AudioClip), "sound");
			foreach (Type t in scripts) go.AddComponent(t);
			return go;
		}

		static GameObject Holder(string name, GameObject body)
		{
			var root = new GameObject(name);
			body.transform.SetParent(root.transform, false);
			return root;
		}

		/// <summary>Three eat points around the start (the first trip goes to the second) and the food that appears there.</summary>
		static FoodScript Food(GameObject root, out GameObject[] points)
		{
			var at = new[] { new Vector3(3, 0, 0), new Vector3(0, 0, 3), new Vector3(-3, 0, 0) };
			points = Enumerable.Range(0, 3).Select(i => new GameObject("EatPoint" + i)).ToArray();
			for (int i = 0; i < 3; i++) { points[i].transform.SetParent(root.transform, false); points[i].transform.localPosition = at[i]; }
			var food = new GameObject("Food", typeof(FoodScript), typeof(SetHigherRenderQ));
			food.transform.SetParent(root.transform, false);
			new GameObject("Leaves", typeof(MeshRenderer)).transform.SetParent(food.transform, false);
			food.SetActive(false);
			return food.GetComponent<FoodScript>();
		}

		/// <summary>The sleep effect shown at night: its particles start hidden.</summary>
		static GameObject Sleep(GameObject body)
		{
			var sleep = new GameObject("sleep_GO");
			sleep.transform.SetParent(body.transform, false);
			var zzz = new GameObject("Zzz", typeof(ParticleSystem));
			zzz.transform.SetParent(sleep.transform, false);
			zzz.SetActive(false);
			return sleep;
		}

		/// <summary>An animal or dinosaur with eat points and food; the script on its body has the fields of CharacterBehaviour's animals.</summary>
		static GameObject Animal(string name, Type script, Action<FoodScript> food, params Type[] more)
		{
			GameObject body = Body(new[] { script }.Concat(more).ToArray());
			GameObject root = Holder(name, body);
			FoodScript f = Food(root, out GameObject[] points);
			food?.Invoke(f);
			Component c = body.GetComponent(script);
			Field(c, "m_eatPoints", points);
			Field(c, "m_foodGO", f);
			if (script != typeof(JungleCharacterScript) && script != typeof(ARJungleCharacterScript)) Field(c, "sleep_GO", Sleep(body));
			if (body.GetComponent<QuetzalcoatlusScript>() != null) body.GetComponent<QuetzalcoatlusScript>().m_maxHeight = 3;
			Made(root);
			NoDiplo(f);
			return root;
		}

		/// <summary>A prefab's references left empty in the inspector (the filler gives every field an object).</summary>
		static void NoDiplo(FoodScript f) { f.diploNavMeshAgent = null; f.diploCharacterBehaviour = null; f.diploTransform = null; f.treeTarget = null; }

		/// <summary>The diplodocus eats from a tree: it turns to it in place, and the food stays where the scene put it.</summary>
		static GameObject Diplo(string name)
		{
			GameObject root = Animal(name, typeof(DinoCharacterBehaviour), f => f.isDiplo = true);
			GameObject body = root.transform.Find("Character").gameObject;
			body.GetComponent<DinoCharacterBehaviour>().isDiplo = true;
			var tree = new GameObject("Tree");
			tree.transform.SetParent(root.transform, false);
			tree.transform.localPosition = new Vector3(0, 0, -3);
			FoodScript food = root.GetComponentInChildren<FoodScript>(true);
			food.diploNavMeshAgent = body.GetComponent<NavMeshAgent>();
			food.diploCharacterBehaviour = body.GetComponent<DinoCharacterBehaviour>();
			food.diploTransform = body.transform;
			food.treeTarget = tree.transform;
			return root;
		}

		/// <summary>A bird: its script on the holder with the audio, its food with the appear and finish effects.</summary>
		static GameObject Bird(string name, Type script)
		{
			var body = new GameObject("Character", typeof(MeshRenderer), typeof(BoxCollider), typeof(Animator), typeof(NavMeshAgent));
			GameObject root = Holder(name, body);
			root.AddComponent<AudioSource>().clip = (AudioClip)Assets.Placeholder(typeof(AudioClip), name);
			var food = new GameObject("vegFood_GO");
			food.transform.SetParent(root.transform, false);
			foreach (string fx in new[] { ABirdAction.FOOD_ENTRY_PFX_NAME, ABirdAction.FOOD_EXIT_PFX_NAME })
				new GameObject(fx, typeof(ParticleSystem)).transform.SetParent(food.transform, false);
			food.SetActive(false);
			var bird = (ABirdAction)root.AddComponent(script);
			bird.vegFood_GO = food;
			bird.isOstrich = name == "ostrich";
			bird.isPigeon = name == "pigeon";
			// The flock birds name their moving bird and the ones sitting still.
			Field(bird, "Target_Animator", body.GetComponent<Animator>());
			foreach (string still in new[] { "FirstStillTarget_Animator", "SecondStillTarget_Animator" }.Where(f => script.GetField(f) != null))
			{
				var sitting = new GameObject(still.Substring(0, still.IndexOf('_')), typeof(MeshRenderer), typeof(Animator));
				sitting.transform.SetParent(root.transform, false);
				Field(bird, still, sitting.GetComponent<Animator>());
			}
			return Made(root);
		}

		/// <summary>A vehicle of the transport sheets: its action script on the holder, the body moved by agent or tween.</summary>
		static GameObject Vehicle(string name, Type script)
		{
			GameObject root = Holder(name, Body());
			root.AddComponent(script);
			return Made(root);
		}

		/// <summary>The old transport sheets' vehicles: planes arc to the tapped point, ships sail, buses and trains are characters.</summary>
		static GameObject OldVehicle(string target)
		{
			string lower = target.ToLower();
			switch (target)
			{
				case "Airplane":
				case "Helicopter":
					GameObject body = Body(typeof(AirplaneScript));
					var plane = body.GetComponent<AirplaneScript>();
					plane.audioClip = (AudioClip)Assets.Placeholder(typeof(AudioClip), "engine");
					plane.isHelicopter = target == "Helicopter";
					return Made(Holder(lower, body));
				case "Boat":
				case "Ship":
					GameObject hull = Body(typeof(ShipScript));
					hull.GetComponent<ShipScript>().isShip = target == "Ship";
					return Made(Holder(lower, hull));
				default:
					return Animal(lower, typeof(TransportCharacterBehaviour), null);
			}
		}
	}
}
