/*
 * Runs a round-based sorting minigame in which seven pickup images are split between two baskets,
 * and each round both baskets and their pickups get randomly chosen colours. Init shows the skip
 * panel and plays the intro clip. Initialize then runs after the clip's length, or at once via
 * skip, and it resets pickups and baskets before calling PickupColorAssigner. Update watches the
 * attempts counter, which Initialize sets to 1; once it reaches 8, the CorrectAnswer coroutine
 * plays the success clip, starts a fresh round and counts it in totalAttempts. After five counted
 * rounds, Update keeps the game-over panel open until restart clears the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorSortingManager2_3 : MonoBehaviour
{
    /// <summary>
    /// Indexed directly by the colour code drawn from colorTypes, so it needs an entry at index 0
    /// and at each of indices 2 through 7 that the switches read.
    /// </summary>
    public Color[] myColors;
    public Image[] pickup;
    public Image[] basket;
    /// <summary>
    /// Pool of colour codes shuffled every round; only entries 0 and 1 are read, and codes 0 to 7
    /// map to the switch cases in PickupColorAssigner.
    /// </summary>
    public int[] colorTypes;
    /// <summary>
    /// Shuffled pickup indices: the first obj1 entries go to basket 0 and the rest up to position 6
    /// go to basket 1, so it should hold the indices 0 to 6.
    /// </summary>
    public int[] pickupPos;
    public GameObject m_skipPanel;
    public GameObject m_gameOverPanel;
    /// <summary>
    /// Initialize sets this to 1, and Update treats 8 or more as a finished round, which takes
    /// seven increments past the start value.
    /// </summary>
    public int attempts;
    /// <summary>
    /// Count of finished rounds; at 5 Update shows the game-over panel.
    /// </summary>
    public int totalAttempts;
    /// <summary>
    /// How many pickups take basket 0's colour, from 1 to 5; the remaining 7 - obj1 take basket
    /// 1's.
    /// </summary>
    public int obj1;
    public int obj2;
    public GameObject pickupParent;
    Vector2[] initialPos;

    public Sprite blackCookie;
    public Sprite blackMug;
    public Sprite cookie;
    public Sprite mug;

    public AudioSource myAudioSource;
    public AudioClip introAudio;
    public AudioClip correctAudio;
    /// <summary>
    /// Stops Update from starting CorrectAnswer again on every frame while the success clip plays.
    /// </summary>
    bool coroutineStarts;
    /// <summary>
    /// False while the intro plays, so OnSkip_BtnClicked can tell whether a round still has to be
    /// started.
    /// </summary>
    bool gameStarts;
    CalroriaSceneManager_2_3 m_uiScript;

    void Awake()
    {
        // A tagged object carrying CalroriaSceneManager_2_3 must exist when Awake runs; this
        // component and its parent object are then registered with it.
        m_uiScript = GameObject.FindGameObjectWithTag(GameStrConst.SceneManager.ToString()).GetComponent<CalroriaSceneManager_2_3>();
        m_uiScript.FixDependency(null, null, null, null, null, gameObject.transform.parent.gameObject, this);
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
        gameStarts = false;

        // Positions are captured only on the first Init, so a later Init after pieces were dragged
        // does not record dragged spots as the reset points; pickup needs at least seven entries.
        if (initialPos == null)
        {
            //Store the cookies' initial positions so they can be reset
            initialPos = new Vector2[7];
            for (int i = 0; i < 7; ++i)
            {
                initialPos[i] = pickup[i].gameObject.transform.localPosition;
            }
        }

        // Initialize is scheduled after the intro's length in seconds, as returned by PlayAudio;
        // OnSkip_BtnClicked cancels this pending call.
        Invoke("Initialize", PlayAudio(introAudio));
        totalAttempts = 0;
    }
    public void OnHelp_BtnClicked()
    {
        CloseAllPanels();
        m_skipPanel.SetActive(true);
        // Hides the panel again once the replayed intro ends; mid-round gameStarts is true, so
        // pressing skip here only closes the panel and stops audio.
        Invoke("CloseAllPanels", PlayAudio(introAudio));
    }
    void Initialize()
    {
        gameStarts = true;
        CloseAllPanels();
        // Undoes the previous round's tints and black sprites; the ItemProperty colour is not
        // reset here but is rewritten by PickupColorAssigner for any matched colour code.
        for (int i = 0; i < 7; ++i)
        {
            pickup[i].gameObject.transform.SetParent(pickupParent.transform);
            pickup[i].transform.localPosition = initialPos[i];
            pickup[i].transform.localScale = Vector3.one;
            pickup[i].sprite = cookie;
            pickup[i].color = Color.white;
        }
        basket[0].sprite = mug;
        basket[0].color = Color.white;
        basket[1].sprite = mug;
        basket[1].color = Color.white;

        // Setting attempts back to 1 is also what makes Update's "8 or more" test false again
        // after a completed round.
        attempts = 1;
        PickupColorAssigner();
    }
    // Update is called once per frame
    void Update()
    {
        if (attempts >= 8 && !coroutineStarts)
        {
            StartCoroutine(CorrectAnswer());
        }
        // Checked every frame, so the panel stays active while totalAttempts equals 5; only
        // OnRestart_BtnClicked lowers it.
        if (totalAttempts == 5)
        {
            CloseAllPanels();
            m_gameOverPanel.SetActive(true);
        }
    }
    IEnumerator CorrectAnswer()
    {
        coroutineStarts = true;
        yield return new WaitForSeconds(PlayAudio(correctAudio));
        // Initialize runs before the flag clears, so attempts is already 1 when the guard lifts;
        // otherwise the next frame would start the coroutine again.
        Initialize();
        totalAttempts++;
        coroutineStarts = false;
        Debug.Log(totalAttempts);
    }
    void CloseAllPanels()
    {
        m_skipPanel.SetActive(false);
        m_gameOverPanel.SetActive(false);
    }
    /// <summary>
    /// Returns the clip length in seconds so callers can use it as the delay for Invoke or
    /// WaitForSeconds; the clip must not be null.
    /// </summary>
    float PlayAudio(AudioClip clip)
    {
        myAudioSource.clip = clip;
        myAudioSource.Play();
        return clip.length;
    }

    void PickupColorAssigner()
    {
        reshuffleInt(colorTypes);
        reshuffleInt(pickupPos);
        // The integer Random.Range excludes its maximum, so obj1 is 1 to 5; for example, obj1 = 3
        // with pickupPos starting 4, 0, 6 gives pickups 4, 0 and 6 basket 0's colour and the other
        // four basket 1's.
        obj1 = Random.Range(1, 6);

        //Assigning the color of the first basket
        switch (colorTypes[0])
        {
            // Codes 0 and 2 to 7 tint the basket and the first obj1 pickups with myColors and set
            // their ItemProperty tag; a code matching no case leaves them as Initialize set them.
            case 0:
                basket[0].color = myColors[0];
                basket[0].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Blue;
                SetColor1(myColors[0], ItemProperty.ColorType.Blue);
                break;
            case 1:
                // Black is shown by swapping sprites, not by tint, so the white tint from
                // Initialize stays on the basket and these pickups.
                basket[0].sprite = blackMug;
                basket[0].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Black;
                for (int i = 0; i < obj1; ++i)
                {
                    pickup[pickupPos[i]].sprite = blackCookie;
                    pickup[pickupPos[i]].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Black;
                }
                break;
            case 2:
                basket[0].color = myColors[2];
                basket[0].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Green;
                SetColor1(myColors[2], ItemProperty.ColorType.Green);
                break;
            case 3:
                basket[0].color = myColors[3];
                basket[0].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Orange;
                SetColor1(myColors[3], ItemProperty.ColorType.Orange);
                break;
            case 4:
                basket[0].color = myColors[4];
                basket[0].GetComponent<ItemProperty>().color = ItemProperty.ColorType.White;
                SetColor1(myColors[4], ItemProperty.ColorType.White);
                break;
            case 5:
                basket[0].color = myColors[5];
                basket[0].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Red;
                SetColor1(myColors[5], ItemProperty.ColorType.Red);
                break;
            case 6:
                basket[0].color = myColors[6];
                basket[0].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Violet;
                SetColor1(myColors[6], ItemProperty.ColorType.Violet);
                break;
            case 7:
                basket[0].color = myColors[7];
                basket[0].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Yellow;
                SetColor1(myColors[7], ItemProperty.ColorType.Yellow);
                break;
        }

        //assigning the color of the second basket
        switch (colorTypes[1])
        {
            // Mirrors the first switch for basket 1 and pickupPos[obj1..6]; the two baskets read
            // different slots of the same shuffled array, so they differ whenever colorTypes holds
            // no repeated codes.
            case 0:
                basket[1].color = myColors[0];
                basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Blue;
                SetColor2(myColors[0], ItemProperty.ColorType.Blue);
                break;
            case 1:
                basket[1].sprite = blackMug;
                basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Black;
                for (int i = obj1; i < 7; ++i)
                {
                    pickup[pickupPos[i]].sprite = blackCookie;
                    pickup[pickupPos[i]].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Black;
                }
                break;
            case 2:
                basket[1].color = myColors[2];
                basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Green;
                SetColor2(myColors[2], ItemProperty.ColorType.Green);
                break;
            case 3:
                basket[1].color = myColors[3];
                basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Orange;
                SetColor2(myColors[3], ItemProperty.ColorType.Orange);
                break;
            case 4:
                basket[1].color = myColors[4];
                basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.White;
                SetColor2(myColors[4], ItemProperty.ColorType.White);
                break;
            case 5:
                basket[1].color = myColors[5];
                basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Red;
                SetColor2(myColors[5], ItemProperty.ColorType.Red);
                break;
            case 6:
                basket[1].color = myColors[6];
                basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Violet;
                SetColor2(myColors[6], ItemProperty.ColorType.Violet);
                break;
            case 7:
                basket[1].color = myColors[7];
                basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Yellow;
                SetColor2(myColors[7], ItemProperty.ColorType.Yellow);
                break;
        }

    }
    /// <summary>
    /// Covers pickupPos[0..obj1-1], while SetColor2 covers pickupPos[obj1..6], so together they
    /// touch each of the seven slots exactly once.
    /// </summary>
    void SetColor1(Color tint, ItemProperty.ColorType colorType)
    {
        for (int i = 0; i < obj1; ++i)
        {
            pickup[pickupPos[i]].color = tint;
            pickup[pickupPos[i]].GetComponent<ItemProperty>().color = colorType;
        }
    }
    void SetColor2(Color tint, ItemProperty.ColorType colorType)
    {
        for (int i = obj1; i < 7; ++i)
        {
            pickup[pickupPos[i]].color = tint;
            pickup[pickupPos[i]].GetComponent<ItemProperty>().color = colorType;
        }
    }
    /// <summary>
    /// In-place Fisher–Yates shuffle: each position t swaps with a random index from t to the end,
    /// since the integer maximum is exclusive, so every ordering is equally likely; an empty array
    /// is left unchanged.
    /// </summary>
    void reshuffleInt(int[] arr)
    {
        for (int t = 0; t < arr.Length; t++)
        {
            int tmp = arr[t];
            int r = Random.Range(t, arr.Length);
            arr[t] = arr[r];
            arr[r] = tmp;
        }
    }

    public void OnSkip_BtnClicked()
    {
        CloseAllPanels();
        // Drops a pending Initialize or CloseAllPanels from the intro or help replay; a round is
        // started only if the intro was still pending, so skipping help mid-round keeps the pieces
        // in place.
        CancelInvoke();
        myAudioSource.Stop();
        if (!gameStarts)
        {
            Initialize();
        }
    }
    public void OnRestart_BtnClicked()
    {
        // Clearing the count first stops Update from reopening the game-over panel on the next
        // frame.
        totalAttempts = 0;
        Initialize();
    }
}
