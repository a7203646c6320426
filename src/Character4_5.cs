/*
 * Drives a character's narration and Animator triggers for the 4-5 scene and advances that scene's
 * state machine when an animation ends. Awake looks up the manager by tag and hands it this
 * character. PlayAnimation clears all three prop groups, enables the requested subject's group,
 * assigns and plays its clip, and fires the trigger named after the enum member. AnimationEnds
 * sends the intro to subject choice and every subject animation to the play screen.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Host for the 4-5 scene. It matches the 3-4 character, but it also has language-specific props,
/// and it reports to CalroriaSceneManager_4_5.
/// </summary>
public class Character4_5 : MonoBehaviour {
    public GameObject[] m_mathSpecificGO;
    public GameObject[] m_awarenessSpecificGO;
    public GameObject[] m_languageSpecificGO;

    [Header("AudioClips")]
    public AudioClip m_introClip;
    public AudioClip m_mathClip;
    public AudioClip m_awarenessClip;
    public AudioClip m_languageClip;

    public CalroriaSceneManager_4_5 m_uiScript;
    public Animator m_animator;
    public AudioSource m_audioSource;
    /// <summary>
    /// lastAnim is private and is assigned only by the PresentAnim setter, which keeps the previous
    /// value there.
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
    /// This needs an object tagged SceneManager that carries CalroriaSceneManager_4_5, registered
    /// in Awake so it is in place before the manager starts the intro.
    /// </summary>
    private void Awake() {
        m_uiScript = GameObject.FindGameObjectWithTag(GameStrConst.SceneManager.ToString()).GetComponent<CalroriaSceneManager_4_5>();
        m_uiScript.FixDependency( _characterScript: this );
    }

    void Start() {
        CloseAllSpecificObjects();
    }

    /// <summary>
    /// Each Play method calls this first, so at most one subject's props are visible at a time. All
    /// three arrays must be assigned, even if empty.
    /// </summary>
    private void CloseAllSpecificObjects() {
        for (int i = 0; i < m_mathSpecificGO.Length; i++) {
            m_mathSpecificGO[i].SetActive( false );
        }

        for (int i = 0; i < m_awarenessSpecificGO.Length; i++) {
            m_awarenessSpecificGO[i].SetActive( false );
        }

        for (int i = 0; i < m_languageSpecificGO.Length; i++) {
            m_languageSpecificGO[i].SetActive( false );
        }
    }

    public void PlayAnimation(CalroriaAnimEnums anim) {
        switch (anim) {
            case CalroriaAnimEnums.Idle: {
                // The trigger name is the enum name, so Animator parameters must match
                // CalroriaAnimEnums exactly. Idle also stops the narration.
                m_animator.SetTrigger( anim.ToString() );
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
            // Repeat is accepted but changes nothing here.
            case CalroriaAnimEnums.Repeat: {
                break;
            }
        }
    }

    /// <summary>
    /// The intro shows no props: every group is hidden before its clip plays.
    /// </summary>
    private void PlayIntro() {
        CloseAllSpecificObjects();
        m_audioSource.clip = m_introClip;
        m_audioSource.Play();

        m_animator.SetTrigger( CalroriaAnimEnums.Intro.ToString() );
    }

    private void PlayMath() {
        CloseAllSpecificObjects();
        for (int i = 0; i < m_mathSpecificGO.Length; i++) {
            m_mathSpecificGO[i].SetActive( true );
        }

        m_audioSource.clip = m_mathClip;
        m_audioSource.Play();

        m_animator.SetTrigger( CalroriaAnimEnums.Math.ToString() );
    }

    private void PlayLanguage() {
        CloseAllSpecificObjects();
        for (int i = 0; i < m_languageSpecificGO.Length; i++) {
            m_languageSpecificGO[i].SetActive( true );
        }

        m_audioSource.clip = m_languageClip;
        m_audioSource.Play();

        m_animator.SetTrigger( CalroriaAnimEnums.Language.ToString() );
    }

    private void PlayAwareness() {
        CloseAllSpecificObjects();
        for (int i = 0; i < m_awarenessSpecificGO.Length; i++) {
            m_awarenessSpecificGO[i].SetActive( true );
        }

        m_audioSource.clip = m_awarenessClip;
        m_audioSource.Play();

        m_animator.SetTrigger( CalroriaAnimEnums.Awareness.ToString() );
    }

    /// <summary>
    /// Advances the manager when an animation ends. IntroAnim goes to ChooseSubject, while Math,
    /// Language and Awareness all go to PlayGameScreen, so Language leads straight to the play
    /// screen here. Other states are left as they are.
    /// </summary>
    public void AnimationEnds() {
        switch (m_uiScript.PresentGameState) {
            case CalroriaSceneManager_4_5.GameState.IntroAnim: {
                m_uiScript.SetGameState( CalroriaSceneManager_4_5.GameState.ChooseSubject );
                break;
            }

            case CalroriaSceneManager_4_5.GameState.Math: {
                m_uiScript.SetGameState( CalroriaSceneManager_4_5.GameState.PlayGameScreen );
                break;
            }
            case CalroriaSceneManager_4_5.GameState.Language: {
                m_uiScript.SetGameState( CalroriaSceneManager_4_5.GameState.PlayGameScreen );
                break;
            }
            case CalroriaSceneManager_4_5.GameState.Awareness: {
                m_uiScript.SetGameState( CalroriaSceneManager_4_5.GameState.PlayGameScreen );
                break;
            }
        }
    }
}
