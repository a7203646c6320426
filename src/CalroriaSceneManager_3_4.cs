/*
 * Runs the Calroria 3-4 AR scene. It waits until a tracked target is seen, then swaps the AR view
 * for the gameplay object and drives a small state machine of UI screens, character narration and
 * subject minigames. Start collects the renderers to watch and defers setup by half a second, and
 * Update polls those renderers until one is visible; DelayStart then enters IntroAnim. After that,
 * SetGameState is the single switch point: button handlers and the character's AnimationEnds call
 * it to show one screen, trigger an animation and record the subject that Repeat and Minigame
 * later read. Back and Home unload the asset bundle and leave the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class CalroriaSceneManager_3_4 : MonoBehaviour {
    public enum GameState { None, IntroAnim, ChooseSubject, Math, Language, Awareness, PlayGameScreen, AlphabetGame, Minigame }
    public enum CalroriaGameScreen { None, AnimationScreen, SubjectChooseScreen, PlayGameScreen, AlphabetSoundScreen }

    /// <summary>
    /// When set, CompleteInitialization skips scanning and starts the intro at once with the AR
    /// camera off.
    /// </summary>
    public bool m_testMode = false;

    [Header("AR Objects")]
    public GameObject ARCamera;
    public GameObject m_gamePlay;
    public Renderer[] m_renderers;
    public GameObject m_particleEffect;
    /// <summary>
    /// Becomes true once the target has been seen, or in test mode; after that Update stops
    /// polling, so the scan sequence runs only once.
    /// </summary>
    bool m_visible;

    [Header("Character Script")]
    public Character3_4 m_character;

    [Header("Normal Screen")]
    public GameObject m_scanScreen;
    public GameObject m_loadingScreen;
    public GameObject m_subjectChooseScreen;
    public GameObject m_playGameScreen;
    public GameObject m_animationScreen;

    [Header("Other Screen")]
    public GameObject m_alphabetSoundScreen;

    [Header("Minigame: Math")]
    public GameObject m_mathMinigame;
    public MoreLessManager m_mathGameScript;

    [Header("Minigame: Language")]
    public GameObject m_languageMinigame;
    public BeginSoundGame m_languageGameScript;

    [Header("Minigame: Awareness")]
    public GameObject m_awarenessMinigame;
    public ShapeManager m_awarenessGameScript;

    [Header("Gameplay Prefab")]
    public GameObject m_gamePlayPrefab;

    GameState m_lastState, m_presentState;
    public GameState PresentGameState {
        get {
            return m_presentState;
        }
        set {
            m_lastState = m_presentState;
            m_presentState = value;
        }
    }
    /// <summary>
    /// Set by the Math, Language and Awareness states and reset to None by ChooseSubject;
    /// StartMinigame and OnRepeat_BtnClicked act only on a subject stored here.
    /// </summary>
    CalroriaSubjects m_subjectChosen;
    /// <summary>
    /// Holds Time.time at Start; BackToMainScene subtracts it to report seconds spent in the scene.
    /// </summary>
    float m_timePlayed;

    void Awake() {
        // The loader hands the gameplay prefab to Init, and Start instantiates whatever
        // m_gamePlayPrefab holds when it runs.
        StartCoroutine( AssetBundleManager.GetCalroriaGameplay(Init));
    }

    void Init(GameObject _gamePlayPrefab) {
        m_gamePlayPrefab = _gamePlayPrefab;
    }

    void Start() {
        m_gamePlay = Instantiate(m_gamePlayPrefab);
        m_gamePlay.SetActive(false);
        // CompleteInitialization hides every screen and minigame. The minigame objects and the
        // alphabet screen must therefore be assigned, in the inspector or through FixDependency,
        // before it runs.
        Invoke("CompleteInitialization", 0.5f);

        m_timePlayed = Time.time;

        GameObject[] _visibleObjects = GameObject.FindGameObjectsWithTag( GameStrConst.ToCheck.ToString() );

        // Every tagged object must carry a Renderer, because IsTargetVisible reads isVisible on
        // each entry. Starting the index at -1 and pre-incrementing fills slots 0 to n-1, so three
        // tagged objects give 0, 1 and 2.
        m_renderers = new Renderer[_visibleObjects.Length];
        int _rendererId = -1;
        foreach ( GameObject _visibleObject in _visibleObjects ) {
            m_renderers[ ++_rendererId ] = _visibleObject.GetComponent<Renderer>();
        }

        Firebase.Analytics.FirebaseAnalytics.LogEvent( "calroria_3_4" );
        Analytics.CustomEvent( "calroria_3_4" );
    }

    void CompleteInitialization() {
        DisableAllScreen();
        CloseAllMinigame();
        
        // Test mode sets m_visible so Update never polls, and it jumps to the intro without the
        // particle effect or the two-second wait.
        if (m_testMode) {
            m_visible = true;
            ARCamera.SetActive(false);
            m_gamePlay.SetActive(true);
            m_scanScreen.SetActive(false);
            SetGameState( GameState.IntroAnim );
        } else {
            m_scanScreen.SetActive( true );
            m_gamePlay.SetActive( false );
        }
    }

    /// <summary>
    /// Lets objects created later register with the manager. Each group is applied only when its
    /// GameObject argument is non-null, and the matching script argument is copied with it
    /// unchecked. Registered objects are deactivated at once and are shown later through
    /// EnableScreen or StartMinigame.
    /// </summary>
    public void FixDependency(Character3_4 _characterScript = null, GameObject _mathMinigame = null, MoreLessManager _mathMinigameScript = null, GameObject _languageMinigame = null, BeginSoundGame _languageMinigameScript = null, GameObject _awarenessMinigame = null, ShapeManager _awarenessMinigameScript = null, GameObject _alphabetSoundScreen = null) {
        if(_characterScript != null) {
            m_character = _characterScript;
            m_character.m_uiScript = this;
        }

        if(_mathMinigame != null) {
            m_mathMinigame = _mathMinigame;
            m_mathGameScript = _mathMinigameScript;
            m_mathMinigame.SetActive(false);
        }

        if (_languageMinigame != null) {
            m_languageMinigame = _languageMinigame;
            m_languageGameScript = _languageMinigameScript;
            m_languageMinigame.SetActive(false);
        }

        if (_awarenessMinigame != null) {
            m_awarenessMinigame = _awarenessMinigame;
            m_awarenessGameScript = _awarenessMinigameScript;
            m_awarenessMinigame.SetActive(false);
        }

        if(_alphabetSoundScreen != null) {
            m_alphabetSoundScreen = _alphabetSoundScreen;
            m_alphabetSoundScreen.SetActive(false);
        }
    }

    void Update() {
        // Not to check if target has been found
        if (m_visible)
            return;

        // Check if target has been found
        if (IsTargetVisible()) {
            m_visible = true;
            DisableAllScreen();
            m_particleEffect.SetActive( true );

            Analytics.CustomEvent( "CalroriaScanned", new Dictionary<string, object> {
                { "Time", Time.time },
            } );

            StartCoroutine( DelayStart() );
        }
    }

    /// <summary>
    /// After two seconds the AR camera is switched off and the gameplay object takes its place
    /// before the intro starts.
    /// </summary>
    IEnumerator DelayStart() {
        yield return new WaitForSeconds( 2 );

        ARCamera.SetActive( false );
        m_particleEffect.SetActive( false );
        m_gamePlay.SetActive( true );
        m_scanScreen.SetActive( false );
        SetGameState( GameState.IntroAnim );
    }

    /// <summary>
    /// Returns at the first visible renderer; an empty array returns false.
    /// </summary>
    bool IsTargetVisible() {
        for(int i = 0; i < m_renderers.Length; i++) {
            if (m_renderers[i].isVisible) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Hides every screen except the loading screen, so EnableScreen can then show exactly one.
    /// </summary>
    void DisableAllScreen() {
        m_animationScreen.SetActive(false);
        m_subjectChooseScreen.SetActive(false);
        m_playGameScreen.SetActive(false);
        m_scanScreen.SetActive(false);
        m_alphabetSoundScreen.SetActive(false);
    }

    /// <summary>
    /// Shows the loading screen first. It then unloads the asset bundle with Unload(true), which
    /// also destroys objects loaded from it, and clears the static reference before GameManager
    /// navigates back. The playtime event reports seconds since Start: entering at 5 s and leaving
    /// at 125 s sends 120.
    /// </summary>
    public void BackToMainScene() {
        m_loadingScreen.SetActive(true);

        Debug.Log("unloading call");
        AssetBundleManager.bundleRef.assetBundle.Unload(true);
        AssetBundleManager.bundleRef = null;

        Manager<GameManager>.Instance.GoToPreviousScene();

        Analytics.CustomEvent( "playTime_3_4_H", new Dictionary<string, object>
        {
            { "playTime", Time.time - m_timePlayed },
        } );
    }

    /// <summary>
    /// Because everything is hidden first, None leaves all screens hidden, and any other value
    /// shows only its own screen.
    /// </summary>
    public void EnableScreen(CalroriaGameScreen screen) {
        DisableAllScreen();

        switch (screen) {
            case CalroriaGameScreen.None: {
                    break;
                }
            case CalroriaGameScreen.AnimationScreen: {
                    m_animationScreen.SetActive(true);
                    break;
                }
            case CalroriaGameScreen.SubjectChooseScreen: {
                    m_subjectChooseScreen.SetActive(true);
                    break;
                }
            case CalroriaGameScreen.PlayGameScreen: {
                    m_playGameScreen.SetActive(true);
                    break;
                }
            case CalroriaGameScreen.AlphabetSoundScreen: {
                    m_alphabetSoundScreen.SetActive(true);
                    break;
                }
        }
    }

    public void OnMath_BtnClicked() {
        SetGameState(GameState.Math);
    }

    public void OnLanguage_BtnClicked() {
        SetGameState(GameState.Language);
    }

    public void OnAwarenessBtnClicked() {
        SetGameState(GameState.Awareness);
    }

    /// <summary>
    /// Skip only acts during the intro or a subject animation. The intro goes to subject choice,
    /// each subject goes to the play screen, and other states ignore the press.
    /// </summary>
    public void OnSkip_BtnClicked() {
        switch (PresentGameState) {
            case GameState.IntroAnim: {
                    SetGameState(GameState.ChooseSubject);
                    break;
                }
            case GameState.Math: {
                    SetGameState(GameState.PlayGameScreen);
                    break;
                }
            case GameState.Language: {
                    SetGameState(GameState.PlayGameScreen);
                    break;
                }
            case GameState.Awareness: {
                    SetGameState(GameState.PlayGameScreen);
                    break;
                }
        }
    }

    /// <summary>
    /// Replays the stored subject's animation state. After ChooseSubject has reset the subject to
    /// None, nothing happens.
    /// </summary>
    public void OnRepeat_BtnClicked() {
        switch (m_subjectChosen) {
            case CalroriaSubjects.Math: {
                    SetGameState(GameState.Math);
                    break;
                }
            case CalroriaSubjects.Language: {
                    SetGameState(GameState.Language);
                    break;
                }
            case CalroriaSubjects.Awareness: {
                    SetGameState(GameState.Awareness);
                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// None, IntroAnim and ChooseSubject leave the scene. Subject animations and the play screen
    /// return to subject choice. The alphabet game and minigame return to the play screen, which
    /// also closes any open minigame.
    /// </summary>
    public void OnBack_BtnClicked() {
        switch (PresentGameState) {
            case GameState.None: {
                    BackToMainScene();
                    break;
                }
            case GameState.IntroAnim: {
                    BackToMainScene();
                    break;
                }
            case GameState.ChooseSubject: {
                    BackToMainScene();
                    break;
                }
            case GameState.Math:
            case GameState.Language:
            case GameState.Awareness:
            case GameState.PlayGameScreen: {
                    SetGameState(GameState.ChooseSubject);
                    break;
                }
            case GameState.AlphabetGame: {
                    SetGameState(GameState.PlayGameScreen);
                    break;
                }
            case GameState.Minigame: {
                    SetGameState(GameState.PlayGameScreen);
                    break;
                }
        }
    }

    /// <summary>
    /// The scene stack is replaced with an empty one before leaving, so GoToPreviousScene runs with
    /// no earlier scenes recorded.
    /// </summary>
    public void OnHome_BtnCLicked() {
        Manager<GameManager>.Instance.SceneStack = new Stack<SceneBox>();
        BackToMainScene();
    }

    public void Minigame_BtnClicked() {
        SetGameState(GameState.Minigame);
    }

    public void MinigameCompleted() {
        SetGameState(GameState.PlayGameScreen);
    }

    /// <summary>
    /// The state is recorded only after the switch, so anything called inside it still reads the
    /// previous PresentGameState. For example, from PlayGameScreen with Math chosen, Minigame
    /// activates the math minigame while the play screen stays visible, then records Minigame and
    /// moves PlayGameScreen into m_lastState.
    /// </summary>
    public void SetGameState(GameState state) {
        switch (state) {
            case GameState.None:
                break;
            case GameState.IntroAnim: {
                    EnableScreen(CalroriaGameScreen.AnimationScreen);
                    m_character.PlayAnimation(CalroriaAnimEnums.Intro);
                    break;
                }
            case GameState.ChooseSubject: {
                    m_character.PlayAnimation(CalroriaAnimEnums.Idle);
                    EnableScreen(CalroriaGameScreen.SubjectChooseScreen);
                    // Clearing the subject here means Minigame and Repeat do nothing until a
                    // subject is chosen again.
                    m_subjectChosen = CalroriaSubjects.None;
                    break;
                }
            case GameState.Math: {
                    EnableScreen(CalroriaGameScreen.AnimationScreen);
                    m_character.PlayAnimation(CalroriaAnimEnums.Math);
                    m_subjectChosen = CalroriaSubjects.Math;
                    break;
                }
            case GameState.Language: {
                    EnableScreen(CalroriaGameScreen.AnimationScreen);
                    m_character.PlayAnimation(CalroriaAnimEnums.Language);
                    m_subjectChosen = CalroriaSubjects.Language;
                    break;
                }
            case GameState.Awareness: {
                    EnableScreen(CalroriaGameScreen.AnimationScreen);
                    m_character.PlayAnimation(CalroriaAnimEnums.Awareness);
                    m_subjectChosen = CalroriaSubjects.Awareness;
                    break;
                }
            case GameState.PlayGameScreen: {
                    // Closing minigames here is what lets both Back and MinigameCompleted end a
                    // running minigame.
                    CloseAllMinigame();
                    EnableScreen(CalroriaGameScreen.PlayGameScreen);
                    m_character.PlayAnimation(CalroriaAnimEnums.Idle);
                    break;
                }
            case GameState.AlphabetGame: {
                    // Only the screen changes here; the character's animation and audio are left
                    // as they are.
                    EnableScreen(CalroriaGameScreen.AlphabetSoundScreen);
                    break;
                }
            case GameState.Minigame: {
                    StartMinigame();
                    break;
                }
            default:
                break;
        }

        PresentGameState = state;
    }

    /// <summary>
    /// Opens the minigame for the stored subject, activating its object before its start method
    /// runs. With no subject chosen, nothing opens.
    /// </summary>
    void StartMinigame() {
        switch (m_subjectChosen) {
            case CalroriaSubjects.None:
                break;
            case CalroriaSubjects.Math: {
                    m_mathMinigame.SetActive(true);
                    m_mathGameScript.MyStart();
                    break;
                }
            case CalroriaSubjects.Language: {
                    m_languageMinigame.SetActive(true);
                    m_languageGameScript.Init();
                    break;
                }
            case CalroriaSubjects.Awareness: {
                    m_awarenessMinigame.SetActive(true);
                    m_awarenessGameScript.Init();
                    break;
                }
        }
    }

    /// <summary>
    /// Needs all three minigame references set, since CompleteInitialization and every
    /// PlayGameScreen transition call it.
    /// </summary>
    void CloseAllMinigame() {
        m_mathMinigame.SetActive(false);
        m_languageMinigame.SetActive(false);
        m_awarenessMinigame.SetActive(false);
    }
}
