/*
 * Runs one cricket minigame session: on Start it registers with the minigame manager, and
 * Initialize resets the score, lives and ball counters before showing the game. Runs and lives are
 * set through properties that clamp negative values and refresh the score labels and life icons.
 * Losing the last life freezes time and swaps the gameplay screen for the game-over screen. A
 * Reset that is not a retry also freezes time and opens the instruction screen.
 */
using com.alnelio.edge;
using Firebase.Analytics;
using Alnelio.Edge.Analytics;
using Alnelio.Edge.EdgeNavigationUI.Components;
using UnityEngine;
using UnityEngine.UI;


public class GameManagerCricket : MonoBehaviour, IMinigame
{
    public string m_gameName;

    public BallManager ballManager;
    public GameObject m_instructionScreen;
    public int ballCount;
    public Text totalRuns_Lbl, totalRuns_GO_Lbl;
    public GameObject life1, life2, life3;
    private int _totalLives;
    public GameObject gameplayUI, pauseGamePlayUI, pauseUI;
    public GameObject gameOverUI, instructionUI;


    /// <summary>
    /// Set on the first Instance access; if the scene holds no GameManagerCricket it stays null and
    /// the search repeats on each access.
    /// </summary>
    private static GameManagerCricket _instance;

    private int _totalRuns;


    public static GameManagerCricket Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManagerCricket>();
            }
            return _instance;
        }
    }

    public int TotalRuns
    {
        get { return _totalRuns; }
        set
        {
            // Negative values clamp to 0, so setting -4 stores 0; both the in-game and game-over
            // labels then show the same text.
            if(value < 0)
            {
                _totalRuns = 0;
            }
            else
            {
                _totalRuns = value;
            }
            totalRuns_Lbl.text = _totalRuns.ToString();
            totalRuns_GO_Lbl.text = _totalRuns.ToString();
        }
    }

    public int TotalLives
    {
        get { return _totalLives; }
        set
        {
            if (value < 0)
            {
                _totalLives = 0;
            }
            else
            {
                _totalLives = value;
            }
            // Every assignment runs LifeRemoval, including Reset's assignment of 3, so the device
            // vibrates then too.
            LifeRemoval(_totalLives);

        }
    }

    void Start()
    {
        Manager<MinigameManager>.Instance.RegisterLearnGames(this);
    }

    public void Initialize()
    {
        Reset();
        gameObject.SetActive(true);
    }

    public string GetName()
    {
        return m_gameName;
    }

    public GameObject GetMainGO()
    {
        return this.gameObject;
    }

    public void Reset(bool _retry = false)
    {
        TotalLives = 3;
        ballCount = 0;
        TotalRuns = 0;
        // All three icons are shown again here because LifeRemoval only ever hides them.
        life1.SetActive(true);
        life2.SetActive(true);
        life3.SetActive(true);
        ballManager.overs = 0;
        ballManager.currentBallNo = 0;
        // On a retry, time is not frozen here and the instruction screen is skipped.
        if (_retry == false)
        {
            Time.timeScale = 0;

            m_instructionScreen.SetActive(true);
        }
    }

    void LifeRemoval(int lives)
    {
        // Each count hides one icon: 2 hides life3, 1 hides life2, and 0 hides life1 and ends the
        // game.
        if (lives == 2)
            life3.SetActive(false);
        if (lives == 1)
            life2.SetActive(false);
        if (lives == 0)
        {
            life1.SetActive(false);
            ShowGameOverUI();
        }
        Handheld.Vibrate();
        
    }


    public void ShowPauseUI()
    {
        pauseUI.SetActive(true);
        pauseGamePlayUI.SetActive(false);
    }
    void ShowInstructionUI()
    {
    }
    public void ShowGameplayUI()
    {
        instructionUI.SetActive(false);
        pauseUI.SetActive(false);
        gameplayUI.SetActive(true);
        pauseGamePlayUI.SetActive(true);
        gameOverUI.SetActive(false);
    }


    public void ShowGameOverUI()
    {
        Time.timeScale = 0;
        gameplayUI.SetActive(false);
        gameOverUI.SetActive(true);

    }
}
