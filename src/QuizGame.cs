/*
 * Controls the quiz minigame, which registers itself with MinigameManager at Start. Initialize
 * picks the questions once, based on the game mode. Coloring mode uses the questions for the first
 * current image target; otherwise up to two matching targets are offered through toggle buttons.
 * Each question gets its own clone of m_parentReference as a panel. The Count setter drives
 * navigation: it sets the next and previous buttons, shows only the current panel, and lays the
 * panel out the first time it is shown. Keyboard input goes to the current panel, and GameOver
 * moves on to the next question once one is solved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.alnelio.edge;

public class QuizGame : MonoBehaviour, IMinigame {
    [Header("Coloring Specific")]
    public Text m_coloringText;

    [Header("Puzzle Specific")]
    public GameObject m_puzzleBlock;
    public Image[] m_buttonImages;
    public Text[] m_buttonTexts;
    public Color m_inactiveColor;

    [Header("Quiz Specific")]
    public RectTransform m_parentReference;
    /// <summary>
    /// Every configured target with its questions; the init methods pick entries whose m_target
    /// matches ImageTargetManager's current targets.
    /// </summary>
    public QuizTargets[] m_TargetQuestion;

    public Button m_nextBtn, m_prevBtn;

    public string m_gameName = "Quiz";

    /// <summary>
    /// The question list in use; Count indexes into it.
    /// </summary>
    QuestionPanel[] m_chosenQuestions;
    QuizTargets[] m_puzzleTargets;
    /// <summary>
    /// Set during layout, clues and GameOver; the next, keyboard and clue handlers return early
    /// while it is true.
    /// </summary>
    public bool m_busy;

    bool m_initialized;

    int count;
    /// <summary>
    /// Enables the buttons by position. With 3 questions, value 0 gives prev off and next on, 2
    /// gives next off and prev on, and 1 enables both.
    /// </summary>
    public int Count {
        get {
            return count;
        }
        set {
            if (value == 0) {
                m_prevBtn.interactable = false;
                // A target with a single question has no next one.
                m_nextBtn.interactable = m_chosenQuestions.Length > 1;
            } else if (value == (m_chosenQuestions.Length - 1)) {
                m_nextBtn.interactable = false;
                m_prevBtn.interactable = true;
            } else {
                m_nextBtn.interactable = true;
                m_prevBtn.interactable = true;
            }
            count = value;
            if (GameManager.Instance.gameMode == GameMode.Coloring) {
                for (int i = 0; i < m_chosenQuestions.Length; i++) {
                    m_chosenQuestions[i].ParentReference.gameObject.SetActive(false);
                }
            } else {
                // Puzzle mode hides the panels of every stored target, so the other target's panel
                // does not stay visible after the list switches.
                for (int j = 0; j < m_puzzleTargets.Length; j++) {
                    for (int k = 0; k < m_puzzleTargets[j].m_questions.Length; k++) {
                        m_puzzleTargets[j].m_questions[k].ParentReference.gameObject.SetActive(false);
                    }
                }
            }
            m_chosenQuestions[count].ParentReference.gameObject.SetActive(true);
            // On the first visit the arranger builds the letter boxes. The flag is set straight
            // away so later visits skip the layout. Play is delayed 1.5 seconds so the layout
            // coroutine can run first, since Reset and Play read the panel's m_blockText.
            if (!m_chosenQuestions[count].m_initialized) {
                m_busy = true;
                GetComponent<QuizGameArranger>().StartCoroutine(GetComponent<QuizGameArranger>().Init(m_chosenQuestions[count], m_chosenQuestions[count].ParentReference));
                m_chosenQuestions[count].m_initialized = true;
                Invoke("Play", 1.5f);
            } else {
                Play();
            }
        }
    }

    private void Start() {
		MinigameManager.Instance.RegisterLearnGames(this);
    }

    /// <summary>
    /// Question set-up runs only once. Every call still shows the game object and restarts at
    /// question 0.
    /// </summary>
    public void Initialize() {
        if (!m_initialized) {
            if (GameManager.Instance.gameMode == GameMode.Coloring) {
                m_puzzleBlock.SetActive(false);
                m_coloringText.gameObject.SetActive(true);
                m_coloringText.text = ImageTargetManager.Instance.currentImageTarget[0].ToString();
                InitForColoring();
            } else {
                m_puzzleBlock.SetActive(true);
                m_coloringText.gameObject.SetActive(false);
                InitForPuzzle();
            }
        }
        GetMainGO().SetActive(true);
        Count = 0;
    }

    #region Initialize
    void InitForPuzzle() {
        // Holds at most two targets, filled in m_TargetQuestion order, and both loops stop once
        // two are found.
        m_puzzleTargets = new QuizTargets[2];
        int counter = 0;
        // insert the current targets from m_target array targets to m_puzzleTarget whiich will be then used in the game
        for (int i = 0; i < m_TargetQuestion.Length; i++) {
            for (int j = 0; j < ImageTargetManager.Instance.currentImageTarget.Length; j++) {
                if (m_TargetQuestion[i].m_target == ImageTargetManager.Instance.currentImageTarget[j]) {
                    m_puzzleTargets[counter] = m_TargetQuestion[i];
                    m_buttonTexts[counter].text = m_TargetQuestion[i].m_target.ToString();
                    counter++;
                }
                if (counter >= m_puzzleTargets.Length)
                    break;
            }
            if (counter >= m_puzzleTargets.Length)
                break;
        }
        // create parentobject for the sentences
        for (int i = 0; i < m_puzzleTargets.Length; i++) {
            for (int j = 0; j < m_puzzleTargets[i].m_questions.Length; j++) {
                m_puzzleTargets[i].m_questions[j].ParentReference = Instantiate(m_parentReference.gameObject, m_parentReference.parent).GetComponent<RectTransform>();
            }
        }
        // set the toggle active for the firest one as to play
        m_buttonImages[0].enabled = true;
        m_buttonImages[1].enabled = false;
        m_buttonTexts[0].color = Color.white;
        m_buttonTexts[1].color = m_inactiveColor;

        m_chosenQuestions = m_puzzleTargets[0].m_questions;
        m_initialized = true;
    }

    /// <summary>
    /// The loop does not break, so if several entries match the target, the last one wins.
    /// </summary>
    void InitForColoring() {
        // get current matching target
        for (int i = 0; i < m_TargetQuestion.Length; i++) {
            if (m_TargetQuestion[i].m_target == ImageTargetManager.Instance.currentImageTarget[0]) {
                m_chosenQuestions = m_TargetQuestion[i].m_questions;
            }
        }
        // create parentobject for the number of sentences
        for (int i = 0; i < m_chosenQuestions.Length; i++) {
            m_chosenQuestions[i].ParentReference = Instantiate(m_parentReference.gameObject, m_parentReference.parent).GetComponent<RectTransform>();
        }
        m_initialized = true;
    }
    #endregion

    /// <summary>
    /// Clears the current panel, rebuilds its answer, highlights its first box and releases m_busy.
    /// </summary>
    void Play() {
        m_chosenQuestions[count].Reset();
        m_chosenQuestions[count].Play();
        m_busy = false;
    }

    #region IMinigames
    public string GetName() {
        return m_gameName;
    }

    public GameObject GetMainGO() {
        return this.gameObject;
    }
    #endregion

    #region Events
    public void OnNextBtnClicked(bool _prev) {
        if (m_busy)
            return;
        if (_prev) {
            Count--;
        } else {
            Count++;
        }
    }

    public void OnKeyboardBtnClicked(string _char) {
        if (m_busy)
            return;
        // Only the first character is used, uppercased, which makes matching case-insensitive
        // together with CheckChar.
        m_chosenQuestions[count].CheckChar(_char.ToUpper()[0]);
    }

    /// <summary>
    /// Highlights the chosen toggle, switches to that target's questions and restarts at its first
    /// question.
    /// </summary>
    public void OnPuzzleBlockBtnClicked(int _counter) {
        for (int i = 0; i < m_buttonImages.Length; i++) {
            m_buttonImages[i].enabled = false;
            m_buttonTexts[i].color = m_inactiveColor;
        }
        m_buttonImages[_counter].enabled = true;
        m_buttonTexts[_counter].color = Color.white;

        m_chosenQuestions = m_puzzleTargets[_counter].m_questions;
        Count = 0;
    }

    public void OnBackBtnClicked() {
        MinigameManager.Instance.GoBack();
    }

    public void OnClue_BtnClicked() {
        if (m_busy)
            return;
        StartCoroutine(m_chosenQuestions[count].ShowClue());
    }

    /// <summary>
    /// After a 2-second pause, the last question wraps back to the first; e.g. with 3 questions,
    /// Count 2 becomes 0, while other positions advance by one.
    /// </summary>
    public IEnumerator GameOver() {
        m_busy = true;
        yield return new WaitForSeconds(2f);
        if (Count >= m_chosenQuestions.Length - 1) {
            Count = 0;
        } else {
            Count++;
        }
        m_busy = false;
    }
    #endregion
}
