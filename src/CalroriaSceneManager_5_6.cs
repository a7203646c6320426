/*
 * Runs the AR scene for Character5_6: it waits until a scanned target is rendered, reveals the
 * instantiated gameplay object, then steps through intro, subject choice, subject animation, play
 * screen and minigame. Awake requests the gameplay prefab from AssetBundleManager, and Start
 * instantiates it and collects the tagged renderers. CompleteInitialization, half a second later,
 * shows the scan screen or, in test mode, starts the intro at once. Button handlers and
 * Character5_6.AnimationEnds drive SetGameState, which cancels the character's pending invokes,
 * swaps screens, plays a clip and records the subject that Repeat and StartMinigame use.
 * Character5_6 registers itself through FixDependency during its Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class CalroriaSceneManager_5_6 : MonoBehaviour
{
    /// <summary>
    /// Bypasses scanning: CompleteInitialization latches m_visible and starts the intro without
    /// waiting for the target.
    /// </summary>
    public bool m_testMode;

    [Header("AR Objects")]
    public GameObject ARCamera;
    public GameObject m_gamePlay;
    /// <summary>
    /// Rebuilt in Start from the objects tagged ToCheck, replacing any inspector values;
    /// IsTargetVisible scans it each frame.
    /// </summary>
    public Renderer[] m_renderers;

    public GameObject m_particleEffect;

    /// <summary>
    /// Once true it stays true here, which stops Update from polling and from starting DelayStart
    /// again.
    /// </summary>
    private bool m_visible  = false;

    [Header("Character Script")]
    public Character5_6 m_character;

    [Header("Normal Screen")]
    public GameObject m_scanScreen;
    public GameObject m_loadingScreen;
    public GameObject m_subjectChooseScreen;
    public GameObject m_playGameScreen;
    public GameObject m_animationScreen;

    [Header("Minigame: Math")]
    public GameObject m_mathMinigame;
    public SubtractionManager m_scriptMathMinigame;

    [Header("Minigame: Language")]
    public GameObject m_languageMinigame;
    public AlphabeticalOrderGame m_scriptLanguageMinigame;

    [Header("Minigame: Awareness")]
    public GameObject m_awarenessMinigame;
    public RandomCoinGenerator m_scriptAwarenessMinigame;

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
    /// Set by the Math, Language and Awareness states and reset to None by ChooseSubject;
    /// StartMinigame and Repeat read it.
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
            // Every write through the property first copies the outgoing state into m_lastState.
            m_lastState = m_presentState;
            m_presentState = value;
        }
    }

    private float m_timePlayed;

    void Awake()
    {
        // Init receives the prefab through this coroutine; Start instantiates m_gamePlayPrefab as
        // it stands at that point.
        StartCoroutine(AssetBundleManager.GetCalroriaGameplay(Init));
    }

    void Init(GameObject _gamePlayPrefab)
    {
        m_gamePlayPrefab = _gamePlayPrefab;
    }

    void Start()
    {
        m_gamePlay = Instantiate(m_gamePlayPrefab);
        m_gamePlay.SetActive(false);
        // The string name must match CompleteInitialization exactly. The half-second delay comes
        // before any screen is shown.
        Invoke("CompleteInitialization", 0.5f);

        m_timePlayed = Time.time;

        GameObject[] to_check = GameObject.FindGameObjectsWithTag(GameStrConst.ToCheck.ToString());
        m_renderers = new Renderer[to_check.Length];
        // Pre-increment from -1 fills slots 0 to Length-1 in the order FindGameObjectsWithTag
        // returns them.
        int i = -1;
        foreach(GameObject t in to_check)
        {
            m_renderers[++i] = t.GetComponent<Renderer>();
        }

        // Analytics
        Firebase.Analytics.FirebaseAnalytics.LogEvent("calroria_5_6");
        Analytics.CustomEvent("calroria_5_6");
    }

    void CompleteInitialization()
    {
        // Starting from all screens and minigames hidden, the test branch jumps to the intro and
        // the normal branch shows only the scan screen.
        DisableAllScreen();
        CloseAllMinigame();
        if (m_testMode)
        {
            m_visible = true;
            ARCamera.SetActive(false);
            m_gamePlay.SetActive(true);
            m_scanScreen.SetActive(false);
            SetGameState(CalroriaSceneManager_5_6.GameState.IntroAnim);
        }
        else
        {
            m_scanScreen.SetActive(true);
            m_gamePlay.SetActive(false);
        }
    }

    /// <summary>
    /// Other components pass their references here. A group is taken only when its GameObject is
    /// non-null; the script argument is stored with it unchecked, and the object is hidden until
    /// StartMinigame opens it. Character5_6 calls this with only itself from Awake.
    /// </summary>
    public void FixDependency(
        Character5_6 _characterScript = null,
        GameObject _mathMinigame = null, SubtractionManager _mathMinigameScript = null,
        GameObject _languageMinigame = null, AlphabeticalOrderGame _languageMinigameScript = null,
        GameObject _awarenessMinigame = null, RandomCoinGenerator _awarenessMinigameScript = null,
        GameObject _alphabetSoundScreen = null)
    {
        if (_characterScript != null)
        {
            m_character = _characterScript;
            // Assigns the back-reference the character uses in AnimationEnds.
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

        // On the first frame in which any watched renderer is visible, this latches, hides the
        // scan UI, shows the particles and logs the scan time once.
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
        // Two seconds of particle effect before switching from the AR camera to the gameplay view
        // and starting the intro.
        yield return new WaitForSeconds(2.0f);

        ARCamera.SetActive(false);
		m_particleEffect.SetActive(false);
		m_gamePlay.SetActive(true);
        m_scanScreen.SetActive(false);
        SetGameState(GameState.IntroAnim);
    }

    bool IsTargetVisible()
    {
        // Stops at the first visible renderer; an empty array yields false every frame.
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
    /// Includes the scan screen, so every EnableScreen call also hides it.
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
        // Clearing first keeps at most one screen visible; None leaves all of them hidden.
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

    public void OnAwarenessBtnClicked()
    {
        SetGameState(GameState.Awareness);
    }

    public void BackToMainScene()
    {
        // Shows the loading screen, unloads the shared bundle with all assets loaded from it,
        // clears its reference and asks GameManager for the previous scene.
        m_loadingScreen.SetActive(true);
        AssetBundleManager.bundleRef.assetBundle.Unload(true);
        AssetBundleManager.bundleRef = null;
        // The reported play time is Time.time minus the Start value: starting at 2.0 s and leaving
        // at 62.5 s gives 60.5.
        Manager<GameManager>.Instance.GoToPreviousScene();

        // Analytics
		Analytics.CustomEvent("playTime_5_6_H", new Dictionary<string, object>
		{
			{ "playTime", Time.time - m_timePlayed }
		});
    }

    public void OnSkip_BtnClicked()
    {
        // Skipping moves the intro to subject choice and each subject animation to the play
        // screen; other states are left unchanged.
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
            default:
                break;
        }
        // Runs even when no case matched, so a skip always cancels the character's pending
        // invokes.
        m_character.CancelInvoke();
    }

    public void OnRepeat_BtnClicked()
    {
        // Replays the chosen subject's animation. None, set by ChooseSubject, makes the button do
        // nothing.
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
        // Each press goes up one level, and it leaves the scene from None, the intro or subject
        // choice.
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
        // An empty scene stack is installed before leaving through the same path as Back.
        Manager<GameManager>.Instance.SceneStack = new Stack<SceneBox>();
        BackToMainScene();
    }

    public void Minigame_BtnClicked()
    {
        SetGameState(GameState.Minigame);
    }

    public void MinigameCompleted()
    {
        // PlayGameScreen closes every minigame, which is how a finished minigame is hidden.
        SetGameState(GameState.PlayGameScreen);
    }

    public void SetGameState(GameState state)
    {
        // Cancels all Invoke calls still pending on the character component, so nothing scheduled
        // for the previous state fires after the switch.
        m_character.CancelInvoke();
        // PresentGameState is assigned after the switch, so a case still sees the previous state.
        // AnimationEnds reads it later to pick the next step.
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
                    // With the subject cleared, a minigame or repeat started from here opens
                    // nothing.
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
                    CloseAllMinigame();
                    EnableScreen(CalroriaGameScreen.PlayGameScreen);
                    m_character.PlayAnimation(CalroriaAnimEnums.Idle);
                }
                break;
            // Leaves the current screen as it is and activates the minigame for m_subjectChosen.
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
        // With None the switch opens nothing, though SetGameState still records Minigame, from
        // which Back returns to the play screen.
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
        // Deactivates all three minigame objects, whichever one was open.
        m_mathMinigame.SetActive(false);
        m_languageMinigame.SetActive(false);
        m_awarenessMinigame.SetActive(false);
    }
}
