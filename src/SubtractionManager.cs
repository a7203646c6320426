using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Subtraction minigame. It builds a question from two numbers 1–9 and narrates it, puts the answer
/// on one of the shuffled answer texts, and ends after five correct answers.
/// </summary>
public class SubtractionManager : MonoBehaviour
{
    public Text m_questionTxt;
    public Text[] m_answerTxts;
    public GameObject m_skipPnl;
    public GameObject m_gameOverPnl;

    public AudioSource myAudioSource;
    public AudioClip introAudio;

    //narrating the audio of question

    public AudioClip one, two, three, four, five, six, seven, eight, nine;
    public AudioClip minus;
    public AudioClip correctAud, wrongAud;

    //audio file in forms of narrating the question and also narrating the answer choices

    private bool gameStart, interactable;
    private int m_firstNumber, m_secondNumber, m_answer;
    private int totalAttempts;
    private CalroriaSceneManager_5_6 m_uiScript;
    void Awake()
    {
        m_uiScript = GameObject.FindGameObjectWithTag(GameStrConst.SceneManager.ToString()).GetComponent<CalroriaSceneManager_5_6>();
        // Registers this manager in the second slot of the scene manager's FixDependency list.
        m_uiScript.FixDependency(null, transform.parent.gameObject, this);
    }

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

    public void Init ()
    {

        totalAttempts = 0;
        gameStart = false;
        interactable = false;
        CloseAllPanels();
        m_skipPnl.SetActive(true);
        // Initialize runs when the intro clip ends. Skip cancels this and calls Initialize
        // straight away.
        Invoke("Initialize",PlayAudio(introAudio));
    }

    //to skip the audio so as to stop the audio manager on clicking the skip btn and also cancel the Invoke function
    
    public void OnSkip_BtnClicked()
    {
        CancelInvoke();
        CloseAllPanels();
        myAudioSource.Stop();
        if(!gameStart)
        {
            Initialize();
        }
    }

    //help btn is used to help the children during the play
    
    public void OnHelp_BtnCLicked()
    {
        CloseAllPanels();
        m_skipPnl.SetActive(true);
        Invoke("CloseAllPanels",PlayAudio(introAudio));
    }

    public void CheckAnswer (Button button)
    {
        if(!interactable)
        {
            return;
        }
        StartCoroutine(CheckAnswerCoroutine(button));
        // interactable is cleared straight after the coroutine starts, so a second tap cannot
        // score the same question twice. It is set again only after wrong-answer feedback or a new
        // question.
        interactable = false;
    }

    //on replay button is clicked ,close all panels
    //totalattempts are calculated , newly and to initialize the game 
    
    public void OnReplay_BtnClicked()
    {
        CloseAllPanels();
        totalAttempts = 0;
        Initialize();
    }

    public void OnRepeat_BtnClicked()
    {
        if (!interactable)
        {
            return;
        }
        // Repeat is ignored while a question is still being narrated, checked or repeated, so it
        // cannot talk over that narration; answers wait for the repeat to end.
        interactable = false;
        StartCoroutine(RepeatProblem());
    }
    
    //repeading the problem (in coroutines is also declared so as to add up to wait forSeconds the question)

    private IEnumerator RepeatProblem ()
    {
        // Mirrors the order in QuestionGenerator so the repeat reads the larger number first,
        // matching the text on screen.
        if (m_secondNumber >= m_firstNumber)
        {
            yield return new WaitForSeconds(PlayAudio(SoundGenerator(m_secondNumber)));
            // SoundGenerator(10) stands for the spoken minus, not for the number ten.
            yield return new WaitForSeconds(PlayAudio(SoundGenerator(10)));
            yield return new WaitForSeconds(PlayAudio(SoundGenerator(m_firstNumber)));
        }
        else
        {
            yield return new WaitForSeconds(PlayAudio(SoundGenerator(m_firstNumber)));
            yield return new WaitForSeconds(PlayAudio(SoundGenerator(10)));
            yield return new WaitForSeconds(PlayAudio(SoundGenerator(m_secondNumber)));
        }
        interactable = true;
    }

    //audioSource outcome also declared in play audio

    private float PlayAudio (AudioClip clip)
    {
        myAudioSource.clip = clip;
        myAudioSource.Play();
        return clip.length;
    }
    
    //to close all panels in the gamePlay

        private void CloseAllPanels ()
    {
        m_skipPnl.SetActive(false);
        m_gameOverPnl.SetActive(false);
    }

    //Initialize function to all to reset all game events when quiting or in general resetting the scene

    public void Initialize ()
    {

        interactable = false;
        CloseAllPanels();
        
        StartCoroutine(QuestionGenerator());

        gameStart = true;
    }

    private IEnumerator QuestionGenerator ()
    {
        m_questionTxt.text = string.Empty;
        for (int i = 0;i <m_answerTxts.Length;i++)
        {
            m_answerTxts[i].text = string.Empty;
            m_answerTxts[i].GetComponentInParent<Image>().color = Color.white;
        }

        //firstNumber and SecondNumber generated randomly through the UnityEngine function and predefined audio file is helped to refer the 
        // Question by narrating it from the SoundGenerator as this SoundGenerator returns an AudioClip
        
        m_firstNumber = UnityEngine.Random.Range(1, 10);
        m_secondNumber = UnityEngine.Random.Range(1, 10);

        //if the SecondNumber is greater than the FirstNumber then the question has to be checked accordingly and it will give the Type of calculation as SecondNumber - FirstNumber(SecondNumber minus FirstNumber)
        // this is the same case with Condition where SecondNumber is lesser than FirstNumber 
        //if the firstNumber is greater than SecondNumber, the result of the same will be asked as FirstNumber - Second Number (firstNumber minus SecondNumber)

        if (m_secondNumber >= m_firstNumber)
        {
            m_questionTxt.text += m_secondNumber;
            yield return new WaitForSeconds(PlayAudio(SoundGenerator(m_secondNumber)));
            m_questionTxt.text += "-";
            yield return new WaitForSeconds(PlayAudio(SoundGenerator(10)));
            m_questionTxt.text += m_firstNumber;
            yield return new WaitForSeconds(PlayAudio(SoundGenerator(m_firstNumber)));
            m_questionTxt.text += "=";
            m_answer = m_secondNumber - m_firstNumber;
        }
        else
        {
            m_questionTxt.text += m_firstNumber;
            yield return new WaitForSeconds(PlayAudio(SoundGenerator(m_firstNumber)));
            m_questionTxt.text += "-";
            yield return new WaitForSeconds(PlayAudio(SoundGenerator(10)));
            m_questionTxt.text += m_secondNumber;
            yield return new WaitForSeconds(PlayAudio(SoundGenerator(m_secondNumber)));
            m_answer = m_firstNumber - m_secondNumber;
            m_questionTxt.text += "=";
        }

        //the answer texts are reshuffled in order to appear in different order each time and the other choices get random numbers other than the answer

        m_answerTxts = reshuffle(m_answerTxts);
        m_answerTxts[0].text = m_answer.ToString();
        for (int i = 1; i < m_answerTxts.Length; i++)
        {
            // Distractors come from 1–9 and may repeat each other. An answer of 0 never clashes,
            // so no retry happens in that case.
            int r = UnityEngine.Random.Range(1, 10);
            
            if (r == m_answer)
            {
                // Stepping i back redraws this slot until the number differs from the answer.
                i--;
            }
            else
            {
                m_answerTxts[i].text = r.ToString();
            }
        }

        interactable = true;
    }

    //the audio file to generate the results back to the Subtraction manager is the predefined set of audio clips that is referred in the script as audio is attained through a function
    
    private AudioClip SoundGenerator (int number)
    {
        AudioClip audioClip=null;
        switch (number)
        {
            case 1:
                audioClip = one;
                break;

            case 2:
                audioClip = two;
                break;

            case 3:
                audioClip = three;
                break;

            case 4:
                audioClip = four;
                break;

            case 5:
                audioClip = five;
                break;

            case 6:
                audioClip = six;
                break;

            case 7:
                audioClip = seven;
                break;

            case 8:
                audioClip = eight;
                break;

            case 9:
                audioClip = nine;
                break;

            //if the value is 10-the audio used will be a minus audio clip

            case 10:
                audioClip = minus;
                break;
        }

        return audioClip;
    }

    /// <summary>
    /// on question a standard reshuffle algorithm is used with a fixed position for correct answer thats always being generations the first button
    /// </summary>
    /// <param name="arr"></param>
    private T[] reshuffle<T>(T[] arr)
    {
        for(int i=0;i<arr.Length;i++)
        {
            T tmp = arr[i];
            int r = UnityEngine.Random.Range(i, arr.Length);
            arr[i] = arr[r];
            arr[r] = tmp;
        }
        return arr;
    }

    private IEnumerator CheckAnswerCoroutine (Button btn)
    {
        Text text = btn.GetComponentInChildren<Text>();
        
        // Compares by reference against the Text that now sits in slot 0, not by the digits shown.
        // A distractor showing the same digits could not count as correct.
        if(text==m_answerTxts[0])
        {
            // in a certain case where the text will be input to the answerbuttons pressed and changes color green and the audio issue which is correct ,the game forward the question generator to move 
            //to the next question issue , a counter variable totalAttempts is increased on win and the Initialize function will be started over until totalAttempts gets fulfilled

            btn.GetComponent<Image>().color = Color.green;
            // An extra second after the praise clip keeps the green highlight visible before the
            // next question clears it.
            yield return new WaitForSeconds(PlayAudio(correctAud) + 1f);
            totalAttempts++;
            if (totalAttempts == 5)
            {
                CloseAllPanels();
                m_gameOverPnl.SetActive(true);
            }
            else
            {
                Initialize();
            }
        }
        else
        {
            btn.GetComponent<Image>().color = Color.red;
            yield return new WaitForSeconds(PlayAudio(wrongAud));
            interactable = true;
        }
    }
}
