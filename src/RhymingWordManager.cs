/*
 * Runs a rhyme-matching round: four picture buttons are dealt so that two come from the same rhyme
 * group, and the player picks the two that share a rhyme word. Init plays the intro behind the
 * skip panel and calls MyStart when the clip ends or when skip is pressed. MyStart re-enables the
 * buttons and calls QuestionGenerator. Each click goes through CheckAnswer to a coroutine that
 * holds the first pick and judges the second. gameStart blocks clicks while feedback audio plays,
 * and five correct pairs show the play-again panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RhymingWordManager : MonoBehaviour
{
    /// <summary>
    /// A group of pictures that share one rhymingWord; each picture's sprite name is also used as
    /// its button label.
    /// </summary>
    [System.Serializable]
    public class Rhyming
    {
        public Sprite[] RhymingPic;
        public string rhymingWord;
    }

    public Rhyming[] _rhyming;
    /// <summary>
    /// Rhyme word for each question slot, indexed like question. QuestionGenerator fills it and
    /// CheckAnswerCoroutine compares against it.
    /// </summary>
    public string[] rhymingWord;
    public Image[] question;
    public string tempAns;
    /// <summary>
    /// Slot order; after shuffling, the first four entries choose which question slots get the pair
    /// and which get the two single pictures.
    /// </summary>
    public int[] pos;
    /// <summary>
    /// Slot of the first pick, or 4 when no pick is held; 4 lies outside the slots 0 to 3 that
    /// QuestionGenerator fills.
    /// </summary>
    int firstPick;
    public GameObject playAgainPanel;
    public GameObject skipPanel;
    public AudioSource myAudioSource;
    public AudioClip introAudio;
    public AudioClip correctAudio;
    public AudioClip wrongAudio;
    /// <summary>
    /// Counts correct pairs; only PlayAgain sets it back to zero.
    /// </summary>
    public int attempt;
    public Sprite mySprite;

    bool gameStart = false;

    CalroriaSceneManager_4_5 m_uiScript;
    void Awake ()
    {
        m_uiScript = GameObject.FindGameObjectWithTag(GameStrConst.SceneManager.ToString()).GetComponent<CalroriaSceneManager_4_5>();
        m_uiScript.FixDependency (null, null, null, transform.parent.gameObject, this);
    }

    public void OnBack_BtnClicked ()
    {
        m_uiScript.OnBack_BtnClicked ();
    }

    public void OnHome_BtnClicked()
    {
        m_uiScript.OnHome_BtnCLicked ();
    }

    public void MinigameCompleted()
    {
        m_uiScript.MinigameCompleted ();
    }

    public void Init ()
    {
        CloseAllPanels ();
        skipPanel.SetActive (true);
        gameStart = false;

        Invoke ("MyStart", PlaySound(introAudio));
    }

    public void OnSkip_BtnClicked ()
    {
        myAudioSource.Stop ();
        CancelInvoke ();
        CloseAllPanels ();
        if (!gameStart)
            MyStart ();
    }

    public void OnHelp_BtnClicked ()
    {
        CloseAllPanels ();
        skipPanel.SetActive (true);
        PlaySound (introAudio);
    }

    float PlaySound (AudioClip clip)
    {
        myAudioSource.clip = clip;
        myAudioSource.Play ();
        return clip.length;
    }

    void CloseAllPanels ()
    {
        playAgainPanel.SetActive (false);
        skipPanel.SetActive (false);
    }

    public void MyStart()
    {
        CloseAllPanels();

        for (int i = 0; i < question.Length; i++)
        {
            question[i].gameObject.transform.parent.GetComponent<Button>().interactable = true;
        }
        tempAns = null;
        firstPick = 4;

        QuestionGenerator();

        gameStart = true;
    }

    public void QuestionGenerator()
    {
        pos = ReShuffle<int>(pos);
        for (int i = 0; i < 4; i++)
        {
            question[i].sprite = mySprite;
        }


        // Shuffling the groups puts a new pair group at index 0 and new single groups at indices 2
        // and 3; group 1 is not used in this round. At least four groups are needed, and group 0
        // needs at least two pictures.
        _rhyming = ReShuffle<Rhyming>(_rhyming);

        for (int i = 0; i < _rhyming.Length; i++)
            _rhyming[i].RhymingPic = ReShuffle<Sprite>(_rhyming[i].RhymingPic);

        for (int i = 0; i < 2; i++)
        {
            question[pos[i]].sprite = _rhyming[0].RhymingPic[i];
            question[pos[i]].transform.parent.GetComponentInChildren<Text>().text = _rhyming[0].RhymingPic[i].name;
            rhymingWord[pos[i]] = _rhyming[0].rhymingWord;
        }

        for (int i = 2; i < 4; i++)
        {
            question[pos[i]].sprite = _rhyming[i].RhymingPic[0];
            question[pos[i]].transform.parent.GetComponentInChildren<Text>().text = _rhyming[i].RhymingPic[0].name;
            rhymingWord[pos[i]] = _rhyming[i].rhymingWord;
        }
    }

    /// <summary>
    /// Shuffles the given array in place, swapping each position with a random position at or after
    /// it, and returns that same array.
    /// </summary>
    public static T[] ReShuffle<T>(T[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            T temp = array[i];

            int randomIndex = UnityEngine.Random.Range(i, array.Length);

            array[i] = array[randomIndex];
            array[randomIndex] = temp;
        }
        return array;
    }

    public void CheckAnswer(Button _btn)
    {
        if (gameStart == false)
            return;

        _btn.interactable = false;
        // Button names must be slot numbers, because int.Parse throws on anything else. Disabling
        // the button keeps one picture from being picked as both halves of a pair.
        int ans = int.Parse(_btn.name);
        StartCoroutine(CheckAnswerCoroutine(ans, _btn));
        
    }
    /// <summary>
    /// For example, with the pair in slots 1 and 3: clicking 1 stores its word, then clicking 3
    /// matches it and scores. Clicking 1 and then 2 plays the wrong clip and re-enables every
    /// button for a fresh pair of picks.
    /// </summary>
    IEnumerator CheckAnswerCoroutine(int slot, Button _btn)
    {
        if (tempAns == null)
        {
            firstPick = slot;
            tempAns = rhymingWord[slot];
        }
        else if (firstPick == slot)
        {
            tempAns = null;
            firstPick = 4;
            // gameStart stays false while the clip plays, so CheckAnswer ignores clicks until it
            // ends.
            gameStart = false;
            yield return new WaitForSeconds (PlaySound (wrongAudio));
            for(int i = 0; i < question.Length; i++)
                question[i].transform.parent.gameObject.GetComponent<Button>().interactable = true;
            gameStart = true;
        }
        else if (tempAns == rhymingWord[slot])
        {
            gameStart = false;
            yield return new WaitForSeconds (PlaySound (correctAudio));
            tempAns = null;
            attempt++;
            if (attempt == 5)
            {
                CloseAllPanels ();
                playAgainPanel.SetActive (true);
            }
            else 
            {
                // MyStart re-enables every button and deals a new set of pictures.
                MyStart();
            }
        }

        else
        {
            gameStart = false;
            yield return new WaitForSeconds (PlaySound (wrongAudio));
            tempAns = null;
            for (int i = 0; i < question.Length; i++)
                question[i].transform.parent.gameObject.GetComponent<Button>().interactable = true;
            gameStart = true;
        }
    }

    public void PlayAgain()
    {
        attempt = 0;
        MyStart();
    }
}
