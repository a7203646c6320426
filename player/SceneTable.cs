// The scene and prefab tables: which objects and MonoBehaviours each scene holds, and the inspector values that
// matter for the jobs. Everything else a component refers to is filled as Fill describes.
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
		/// <summary>
		/// Every object Obj has made for the scene being built, roots and children alike. Build
		/// resets it and hands it to Fill as the scene, so a project component field finds one of
		/// these objects before Fill makes a new child for it.
		/// </summary>
		static List<GameObject> s_made;
		/// <summary>
		/// Both queues are filled by the scene methods and reset by each Build. s_pre runs before
		/// Fill fills the fields; s_inits runs after.
		/// </summary>
		static List<Action> s_inits, s_pre;

		/// <summary>
		/// The table method only makes objects and queues actions, and the queues then run in a
		/// fixed order. Pre values give lists and references that Fill then sees as set and keeps.
		/// Set values run after Fill, so they can reach objects Fill has made (such as popups) and
		/// overwrite what it put there. Serialization callbacks come last, on the finished data.
		/// </summary>
		public static void Build(string scene)
		{
			s_made = new List<GameObject>();
			s_inits = new List<Action>(); s_pre = new List<Action>();
			switch (scene)
			{
				case "MainUI": MainUI(); break;
				case "ColouringSheet": ArScene(typeof(ColorScanManager)); break;
				case "Puzzles": ArScene(typeof(PuzzleScanManager)); break;
				case "FreeSheet": FreeSheet(); break;
				case "ARCards": ARCards(); break;
				default:
					// The scene families are tried in turn, and the first that returns true has
					// built the scene. When none knows the name, Build returns before any queued
					// action, filling or callback runs.
					if (!(MinigameScene(scene) || CalroriaScene(scene) || BellalinScene(scene)))
					{
						Engine.Print("player: scene " + scene + " has no table yet");
						return;
					}
					break;
			}
			foreach (Action pre in s_pre) pre();
			// Only root objects are passed, because Fill.Tree already covers each root's children,
			// inactive ones included. The roots are copied to an array before the loop runs.
			foreach (GameObject root in s_made.Where(g => g.transform.parent == null).ToArray()) Fill.Tree(root, s_made);
			foreach (Action init in s_inits) init();
			foreach (GameObject go in s_made) Loaded(go);
		}

		/// <summary>The scene data was saved by the editor and is now loaded: serialization callbacks, as Unity makes them.</summary>
		static void Loaded(GameObject go)
		{
			// Each receiver gets Before then After, as a save in the editor followed by a load.
			foreach (ISerializationCallbackReceiver r in go.GetComponents<ISerializationCallbackReceiver>()) { r.OnBeforeSerialize(); r.OnAfterDeserialize(); }
		}

		/// <summary>A prefab by the name Resources.Load, AssetBundle.LoadAsset or the add command asks for.</summary>
		public static Assets.GameObjectFactory Prefab(string name) => CharacterPrefab(name) ?? MinigamePrefab(name) ?? CalroriaPrefab(name) ?? BellalinPrefab(name) ?? AmbientPrefab(name) ?? CorePrefab(name);

		/// <summary>
		/// Tried last, after every other family has returned null for the name.
		/// </summary>
		static Assets.GameObjectFactory CorePrefab(string name)
		{
			// The part after the last slash, or the whole name when there is none (LastIndexOf
			// gives -1, plus 1 is 0). For example, "ImageTargets/Puzzle/Shark" gives "Shark" and a
			// puzzle target.
			string last = name.Substring(name.LastIndexOf('/') + 1);
			if (name.StartsWith("ImageTargets/")) return () => ImageTarget(last, name.Contains("/Puzzle/"));
			// The name is matched against the target enum ignoring case, so "lion" matches Lion.
			if (Enum.GetNames(typeof(ImageTargetName)).Contains(last, StringComparer.OrdinalIgnoreCase)) return () => Model(last);
			switch (name)
			{
				case "SaveNotification": return () => Made(new GameObject(name, typeof(Image), typeof(SaveNotificationMono)));
			}
			// Any of the app's behaviours can be added on an object of its own.
			Type type = typeof(GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
			// Null means no factory, so the chain in Prefab falls through to null.
			return type == null ? null : (Assets.GameObjectFactory)(() => Made(new GameObject(name, type)));
		}

		/// <summary>
		/// Fill runs in prefab mode with only this object as its scene. A project component field
		/// therefore gets a component from inside this hierarchy or stays null. Every object under
		/// it then gets the load callbacks, including children Fill made.
		/// </summary>
		static GameObject Made(GameObject go)
		{
			Fill.Tree(go, new List<GameObject> { go }, true);
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) Loaded(t.gameObject);
			return go;
		}

		/// <summary>A printed sheet's image target with what comes alive on it.</summary>
		static GameObject ImageTarget(string target, bool puzzle)
		{
			// The trackable is named after the target, matching the name the scan command looks
			// up.
			var go = new GameObject(target, typeof(ImageTargetBehaviour));
			go.GetComponent<ImageTargetBehaviour>().TrackableName = target;
			if (puzzle) go.AddComponent<PuzzleTrackerHandler>();
			// The model is parented with worldPositionStays false, so it keeps its local placement
			// under the target.
			Model(target).transform.SetParent(go.transform, false);
			return Made(go);
		}

		/// <summary>The character or model of a target (its art is blank).</summary>
		static GameObject Model(string target) => CharacterModel(target) ?? Made(new GameObject(target.ToLower(), typeof(MeshRenderer)));

		/// <summary>The object at the path (made with its parents if missing), with these components.</summary>
		static GameObject Obj(string path, params Type[] components)
		{
			// The walk follows the path one part at a time. For example,
			// "Notifications/m_loadingScreen" finds the root Notifications among s_made (or makes
			// it), then the child under it.
			GameObject go = null;
			foreach (string part in path.Split('/'))
			{
				// The first part is searched only among recorded roots, so an object of that name
				// deeper down is not taken for the root.
				Transform t = go == null ? s_made.FirstOrDefault(g => g.name == part && g.transform.parent == null)?.transform : go.transform.Find(part);
				if (t == null)
				{
					// New objects start active, unlike the GameObject fields Fill makes; Inactive
					// queues the hiding for later.
					var made = new GameObject(part);
					if (go != null) made.transform.SetParent(go.transform, false);
					s_made.Add(made);
					t = made.transform;
				}
				go = t.gameObject;
			}
			// Components already present are skipped, so the same path can be named again with
			// overlapping types.
			foreach (Type c in components) if (go.GetComponent(c) == null) go.AddComponent(c);
			return go;
		}

		/// <summary>Inspector values, applied after the fields are filled and before Awake.</summary>
		static void Set<T>(string path, Action<T> init) where T : Component => s_inits.Add(() => init(Obj(path).GetComponent<T>()));
		/// <summary>Inspector values applied before the fields are filled (lists and arrays the table gives itself).</summary>
		static void Pre<T>(string path, Action<T> init) where T : Component => s_pre.Add(() => init(Obj(path).GetComponent<T>()));
		/// <summary>
		/// Deactivation is queued with the inits, so it happens after filling, in queue order with
		/// the Set actions.
		/// </summary>
		static void Inactive(string path) => s_inits.Add(() => Obj(path).SetActive(false));

		/// <summary>The object at the path under root (made with its parents if missing), with these components.</summary>
		static GameObject Node(GameObject root, string path, params Type[] components)
		{
			// Unlike Obj, the path starts at the given root and nothing is recorded in s_made, so
			// these objects are reached only through their root.
			GameObject go = root;
			foreach (string part in path.Split('/'))
			{
				Transform t = go.transform.Find(part);
				if (t == null) { t = new GameObject(part).transform; t.SetParent(go.transform, false); }
				go = t.gameObject;
			}
			foreach (Type c in components) if (go.GetComponent(c) == null) go.AddComponent(c);
			return go;
		}

		/// <summary>
		/// For example, n 3 with path "Star" gives children Star0, Star1 and Star2, each carrying T
		/// and the listed components.
		/// </summary>
		static T[] Nodes<T>(GameObject root, string path, int n, params Type[] components) where T : Component =>
			Enumerable.Range(0, n).Select(i => Node(root, path + i, components.Append(typeof(T)).ToArray()).GetComponent<T>()).ToArray();

		static AudioClip Clip(string name) => (AudioClip)Assets.Placeholder(typeof(AudioClip), name);
		/// <summary>
		/// Upto(3) gives {0, 1, 2}.
		/// </summary>
		static int[] Upto(int n) => Enumerable.Range(0, n).ToArray();

		/// <summary>A blank sprite named after what asks for it.</summary>
		static Sprite Art(string name) => (Sprite)Assets.Placeholder(typeof(Sprite), name);

		/// <summary>A field by name, also a protected one (scene data Unity fills whatever its access).</summary>
		static void Field(object target, string name, object value)
		{
			// GetField with DeclaredOnly does not see a base class's private fields, so each class
			// up the chain is asked in turn. The most derived match wins, and a name nothing
			// declares is ignored.
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(target, value); return; }
			}
		}

		/// <summary>The sound manager and the popups every scene has.</summary>
		static void Common()
		{
			Obj("SoundManager", typeof(SoundManager), typeof(AudioSource));
			Obj("Notifications", typeof(NotificationManager));
			Obj("Notifications/m_CalroriaInfoScreen", typeof(CalroriaInfoScreenScript));
			Obj("Notifications/m_loadingScreen", typeof(LoadingScreenScript));
			Obj("Notifications/m_bellalinForm", typeof(BellalinFormScript));
			Obj("Notifications/m_sidePanelScript", typeof(SidePanel));
			// This runs after Fill, so the popups and screens these fields name already exist.
			// Fill makes the children of component fields active, so the screens are hidden here.
			Set<NotificationManager>("Notifications", n =>
			{
				n.m_generalOneBtnPopUp.m_parentGO = n.m_generalOneBtnPopUp.gameObject;
				n.m_sheetTypePopUp.m_parentGO = n.m_sheetTypePopUp.gameObject;
				n.transportOldNewPopup.m_parentGO = n.transportOldNewPopup.gameObject;
				// The parental gate's answer, fixed so a command script can enter it.
				n.m_parentalControlScript.m_password = new[] { 1, 2, 3, 4 };
				foreach (GameObject screen in new[] { n.m_bgImage.gameObject, n.m_sheetTypePopUp.gameObject, n.m_generalOneBtnPopUp.gameObject, n.transportOldNewPopup.gameObject,
					n.m_bellalinForm.gameObject, n.m_CalroriaInfoScreen, n.m_assetDownloadScreen.gameObject, n.m_loadingScreen.gameObject, n.m_parentalControlScript.gameObject,
					n.m_sidePanelScript.gameObject, n.m_faqScript.gameObject, n.m_instructionScreen.gameObject, n.m_infoAnimationScreen.gameObject, n.m_helpScreen.gameObject })
					screen.SetActive(false);
			});
		}

		/// <summary>The managers that live on from MainUI through every scene (their Awake keeps the first).</summary>
		static void Persistent()
		{
			Obj("GameManager", typeof(GameManager));
			Obj("ImageTargetManager", typeof(ImageTargetManager));
			Obj("MinigameManager", typeof(MinigameManager));
			// The minigame screen is hidden only after filling, once the buttons below have been
			// made.
			Inactive("MinigameManager/m_minigameScreen");
			for (int i = 0; i < 5; i++)
			{
				Obj("MinigameManager/m_minigameScreen/Download" + i, typeof(Image));
				Obj("MinigameManager/m_minigameScreen/Game" + i, typeof(Image), typeof(Button));
				Obj("MinigameManager/m_minigameScreen/Progress" + i, typeof(Image));
				Obj("MinigameManager/m_minigameScreen/Progress" + i + "/Fill", typeof(Image));
			}
			// These lists are set before Fill, so Fill finds them non-empty and keeps them. An
			// empty list would instead get five new children named after the field.
			Pre<MinigameManager>("MinigameManager", m =>
			{
				GameObject screen = Obj("MinigameManager/m_minigameScreen");
				// Index 0 to 4 matches the five sets of children the loop above made.
				m.minigameDownloadButtons = Enumerable.Range(0, 5).Select(i => screen.transform.Find("Download" + i).gameObject).ToList();
				m.minigameDownloadProgress = Enumerable.Range(0, 5).Select(i => screen.transform.Find("Progress" + i).gameObject).ToList();
				m.minigameButtons = Enumerable.Range(0, 5).Select(i => screen.transform.Find("Game" + i).GetComponent<Button>()).ToList();
			});
		}

		static void MainUI()
		{
			// Persistent comes first, so its roots are in s_made when later objects look for
			// managers.
			Persistent();
			Common();
			Obj("Canvas", typeof(MainUiHandler));
			Obj("Canvas/Calroria", typeof(CalroriaMainUI));
			Obj("Canvas/MainPanel/Wheel", typeof(MainPanelRotate));
			// sideMenu is set before filling, so Fill keeps the existing side panel instead of
			// making a child.
			Pre<MainPanelRotate>("Canvas/MainPanel/Wheel", w =>
			{
				w.sideMenu = Obj("Notifications/m_sidePanelScript");
				w.m_startAngle = 60; w.m_finishAngle = 0;
			});
			// The first-run login form is the registration form.
			Pre<MainUiHandler>("Canvas", h => h.m_loginForm = Obj("Notifications/m_bellalinForm"));
			// Pack tiles, one of each kind.
			Obj("Canvas/ColoringSheetPanel/JungleSafari", typeof(ColorScreenModule));
			// Set runs after Fill, so these arrays replace the placeholder elements Fill gave
			// them.
			Set<ColorScreenModule>("Canvas/ColoringSheetPanel/JungleSafari", m =>
			{
				m.bundleName = AssetBundleName.junglesafari; m.vuforiaDatabse = VuforiaDB.Jungle; m.uiModule = UImoduleName.Animals;
				m.targetScene = Scenes.ColouringSheet; m.imageTarget = new[] { ImageTargetName.Lion, ImageTargetName.Elephant };
				m.LearnGames = new[] { LearnGames.Quiz, LearnGames.KnowMore }; m.m_offlineLearnGames = true;
			});
			Obj("Canvas/JungleSafariPanel/LionSheet", typeof(ImageTargetElement));
			Set<ImageTargetElement>("Canvas/JungleSafariPanel/LionSheet", m =>
			{
				m.imageTarget = new[] { ImageTargetName.Lion }; m.targetScene = Scenes.ColouringSheet; m.uiModule = UImoduleName.Animals; m.m_bundleName = AssetBundleName.junglesafari;
			});
			Obj("Canvas/puzzlePanel/DinoPuzzle", typeof(PuzzleScreenModule));
			Set<PuzzleScreenModule>("Canvas/puzzlePanel/DinoPuzzle", m =>
			{
				m.bundleName = AssetBundleName.dino; m.vuforiaDatabse = VuforiaDB.Dino_Puzz; m.uiModule = UImoduleName.Dino;
				m.targetScene = Scenes.Puzzles; m.m_gameMode = GameMode.Puzzle; m.imageTarget = new[] { ImageTargetName.Triceratops, ImageTargetName.Stegosaurus };
				m.LearnGames = new[] { LearnGames.Quiz, LearnGames.KnowMore }; m.m_offlineLearnGames = true;
			});
			Obj("Canvas/puzzlePanel/UnderwaterPuzzle", typeof(PuzzleScreenModule));
			Set<PuzzleScreenModule>("Canvas/puzzlePanel/UnderwaterPuzzle", m =>
			{
				m.bundleName = AssetBundleName.underwater; m.vuforiaDatabse = VuforiaDB.Underwater_Puzz; m.uiModule = UImoduleName.Underwater;
				m.targetScene = Scenes.Puzzles; m.m_gameMode = GameMode.Puzzle; m.imageTarget = new[] { ImageTargetName.Shark };
			});
			Obj("Canvas/FreeSheetPanel/FreeSheet", typeof(FreeSheetTargetElement));
			Set<FreeSheetTargetElement>("Canvas/FreeSheetPanel/FreeSheet", m =>
			{
				m.imageTarget = new[] { ImageTargetName.Xmas }; m.targetScene = Scenes.FreeSheet; m.uiModule = UImoduleName.Animals;
				m.VuforiaDatabase = VuforiaDB.None; m.m_games = new LearnGames[0];
			});
			Obj("Canvas/FreeSheetPanel/Bellalin", typeof(BellalinUIModule));
			Obj("Canvas/FreeSheetPanel/Bellalin/m_playButton", typeof(Image), typeof(Button));
			Set<BellalinUIModule>("Canvas/FreeSheetPanel/Bellalin", m => { m.m_bundleName = AssetBundleName.bellalin; m.screenName = Panels.BellalinPanel; });
			// Play opens the Bellalin panel: a sheet tile for each Bellalin sheet.
			foreach (ImageTargetName sheet in new[] { ImageTargetName.BellalinCricketer, ImageTargetName.BellalinDesigner, ImageTargetName.BellalinEngineer, ImageTargetName.BellalinDoctor })
			{
				// The prefix is cut from the enum name, so BellalinCricketer gives
				// "Canvas/BellalinPanel/CricketerSheet".
				string tile = "Canvas/BellalinPanel/" + sheet.ToString().Substring("Bellalin".Length) + "Sheet";
				Obj(tile, typeof(Image), typeof(Button), typeof(ImageTargetElement));
				Set<ImageTargetElement>(tile, m =>
				{
					m.imageTarget = new[] { sheet }; m.targetScene = Scenes.Bellalin; m.uiModule = UImoduleName.Bellalin; m.m_bundleName = AssetBundleName.bellalin;
					// Each tile's listener is added during the inits, before any Awake, and opens
					// the sheet this tile's loop pass captured.
					m.GetComponent<Button>().onClick.AddListener(m.OnClickBellalinBtn);
				});
			}
			Obj("Canvas/SuperBigSheetPanel/FlashCards", typeof(SuperBigPanel));
			// The age packs: one button per pack, named after its bundle, with a Bar and an InfoTxt.
			foreach (string pack in new[] { "Calroria_2_3", "Calroria_3_4", "Calroria_4_5", "Calroria_5_6" })
			{
				// Each pack button gets a Bar image and an InfoTxt text as its children.
				Obj("Canvas/Calroria/m_packChoosePanel/AgePacks/" + pack, typeof(Image), typeof(Button));
				Obj("Canvas/Calroria/m_packChoosePanel/AgePacks/" + pack + "/Bar", typeof(Image));
				Obj("Canvas/Calroria/m_packChoosePanel/AgePacks/" + pack + "/InfoTxt", typeof(Text));
				AgePack("Canvas/Calroria/m_packChoosePanel/AgePacks/" + pack, pack);
			}
			Obj("Canvas/Calroria/m_packChoosePanel/AgePacks", typeof(PlayScreenManager));
			Pre<PlayScreenManager>("Canvas/Calroria/m_packChoosePanel/AgePacks", p =>
			{
				p.m_bCalroria = true;
				// This takes the first four children of AgePacks, so it relies on the pack buttons
				// being made first, in loop order.
				p.m_buttons = Enumerable.Range(0, 4).Select(i => p.transform.GetChild(i).gameObject).ToArray();
			});
			// Help pages with a pager, and the contact panel.
			Obj("Canvas/HelpPanel/Pager", typeof(InScreenSlide));
			for (int i = 0; i < 3; i++) { Obj("Canvas/HelpPanel/Pager/Screen" + i); Obj("Canvas/HelpPanel/Pager/m_slider/Marker" + i); }
			// Only Screen0 stays shown; the others wait for the pager.
			Inactive("Canvas/HelpPanel/Pager/Screen1"); Inactive("Canvas/HelpPanel/Pager/Screen2");
			// The pages and markers are given before filling, so Fill keeps these three instead of
			// making its own.
			Pre<InScreenSlide>("Canvas/HelpPanel/Pager", s =>
			{
				s.m_screens = Enumerable.Range(0, 3).Select(i => s.transform.Find("Screen" + i).gameObject).ToArray();
				s.m_slidingGO = Enumerable.Range(0, 3).Select(i => s.transform.Find("m_slider/Marker" + i).gameObject).ToArray();
				s.m_bIsSlider = true;
			});
			Obj("Canvas/Contact", typeof(PluginManager));
			Obj("Canvas/Contact/ContactUs", typeof(contactUsPanel));
			// The contact form starts hidden under its always-present panel.
			Inactive("Canvas/Contact/ContactUs");
		}
	}
}
