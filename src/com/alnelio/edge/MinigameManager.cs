/*
 * Drives the minigame and learn-game menus that persist across scenes. A minigame button either
 * downloads its bundle, showing progress and locking the other buttons, or, once the bundle is
 * cached for the current app version, records the choice and switches to the MiniGames scene.
 * There the scene-loaded handler fetches and instantiates the prefab and starts play timing. Learn
 * games are instantiated per scene from Resources or bundles and register with one of two
 * LearnGameScreen layouts. GoBack unwinds the open state one layer at a time.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Firebase.Analytics;

namespace com.alnelio.edge
{
public class MinigameManager : Manager<MinigameManager>
{
	public GameObject m_coloringBook;
	public GameObject m_matchThePair;
	public GameObject m_puzzleGame;
    public GameObject m_connectTheDots;
    public GameObject m_memoryGame;
	
	// Download Minigame
	public List<GameObject> minigameDownloadButtons = new List<GameObject>(5);
	public List<GameObject> minigameDownloadProgress = new List<GameObject>(5);

	// MinigamesForLearngame
	public GameObject m_minigameScreen;
	public LearnGameScreen m_learnScreen2;
	public LearnGameScreen m_learnScreen3;
	/// <summary>
	/// Its length picks the screen: fewer than three entries use m_learnScreen2, three or more use
	/// m_learnScreen3. When it is empty, OpenLearnScreen refuses and ColouringSheet and Puzzles
	/// load no learn games.
	/// </summary>
	public LearnGames[] LearnGames;
	public bool m_offlineLearnGames;
	private Minigame m_minigameSelected;
    public Dictionary<MinigameName, GameObject> minigameGameplayObjects = new Dictionary<MinigameName, GameObject>();
	private bool isLearnGameOpen;
    private bool isLearnScreenOpen;
    private bool isMinigameScreenOpen;
	/// <summary>
	/// Opening a learn game sets IsLearnScreenOpen false, which hides its screen; closing one shows
	/// the screen again.
	/// </summary>
	public bool IsLearnGameOpen { 
		get{ return isLearnGameOpen; }
		set
		{
			isLearnGameOpen = value;
			IsLearnScreenOpen = !value;
		}
	}

    public bool IsLearnScreenOpen
    {
        get
        {
            return isLearnScreenOpen;
        }

        set
        {
            isLearnScreenOpen = value;
			// Goes through GetCurrentScreen, so the flag and the visible object follow whichever
			// layout LearnGames selects.
			if (value)
				GetCurrentScreen().m_screenGO.SetActive(true);
			else
				GetCurrentScreen().m_screenGO.SetActive(false);
		}
    }

	private GameObject m_loadingScreen;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            DestroyImmediate(this);
        }
        else
        {
            DontDestroyOnLoad(this);
        }
    }

    void Start()
    {
		// Check for downloaded asset bundles
		for (int i = 0, len = Enum.GetNames(typeof(MinigameName)).Length; i < len; i++)
		{
			int version = MinigameBundleManager.GetLatestABVersion();
			// Each member is checked against the cache entry for the current app version; a cached
			// bundle hides its download button and progress bar.
			if (Caching.IsVersionCached(AssetBundleUrls.GetUrl((MinigameName)i), version))
			{
				minigameDownloadButtons[i].SetActive(false);
				minigameDownloadProgress[i].SetActive(false);
			}
			else
			{
				minigameDownloadButtons[i].SetActive(true);
				// Takes the second Image found in the progress object's hierarchy, inactive ones
				// included, so at least two must exist.
				Image progress = minigameDownloadProgress[i].GetComponentsInChildren<Image>(true)[1];
				progress.fillAmount = 0.0f;
				minigameDownloadProgress[i].SetActive(false);
				try
				{
					// When the bundle is not cached for this version, cache entries for its url
					// are cleared, and any exception is only logged.
					Caching.DeleteFromCache(AssetBundleUrls.GetUrl((MinigameName)i));
				}
				catch(Exception)
				{
					Debug.Log("handled caching clean exception");
				}
			}
		}
    }

    void OnEnable()
    {
        //Tell our 'OnLevelFinishedLoading' function to start listening for a scene change as soon as this script is enabled.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        //Tell our 'OnLevelFinishedLoading' function to stop listening for a scene change as soon as this script is disabled. Remember to always have an unsubscription for every delegate you subscribe to!
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

	private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
	{
		m_learnScreen2.Reset();
		m_learnScreen3.Reset();
		CloseAllScreen();
		// Fields are set directly rather than through the properties, which would toggle screen
		// objects.
		isLearnGameOpen = false;
		isLearnScreenOpen = false;

		if (Manager<GameManager>.Instance.currentScene == Scenes.ColouringSheet ||
			Manager<GameManager>.Instance.currentScene == Scenes.Puzzles)
		{
			// Learn games load only in ColouringSheet and Puzzles and only if any are configured;
			// online ones come through AssetBundleManager with InitLearngame as the callback.
			if (LearnGames.Length > 0)
			{
				if (m_offlineLearnGames)
				{
					GetOfflineLearnGames();
				}
				else
				{
					AssetBundleManager.GetMinigames(InitLearngame);
				}
			}
			
		}
		if (Manager<GameManager>.Instance.currentScene == Scenes.MiniGames)
        {
			InitMinigame();
			return;
        }
		// FreeSheet always uses Resources, whatever m_offlineLearnGames says.
		if (Manager<GameManager>.Instance.currentScene == Scenes.FreeSheet)
        {
			GetOfflineLearnGames();
			return;
		}
		// isMinigameScreenOpen is not reset on load, so a minigame menu left open reopens in the
		// next scene that reaches this point.
		if (isMinigameScreenOpen)
        {
			OpenMinigameScreen();
        }
    }

    private string m_minigame_name = String.Empty;
    private float m_minigame_starttimestamp;
    private float m_minigame_endtimestamp;
    private MinigameShortened m_minigame_type;

    private void GetStartTimestamp(MinigameShortened minigame_type)
    {
        m_minigame_name = minigame_type.ToString();
        m_minigame_type = minigame_type;
        // unscaledTime ignores Time.timeScale, so time spent paused through timeScale still
        // counts.
        m_minigame_starttimestamp = Time.unscaledTime;

		FirebaseAnalytics.LogEvent(m_minigame_name);
		Analytics.CustomEvent(m_minigame_name);


	}

    private const string m_minigame_CB_eventname = "CB_TIMED";
    private const string m_minigame_MP_eventname = "MP_TIMED";
    private const string m_minigame_PG_eventname = "PG_TIMED";
    private const string m_minigame_CD_eventname = "CD_TIMED";
    private const string m_minigame_MG_eventname = "MG_TIMED";

    private void GetEndTimestamp()
    {
		m_minigame_endtimestamp = Time.unscaledTime;
        // Seconds between InitMinigame and GoBack, e.g. start 12.5 and end 72.5 give 60.
        float playTime = m_minigame_endtimestamp - m_minigame_starttimestamp;
		Dictionary<string, object> data = new Dictionary<string, object>() { { "time", playTime } };

        switch (m_minigame_type)
        {
            case MinigameShortened.CB:
                
                break;

            case MinigameShortened.MP:

                break;

            case MinigameShortened.PG:

                break;

            case MinigameShortened.CD:

                break;

            case MinigameShortened.MG:

                break;

            default:
                break;
        }
    }

    private void InitMinigame()
    {
		// The object tagged Finish is hidden while the minigame runs and kept so GoBack can show
		// it again.
		m_loadingScreen = GameObject.FindGameObjectWithTag(GameStrConst.Finish.ToString());
		if (m_loadingScreen != null)
        {
			m_loadingScreen.SetActive(false);
        }

        // Each case loads the matching bundle and instantiates its prefab when the coroutine calls
        // back, while None loads nothing.
        switch (m_minigameSelected)
        {
            case Minigame.None:
				break;
			case Minigame.ColoringBook:
				StartCoroutine(MinigameBundleManager.GetMinigameBundleGO(MinigameName.coloringbookbundlegame, go => {
					Instantiate(go);
				}));
                break;
			case Minigame.MatchThePair:
				StartCoroutine(MinigameBundleManager.GetMinigameBundleGO(MinigameName.matchpairbundlegame, go => {
					Instantiate(go);
				}));
                break;
			case Minigame.PuzzleGame:
				StartCoroutine(MinigameBundleManager.GetMinigameBundleGO(MinigameName.puzzlebundlegame, go => {
					Instantiate(go);
				}));
                break;
			case Minigame.ConnectTheDots:
				StartCoroutine(MinigameBundleManager.GetMinigameBundleGO(MinigameName.connectdotsbundlegame, go => {
					Instantiate(go);
				}));
                break;
			case Minigame.MemoryGame:
				StartCoroutine(MinigameBundleManager.GetMinigameBundleGO(MinigameName.memorymatchbundlegame, go => {
					Instantiate(go);
				}));
                break;

        }
        // The cast goes by numeric value, so MinigameShortened must follow Minigame's order.
        // Timing starts when loading begins, not when the prefab appears.
        GetStartTimestamp((MinigameShortened)m_minigameSelected);
    }

    public void SetMinigameGO(MinigameName name, GameObject go)
    {
        // Called from GetMinigameBundleGO; names outside the five cases are ignored.
        switch (name)
        {
			case MinigameName.coloringbookbundlegame:
				m_coloringBook = go;
				break;

			case MinigameName.connectdotsbundlegame:
				m_connectTheDots = go;
				break;

			case MinigameName.matchpairbundlegame:
				m_matchThePair = go;
				break;

			case MinigameName.memorymatchbundlegame:
				m_memoryGame = go;
				break;

			case MinigameName.puzzlebundlegame:
				m_puzzleGame = go;
				break;

			default:
				break;
        }
    }

	private void GetOfflineLearnGames()
	{
		// Loads each prefab from LearnGames/<uiModule>/<name>. A missing resource leaves prefab null,
		// which InitLearngame then hands to Instantiate.
		string resourcesPath = "LearnGames/"+ Manager<GameManager>.Instance.uiModule.ToString()+"/";
		for (int i = 0; i < LearnGames.Length; i++)
		{
			string path = resourcesPath + LearnGames[i].ToString();
			GameObject prefab = Resources.Load<GameObject>(path);
			InitLearngame(prefab);
		}
	}

	private void InitLearngame(GameObject prefab)
	{
		GameObject.Instantiate(prefab);
	}

	private void CloseAllScreen()
	{
        // Hides all three screens without touching the open flags, so callers set those
        // themselves.
        m_minigameScreen.SetActive(false);
        m_learnScreen2.m_screenGO.SetActive(false);
        m_learnScreen3.m_screenGO.SetActive(false);
    }
	public bool OpenLearnScreen()
	{
        // With no learn games, nothing changes and false is returned.
        if (LearnGames.Length == 0)
            return false;

		CloseAllScreen();
        IsLearnScreenOpen = true;
		return true;
	}
    public void OpenMinigameScreen()
    {
        CloseAllScreen();
        this.m_minigameScreen.SetActive(true);
        // The flag lets OnLevelFinishedLoading reopen this screen after a scene change.
        this.isMinigameScreenOpen = true;
    }

    public void RegisterLearnGames(IMinigame game) 
	{
		// Fills the next button slot of the current layout. The screen must have been Reset first,
		// which happens on every scene load.
		GetCurrentScreen().RegisterGame(game);
	}

	public bool GoBack()
	{

		// Unwinds one layer per call in this order: learn game, learn screen, running minigame,
		// minigame menu. A true result means something was closed.
		if (IsLearnGameOpen)
		{
			GetCurrentScreen().CloseAllGame();
			// Through the property this also shows the learn screen again, so the next back press
			// closes that screen.
			IsLearnGameOpen = false;
            return true;
        }

		if (IsLearnScreenOpen)
		{
			CloseAllScreen();
			Manager<GameManager>.Instance.uiHandler.MinigameCompleted();
			IsLearnScreenOpen = false;
			return true;
		}
		else if (m_minigameSelected != Minigame.None)
        {
            // Ends play timing, then restores the loading screen hidden by InitMinigame before
            // returning to the previous scene.
            GetEndTimestamp();
            m_minigameSelected = Minigame.None;
			if (m_loadingScreen != null)
            {
				m_loadingScreen.SetActive(true);
				m_loadingScreen = null;
			}
			Manager<GameManager>.Instance.GoToPreviousScene();
            return true;
        }
		else if (isMinigameScreenOpen)
        {
			CloseAllScreen();
			isMinigameScreenOpen = false;
            return true;
		}
		return false;
	}

	public void OnBackBtnClicked()
	{
        GoBack();
	}

	private MinigameName m_currentMinigameName;
	private Image m_currentProgressImage;

	public void UI_MinigameDownloadCompleted()
	{
		// The download callbacks carry no game id, so they rely on m_currentMinigameName, which is
		// set when the button is clicked.
		int i = (int)m_currentMinigameName;
		minigameDownloadButtons[i].SetActive(false);
		minigameDownloadProgress[i].SetActive(false);
	}

	public void UI_MinigameDownloadFailed(bool value)
	{
		int i = (int)m_currentMinigameName;
		// On failure the download button comes back, and the progress bar's parent is hidden with
		// its fill reset.
		minigameDownloadButtons[i].SetActive(true);
		Image progress = minigameDownloadProgress[i].GetComponentsInChildren<Image>(true)[1];
		progress.fillAmount = 0.0f;
        progress.transform.parent.gameObject.SetActive(false);
    }

	public void UI_MinigameDownloadProgress(float progress)
	{
		int i = (int)m_currentMinigameName;
		GameObject ImgProgress = minigameDownloadProgress[i];
		Image progress_bar = ImgProgress.GetComponentsInChildren<Image>(true)[1];
        ImgProgress.SetActive(true);
		progress_bar.gameObject.SetActive(true);

		progress_bar.fillAmount = progress;
    }

    public List<Button> minigameButtons = new List<Button>();

	public void DisableOtherMinigameButtons(int game)
    {
        // Locks every minigame button except game; minigameButtons needs an entry for each
        // MinigameName member.
        for (int i = 0; i < Enum.GetNames(typeof(MinigameName)).Length; i++)
        {
            minigameButtons[i].interactable = false;
        }
        minigameButtons[game].interactable = true;
    }

	public void EnableAllMinigameButtons()
    {
		for (int i = 0; i < Enum.GetNames(typeof(MinigameName)).Length; i++)
		{
			minigameButtons[i].interactable = true;
		}
	}

    public void UI_OnMinigameClickedTest(int game)
    {
		m_currentMinigameName = (MinigameName)game;
		int version = MinigameBundleManager.GetLatestABVersion();

		// A bundle cached for the current app version plays at once. Otherwise the click starts
		// its download, or does nothing while another download runs.
		if (Caching.IsVersionCached(AssetBundleUrls.GetUrl(m_currentMinigameName), version))
		{
            CloseAllScreen();
            // Maps the bundle name to the Minigame value that InitMinigame switches on after the
            // MiniGames scene loads.
            switch (m_currentMinigameName)
			{
				case MinigameName.memorymatchbundlegame:
					m_minigameSelected = Minigame.MemoryGame;
					break;
				case MinigameName.matchpairbundlegame:
					m_minigameSelected = Minigame.MatchThePair;
					break;
				case MinigameName.connectdotsbundlegame:
					m_minigameSelected = Minigame.ConnectTheDots;
					break;
				case MinigameName.coloringbookbundlegame:
					m_minigameSelected = Minigame.ColoringBook;
					break;
				case MinigameName.puzzlebundlegame:
					m_minigameSelected = Minigame.PuzzleGame;
					break;
				default:
					break;
			}
            Manager<GameManager>.Instance.switchScene(Scenes.MiniGames, false, Manager<NotificationManager>.Instance.OpenLoadingScreen());
        }
        else
		{
            if (!MinigameBundleManager.downloading)
            {
				// disable all other buttons
				DisableOtherMinigameButtons(game);
				// enable correct progress bar
				minigameDownloadButtons[game].SetActive(false);
				GameObject ImgProgress = minigameDownloadProgress[game];
				ImgProgress.SetActive(true);
				Image progress_bar = ImgProgress.GetComponentInChildren<Image>(true);
				
				// download resources
				StartCoroutine(MinigameBundleManager.DownloadAssetBundle((MinigameName)game, UI_MinigameDownloadProgress, UI_MinigameDownloadFailed, UI_MinigameDownloadCompleted));
			}
		}
    }

    public void OnMinigameClicked(int _game) 
	{
        CloseAllScreen();
        // Takes the Minigame value directly with no cache check; GetMinigameBundleGO downloads the
        // bundle if it is not cached.
        m_minigameSelected = (Minigame)_game;
        Manager<GameManager>.Instance.switchScene(Scenes.MiniGames, false, Manager<NotificationManager>.Instance.OpenLoadingScreen());
    }

	private LearnGameScreen GetCurrentScreen()
	{
		if (LearnGames.Length < 3)
			return m_learnScreen2;

		return m_learnScreen3;
	}

	public void ButtonSound()
	{
        Manager<SoundManager>.Instance.ButtonSound();
    }

    public void ShowHelpBox()
	{
        Manager<NotificationManager>.Instance.ShowHelpScreen();
    }
}


[Serializable]
public class LearnGameScreen
{
	public GameObject m_screenGO;
	public Text[] m_texts;
	public Button[] m_buttons;
	private GameObject[] m_minigameArray;
    private int _counter;

    public void Reset()
	{
		_counter = 0;
		// Gives a fresh slot array sized to the buttons; RegisterGame fails until this has run
		// once.
		m_minigameArray = new GameObject[m_buttons.Length];
		for (int i = 0; i < m_buttons.Length; i++)
		{
			m_buttons[i].onClick.RemoveAllListeners();
			
		}
	}

	public void RegisterGame(IMinigame _game)
	{
        // Uses the _counter slot, so registering more games than there are buttons or texts throws
        // IndexOutOfRangeException.
        m_texts[_counter].text = _game.GetName();
		m_buttons[_counter].onClick.AddListener(
			       () => {
                       // Setting IsLearnGameOpen hides the current learn screen before the game
                       // initializes.
                       Manager<MinigameManager>.Instance.IsLearnGameOpen = true;
					   _game.Initialize();
					   }
			   );
		m_minigameArray[_counter] = _game.GetMainGO();
		// Main objects start hidden, and CloseAllGame hides them again on back.
		m_minigameArray[_counter].SetActive(false);
        _counter++;
        Debug.Log("LearnGame Loaded");
    }

    public void CloseAllGame()
    {
        for (int i = 0; i < m_minigameArray.Length; i++)
        {
            // Slots past the last registered game stay null.
            if (m_minigameArray[i] != null)
            {
                m_minigameArray[i].SetActive(false);
            }
        }
    }
}
}
