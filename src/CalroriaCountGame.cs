using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counting game. The child taps crocodiles up to a spoken target and then confirms. Five correct
/// counts end the game.
/// </summary>
public class CalroriaCountGame : MonoBehaviour
{

    public Button[] m_crocsGO;
    public Text m_scoreTxt;
    public GameObject m_skipPanel, m_gameOverPnl;
    public AudioSource m_audSource;
    public AudioClip m_introClip, m_correctClip, m_wrongClip;
    public AudioClip[] m_numberClip;

    private int m_targetScore, m_score;
    private bool m_gameOver;
    private byte m_totalAttempts;
    private CalroriaSceneManager_2_3 m_uiScript;
    void Awake()
    {
        m_uiScript = GameObject.FindGameObjectWithTag(GameStrConst.SceneManager.ToString()).GetComponent<CalroriaSceneManager_2_3>();
        // Registers this manager in the second slot of the scene manager's FixDependency list.
        m_uiScript.FixDependency(null, transform.parent.gameObject, this);
    }

    //buttons are connected to thier respoective functions 
    //back btn used for back , home btn calls the function home , minigme completed 

    public void OnBack_BtnClicked()
    {
        m_uiScript.OnBack_BtnClicked();
    }

    public void OnHome_BtnClicked()
    {
        m_uiScript.OnHome_BtnCLicked();
    }

    public void MinigameCompleted()
    {
        m_uiScript.MinigameCompleted();
    }
   
    //note - CloseAllPanels contains all the panels that will be closed upon inititalization 

    public void Init ()
    {
        
        CloseAllPanel();
        m_skipPanel.SetActive(true);
        m_totalAttempts = 0;
        // m_gameOver doubles as "not started yet". It blocks croc taps during the intro and tells
        // Skip to start the game.
        m_gameOver = true;
       
        for (var i = 0;i <m_crocsGO.Length;i++)
        {
            m_crocsGO[i].gameObject.SetActive(true);
            // Crocs are shown but cannot be tapped until Initialize runs after the intro.
            m_crocsGO[i].interactable = false;
        }
        
        //invoke - monoBehaviour specific function for an event to execute after a fixed time (the game is initialized once the intro audio is over)
        
        Invoke("Initialize", PlayAudio(m_introClip));
    }

    //a function to call all the panels that are ReadOnly/inactive 
    
    private void CloseAllPanel ()
    {
        m_skipPanel.SetActive(false);
        m_gameOverPnl.SetActive(false);
    }

    //a float audioSource is allotted to make use of predefined audio files especially in a case such as Count Game with a set of numbers from 1-10
   
    private float PlayAudio (AudioClip clip)
    {
        m_audSource.clip = clip;
        m_audSource.Play();
        return clip.length; 
    }

    //the game is initialized in a generic case and the FindTargetScore function will find the target score and m_score will be set to 0 with the given functions
    //all the crocodiles are shown and made interactable and the target sound is played by the PlayAudio function as well

    private void Initialize ()
    {
        
        CloseAllPanel();
        m_gameOver = false;
        m_scoreTxt.text = "0";
        m_score = 0;
        FindTargetScore();
       PlayAudio(GetNumberSound(m_targetScore));

        for (var i = 0; i < m_crocsGO.Length; i++)
        {
            m_crocsGO[i].gameObject.SetActive(true);
            m_crocsGO[i].interactable = true;
        }
    }

    //the audio file to generate the results back to the Game manager is the predefined set of audio clips that is referred in the script as audio is attained through a function
   
    private AudioClip GetNumberSound (int number)
    {
        // m_numberClip[0] is the clip for one, so the array needs at least ten entries to cover
        // targets up to 10 and counts up to the number of crocs. A count past the array length
        // throws.
        return m_numberClip[number - 1];
    }

    // the targetScore is attained by a given number between 1-10 and generated randomly by a range in UnityEngine

    private void FindTargetScore ()
    {
        // The upper bound is exclusive, so the target falls in 1–10.
        m_targetScore = Random.Range(1, 11);
    }

    //in the game scenario on clicking these crocodiles , the gameobject goes inactive and the audio of the count is played , and m_score is incremented 

    public void OnCrocClicked (GameObject btn)
    {
        if(m_gameOver)
        {
            return;
        }
        m_score++;
        // Each tap speaks the running count. Hiding the button means each croc can be counted only
        // once per round.
        PlayAudio(GetNumberSound(m_score));
        m_scoreTxt.text = m_score.ToString();
        btn.SetActive(false);
    }

    //in a practical scenario when someone clicks the BoomPopUps the game is interactable and the validity of the score has to be checked
    
    public void OnBoinkClicked ()
    {
        if (m_gameOver)
        {
            return;
        }
        // The flag is set before the check starts, so further croc taps and a second confirm are
        // ignored while feedback plays.
        m_gameOver = true;
        StartCoroutine(CheckForGameOver());
    }

    //on restart button is clicked ,close all panels
    //totalattempts are calculated , newly and to initialize the game 
    
    public void OnRestart_BtnClicked()
    {
        m_totalAttempts = 0;
        CloseAllPanel();
        Initialize();
    }

    //on skip in the pop-up menu ,stop the audio manager and cancel the invokation 
    //if the game has not started yet it is initialized on skip btn clicked
    
    public void OnSkip_BtnCLicked()
    {
        m_audSource.Stop();
        CancelInvoke();
        CloseAllPanel();
        // Skip starts the game only if a round is not already in progress. During help it just
        // closes the panel.
        if (m_gameOver)
        {
            Initialize();
        }
    }

    //on Help Button is clicked , the skip panel is shown and the intro audio is played, after which all panels are closed again

    public void OnHelp_BtnClicked ()
    {
        CloseAllPanel();
        m_skipPanel.SetActive(true);
        Invoke("CloseAllPanel",PlayAudio(m_introClip)); 
    }

    public void OnRepeat_SoundBtnCLicked()
    {
        PlayAudio(GetNumberSound(m_targetScore));        
    }

    //checks the crocodile count against the target score using a coroutine ,
    //PlayAudio used (m_correctClip) 
    
    private IEnumerator CheckForGameOver ()
    {
        if (m_score == m_targetScore)
        {
            yield return new WaitForSeconds(PlayAudio(m_correctClip));
            m_totalAttempts++;
        }
        else
        {
            // A wrong count does not use up an attempt. The round restarts with a new target until
            // five correct counts are reached.
            yield return new WaitForSeconds(PlayAudio(m_wrongClip));
        }

        //totalAttempts are calculated for the reinitialization of the game for a Limited remaining number of attempts

        if (m_totalAttempts>=5)
        {
            CloseAllPanel();
            m_gameOverPnl.SetActive(true);
        }
        // A skip during the feedback has already started the next round.
        else if (m_gameOver)
        {
            Initialize();
        }
    }
}
