// The tables of the learn games and the downloadable minigames (scene MiniGames).
using System;
using System.Collections.Generic;
using System.Linq;
using Alnelio.Edge.MatchTheShape;
using UnityEngine;
using UnityEngine.UI;

namespace StandIn.Player
{
	public static partial class SceneTable
	{
		/// <summary>The scene the downloaded minigames play in: the bundle's prefab brings everything else.</summary>
		static bool MinigameScene(string scene)
		{
			// Any other scene gives false and builds nothing. For MiniGames the shared Common
			// objects come first, then the capture component and the loading panel.
			if (scene != Scenes.MiniGames.ToString()) return false;
			Common();
			Obj("CaptureAndSave", typeof(CaptureAndSave));
			// The loading panel MinigameManager hides once the minigame is up.
			Obj("LoadingPanel", typeof(Image)).tag = GameStrConst.Finish.ToString();
			return true;
		}

		/// <summary>
		/// The learn games, as Resources (LearnGames/&lt;module&gt;/&lt;game&gt;) or a pack bundle (the bare game name)
		/// gives them, and the five minigames' bundle assets. A pack's "Quiz" is the fill-the-blanks quiz, except
		/// the digits' (count the balls), the cricket's (batting) and the monuments' (multiple choice).
		/// </summary>
		static Assets.GameObjectFactory MinigamePrefab(string name)
		{
			// A Resources path splits into three parts, as in "LearnGames/Digits/Quiz". Any other
			// shape, a bare bundle name included, falls through to the switch below.
			string[] path = name.Split('/');
			if (path.Length == 3 && path[0] == "LearnGames")
			{
				// Know More is checked before the Quiz filter, so every module shares one Know
				// More prefab. A third part that is neither Know More nor Quiz gives null.
				if (path[2] == LearnGames.KnowMore.ToString()) return KnowMore;
				if (path[2] != LearnGames.Quiz.ToString()) return null;
				// The labels are the UImoduleName member names, so path[1] must match one exactly,
				// case included. "LearnGames/Digits/Quiz" gives CountGame, while a module not
				// listed, such as "LearnGames/Animals/Quiz", gives the fill-the-blanks quiz.
				switch (path[1])
				{
					case nameof(UImoduleName.Digits): return CountGame;
					case nameof(UImoduleName.Cricket): return CricketGame;
					case nameof(UImoduleName.Monuments): return ChoiceQuiz;
					default: return BlanksQuiz;
				}
			}
			switch (name)
			{
				// A bare name carries no module, so a pack's plain "Quiz" always gets the
				// fill-the-blanks quiz here. The returned methods act as factories, so each call
				// builds a new object.
				case nameof(LearnGames.Quiz): return BlanksQuiz;
				case nameof(LearnGames.KnowMore): return KnowMore;
				case "Pair Match BundleGame": return MemoryGame;
				case "Match the pair BundleGame": return MatchGame;
				case "Connect the dots BundleGame": return DotsGame;
				case "Coloring Book BundleGame": return ColouringBook;
				case "Puzzle Game BundleGame": return PuzzleGame;
				// ConnectingLine is tagged with its own name; DotsGame takes it through
				// Assets.Prefab for its connecting line.
				case "ConnectingLine": return () => Made(new GameObject(name, typeof(Image), typeof(ConnectingLine)) { tag = name });
				default: return null;
			}
		}


		/// <summary>Fill the blanks: a sentence per question, a box per missing letter.</summary>
		static GameObject BlanksQuiz()
		{
			// Each game builds a root, hangs child nodes under it and wires them into the root's
			// components before Made. The fill-the-blanks root holds both the quiz and its
			// arranger.
			var root = new GameObject("Quiz", typeof(QuizGame), typeof(QuizGameArranger));
			var quiz = root.GetComponent<QuizGame>();
			var arranger = root.GetComponent<QuizGameArranger>();
			GameObject sentence = Node(root, "Sentence");
			((RectTransform)sentence.transform).sizeDelta = new Vector2(600, 200);
			GameObject word = Node(root, "Word", typeof(Text));
			GameObject box = Node(root, "Box", typeof(Animator));
			((RectTransform)box.transform).sizeDelta = new Vector2(40, 50);
			Node(box, "Letter", typeof(Text));
			// Sentence, Word and Box are templates: they are hidden here and handed to the
			// components as references.
			foreach (GameObject template in new[] { sentence, word, box }) template.SetActive(false);
			quiz.m_parentReference = (RectTransform)sentence.transform;
			arranger.LetterReference = (RectTransform)word.transform;
			arranger.BlockReference = (RectTransform)box.transform;
			// Each (text, answer) pair becomes one QuestionPanel with a one-element m_answers. The
			// lion target below therefore gets two questions and the others one each.
			QuizTargets Target(ImageTargetName target, params (string text, string answer)[] questions) => new QuizTargets
			{
				m_target = target,
				m_questions = questions.Select(q => new QuestionPanel { textToArrange = q.text, m_answers = new[] { q.answer } }).ToArray(),
			};
			// Each blank has as many underscores as its answer has letters, as "____" for Mane.
			quiz.m_TargetQuestion = new[]
			{
				Target(ImageTargetName.Lion, ("A lion has a big ____", "Mane"), ("A baby lion is a ___", "cub")),
				Target(ImageTargetName.Elephant, ("An elephant has a long _____", "trunk")),
				Target(ImageTargetName.Triceratops, ("Triceratops had three _____", "horns")),
				Target(ImageTargetName.Stegosaurus, ("Stegosaurus had ______ on its back", "plates")),
			};
			return Made(root);
		}

		/// <summary>Know More: pages of facts per target, a marker per page.</summary>
		static GameObject KnowMore()
		{
			var root = new GameObject("KnowMore", typeof(KnowMoreScript));
			var know = root.GetComponent<KnowMoreScript>();
			GameObject markers = Node(root, "Markers");
			// Two markers, the second 100 units right of the first; the slider sits under the same
			// Markers node.
			know.m_markers = new[] { Node(markers, "Marker0"), Node(markers, "Marker1") };
			know.m_markers[1].transform.localPosition = new Vector3(100, 0, 0);
			know.m_Slider = Node(markers, "Slider");
			know.m_puzzHeader = Node(root, "m_puzzHeader");
			// Buttons and their labels are built in matching order, so m_btnTexts[i] is the label
			// of m_buttons[i].
			know.m_buttons = new[] { Node(know.m_puzzHeader, "Tab0", typeof(Image), typeof(Button)).GetComponent<Button>(), Node(know.m_puzzHeader, "Tab1", typeof(Image), typeof(Button)).GetComponent<Button>() };
			know.m_btnTexts = new[] { Node(know.m_buttons[0].gameObject, "Label", typeof(Text)).GetComponent<Text>(), Node(know.m_buttons[1].gameObject, "Label", typeof(Text)).GetComponent<Text>() };
			know.m_inactiveColor = Color.gray;
			// Each block ties an image target to its pages of facts: Lion has three, Elephant two,
			// Triceratops four and Stegosaurus two.
			know.m_blocks = new[]
			{
				new KnowMoreBlock { m_target = ImageTargetName.Lion, m_information = new[] { "Lions live in groups called prides.", "A lion's roar can be heard 8 km away.", "Lions sleep up to 20 hours a day." } },
				new KnowMoreBlock { m_target = ImageTargetName.Elephant, m_information = new[] { "Elephants are the largest land animals.", "An elephant drinks with its trunk." } },
				new KnowMoreBlock { m_target = ImageTargetName.Triceratops, m_information = new[] { "Triceratops means three-horned face.", "It ate plants.", "It lived 68 million years ago.", "Its frill was made of bone." } },
				new KnowMoreBlock { m_target = ImageTargetName.Stegosaurus, m_information = new[] { "Stegosaurus had plates on its back.", "Its brain was as small as a walnut." } },
			};
			return Made(root);
		}

		/// <summary>Multiple choice: four option buttons, a win screen at the end.</summary>
		static GameObject ChoiceQuiz()
		{
			// The root is named Quiz like the other quiz prefabs; its own AudioSource is handed to
			// the manager.
			var root = new GameObject("Quiz", typeof(QuizManager), typeof(AudioSource));
			var quiz = root.GetComponent<QuizManager>();
			quiz.m_gameName = "Quiz";
			quiz.m_audioSource = root.GetComponent<AudioSource>();
			GameObject ui = Node(root, "QuizUI", typeof(QuizUIHandler));
			var handler = ui.GetComponent<QuizUIHandler>();
			handler.m_gameScreen = Node(ui, "GameScreen");
			// The win screen starts hidden, while the game screen is shown.
			handler.m_winScreen = Node(ui, "WinScreen", typeof(WinScreen));
			handler.m_winScreen.SetActive(false);
			// Four buttons, Option0 to Option3, each with a Text child. m_optionTexts keeps those
			// Texts in that order, so option index i shows on button i.
			handler.m_optionTexts = Enumerable.Range(0, 4).Select(i => Node(Node(handler.m_gameScreen, "Option" + i, typeof(Image), typeof(Button)), "Option" + i + "Text", typeof(Text)).GetComponent<Text>()).ToArray();
			handler.m_simpleColor = Color.white; handler.m_rightColor = Color.green; handler.m_wrongColor = Color.red;
			handler.m_waitforSeconds = 1f;
			// m_answer is the index of the right option: "In which country is the Taj Mahal?" with
			// answer 1 picks "India", the second option.
			Question Ask(string question, byte answer, params string[] options) => new Question { m_question = question, m_answer = answer, m_options = options };
			quiz.m_questions = new[]
			{
				new QuizDT { m_character = ImageTargetName.TajMahal, m_questions = new[]
				{
					Ask("In which country is the Taj Mahal?", 1, "Egypt", "India", "France", "Peru"),
					Ask("What is the Taj Mahal made of?", 0, "Marble", "Wood", "Glass", "Ice"),
				} },
				new QuizDT { m_character = ImageTargetName.EiffelTower, m_questions = new[]
				{
					Ask("In which city is the Eiffel Tower?", 2, "Rome", "London", "Paris", "Delhi"),
				} },
			};
			return Made(root);
		}

		/// <summary>Count the balls: ten balls, as many shown as the scanned digit says.</summary>
		static GameObject CountGame()
		{
			// The root is again named Quiz; the ten balls get the names Ball1 to Ball10.
			var root = new GameObject("Quiz", typeof(CountGameManager), typeof(AudioSource));
			var count = root.GetComponent<CountGameManager>();
			count.m_gameName = "Count";
			count.m_velocity = 2f;
			count.m_players = Enumerable.Range(1, 10).Select(i => Node(root, "Ball" + i, typeof(Image), typeof(Rigidbody2D), typeof(CircleCollider2D))).ToArray();
			// A zero gravity scale keeps the balls' Rigidbody2D from falling under gravity.
			foreach (GameObject ball in count.m_players) ball.GetComponent<Rigidbody2D>().gravityScale = 0;
			// Placeholder clips Digit1 to Digit10, so index 0 holds Digit1 and index 9 holds
			// Digit10, in the same order as the balls.
			count.m_digitAudioClips = Enumerable.Range(1, 10).Select(i => (AudioClip)Assets.Placeholder(typeof(AudioClip), "Digit" + i)).ToArray();
			return Made(root);
		}

		/// <summary>Cricket batting: a ball bowled along a path, four shot paths and the zones that score.</summary>
		static GameObject CricketGame()
		{
			var root = new GameObject("Quiz", typeof(GameManagerCricket));
			var game = root.GetComponent<GameManagerCricket>();
			game.m_gameName = "Cricket";
			// One Instructions node is assigned to both instructionUI and m_instructionScreen.
			game.instructionUI = game.m_instructionScreen = Node(root, "Instructions");
			GameObject ball = Node(root, "Ball", typeof(BallManager), typeof(SWS.splineMove), typeof(MeshRenderer), typeof(SphereCollider));
			var balls = ball.GetComponent<BallManager>();
			game.ballManager = balls;
			// Local helper: a PathManager node with one child per point, named Point0 upward and
			// placed at the given world positions.
			SWS.PathManager Path(string pathName, params Vector3[] points)
			{
				GameObject p = Node(root, pathName, typeof(SWS.PathManager));
				for (int i = 0; i < points.Length; i++) Node(p, "Point" + i).transform.position = points[i];
				return p.GetComponent<SWS.PathManager>();
			}
			// The bowling path runs from z 10 to the origin, and each shot path starts at the
			// origin. ExLeft ends at x -10, Left at (-5, 0, 5), Right at (5, 0, 5) and ExRight at
			// x 10.
			balls.ballingPath = Path("BowlingPath", new Vector3(0, 0, 10), new Vector3(0, 0, 0));
			balls.exLeftPath = Path("ExLeftPath", Vector3.zero, new Vector3(-10, 0, 0));
			balls.leftPath = Path("LeftPath", Vector3.zero, new Vector3(-5, 0, 5));
			balls.rightPath = Path("RightPath", Vector3.zero, new Vector3(5, 0, 5));
			balls.exRightPath = Path("ExRightPath", Vector3.zero, new Vector3(10, 0, 0));
			balls.cricketerAnim = Node(root, "Batsman", typeof(Animator)).GetComponent<Animator>();
			// The six zone colliders are found only by name; no field here refers to them.
			foreach (string zone in new[] { "Ex-Left", "Left", "Right", "Ex-Right", "Miss", "HitTrigger" }) Node(root, zone, typeof(BoxCollider));
			Node(root, "Buttons", typeof(ClickManagerCricket));
			return Made(root);
		}

		/// <summary>Memory cards: five grids (2x2 … 4x4) of face-down cards.</summary>
		static GameObject MemoryGame()
		{
			var root = new GameObject("Pair Match BundleGame", typeof(Scene_Manager), typeof(AnimManager), typeof(CardFaceManager));
			var scene = root.GetComponent<Scene_Manager>();
			scene.winPanel = Node(root, "WinPanel", typeof(MinigameWinScreen));
			scene.winPanel.GetComponent<MinigameWinScreen>().isPairWinScreen = true;
			scene.winPanel.SetActive(false);
			// Card counts per level, matching the grids 2x2, 2x3, 2x4, 3x4 and 4x4 in that order.
			// Level 3, for example, gets 12 cards named Card3_0 to Card3_11 and 12 / 2 = 6
			// matches.
			int[] cards = { 4, 6, 8, 12, 16 };
			GameObject[] grids = Enumerable.Range(0, 5).Select(level =>
			{
				GameObject grid = Node(root, "Grid" + level, typeof(PanelManager));
				var panel = grid.GetComponent<PanelManager>();
				panel.matches = cards[level] / 2;
				panel.cards = Enumerable.Range(0, cards[level]).Select(i => Node(grid, "Card" + level + "_" + i, typeof(Image), typeof(CardBehaviour), typeof(CardFlip), typeof(Animator))).ToArray();
				return grid;
			}).ToArray();
			// grids keeps level order, so each index lands on the field of the matching size.
			scene.level2x2 = grids[0]; scene.level2x3 = grids[1]; scene.level2x4 = grids[2]; scene.level3x4 = grids[3]; scene.level4x4 = grids[4];
			return Made(root);
		}

		/// <summary>Match the shape: four shapes to drop the four pictures on, a win screen after the four matches.</summary>
		static GameObject MatchGame()
		{
			var root = new GameObject("Match the pair BundleGame", typeof(MatchTheShape), typeof(Alnelio.Edge.MatchThePair.MatchThePair));
			var game = root.GetComponent<MatchTheShape>();
			var pair = root.GetComponent<Alnelio.Edge.MatchThePair.MatchThePair>();
			// Both game components share the same EventSystem, Camera and Canvas objects through
			// the chained assignments.
			pair.EventSystem_GO = game.EventSystem_GO = Node(root, "EventSystem");
			pair.Camera_GO = game.Camera_GO = Node(root, "Camera", typeof(Camera));
			pair.Canvas_GO = game.Canvas_GO = Node(root, "Canvas");
			// Screens[0] is the game and Screens[1] the how-to-play page, which starts hidden like
			// the win screen.
			game.Screens = new[] { Node(game.Canvas_GO, "Game"), Node(game.Canvas_GO, "HowToPlay") };
			game.Screens[1].SetActive(false);
			game.winScreen = Node(game.Canvas_GO, "WinScreen");
			game.winScreen.SetActive(false);
			string[] targets = { "FirstTarget", "SecondTarget", "ThirdTarget", "FourthTarget" };
			game.dropMeGameObjects = new List<DropMe>();
			game.dragImages = new List<Image>();
			// Target i and Picture i get the same Art(i.ToString()) sprite, so each picture shares
			// its sprite with the target of the same index. Both lists are filled in that order.
			for (int i = 0; i < 4; i++)
			{
				GameObject target = Node(game.Screens[0], targets[i], typeof(Image), typeof(DropMe));
				target.GetComponent<Image>().sprite = Art(i.ToString());
				game.dropMeGameObjects.Add(target.GetComponent<DropMe>());
				GameObject picture = Node(game.Screens[0], "Picture" + i, typeof(Image));
				picture.GetComponent<Image>().sprite = Art(i.ToString());
				game.dragImages.Add(picture.GetComponent<Image>());
			}
			// The four effect objects follow the target names, FirstTargetEffect to
			// FourthTargetEffect, and are assigned in the same order.
			GameObject[] effects = targets.Select(t => Node(game.Screens[0], t + "Effect", typeof(Image))).ToArray();
			game.firstTargetEffectGO = effects[0]; game.secondTargetEffectGO = effects[1]; game.thirdTargetEffectGO = effects[2]; game.fourthTargetEffectGO = effects[3];
			return Made(root);
		}

		/// <summary>Connect the dots: two pictures of numbered dots (plus the finished picture and its outline).</summary>
		static GameObject DotsGame()
		{
			var root = new GameObject("Connect the dots BundleGame", typeof(ConnectTheDots));
			var game = root.GetComponent<ConnectTheDots>();
			GameObject canvas = Node(root, "Connect The Dots");
			game.InGame_Screen = Node(canvas, "InGame");
			game.Complete_Screen = Node(canvas, "Complete");
			game.Help_PopUp = Node(canvas, "HowToPlay");
			game.Help_PopUp.SetActive(false);
			// The connecting line comes from the prefab named ConnectingLine, as MinigamePrefab
			// lists it.
			game.Connecting_Line = Assets.Prefab("ConnectingLine").GetComponent<Image>();
			// Dots per level: level 0 has four points and level 1 has three, numbered from
			// Point_1.
			int[] dots = { 4, 3 };
			game.Levels = Enumerable.Range(0, dots.Length).Select(level =>
			{
				GameObject picture = Node(game.InGame_Screen, "Level" + level, typeof(ConnectTheDotsLevelMono));
				// The finished picture's Image starts disabled, unlike the outline's.
				Node(picture, "Image", typeof(Image)).GetComponent<Image>().enabled = false;
				Node(picture, "Outline", typeof(Image));
				for (int i = 1; i <= dots[level]; i++)
					Node(picture, "Point_" + i, typeof(Image), typeof(Button), typeof(Animator)).transform.localPosition = new Vector3(100 * (i % 2), 100 * (i / 2), 0);
				return picture;
			}).ToArray();
			return Made(root);
		}

		/// <summary>The colouring book: five sets of two pages, each page two areas to fill, and a palette.</summary>
		static GameObject ColouringBook()
		{
			var root = new GameObject("Coloring Book BundleGame", typeof(ColouringGame));
			var game = root.GetComponent<ColouringGame>();
			game.List_Panel = Node(root, "List");
			game.Gameplay_Screen = Node(root, "Gameplay");
			// _target is the Drawing node's RectTransform, and every set's pages are built under
			// it.
			game._target = (RectTransform)Node(game.Gameplay_Screen, "Drawing").transform;
			string[] sets = { "Animals", "Birds", "Dino", "Vehicles", "Fish" };
			// One list button per set, in the same order as Coloring_Sets.
			foreach (string set in sets) Node(game.List_Panel, set, typeof(Image), typeof(Button));
			// Each set becomes "<set>Set", holding two pages, "<set>Page0" and "<set>Page1". Each
			// page has two Area nodes carrying an Image and a BoxCollider2D, and pages and sets
			// all start hidden.
			game.Coloring_Sets = sets.Select(set =>
			{
				GameObject pages = Node(game._target.gameObject, set + "Set");
				for (int p = 0; p < 2; p++)
				{
					GameObject page = Node(pages, set + "Page" + p, typeof(Text));
					for (int a = 0; a < 2; a++) Node(page, "Area" + a, typeof(Image), typeof(BoxCollider2D));
					page.SetActive(false);
				}
				pages.SetActive(false);
				return pages;
			}).ToArray();
			// Only two palette colours, red and blue.
			GameObject palette = Node(game.Gameplay_Screen, "Palette");
			Node(palette, "Red", typeof(Image)).GetComponent<Image>().color = Color.red;
			Node(palette, "Blue", typeof(Image)).GetComponent<Image>().color = Color.blue;
			return Made(root);
		}

		/// <summary>The puzzle: its board with the hint picture and the win screen.</summary>
		static GameObject PuzzleGame()
		{
			var root = new GameObject("Puzzle Game BundleGame", typeof(PuzzleManager));
			// The board holds the hint sprite. For every PuzzleSize value, in enum order, it also
			// holds a PuzzleStruct whose pieces are named "<size>/Piece<i>".
			GameObject board = Node(root, "Board", typeof(PuzzleController));
			Node(board, "New Sprite", typeof(SpriteRenderer));
			// A few pieces of each size's puzzle.
			root.GetComponent<PuzzleManager>().m_puzzles = ((PuzzleSize[])Enum.GetValues(typeof(PuzzleSize)))
				.Select(size => new PuzzleStruct { size = size, puzzle = Upto(3).Select(i => Node(board, size + "/Piece" + i)).ToArray() }).ToArray();
			// The win screen is flagged as the puzzle's, as MemoryGame flags its own as the pair
			// game's, and it starts hidden.
			GameObject win = Node(root, "WinScreen", typeof(MinigameWinScreen));
			win.GetComponent<MinigameWinScreen>().isPuzzleWinScreen = true;
			win.SetActive(false);
			return Made(root);
		}
	}
}
