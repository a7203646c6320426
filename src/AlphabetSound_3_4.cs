using UnityEngine;

public class AlphabetSound_3_4 : MonoBehaviour
{
    public AudioSource m_audioSource;
    private CalroriaSceneManager_3_4 m_uiScript;

    [Header("Sound Files")]
    public AudioClip[] m_audios;

    private void Awake()
    {
        m_uiScript = GameObject.FindGameObjectWithTag(GameStrConst.SceneManager.ToString()).GetComponent<CalroriaSceneManager_3_4>();
        // The parent object is registered as the alphabet sound object. This needs a parent and a
        // tagged CalroriaSceneManager_3_4.
        m_uiScript.FixDependency(_alphabetSoundScreen: transform.parent.gameObject);
    }

    public void PlaySound(int number)
    {
        // number indexes m_audios directly and must be from 0 to Length-1.
        m_audioSource.clip = m_audios[number];
        m_audioSource.Play();
    }

    public void OnBack_BtnClicked()
    {
        m_uiScript.OnBack_BtnClicked();
    }
    public void OnHome_BtnClicked()
    {
        m_uiScript.OnHome_BtnCLicked();
    }
    
}
