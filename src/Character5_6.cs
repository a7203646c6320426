/*
 * Plays the character's subject clips and animator triggers for CalroriaSceneManager_5_6 and
 * reports back when a clip ends. Awake finds the manager by tag and registers itself through
 * FixDependency. The manager then calls PlayAnimation from SetGameState, and AnimationEnds
 * advances the manager's state the same way its Skip button does.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Character5_6 : MonoBehaviour {

	[Header("AudioClips")]
	public AudioClip m_introClip;
	public AudioClip m_mathClip;
	public AudioClip m_awarenessClip;
	public AudioClip m_languageClip;

	/// <summary>
	/// Props shown only during the math animation; the language array works the same way. Both are
	/// hidden at Start and before every clip.
	/// </summary>
	public GameObject[] m_mathSpecificGO;
    public GameObject[] m_languageSpecificGO;

    public CalroriaSceneManager_5_6 m_uiScript;
    public Animator m_animator;
    public AudioSource m_audioSource;

    private CalroriaAnimEnums presentAnim;
    private CalroriaAnimEnums lastAnim;

    public CalroriaAnimEnums PresentAnim
    {
        get
        {
            return presentAnim;
        }
        set
        {
            lastAnim = presentAnim;
            presentAnim = value;
        }
    }

	// Use this for initialization
	void Awake()
    {
        // Needs exactly one object tagged SceneManager carrying CalroriaSceneManager_5_6, or this
        // line throws.
        m_uiScript = GameObject.FindGameObjectWithTag(GameStrConst.SceneManager.ToString()).GetComponent<CalroriaSceneManager_5_6>();
        // Registers only the character; every other FixDependency argument defaults to null and is
        // ignored.
        m_uiScript.FixDependency(this);
    }

	void Start ()
    {
        CloseAllSpecificObjects();
	}

    void CloseAllSpecificObjects()
    {
        for(int i = 0; i < m_mathSpecificGO.Length; ++i)
        {
            m_mathSpecificGO[i].SetActive(false);
        }
        
        for(int i = 0; i < m_languageSpecificGO.Length; ++i)
        {
            m_languageSpecificGO[i].SetActive(false);
        }
    }

    /// <summary>
    /// Trigger names come from the enum's ToString, so the Animator needs triggers named Idle,
    /// Intro, Math, Language and Awareness. Idle also stops the audio, and Repeat does nothing.
    /// </summary>
    public void PlayAnimation(CalroriaAnimEnums anim)
    {
        switch (anim)
        {
            case CalroriaAnimEnums.Idle:
                m_animator.SetTrigger(anim.ToString());
                m_audioSource.Stop();
                break;
            case CalroriaAnimEnums.Intro:
                PlayIntro();
                break;
            case CalroriaAnimEnums.Math:
                PlayMath();
                break;
            case CalroriaAnimEnums.Language:
                PlayLanguage();
                break;
            case CalroriaAnimEnums.Awareness:
                PlayAwareness();
                break;
            case CalroriaAnimEnums.Repeat:
                break;
            default:
                break;
        }
    }

    void PlayIntro()
    {
        // Hiding every prop first means at most one subject's props are visible; the intro and
        // awareness clips show none.
        CloseAllSpecificObjects();
        m_audioSource.clip = m_introClip;
        m_audioSource.Play();
        m_animator.SetTrigger(CalroriaAnimEnums.Intro.ToString());
    }

    void PlayMath()
    {
        CloseAllSpecificObjects();
        for (int i = 0; i < m_mathSpecificGO.Length; ++i)
        {
            m_mathSpecificGO[i].SetActive(true);
        }
        m_audioSource.clip = m_mathClip;
        m_audioSource.Play();
        m_animator.SetTrigger(CalroriaAnimEnums.Math.ToString());
    }

    void PlayLanguage()
    {
        CloseAllSpecificObjects();
        for (int i = 0; i < m_languageSpecificGO.Length; ++i)
        {
            m_languageSpecificGO[i].SetActive(true);
        }
        m_audioSource.clip = m_languageClip;
        m_audioSource.Play();
        m_animator.SetTrigger(CalroriaAnimEnums.Language.ToString());
    }

    void PlayAwareness()
    {
        CloseAllSpecificObjects();
        m_audioSource.clip = m_awarenessClip;
        m_audioSource.Play();
        m_animator.SetTrigger(CalroriaAnimEnums.Awareness.ToString());
    }

    /// <summary>
    /// Advances the manager: the intro goes to subject choice and each subject animation to the
    /// play screen, matching the Skip button; other states stay as they are.
    /// </summary>
    public void AnimationEnds()
    {
        switch (m_uiScript.PresentGameState)
        {
            case CalroriaSceneManager_5_6.GameState.None:
                break;
            case CalroriaSceneManager_5_6.GameState.IntroAnim:
                m_uiScript.SetGameState(CalroriaSceneManager_5_6.GameState.ChooseSubject);
                break;
            case CalroriaSceneManager_5_6.GameState.ChooseSubject:
                break;
            case CalroriaSceneManager_5_6.GameState.Math:
                m_uiScript.SetGameState(CalroriaSceneManager_5_6.GameState.PlayGameScreen);
                break;
            case CalroriaSceneManager_5_6.GameState.Language:
                m_uiScript.SetGameState(CalroriaSceneManager_5_6.GameState.PlayGameScreen);
                break;
            case CalroriaSceneManager_5_6.GameState.Awareness:
                m_uiScript.SetGameState(CalroriaSceneManager_5_6.GameState.PlayGameScreen);
                break;
            default:
                break;
        }
    }
}
