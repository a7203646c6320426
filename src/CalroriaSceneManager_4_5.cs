/*
 * Drives one AR scene: it waits for a scanned target to be rendered, reveals the instantiated
 * gameplay object, and then moves the player through intro, subject choice, subject animation,
 * play screen and minigame states. Awake asks AssetBundleManager for the gameplay prefab. Start
 * instantiates it and gathers the renderers to watch. CompleteInitialization, run half a second
 * later, shows either the scan screen or, in test mode, jumps straight into gameplay. UI buttons
 * call SetGameState, which swaps screens, plays the character's clip and records the chosen
 * subject that Repeat and StartMinigame later read. BackToMainScene unloads the shared bundle and
 * leaves the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class CalroriaSceneManager_4_5 : MonoBehaviour
{
	/// <summary>
	/// When set, CompleteInitialization skips the scan step: it marks the target as already seen
	/// and starts the intro directly.
	/// </summary>
	public bool m_testMode;

	[Header("AR Objects")]
	public GameObject ARCamera;
	public GameObject m_gamePlay;
	public GameObject m_particleEffect;

	/// <summary>
	/// Filled in Start from every object tagged ToCheck; Update polls them until any one of them is
	/// rendered.
	/// </summary>
	public Renderer[] m_renderers;

	/// <summary>
	/// Latches true once the target has been seen, or in test mode, and is never cleared here, so
	/// the scan and its two-second delay run once per scene load.
	/// </summary>
	private bool m_visible  = false;

    [Header("Character Script")]
    public Character4_5 m_character;

    [Header("Normal Screen")]
    public GameObject m_scanScreen;
    public GameObject m_loadingScreen;
    public GameObject m_subjectChooseScreen;
    public GameObject m_playGameScreen;
    public GameObject m_animationScreen;

    [Header("Minigame: Math")]
    public GameObject m_mathMinigame;
    public AddManager m_scriptMathMinigame;

    [Header("Minigame: Language")]
    public GameObject m_languageMinigame;
    public RhymingWordManager m_scriptLanguageMinigame;

    [Header("Minigame: Awareness")]
    public GameObject m_awarenessMinigame;
    public ImageManager m_scriptAwarenessMinigame;

    [Header("Gameplay Prefab")]
    public GameObject m_gamePlayPrefab;

    public enum GameState
    {
        None,
        IntroAnim,
        ChooseSubject,
        Math,
        Language,
        Awareness,
        PlayGameScreen,
        Minigame
    }

    public enum CalroriaGameScreen
    {
        None,
        AnimationScreen,
        SubjectChooseScreen,
        PlayGameScreen
    }

    private GameState m_lastState;
    private GameState m_presentState;
    /// <summary>
    /// Subject picked by the last Math, Language or Awareness state; ChooseSubject resets it to
    /// None. Repeat and StartMinigame both branch on it.
    /// </summary>
    private CalroriaSubjects m_subjectChosen;

    public GameState PresentGameState
    {
        get
        {
            return m_presentState;
        }
        set
        {
            // The outgoing state is copied before overwriting, so every assignment through this
            // property shifts one step of history.
            m_lastState = m_presentState;
            m_presentState = value;
        }
    }

    /// <summary>
    /// Time.time at Start, subtracted in BackToMainScene to report play time.
    /// </summary>
    private float m_timePlayed;

    void Awake()
    {
        // Init is passed as the callback that receives the prefab; Start instantiates whatever
        // m_gamePlayPrefab holds when it runs, whether assigned by that callback or set in the
        // inspector.
        StartCoroutine(AssetBundleManager.GetCalroriaGameplay(Init));
    }

    void Init(GameObject _gamePlayPrefab)
    {
        m_gamePlayPrefab = _gamePlayPrefab;
    }

	void Start ()
	{
        // The instance stays inactive until the target is seen or test mode turns it on.
        m_gamePlay = Instantiate(m_gamePlayPrefab);
        m_gamePlay.SetActive(false);
        // Invoked by name, so renaming CompleteInitialization breaks this call without a compile
        // error.
        Invoke("CompleteInitialization", 0.5f);

		m_timePlayed = Time.time;

        GameObject[] to_check = GameObject.FindGameObjectsWithTag(GameStrConst.ToCheck.ToString());
        m_renderers = new Renderer[to_check.Length];
        // Starts at -1 because the index is pre-incremented: with three tagged objects the
        // renderers land in slots 0, 1 and 2.
        int i = -1;
        foreach(GameObject t in to_check)
        {
            m_renderers[++i] = t.GetComponent<Renderer>();
        }

		// Analytics
		Firebase.Analytics.FirebaseAnalytics.LogEvent("calroria_4_5");
		Analytics.CustomEvent("calroria_4_5");
	}

    void CompleteInitialization()
    {
        // Hides every screen and minigame first, so both branches start from a blank UI.
        DisableAllScreen();
        CloseAllMinigame();
        if (m_testMode)
        {
            m_visible = true;
            ARCamera.SetActive(false);
			m_gamePlay.SetActive(true);
            m_scanScreen.SetActive(false);
            SetGameState(CalroriaSceneManager_4_5.GameState.IntroAnim);
        }
        else
        {
			m_scanScreen.SetActive(true);
			m_gamePlay.SetActive(false);
        }
    }

    /// <summary>
    /// Lets other components hand in their references. Each group is applied only when its
    /// GameObject argument is non-null; the matching script argument is then stored as given, and
    /// the object is deactivated so it stays hidden until StartMinigame opens it.
    /// </summary>
    public void FixDependency(
        Character4_5 _characterScript = null, 
        GameObject _mathMinigame = null, AddManager _mathMinigameScript = null, 
        GameObject _languageMinigame = null, RhymingWordManager _languageMinigameScript = null, 
        GameObject _awarenessMinigame = null, ImageManager _awarenessMinigameScript = null,
        GameObject _alphabetSoundScreen = null)
    {
        if (_characterScript != null)
        {
            m_character = _characterScript;
            // Gives the character a back-reference to this manager.
            m_character.m_uiScript = this;
        }
        if (_mathMinigame != null)
        {
            m_mathMinigame = _mathMinigame;
            m_scriptMathMinigame = _mathMinigameScript;
            m_mathMinigame.SetActive(false);
        }
        if (_languageMinigame != null)
        {
            m_languageMinigame = _languageMinigame;
            m_scriptLanguageMinigame = _languageMinigameScript;
            m_languageMinigame.SetActive(false);
        }
        if (_awarenessMinigame != null)
        {
            m_awarenessMinigame = _awarenessMinigame;
            m_scriptAwarenessMinigame = _awarenessMinigameScript;
            m_awarenessMinigame.SetActive(false);
        }
    }

	void Update()
	{
		if (m_visible)
			return;

		// Polled every frame until the first visible renderer; the particle effect then plays
		// while DelayStart waits.
		if (IsTargetVisible())
		{
            m_visible = true;
            DisableAllScreen();
			m_particleEffect.SetActive(true);

            // Analytics
            Analytics.CustomEvent("CalroriaScanned", new Dictionary<string, object>
            {
                { "Time", Time.time }
            });

			StartCoroutine(DelayStart());

		}
	}

    IEnumerator DelayStart()
    {
		// Keeps the particle effect on screen for two seconds before the AR camera is swapped for
		// the gameplay view.
		yield return new WaitForSeconds(2.0f);

		ARCamera.SetActive(false);
		m_particleEffect.SetActive(false);
		m_gamePlay.SetActive(true);
        m_scanScreen.SetActive(false);
        SetGameState(GameState.IntroAnim);
    }

    bool IsTargetVisible()
    {
        // Returns true as soon as any watched renderer is visible to a camera. With an empty array
        // it returns false, so only test mode can start gameplay.
        for (int i = 0; i < m_renderers.Length; ++i)
        {
            if (m_renderers[i].isVisible)
            {
                return true;
            }
        }
		return false;
    }

    /// <summary>
    /// Also hides the scan screen, so any call to EnableScreen removes it; the loading screen is
    /// not touched.
    /// </summary>
    void DisableAllScreen()
    {
        m_animationScreen.SetActive(false);
        m_subjectChooseScreen.SetActive(false);
        m_playGameScreen.SetActive(false);
        m_scanScreen.SetActive(false);
    }

    public void EnableScreen(CalroriaGameScreen screen)
    {
        // Every screen is turned off first, so at most one of the three is shown; None leaves all
        // of them hidden.
        DisableAllScreen();
        switch (screen)
        {
            case CalroriaGameScreen.None:
                break;
            case CalroriaGameScreen.AnimationScreen:
                m_animationScreen.SetActive(true);
                break;
            case CalroriaGameScreen.SubjectChooseScreen:
                m_subjectChooseScreen.SetActive(true);
                break;
            case CalroriaGameScreen.PlayGameScreen:
                m_playGameScreen.SetActive(true);
                break;
            default:
                break;
        }
    }

	public void OnMath_BtnClicked()
	{
        SetGameState(GameState.Math);
	}

	public void OnLanguage_BtnClicked()
	{
        SetGameState(GameState.Language);
    }

    public void BackToMainScene()
    {
        // The loading screen is shown before the bundle is unloaded and the previous scene is
        // requested.
        m_loadingScreen.SetActive(true);
        // Unload(true) also unloads every asset loaded from the bundle, and the shared reference
        // is cleared afterwards.
        AssetBundleManager.bundleRef.assetBundle.Unload(true);
        AssetBundleManager.bundleRef = null;
        // The play time logged after this call is Time.time minus the Start time: starting at 3.0
        // s and leaving at 95.5 s reports 92.5.
        Manager<GameManager>.Instance.GoToPreviousScene();

		// Analytics
		Analytics.CustomEvent("playTime_4_5_H", new Dictionary<string, object>
		{
			{ "playTime", Time.time - m_timePlayed }
		});
    }

    public void OnAwarenessBtnClicked()
    {
        SetGameState(GameState.Awareness);
    }

    public void OnSkip_BtnClicked()
    {
        // Only the intro and the three subject animations can be skipped. The intro goes to
        // subject choice and each subject goes to the play screen; other states ignore the button.
        switch (PresentGameState)
        {
            case GameState.IntroAnim:
                SetGameState(GameState.ChooseSubject);
                break;
            case GameState.Math:
                SetGameState(GameState.PlayGameScreen);
                break;
            case GameState.Language:
                SetGameState(GameState.PlayGameScreen);
                break;
            case GameState.Awareness:
                SetGameState(GameState.PlayGameScreen);
                break;
        }
    }

    public void OnRepeat_BtnClicked()
    {
        // Replays the subject's animation. After ChooseSubject the subject is None, and the button
        // does nothing.
        switch (m_subjectChosen)
        {
            case CalroriaSubjects.Math:
                SetGameState(GameState.Math);
                break;
            case CalroriaSubjects.Language:
                SetGameState(GameState.Language);
                break;
            case CalroriaSubjects.Awareness:
                SetGameState(GameState.Awareness);
                break;
            default:
                break;
        }
    }

    public void OnBack_BtnClicked()
    {
        // Back climbs one level: from the minigame to the play screen, from a subject or the play
        // screen to subject choice, and from None, the intro or subject choice out of the scene.
        switch (PresentGameState)
        {
            case GameState.None:
            case GameState.IntroAnim:
            case GameState.ChooseSubject:
                BackToMainScene();
                break;
            case GameState.Math:
            case GameState.Language:
            case GameState.Awareness:
            case GameState.PlayGameScreen:
                SetGameState(GameState.ChooseSubject);
                break;
            case GameState.Minigame:
                SetGameState(GameState.PlayGameScreen);
                break;
            default:
                break;
        }
    }

    public void OnHome_BtnCLicked()
    {
        // Replaces GameManager's scene stack with a new empty one before leaving through the same
        // path as Back.
        Manager<GameManager>.Instance.SceneStack = new Stack<SceneBox>();
        BackToMainScene();
    }

    public void Minigame_BtnClicked()
    {
        SetGameState(GameState.Minigame);
    }

    public void MinigameCompleted()
    {
        // Going to PlayGameScreen also closes every minigame object.
        SetGameState(GameState.PlayGameScreen);
    }

    public void SetGameState(GameState state)
    {
        // Each case changes screens and the character first. The new state is stored only after
        // the switch, so PresentGameState still reads the old state while a case runs.
        switch (state)
        {
            case GameState.None:
                break;
            case GameState.IntroAnim:
                {
                    EnableScreen(CalroriaGameScreen.AnimationScreen);
                    m_character.PlayAnimation(CalroriaAnimEnums.Intro);
                }
                break;
            case GameState.ChooseSubject:
                {
                    m_character.PlayAnimation(CalroriaAnimEnums.Idle);
                    EnableScreen(CalroriaGameScreen.SubjectChooseScreen);
                    // Clearing the subject here means that a minigame or repeat requested from
                    // subject choice opens nothing.
                    m_subjectChosen = CalroriaSubjects.None;
                }
                break;
            case GameState.Math:
                {
                    EnableScreen(CalroriaGameScreen.AnimationScreen);
                    m_character.PlayAnimation(CalroriaAnimEnums.Math);
                    m_subjectChosen = CalroriaSubjects.Math;
                }
                break;
            case GameState.Language:
                {
					EnableScreen(CalroriaGameScreen.AnimationScreen);
					m_character.PlayAnimation(CalroriaAnimEnums.Language);
					m_subjectChosen = CalroriaSubjects.Language;
                }
                break;
            case GameState.Awareness:
                {
					EnableScreen(CalroriaGameScreen.AnimationScreen);
					m_character.PlayAnimation(CalroriaAnimEnums.Awareness);
					m_subjectChosen = CalroriaSubjects.Awareness;
                }
                break;
            case GameState.PlayGameScreen:
                {
                    // This is where an open minigame is closed, both when it completes and when
                    // Back leaves it.
                    CloseAllMinigame();
                    EnableScreen(CalroriaGameScreen.PlayGameScreen);
                    m_character.PlayAnimation(CalroriaAnimEnums.Idle);
                }
                break;
            // No screen is changed here, so the current screen stays as it is while the minigame
            // object is activated.
            case GameState.Minigame:
                {
                    // Start Minigames
                    StartMinigame();
                }
                break;
            default:
                break;
        }
        PresentGameState = state;
    }

    void StartMinigame()
    {
        // Opens the minigame of the subject last chosen and calls its Init. With None nothing
        // opens, but the state still becomes Minigame.
        switch (m_subjectChosen)
        {
            case CalroriaSubjects.None:
                break;
            case CalroriaSubjects.Math:
                m_mathMinigame.SetActive(true);
                m_scriptMathMinigame.Init();
                break;
            case CalroriaSubjects.Language:
                m_languageMinigame.SetActive(true);
                m_scriptLanguageMinigame.Init();
                break;
            case CalroriaSubjects.Awareness:
                m_awarenessMinigame.SetActive(true);
                m_scriptAwarenessMinigame.Init();
                break;
            default:
                break;
        }
    }

    void CloseAllMinigame()
    {
        m_mathMinigame.SetActive(false);
        m_languageMinigame.SetActive(false);
        m_awarenessMinigame.SetActive(false);
    }
}
