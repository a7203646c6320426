/*
 * Runs a sorting minigame in which ten draggable picture buttons, two for each of five colours,
 * are dropped into baskets and checked on request. Init records the buttons' starting positions
 * once and plays the intro. Initialize then returns each button to PickupParent, re-enables
 * dragging and deals shuffled pictures through ImageAssigner. CheckAnswer counts pieces whose
 * colour matches their basket and sends mismatched ones back to their start; only when all ten
 * match does it play the success clip, deal a new round and increment numbGames. Update shows the
 * game-over panel once numbGames reaches 5, and PlayAgain resets that count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageManager : MonoBehaviour
{
    /// <summary>
    /// One sprite array per colour: its slot in _colorPics fixes the tag (0 Red, 1 Green, 2 Blue, 3
    /// Orange, 4 Brown), and each array needs at least two sprites.
    /// </summary>
    [System.Serializable]
    public class ColorPics
    {
        public Sprite[] ColorPic;
    }

    public ColorPics[] _colorPics;
    public GameObject gamePanel;
    public GameObject gameOverPnl;
    public GameObject skipPanel;
    public Image[] button;
    public GameObject[] basket;

    /// <summary>
    /// Button indices shuffled every round; needs at least ten valid indices into button.
    /// </summary>
    public int[] pos;
    /// <summary>
    /// Pieces found matching in one check; 10 means the round is solved.
    /// </summary>
    public int correct;
    public int numbGames;
    public GameObject PickupParent;
    Vector2[] initialPosition;

    #region Variables
    public AudioSource myAudioSource;
    public AudioClip introAudio;
    public AudioClip correctAudio;
    public AudioClip wrongAudio;
    bool gameStart;

    #endregion


    CalroriaSceneManager_4_5 m_uiScript;
    void Awake()
    {
        m_uiScript = GameObject.FindGameObjectWithTag(GameStrConst.SceneManager.ToString()).GetComponent<CalroriaSceneManager_4_5>();
        m_uiScript.FixDependency(null, null, null, null, null, gameObject.transform.parent.gameObject, this, null);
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

    void CloseAllPanel()
    {
        gameOverPnl.SetActive(false);
        skipPanel.SetActive(false);
    }
    public void Init()
    {
        // Captured only on the first Init, so later calls keep the original reset points.
        if (initialPosition == null)
        {
            initialPosition = new Vector2[button.Length];
            for (int i = 0; i < button.Length; ++i)
            {
                initialPosition[i] = button[i].transform.localPosition;
            }
        }
        CloseAllPanel();
        skipPanel.SetActive(true);
        gameStart = false;
        // Initialize is scheduled after the intro's length; OnSkip_BtnClicked cancels it and
        // starts the round at once.
        Invoke("Initialize", PlaySound(introAudio));
    }
    public void OnSkip_BtnClicked()
    {
        CloseAllPanel();
        myAudioSource.Stop();
        CancelInvoke();
        if (!gameStart)
        {
            Initialize();
        }
    }
    public void OnHelp_BtnClicked()
    {
        CloseAllPanel();
        skipPanel.SetActive(true);
        // Nothing is scheduled here, so the skip panel stays up until Skip is pressed, which then
        // only closes it because gameStart is already true.
        PlaySound(introAudio);
    }
    float PlaySound(AudioClip clip)
    {
        myAudioSource.clip = clip;
        myAudioSource.Play();
        return clip.length;
    }
    public void PlayAgain()
    {
        numbGames = 0;
        Initialize();
    }
    public void Initialize()
    {
        correct = 0;
        for (int i = 0; i < button.Length; ++i)
        {
            button[i].transform.SetParent(PickupParent.transform);
            button[i].transform.localPosition = initialPosition[i];
            button[i].GetComponent<DragDrop>().enabled = true;
        }

        CloseAllPanel();
        ImageAssigner();
        gameStart = true;
    }
    void ImageAssigner()
    {
        //Reshuffling the image     
        for (int i = 0; i < _colorPics.Length; ++i)
        {
            // ReShuffle shuffles in place and returns the same array, so the assignment keeps the
            // reference; shuffling changes which two pictures of each colour are shown.
            _colorPics[i].ColorPic = ReShuffle(_colorPics[i].ColorPic);
        }

        //Reshuffling the position of the button which have to be sorted
        pos = ReShuffle(pos);

        // Two pictures of each colour: Red gets pos[0..1], Green pos[2..3], Blue pos[4..5], Orange
        // pos[6..7], Brown pos[8..9].
        for (int i = 0; i < 2; ++i)
        {
            button[pos[i]].sprite = _colorPics[0].ColorPic[i];
            button[pos[i]].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Red;
        }
        for (int i = 2; i < 4; ++i)
        {
            button[pos[i]].sprite = _colorPics[1].ColorPic[i - 2];
            button[pos[i]].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Green;
        }
        for (int i = 4; i < 6; ++i)
        {
            button[pos[i]].sprite = _colorPics[2].ColorPic[i - 4];
            button[pos[i]].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Blue;
        }
        for (int i = 6; i < 8; ++i)
        {
            button[pos[i]].sprite = _colorPics[3].ColorPic[i - 6];
            button[pos[i]].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Orange;
        }
        for (int i = 8; i < 10; ++i)
        {
            button[pos[i]].sprite = _colorPics[4].ColorPic[i - 8];
            button[pos[i]].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Brown;
        }

    }
    // Update is called once per frame
    void Update()
    {
        if (numbGames == 5)
        {
            CloseAllPanel();
            gameOverPnl.SetActive(true);
        }
    }
    /// <summary>
    /// Fisher–Yates shuffle in place, with the exclusive integer maximum giving r from t to Length
    /// - 1; the input array itself is returned.
    /// </summary>
    public static T[] ReShuffle<T>(T[] array)
    {
        for (int t = 0; t < array.Length; t++)
        {
            T tmp = array[t];
            int r = Random.Range(t, array.Length);
            array[t] = array[r];
            array[r] = tmp;
        }
        return array;
    }
    public void CheckAnswer()
    {
        StartCoroutine(CheckAnswerCoroutine());
    }
    IEnumerator CheckAnswerCoroutine()
    {
        for (int u = 0; u < basket.Length; u++)
        {
            // GetComponentsInChildren lists the basket's own component first, so itemProperties[0]
            // acts as the basket's colour and comparison starts at 1.
            ItemProperty[] itemProperties = basket[u].GetComponentsInChildren<ItemProperty>();

            for (int i = 1; i < itemProperties.Length; ++i)
            {
                if (itemProperties[i].color == itemProperties[0].color)
                {
                    correct++;
                }
                else
                {
                    // Stays 0 if the piece is not among the buttons, which sends it to the first
                    // button's start.
                    int buttonIndex = 0;
                    
                    //Again assigning it to pickupParent so that we can use the same click and drop method in each itration
                    itemProperties[i].gameObject.transform.SetParent(PickupParent.transform);
                    itemProperties[i].gameObject.GetComponent<DragDrop>().enabled = true;
                    
                    for (int j = 0; j < button.Length; ++j)
                    {
                        if (button[j].gameObject == itemProperties[i].gameObject)
                        {
                            buttonIndex = j;
                            break;
                        }
                    }
                    itemProperties[i].transform.localPosition = initialPosition[buttonIndex];
                }
            }
        }
        // Only matched pieces inside baskets are counted, so any piece left out or wrong keeps
        // this below 10; for example, 9 matches and 1 mismatch play the wrong clip after that
        // piece is returned.
        if (correct == 10)
        {
            yield return new WaitForSeconds(PlaySound(correctAudio));
            Initialize();
            numbGames++;
            correct = 0;
        }
        else
        {
            yield return new WaitForSeconds(PlaySound(wrongAudio));
            correct = 0;
        }
    }
}
