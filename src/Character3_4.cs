/*
 * Plays the Calroria 3-4 character's narration and animations and reports back to the scene
 * manager when one finishes. Awake finds the manager and registers this character with it.
 * PlayAnimation, called from the manager's SetGameState, hides all subject props, shows those for
 * the requested subject, swaps in its audio clip and fires the matching Animator trigger.
 * AnimationEnds reads the manager's current state and moves it on, with Language leading to the
 * alphabet game.
 */
using UnityEngine;
using DG.Tweening;

public class Character3_4 : MonoBehaviour {
    public GameObject[] m_mathSpecificGO;
    public GameObject[] m_awarenessSpecificGO;

    [Header("AudioClips")]
    public AudioClip m_introClip;
    public AudioClip m_mathClip;
    public AudioClip m_awarenessClip;
    public AudioClip m_languageClip;

    public CalroriaSceneManager_3_4 m_uiScript;
    public Animator m_animator;
    public AudioSource m_audioSource;
    /// <summary>
    /// lastAnim is private and changes only through the PresentAnim setter, which moves the
    /// previous value into it; RepeatBtnClicked fires it as a trigger.
    /// </summary>
    CalroriaAnimEnums presentAnim, lastAnim;

    public CalroriaAnimEnums PresentAnim {
        get {
            return presentAnim;
        }
        set {
            lastAnim = presentAnim;
            presentAnim = value;
        }
    }

    /// <summary>
    /// This runs in Awake so the scene manager holds the character before its own deferred
    /// initialization calls SetGameState. It needs exactly one object tagged SceneManager that
    /// carries CalroriaSceneManager_3_4.
    /// </summary>
    private void Awake() {
        m_uiScript = GameObject.FindGameObjectWithTag(GameStrConst.SceneManager.ToString()).GetComponent<CalroriaSceneManager_3_4>();
        m_uiScript.FixDependency(_characterScript: this);
    }

    void Start() {
        CloseAllSpecificObjects();
    }

    /// <summary>
    /// Every Play method starts here, so switching subjects never leaves the previous subject's
    /// props visible. Both arrays must be assigned, even if empty.
    /// </summary>
    private void CloseAllSpecificObjects() {
        for(int i = 0; i < m_mathSpecificGO.Length; i++) {
            m_mathSpecificGO[i].SetActive(false);
        }

        for (int i = 0; i < m_awarenessSpecificGO.Length; i++) {
            m_awarenessSpecificGO[i].SetActive(false);
        }
    }

    public void PlayAnimation(CalroriaAnimEnums anim) {
        switch(anim) {
            case CalroriaAnimEnums.Idle: {
                    // The trigger name is the enum name, so the Animator parameters must be
                    // spelled exactly like CalroriaAnimEnums members.
                    m_animator.SetTrigger(anim.ToString());
                    m_audioSource.Stop();
                    break;
                }
            case CalroriaAnimEnums.Intro: {
                    PlayIntro();
                    break;
                }
            case CalroriaAnimEnums.Math: {
                    PlayMath();
                    break;
                }
            case CalroriaAnimEnums.Language: {
                    PlayLanguage();
                    break;
                }
            case CalroriaAnimEnums.Awareness: {
                    PlayAwareness();
                    break;
                }
            // Repeat fires nothing here; replaying goes through the manager's Repeat state change
            // or RepeatBtnClicked.
            case CalroriaAnimEnums.Repeat: {
                    break;
                }
        }
    }

    private void PlayIntro() {
        CloseAllSpecificObjects();
        m_audioSource.clip = m_introClip;
        m_audioSource.Play();

        m_animator.SetTrigger(CalroriaAnimEnums.Intro.ToString());
    }

    private void PlayMath() {
        CloseAllSpecificObjects();
        for (int i = 0; i < m_mathSpecificGO.Length; i++) {
            m_mathSpecificGO[i].SetActive(true);
        }

        m_audioSource.clip = m_mathClip;
        m_audioSource.Play();

        m_animator.SetTrigger(CalroriaAnimEnums.Math.ToString());
    }

    /// <summary>
    /// Language has no props in this character, so it only hides the others before playing its
    /// clip.
    /// </summary>
    private void PlayLanguage() {
        CloseAllSpecificObjects();
        m_audioSource.clip = m_languageClip;
        m_audioSource.Play();

        m_animator.SetTrigger(CalroriaAnimEnums.Language.ToString());
    }

    private void PlayAwareness() {
        CloseAllSpecificObjects();
        for (int i = 0; i < m_awarenessSpecificGO.Length; i++) {
            m_awarenessSpecificGO[i].SetActive(true);
        }

        m_audioSource.clip = m_awarenessClip;
        m_audioSource.Play();

        m_animator.SetTrigger(CalroriaAnimEnums.Awareness.ToString());
    }


    /// <summary>
    /// Advances the manager one step when the current animation is over: IntroAnim goes to
    /// ChooseSubject, Math and Awareness go to PlayGameScreen, and Language goes to AlphabetGame.
    /// Any other state is left unchanged.
    /// </summary>
    public void AnimationEnds() {
        switch (m_uiScript.PresentGameState) {
            case CalroriaSceneManager_3_4.GameState.IntroAnim: {
                    m_uiScript.SetGameState(CalroriaSceneManager_3_4.GameState.ChooseSubject);
                    break;
                }

            case CalroriaSceneManager_3_4.GameState.Math: {
                    m_uiScript.SetGameState(CalroriaSceneManager_3_4.GameState.PlayGameScreen);
                    break;
                }
            case CalroriaSceneManager_3_4.GameState.Language: {
                    m_uiScript.SetGameState(CalroriaSceneManager_3_4.GameState.AlphabetGame);
                    break;
                }
            case CalroriaSceneManager_3_4.GameState.Awareness: {
                    m_uiScript.SetGameState(CalroriaSceneManager_3_4.GameState.PlayGameScreen);
                    break;
                }
        }
    }

    /// <summary>
    /// Stops the narration and returns the Animator to Idle, then advances the state as if the
    /// animation had finished.
    /// </summary>
    void SkipBtnClicked() {
        m_animator.SetTrigger(CalroriaAnimEnums.Idle.ToString());
        m_audioSource.Stop();

        AnimationEnds();
    }

    /// <summary>
    /// Replays whatever clip the last Play method assigned and re-fires lastAnim. It then shows the
    /// animation screen without changing the manager's state.
    /// </summary>
    void RepeatBtnClicked() {
        m_audioSource.Play();
        m_animator.SetTrigger(lastAnim.ToString());
        m_uiScript.EnableScreen(CalroriaSceneManager_3_4.CalroriaGameScreen.AnimationScreen);
    }
}
