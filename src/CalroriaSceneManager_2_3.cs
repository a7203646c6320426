/*
 * Drives one AR lesson scene as a state machine. It loads a gameplay prefab, waits for a scanned
 * target to become visible, and then moves through an intro animation, subject choice, a subject
 * animation, a play screen and a subject minigame. SetGameState cancels the character's pending
 * Invoke calls, shows one screen through EnableScreen and tells Character2_3 which animation to
 * play. The character calls back AnimationEnds to move the state on. The character and the
 * minigames register themselves through FixDependency. Back and Home leave the scene by unloading
 * the shared asset bundle.
 */
using DG.Tweening;
using UnityEngine;

public class CalroriaSceneManager_2_3 : MonoBehaviour
{
    /// <summary>
    /// When set, scanning is skipped: CompleteInitialization turns off the AR camera and starts the
    /// intro straight away.
    /// </summary>
    public bool m_testMode;

    [Header("AR Objects")]
    public GameObject ARCamera;
    public GameObject m_gamePlay;
    public Renderer[] m_renderers;
    public GameObject m_particleEffect;
    /// <summary>
    /// Becomes true once the target has been seen, or in test mode. After that Update returns at
    /// once, so detection fires only once per scene.
    /// </summary>
    bool m_visible = false;

    [Header("Character Script")]
    public Character2_3 m_character;

    [Header("Normal Screen")]
    public GameObject m_scanScreen;
    public GameObject m_loadingScreen;
    public GameObject m_subjectChooseScreen;
    public GameObject m_playGameScreen;
    public GameObject m_animationScreen;

    [Header("Minigame: Math")]
    public GameObject m_mathMinigame;
    public CalroriaCountGame m_scriptMathMinigame;

    [Header("Minigame: Language")]
    public GameObject m_languageMinigame;
    public Alphabet_Manager m_scriptLanguageMinigame;

    [Header("Minigame: Awareness")]
    public GameObject m_awarenessMinigame;
    public ColorSortingManager2_3 m_scriptAwarenessMinigame;

    [Header("Gameplay Prefab")]
    public GameObject m_gamePlayPrefab;


    private GameState m_lastState; private GameState m_presentState;
    /// <summary>
    /// Used by Repeat and by StartMinigame. Entering ChooseSubject resets it to None.
    /// </summary>
    private CalroriaSubjects m_subjectChosen;

    /// <summary>
    /// Time.time at Start. BackToMainScene reports the time since then as play time.
    /// </summary>
    private float m_timePlayed;
    public GameState PresentGameState
    {
        get { return m_presentState; }
        // The previous value is kept in m_lastState before the new one is stored.
        set { m_lastState = m_presentState; m_presentState = value; }
    }
    private void Awake()
    {
        // Init receives the loaded prefab. Start instantiates whatever m_gamePlayPrefab holds when
        // Start runs, so the loaded prefab is used only if Init has been called by then.
        StartCoroutine(AssetBundleManager.GetCalroriaGameplay(Init));
        
    }

    private void Init(GameObject _gamePlayPrefab)
    {
        m_gamePlayPrefab = _gamePlayPrefab;
    }

    void Start()
    {
        m_gamePlay = Instantiate(m_gamePlayPrefab);
        // The gameplay stays hidden until the target is seen, or until test mode shows it.
        m_gamePlay.SetActive(false);
        Invoke("CompleteInitialization", 0.5f);
        m_timePlayed = Time.time;

        GameObject[] gameToCheck = GameObject.FindGameObjectsWithTag(GameStrConst.ToCheck.ToString());
        // Sized to the tagged objects. Each tagged object needs a Renderer, because a null entry
        // would be dereferenced in IsTargetVisible.
        m_renderers = new Renderer[gameToCheck.Length];

        // Starts at -1 so that the pre-increment below writes index 0 first.
        int i = -1;

        foreach (GameObject g in gameToCheck)
        {
            m_renderers[++i] = g.GetComponent<Renderer>();
        }
        Firebase.Analytics.FirebaseAnalytics.LogEvent("calroria_2_3");
        UnityEngine.Analytics.Analytics.CustomEvent("calroria_2_3");
    }
    private void CompleteInitialization()
    {
        DisableAllScreen();
        CloseAllMinigame();

        if (m_testMode)
        {
            m_visible = true;
            ARCamera.SetActive(false);
            m_gamePlay.SetActive(true);
            m_scanScreen.SetActive(false);

            SetGameState(GameState.IntroAnim);
        }
        else
        {
            m_scanScreen.SetActive(true);
            m_gamePlay.SetActive(false);
        }
    }

    private void Update()
    {
        if (m_visible) return;
        // On the first visible frame the screens are hidden and the particle effect plays.
        // DelayStart then finishes the transition two seconds later.
        if (IsTargetVisible())
        {
            m_visible = true;
            DisableAllScreen();
            m_particleEffect.SetActive(true);
            UnityEngine.Analytics.Analytics.CustomEvent("CalroriaScanned", new System.Collections.Generic.Dictionary<string, object>()
            {
                {"Time", Time.time }
            });
            StartCoroutine(DelayStart());
        }
    }

    #region FIX DEPENDENCIES

    /// <summary>
    /// WHENEVER THERE IS NEW MINIGAMES, PLEASE FIX LIKE THIS WAY
    /// </summary>
    public void FixDependency(Character2_3 _characterScript = null,
                              GameObject _mathMinigame = null, CalroriaCountGame _countGameScript = null,
                              GameObject _languageMinigame = null, Alphabet_Manager _alphabetGameScript = null,
                              GameObject _awarenessMinigame = null, ColorSortingManager2_3 _colorSortingScript = null)
    {
        // Only non-null arguments are applied, so each caller passes just its own objects by name.
        // For example, Character2_3 passes only itself and leaves the minigame fields as they
        // were.
        if (_characterScript != null)
        {
            m_character = _characterScript;
            // Back-reference that the character uses to read PresentGameState and to call
            // SetGameState from AnimationEnds.
            m_character.m_uiScript = this;
        }

        if (_mathMinigame != null)
        {
            m_mathMinigame = _mathMinigame;
            // The script is stored whenever the object argument is given, even if the script
            // argument is null.
            m_scriptMathMinigame = _countGameScript;
            // Each registered minigame starts hidden. StartMinigame shows it later.
            m_mathMinigame.SetActive(false);
        }

        if (_languageMinigame != null)
        {
            m_languageMinigame = _languageMinigame;
            m_scriptLanguageMinigame = _alphabetGameScript;
            m_languageMinigame.SetActive(false);
        }

        if (_awarenessMinigame != null)
        {
            m_awarenessMinigame = _awarenessMinigame;
            m_scriptAwarenessMinigame = _colorSortingScript;
            m_awarenessMinigame.SetActive(false);
        }
    }


    #endregion



    System.Collections.IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(2f);
        // Switches from the AR view to the gameplay object and starts the intro, the same end
        // state that test mode reaches at once.
        ARCamera.SetActive(false);
        m_particleEffect.SetActive(false);
        m_gamePlay.SetActive(true);
        m_scanScreen.SetActive(false);

        SetGameState(GameState.IntroAnim);
    }
    /// <summary>
    /// Returns true as soon as any tagged renderer is visible to a camera. With no tagged objects
    /// the array is empty, the result is always false, and scanning never ends.
    /// </summary>
    private bool IsTargetVisible()
    {
        for (int i = 0; i < m_renderers.Length; i++)
        {
            if (m_renderers[i].isVisible) return true;
        }
        return false;
    }
    #region SCREEN CONTROLLER

    /// <summary>
    /// m_loadingScreen is not touched here.
    /// </summary>
    private void DisableAllScreen()
    {
        m_animationScreen.SetActive(false);
        m_subjectChooseScreen.SetActive(false);
        m_playGameScreen.SetActive(false);
        m_scanScreen.SetActive(false);
    }

    /// <summary>
    /// At most one screen is left showing. None hides every screen, including the scan screen.
    /// </summary>
    public void EnableScreen(CalroriaGameScreen screen)
    {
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
        }
    }

    public void BackToMainScene()
    {
        m_loadingScreen.SetActive(true);
        // Unload(true) also destroys the objects loaded from the bundle. The reference is cleared
        // afterwards.
        AssetBundleManager.bundleRef.assetBundle.Unload(true);
        AssetBundleManager.bundleRef = null;
        Manager<GameManager>.Instance.GoToPreviousScene();
        // Play time in seconds. For example, a Start at Time.time 5 and a leave at 95 report 90.
        UnityEngine.Analytics.Analytics.CustomEvent("playTime_2_3_H", new System.Collections.Generic.Dictionary<string, object>()
        {
            {"playTime", Time.time - m_timePlayed }
        });
    }

    #endregion

    #region BUTTON CONTROLLERS

    #region SUBJECTCHOOSESCREEN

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

    #endregion

    public void OnSkip_BtnClicked()
    {
        // Skipping the intro goes to subject choice, and skipping a subject animation goes to the
        // play screen. Any other state is left unchanged.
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

        // Runs even when the state did not change, so the character's pending timed clips are
        // still stopped.
        m_character.CancelInvoke();
    }

    public void OnRepeat_BtnClicked()
    {
        // Replays the chosen subject's animation. With no subject chosen, nothing happens.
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
        // The intro, subject choice and None states leave the scene. Subject and play states go
        // back to subject choice, and a minigame goes back to the play screen.
        switch (PresentGameState)
        {
            case GameState.None:
                BackToMainScene();
                break;
            case GameState.IntroAnim:
                BackToMainScene();
                break;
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
        // Replaces GameManager's scene stack with an empty one before leaving, which Back does not
        // do.
        Manager<GameManager>.Instance.SceneStack = new System.Collections.Generic.Stack<SceneBox>();
        BackToMainScene();
    }

    public void Minigame_BtnClicked()
    {
        SetGameState(GameState.Minigame);
    }

    public void MinigameCompleted()
    {
        // Entering PlayGameScreen also closes every minigame.
        SetGameState(GameState.PlayGameScreen);
    }

    #endregion

    public void SetGameState(GameState state)
    {
        // Cancels the character's pending Invoke chains first, so a follow-up from the old state,
        // such as the second intro clip or the croc song, does not fire in the new one.
        m_character.CancelInvoke();

        switch (state)
        {
            case GameState.None:
                break;
            case GameState.IntroAnim:
                EnableScreen(CalroriaGameScreen.AnimationScreen);
                m_character.PlayAnimation(CalroriaAnimEnums.Intro);
                break;
            case GameState.ChooseSubject:
                m_character.PlayAnimation(CalroriaAnimEnums.Idle);
                EnableScreen(CalroriaGameScreen.SubjectChooseScreen);
                // Clears the subject so that a later Minigame state opens nothing until a subject
                // is picked again.
                m_subjectChosen = CalroriaSubjects.None;
                // Hides the crocodiles and returns them to their start position.
                m_character.ToggleCrocs(false);
                break;
            case GameState.Math:
                EnableScreen(CalroriaGameScreen.AnimationScreen);
                m_character.PlayAnimation(CalroriaAnimEnums.Math);
                m_subjectChosen = CalroriaSubjects.Math;
                break;
            case GameState.Language:
                EnableScreen(CalroriaGameScreen.AnimationScreen);
                m_character.PlayAnimation(CalroriaAnimEnums.Language);
                m_subjectChosen = CalroriaSubjects.Language;
                break;
            case GameState.Awareness:
                EnableScreen(CalroriaGameScreen.AnimationScreen);
                m_character.PlayAnimation(CalroriaAnimEnums.Awareness);
                m_subjectChosen = CalroriaSubjects.Awareness;
                break;
            case GameState.PlayGameScreen:
                m_character.ToggleCrocs(false);
                CloseAllMinigame();

                EnableScreen(CalroriaGameScreen.PlayGameScreen);
                m_character.PlayAnimation(CalroriaAnimEnums.Idle);
                break;
            case GameState.Minigame:
                // Screens are left as they are, so the play screen stays under the minigame.
                StartMinigame();
                break;
            default:
                break;
        }

        // Stored after the switch, so any code that runs inside a case still sees the old
        // PresentGameState.
        PresentGameState = state;
    }

    private void StartMinigame()
    {
        // Depends on m_subjectChosen, which only the Math, Language and Awareness states set.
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

    /// <summary>
    /// All three minigame objects must be assigned in the inspector or through FixDependency before
    /// this runs.
    /// </summary>
    private void CloseAllMinigame()
    {
        m_mathMinigame.SetActive(false);
        m_languageMinigame.SetActive(false);
        m_awarenessMinigame.SetActive(false);
    }

    public enum CalroriaGameScreen
    {
        None = 0,
        AnimationScreen = 1,
        SubjectChooseScreen = 2,
        PlayGameScreen = 3
    }

    /// <summary>
    /// Usual flow: IntroAnim, then ChooseSubject, then Math, Language or Awareness, then
    /// PlayGameScreen, then Minigame.
    /// </summary>
    public enum GameState
    {
        None = 0,
        IntroAnim = 1,
        ChooseSubject = 2,
        Math = 3,
        Language = 4,
        Awareness = 5,
        PlayGameScreen = 6,
        Minigame = 7
    }

}
