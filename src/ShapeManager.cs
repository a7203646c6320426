using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shape-finding minigame. One round puts four shuffled shapes on four shuffled buttons, and the
/// first shuffled shape is the one the child is asked to find.
/// </summary>
public class ShapeManager : MonoBehaviour
{
    //audio sources in order to attain the answer questions

    public AudioSource myAudioSource;
    public AudioClip m_correctAnswer;
    public AudioClip m_wrongAnswer;
    public AudioClip introAudio;
    public AudioClip diamondAudio;
    public AudioClip circleAudio;
    public AudioClip squareAudio;
    public AudioClip rectangleAudio;
    public AudioClip starAudio;
    public AudioClip triangleAudio;
    public AudioClip heartAudio;
    public AudioClip ovalAudio;

    //maintain sprites in the form of an array 

    public Sprite[] shapes;
    public Button[] shapeButtons;
    public Text findShape;
    public int[] ButtonPos;
    public int[] shapesPos;
    public int attempts;
    public GameObject gamePanel;
    public GameObject playAgainPanel;
    public Sprite changeColor;
    public Sprite original;

    //audio file along with the skip panel variables

    public GameObject m_skipPanel;
    private bool gameStart;
    private CalroriaSceneManager_3_4 m_uiScript;
    private AudioClip m_repeatClip;
    void Awake()
    {
        // Looks up the scene manager by tag on wake. The shapes game then registers itself in the
        // last slot of the manager's FixDependency list.
        m_uiScript = GameObject.FindGameObjectWithTag(GameStrConst.SceneManager.ToString()).GetComponent<CalroriaSceneManager_3_4>();
        m_uiScript.FixDependency(null, null, null, null, null, transform.parent.gameObject, this);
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

    public void Init()
    {
        CloseAllPanels();
        m_skipPanel.SetActive(true);
        gameStart = false;
        // The game starts only once the intro clip has played to its end. The delay is the clip
        // length returned by PlayAudio.
        Invoke("MyStart",PlayAudio(introAudio));
    }

    public void OnSkip_BtnClicked()
    {
        myAudioSource.Stop();
        // Cancels the pending MyStart (or CloseAllPanels from help). Without this, the game would
        // start a second time when the intro delay ran out.
        CancelInvoke();
        CloseAllPanels();
        // Skip during the intro starts the game. Skip during help only closes the panel and leaves
        // the current round as it is.
        if (!gameStart)
        {
            MyStart();
        }
    }

    //shows the help panel and hides all the unwanted panels once the intro audio ends

    public void OnHelp_BtnClicked()
    {
        m_skipPanel.SetActive(true);
        Invoke("CloseAllPanels", PlayAudio(introAudio));
    }

    private void CloseAllPanels()
    {
        m_skipPanel.SetActive(false);
        playAgainPanel.SetActive(false);
    }

    public void MyStart()
    {
        CloseAllPanels();
        findShape.text = string.Empty;
        // attempts counts rounds from 1. The fourth correct answer ends the game.
        attempts = 1;
        ShapeAssigner();
        gameStart = true;
    }

    // random function that reads the questions with predefined answers , also uses the audio source to narrate the questions
    // oval,circle,diamond,star,triangle,rectangle and square are declared in order to use PlayAudio to make use of the attained audio answers
    
    public void ShapeAssigner()
    {
        // shapesPos and ButtonPos must each hold at least four indices. Only the first four
        // entries of each are used after shuffling.
        reshuffle(shapesPos);
        reshuffle(ButtonPos);
        for (int i = 0; i < 4; i++)
        {
            shapeButtons[ButtonPos[i]].image.sprite = shapes[shapesPos[i]];
        }
        // The prompt and the narration both come from the sprite asset name. A sprite whose name
        // matches no case is shown but gets no audio.
        findShape.text = shapes[shapesPos[0]].name;
        switch (shapes[shapesPos[0]].name)
        {
            case "Circle":
                PlayAudio(circleAudio);
                break;
            case "Diamond":
                PlayAudio(diamondAudio);
                break;
            case "Star":
                PlayAudio(starAudio);
                break;
            case "Oval":
                PlayAudio(ovalAudio);
                break;
            case "Square":
                PlayAudio(squareAudio);
                break;
            case "Rectangle":
                PlayAudio(rectangleAudio);
                break;
            case "Triangle":
                PlayAudio(triangleAudio);
                break;
            case "Heart":
                PlayAudio(heartAudio);
                break;
        }
        // Keeps the narrated clip so Repeat can replay the question after feedback sounds have
        // replaced it on the source.
        m_repeatClip = myAudioSource.clip;
    }

    //fisher yates shuffle algorithm
    private void reshuffle(int[] arr)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            int tmp = arr[i];
            // The upper bound of Range(int,int) is exclusive, so r falls in [i, Length). That is
            // what makes every ordering equally likely.
            int r = UnityEngine.Random.Range(i, arr.Length);
            arr[i] = arr[r];
            arr[r] = tmp;
        }
    }

    public void CheckAnswer(Button button)
    {
        // Taps are ignored until MyStart has run, so nothing can be answered while the intro is
        // playing.
        if (!gameStart)
        {
            return;
        }
        StartCoroutine(CheckAnswerCoroutine(button));
    }

    //alloting the answers to the choices in the game , if the answer is correct the next shape is asked until the attempts are done, then the play again panel is shown
    //else a wrong answer is the animation that comes in the form of a coroutine

    private IEnumerator CheckAnswerCoroutine(Button button)
    {
        // The answer is checked by sprite name. Two shape sprites with the same name would both
        // count as correct.
        if (button.image.sprite.name == shapes[shapesPos[0]].name)
        {
            // A second tap on the right shape during this wait starts another check; only the
            // first one to end moves the round on.
            int round = attempts;
            yield return new WaitForSeconds(PlayAudio(m_correctAnswer));
            if (round != attempts)
            {
                yield break;
            }
            if (attempts < 4)
            {
                attempts++;
                ShapeAssigner();
            }
            else
            {
                findShape.text = string.Empty;
                CloseAllPanels();
                playAgainPanel.SetActive(true);
            }
        }
        else
        {
            StartCoroutine(ChangeColorFalse(button));
            PlayAudio(m_wrongAnswer);
        }
    }

    public IEnumerator ChangeColorFalse(Button button)
    {
        // A tap during the red flash leaves the button to the flash already running.
        if (button.image.sprite == changeColor)
        {
            yield break;
        }
        // This stores the button's own sprite, so the flash can put it back.
        Sprite original = button.GetComponentInChildren<Image>().sprite;
        Image image = button.GetComponent<Image>();
        image.sprite = changeColor;
        image.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        image.sprite = original;
        image.color = Color.white;
        yield return new WaitForSeconds(0.1f);
        image.sprite = changeColor;
        image.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        image.sprite = original;
        image.color = Color.white;
    }

    public void OnRepeat_BtnClicked()
    {
        if (m_repeatClip != null)
        {
            myAudioSource.clip = m_repeatClip;
            myAudioSource.Play();
        }
    }

    private float PlayAudio(AudioClip clip)
    {
        myAudioSource.clip = clip;
        myAudioSource.Play();
        // Returns the clip length in seconds, used as a delay. A null clip throws here.
        return clip.length;
    }
}
