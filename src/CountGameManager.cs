/*
 * Counting minigame that registers itself with MinigameManager in Start. Initialize reads the
 * digit from the first current image target and shows that many balls, each launched in a random
 * direction. Tapping a ball hides it, raises Score and plays the spoken clip for the new count.
 * When Score reaches the digit, it waits two seconds and returns through MinigameManager.GoBack.
 */
using UnityEngine;
using UnityEngine.UI;
using com.alnelio.edge;
using System.Collections;

/// <summary>
/// HANDLES COUNTING MINIGAME
/// </summary>
public class CountGameManager : MonoBehaviour, IMinigame {
    public string m_gameName;                   // NAME OF THE GAME
    public Button m_backButton;
    public GameObject[] m_players;

    public Text m_scoreTxt;                     // SCORE
    public float m_velocity;                    // BALL SPEED

    public GameObject m_winScreen;

    [Header("Audio")]
    public AudioClip[] m_digitAudioClips;

    private AudioSource m_audioSource;
    /// <summary>
    /// A byte is enough, as the target count is at most 10; the Score setter keeps the label in
    /// step.
    /// </summary>
    private byte m_score;
    public byte Score {
        get {
            return m_score;
        }
        set {
            m_score = value;
            m_scoreTxt.text = value.ToString();
        }
    }

    private void Start() {
        // REGISTER TO MINIGAME MANAGER
        Manager<MinigameManager>.Instance.RegisterLearnGames(this);
    }

    public GameObject GetMainGO() {
        return gameObject;
    }

    // INITIALIZES THE GAME
    public void Initialize() {
        m_audioSource = GetComponent<AudioSource>();

        Score = 0;
        m_backButton.interactable = true;
        // Hides every ball first, so no extra balls stay active after a round with a larger digit,
        // for example 7 followed by 3.
        foreach(GameObject go in m_players) {
            go.SetActive(false);
        }

        // SPAWNS BALLS
        for(int i=0; i<GetSelectedNumber(); i++) {
            m_players[i].SetActive(true);
            // insideUnitCircle has a length of at most 1, so each ball's speed lies between 0 and
            // m_velocity.
            m_players[i].GetComponent<Rigidbody2D>().velocity = Random.insideUnitCircle * m_velocity;
        }

        // OPEN THE GAME SCREEN
        gameObject.SetActive(true);
    }

    // RETURNS THE NAME OF THE GAME
	public string GetName() {
        return m_gameName;
	}

    // WHEN PLAYER TAPS THE BALL
    public void OnPlayerTapped(GameObject obj) {
        obj.SetActive(false);
        Score++;

        // The first tap makes Score 1 and plays clip 0, so the clips must be ordered from one
        // upward.
        m_audioSource.clip = m_digitAudioClips[Score - 1];
        m_audioSource.Play();
        CheckForGameover();
    }

    // ON BACK BUTTON CLICK
    public void OnBackBtn_Clicked() {
        m_backButton.interactable = false;
        Manager<MinigameManager>.Instance.GoBack();
    }

    // CHECKS IF ALL BALLS ARE TAPPED
    void CheckForGameover() {
        if(Score == GetSelectedNumber()) {
            // Exact equality, checked after every tap.
            StartCoroutine(WaitAndEnd());
        }
    }

    IEnumerator WaitAndEnd() {
        // Disabled so the back button cannot start a second GoBack during the two-second wait.
        m_backButton.interactable = false;
        yield return new WaitForSeconds(2);
        OnBackBtn_Clicked();
    }

    // RETURNS SELECTED NUMBER
    int GetSelectedNumber() {
        int number = 0;

        // Any target not listed leaves 0, so no balls appear and the round never ends by itself.
        switch(Manager<ImageTargetManager>.Instance.currentImageTarget[0]) {
            case ImageTargetName.DigitOne:
                number = 1;
                break;
            case ImageTargetName.DigitTwo:
                number = 2;
                break;
            case ImageTargetName.DigitThree:
                number = 3;
                break;
            case ImageTargetName.DigitFour:
                number = 4;
                break;
            case ImageTargetName.DigitFive:
                number = 5;
                break;
            case ImageTargetName.DigitSix:
                number = 6;
                break;
            case ImageTargetName.DigitSeven:
                number = 7;
                break;
            case ImageTargetName.DigitEight:
                number = 8;
                break;
            case ImageTargetName.DigitNine:
                number = 9;
                break;
            case ImageTargetName.DigitTen:
                number = 10;
                break;
        }

        return number;
    }
}
