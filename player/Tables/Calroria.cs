// The tables of the age-group scenes Calroria_2_3 … Calroria_5_6 and their gameplay prefabs (the character and the
// three minigames of each age pack, loaded from the pack's bundle), and the age-pack tiles of MainUI.
using System;
using System.Linq;
using System.Reflection;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

namespace StandIn.Player
{
	public static partial class SceneTable
	{
		static bool CalroriaScene(string scene)
		{
			switch (scene)
			{
				case "Calroria_2_3": Calroria(typeof(CalroriaSceneManager_2_3)); return true;
				case "Calroria_3_4": Calroria(typeof(CalroriaSceneManager_3_4)); return true;
				case "Calroria_4_5": Calroria(typeof(CalroriaSceneManager_4_5)); return true;
				case "Calroria_5_6": Calroria(typeof(CalroriaSceneManager_5_6)); return true;
				default: return false;
			}
		}

		/// <summary>
		/// An age-pack button of MainUI is the pack's tile: its Download button fetches the bundle, the button opens the
		/// pack's scene (GameMode and Vuforia database Calroria).
		/// </summary>
		static void AgePack(string path, string pack)
		{
			Obj(path, typeof(PuzzleScreenModule));
			Pre<PuzzleScreenModule>(path, m => m.PlayBtn = m.GetComponent<Button>());
			Set<PuzzleScreenModule>(path, m =>
			{
				m.bundleName = (AssetBundleName)Enum.Parse(typeof(AssetBundleName), pack.ToLower());
				m.targetScene = (Scenes)Enum.Parse(typeof(Scenes), pack);
				m.vuforiaDatabse = VuforiaDB.Calroria; m.m_gameMode = GameMode.Calroria;
				m.PlayBtn.onClick.AddListener(m.OnClicked);
			});
		}

		/// <summary>
		/// An age-group scene: the manager (tagged SceneManager), the AR camera and the printed page whose renderer is
		/// tagged ToCheck. The manager's links to the character and the minigames stay empty in the scene: the gameplay
		/// prefab registers them (FixDependency).
		/// </summary>
		static void Calroria(Type manager)
		{
			Common();
			Obj("SceneManager", manager).tag = GameStrConst.SceneManager.ToString();
			Obj("ARCamera", typeof(Camera), typeof(VuforiaBehaviour)).tag = "MainCamera";
			Obj("Calroria", typeof(ImageTargetBehaviour)).GetComponent<ImageTargetBehaviour>().TrackableName = "Calroria";
			Obj("Calroria/Page", typeof(MeshRenderer)).tag = GameStrConst.ToCheck.ToString();
			Pre<MonoBehaviour>("SceneManager", m => Field(m, "ARCamera", Obj("ARCamera")));
			Set<MonoBehaviour>("SceneManager", m =>
			{
				foreach (FieldInfo f in manager.GetFields().Where(f => typeof(MonoBehaviour).IsAssignableFrom(f.FieldType)))
					UnityEngine.Object.DestroyImmediate(Obj("SceneManager/" + f.Name));
			});
		}

		static Assets.GameObjectFactory CalroriaPrefab(string name)
		{
			switch (name)
			{
				case "calroria_2_3": return Gameplay2_3;
				case "calroria_3_4": return Gameplay3_4;
				case "calroria_4_5": return Gameplay4_5;
				case "calroria_5_6": return Gameplay5_6;
				case "Coin1": case "Coin2": case "Coin5": return () => Coin(name);
				default: return null;
			}
		}

		const string Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

		/// <summary>The presenter of the scene, with its animator and voice on its own object.</summary>
		static T Presenter<T>(GameObject root) where T : MonoBehaviour
		{
			GameObject go = Node(root, "Character", typeof(Animator), typeof(AudioSource), typeof(T));
			T c = go.GetComponent<T>();
			Field(c, "m_animator", go.GetComponent<Animator>());
			Field(c, "m_audioSource", go.GetComponent<AudioSource>());
			return c;
		}

		static GameObject Gameplay2_3()
		{
			var root = new GameObject("calroria_2_3");
			var character = Presenter<Character2_3>(root);
			// Three crocodiles walk a path one after another and count.
			character.m_crocs = Node(root, "Crocs");
			Node(root, "Crocs/Path/Start");
			Node(root, "Crocs/Path/End").transform.localPosition = new Vector3(4, 0, 0);
			character.m_crocsBehavior = Nodes<WalkBehaviour>(root, "Crocs/Walker", 3, typeof(Animator), typeof(AudioSource), typeof(splineMove));
			for (int i = 0; i < 3; i++)
			{
				WalkBehaviour w = character.m_crocsBehavior[i];
				w.m_audioSource = w.GetComponent<AudioSource>(); w.m_sound = Clip("count" + (i + 1)); w._start = i * 0.5f; w.m_lastCroc = i == 2;
				w.GetComponent<splineMove>().pathContainer = Node(root, "Crocs/Path", typeof(PathManager)).GetComponent<PathManager>();
			}
			// Math: count ten crocodiles.
			var count = Node(root, "MathGame/CountGame", typeof(CalroriaCountGame)).GetComponent<CalroriaCountGame>();
			count.m_crocsGO = Enumerable.Range(1, 10).Select(i => Node(root, "MathGame/CountGame/Croc" + i, typeof(Image), typeof(Button)).GetComponent<Button>()).ToArray();
			count.m_numberClip = Enumerable.Range(1, 10).Select(i => Clip("number" + i)).ToArray();
			// Language: letter clouds drift in on the sky.
			var alphabet = Node(root, "LanguageGame/AlphabetGame", typeof(Alphabet_Manager)).GetComponent<Alphabet_Manager>();
			alphabet.characters = Letters.ToCharArray();
			alphabet._alphabetsSound = Letters.Select(l => Clip("letter" + l)).ToArray();
			alphabet.parent_Panel = Node(root, "LanguageGame/AlphabetGame/Sky");
			alphabet.alphabets = Node(root, "LanguageGame/AlphabetGame/Cloud", typeof(Image), typeof(CloudBehaviour));
			Node(alphabet.alphabets, "Letter", typeof(Text));
			alphabet.alphabets.SetActive(false);
			// Awareness: seven cookies go into two mugs by colour.
			Node(root, "AwarenessGame", typeof(Canvas));
			var sorting = Node(root, "AwarenessGame/ColorSorting", typeof(ColorSortingManager2_3)).GetComponent<ColorSortingManager2_3>();
			sorting.pickupParent = Node(root, "AwarenessGame/ColorSorting/Cookies");
			sorting.pickup = Nodes<Image>(root, "AwarenessGame/ColorSorting/Cookies/Cookie", 7, typeof(ItemProperty), typeof(DragMeCoinGame));
			sorting.basket = Nodes<Image>(root, "AwarenessGame/ColorSorting/Mug", 2, typeof(ItemProperty), typeof(ColorSortingDropHandler));
			foreach (Image mug in sorting.basket) mug.GetComponent<ItemProperty>().type = ItemProperty.ItemType.Basket;
			sorting.myColors = new[] { Color.blue, Color.black, Color.green, new Color(1, 0.5f, 0), Color.white, Color.red, new Color(0.5f, 0, 1), Color.yellow };
			sorting.colorTypes = Upto(8); sorting.pickupPos = Upto(7);
			return Made(root);
		}

		static GameObject Gameplay3_4()
		{
			var root = new GameObject("calroria_3_4");
			Presenter<Character3_4>(root);
			Node(root, "AlphabetSoundScreen/Board", typeof(AlphabetSound_3_4)).GetComponent<AlphabetSound_3_4>().m_audios = Letters.Select(l => Clip("sound" + l)).ToArray();
			// Math: which basket holds more (or less)?
			var moreLess = Node(root, "MathGame/MoreLess", typeof(MoreLessManager)).GetComponent<MoreLessManager>();
			moreLess.questionAry = new[] { 1, 2 }; moreLess.totalObjects = new[] { 1, 2, 3, 4, 5, 6 };
			moreLess.Basket_1_images = Nodes<Image>(root, "MathGame/MoreLess/Basket1/Item", 6);
			moreLess.Basket_2_images = Nodes<Image>(root, "MathGame/MoreLess/Basket2/Item", 6);
			moreLess.images = Enumerable.Range(0, 14).Select(i => Art("fruit" + i)).ToArray();
			// Language: pick the two pictures that begin with the letter.
			var begin = Node(root, "LanguageGame/BeginSound", typeof(BeginSoundGame)).GetComponent<BeginSoundGame>();
			begin.m_characters = new[] { "Apple Ant", "Ball Bat", "Cat Cup", "Dog Duck", "Egg Elephant" }.Select(w => new BeginSoundGame.Alphabets
			{ m_letter = w[0], m_images = w.Split(' ').Select(Art).ToArray(), m_audio = Clip("letter" + w[0]) }).ToArray();
			begin.m_imagePlaceHolder = Enumerable.Range(0, 4).Select(i =>
			{
				Node(root, "LanguageGame/BeginSound/Option" + i + "/Caption", typeof(Text));
				Node(root, "LanguageGame/BeginSound/Option" + i, typeof(Image), typeof(Button));
				return Node(root, "LanguageGame/BeginSound/Option" + i + "/" + GameStrConst.Image, typeof(Image)).GetComponent<Image>();
			}).ToArray();
			// Awareness: find the named shape.
			var shapes = Node(root, "AwarenessGame/Shapes", typeof(ShapeManager)).GetComponent<ShapeManager>();
			shapes.shapes = new[] { "Circle", "Diamond", "Star", "Oval", "Square", "Rectangle", "Triangle", "Heart" }.Select(Art).ToArray();
			shapes.shapeButtons = Nodes<Button>(root, "AwarenessGame/Shapes/Shape", 4, typeof(Image));
			shapes.ButtonPos = Upto(4); shapes.shapesPos = Upto(8);
			return Made(root);
		}

		static GameObject Gameplay4_5()
		{
			var root = new GameObject("calroria_4_5");
			Presenter<Character4_5>(root);
			// Math: drag the sum's tile onto the answer slot.
			var add = Node(root, "MathGame/Addition", typeof(AddManager)).GetComponent<AddManager>();
			add.m_answerTxts = Enumerable.Range(0, 4).Select(i =>
			{
				Node(root, "MathGame/Addition/Tile" + i, typeof(Image), typeof(AddGameDragMe));
				return Node(root, "MathGame/Addition/Tile" + i + "/Label", typeof(Text)).GetComponent<Text>();
			}).ToArray();
			add.m_finalAnsTxt = Node(root, "MathGame/Addition/AnswerSlot", typeof(Text)).GetComponent<Text>();
			// Language: pick the two pictures whose words rhyme; each button is named after its slot.
			var rhyme = Node(root, "LanguageGame/Rhyming", typeof(RhymingWordManager)).GetComponent<RhymingWordManager>();
			rhyme._rhyming = new[] { "at Cat Hat", "ing King Ring", "ee Bee Tree", "og Dog Frog", "ake Cake Snake" }.Select(w => new RhymingWordManager.Rhyming
			{ rhymingWord = w.Split(' ')[0], RhymingPic = w.Split(' ').Skip(1).Select(Art).ToArray() }).ToArray();
			rhyme.rhymingWord = new string[4]; rhyme.pos = Upto(4);
			rhyme.question = Enumerable.Range(0, 4).Select(i =>
			{
				Node(root, "LanguageGame/Rhyming/" + i, typeof(Image), typeof(Button));
				Node(root, "LanguageGame/Rhyming/" + i + "/Caption", typeof(Text));
				return Node(root, "LanguageGame/Rhyming/" + i + "/Picture", typeof(Image)).GetComponent<Image>();
			}).ToArray();
			// Awareness: ten pictures into five baskets by colour.
			var sort = Node(root, "AwarenessGame/ImageSort", typeof(ImageManager)).GetComponent<ImageManager>();
			sort.PickupParent = Node(root, "AwarenessGame/ImageSort/Pictures");
			sort.button = Nodes<Image>(root, "AwarenessGame/ImageSort/Pictures/Picture", 10, typeof(ItemProperty), typeof(DragDrop));
			var colours = new[] { ItemProperty.ColorType.Red, ItemProperty.ColorType.Green, ItemProperty.ColorType.Blue, ItemProperty.ColorType.Orange, ItemProperty.ColorType.Brown };
			sort.basket = Enumerable.Range(0, 5).Select(i =>
			{
				GameObject basket = Node(root, "AwarenessGame/ImageSort/" + colours[i] + "Basket", typeof(Image), typeof(ItemProperty));
				basket.GetComponent<ItemProperty>().type = ItemProperty.ItemType.Basket;
				basket.GetComponent<ItemProperty>().color = colours[i];
				return basket;
			}).ToArray();
			sort.pos = Upto(10);
			sort._colorPics = colours.Select(c => new ImageManager.ColorPics { ColorPic = Enumerable.Range(0, 3).Select(i => Art(c + "Picture" + i)).ToArray() }).ToArray();
			return Made(root);
		}

		static GameObject Gameplay5_6()
		{
			var root = new GameObject("calroria_5_6", typeof(Canvas));
			Presenter<Character5_6>(root);
			// Math: tap the difference.
			var sub = Node(root, "MathGame/Subtraction", typeof(SubtractionManager)).GetComponent<SubtractionManager>();
			sub.m_answerTxts = Enumerable.Range(0, 4).Select(i =>
			{
				Node(root, "MathGame/Subtraction/Answer" + i, typeof(Image), typeof(Button));
				return Node(root, "MathGame/Subtraction/Answer" + i + "/Label", typeof(Text)).GetComponent<Text>();
			}).ToArray();
			// Language: drag the four pictures into the slots in alphabetical order.
			var order = Node(root, "LanguageGame/AlphabeticalOrder", typeof(AlphabeticalOrderGame)).GetComponent<AlphabeticalOrderGame>();
			order._Alphabet = new[] { "Apple Ant", "Ball Bat", "Cat Cup", "Dog Duck", "Egg Elephant", "Fish Fan" }.Select(w => new AlphabeticalOrderGame.AlphabetsInfo
			{ alphabet = w[0], alphabetPic = w.Split(' ').Select(Art).ToArray() }).ToArray();
			order.question = Nodes<Image>(root, "LanguageGame/AlphabeticalOrder/Picture", 4, typeof(DragMeCoinGame));
			order.answer = Nodes<Image>(root, "LanguageGame/AlphabeticalOrder/Slot", 4, typeof(DropMeAlphabetGame));
			// Awareness: drop coins into the tray to make the sum; the six coins lie on places tagged 1 to 6.
			var coins = Node(root, "AwarenessGame/Coins", typeof(RandomCoinGenerator)).GetComponent<RandomCoinGenerator>();
			coins.coins = new[] { "Coin1", "Coin2", "Coin5" }.Select(Assets.Prefab).ToArray();
			coins.text = Node(root, "AwarenessGame/Coins/Sum", typeof(Text));
			for (int i = 1; i <= 6; i++) Node(root, "AwarenessGame/Coins/Place" + i).tag = i.ToString();
			Node(root, "AwarenessGame/Coins/Tray", typeof(Image), typeof(DropMeCoinGame));
			return Made(root);
		}

		/// <summary>A coin to drag, tagged with its value.</summary>
		static GameObject Coin(string name)
		{
			var coin = new GameObject(name, typeof(Image), typeof(DragMeCoinGame)) { tag = name.ToLower() };
			coin.GetComponent<Image>().sprite = Art(name);
			return coin;
		}
	}
}
