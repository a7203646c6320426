/*
 * QuizDT groups the questions for one image target, and SetQuestions builds new arrays so
 * reordering never touches the authored data. QuizManager.Initialize copies the group for the
 * first current target, reorders the questions and sends the first one to QuizUIHandler. The
 * handler checks each clicked option through CheckAnswwer and, after a correct answer, calls
 * SendQuestionToUI again. Once every question has been sent, the next call shows the game-over
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using com.alnelio.edge;

[System.Serializable]
public class QuizDT {
    public ImageTargetName m_character;
    public Question[] m_questions;

    public void SetQuestions(QuizDT source) {
        m_character = source.m_character;
        // A null source, as when GetQuestions finds no matching character, throws here.
        m_questions = new Question[source.m_questions.Length];
        
        for(int i=0; i<source.m_questions.Length; i++) {
            Question q = new Question();
            q.m_question = source.m_questions[i].m_question;
            q.m_answer = source.m_questions[i].m_answer;

            q.m_options = new string[source.m_questions[i].m_options.Length];
            for(int j=0; j<source.m_questions[i].m_options.Length; j++) {
                q.m_options[j] = source.m_questions[i].m_options[j];
            }

            m_questions[i] = q;
        }
    }
}

[System.Serializable]
public class Question {
    public string m_question;
    public string[] m_options;
    /// <summary>
    /// Index of the correct entry in m_options, counted in the authored order.
    /// </summary>
    public byte m_answer;
}

/// <summary>
/// HANDLES QUIZ PROCESS
/// </summary>
public class QuizManager : MonoBehaviour, IMinigame {
    public string m_gameName;

    private static QuizManager _instance;
    
    public QuizUIHandler m_uiInstance;
    public AudioSource m_audioSource;

    [Header("Questions")]
    public QuizDT[] m_questions;            // ARRAY OF CHOSEN QUESTIONS

    private QuizDT m_selectedQuestionGroup;
    private Question m_selectedQuestion;
    private string m_answer;                // CORRECT ANSWER

    private byte m_questionCounter;

    public static QuizManager Instance {
        get {
            return _instance;
        }
    }

    public string AnswerString {
        get {
            return m_answer;
        }
    }

    private void Awake() {
        // Static access for QuizUIHandler; if more than one instance exists, the last to wake
        // wins.
        _instance = this;
    }

    private void Start() {
        // REGISTER FOR MINIGAME MANAGER
        Manager<MinigameManager>.Instance.RegisterLearnGames(this);
    }

    // STARTS THE QUIZ
    public void Initialize() {
        m_questionCounter = 0;

        m_selectedQuestionGroup = new QuizDT();
        m_selectedQuestionGroup.SetQuestions(GetQuestions());

        // Applied to the copied array, so m_questions keeps its authored order for later rounds.
        m_selectedQuestionGroup.m_questions = GameUtils.Randomize<Question>(m_selectedQuestionGroup.m_questions);

        SendQuestionToUI();
        gameObject.SetActive(true);
    }

    public string GetName() {
        return m_gameName;
    }

    public GameObject GetMainGO() {
        return gameObject;
    }

    // RETURNS TRUE IF USER ANSWERED CORRECT OTHERWISE RETURNS FALSE
    public bool CheckAnswwer(string ans) {
        bool correct = false;

        // Case-sensitive; it matches because both the stored answer and the button labels are
        // upper-cased.
        if(ans.Equals(m_answer)) {
            correct = true;
        }

        if(!correct) {
            m_audioSource.Play();
        }

        return correct;
    }

    // MOVES THE NEXT QUESTION
    public void SendQuestionToUI() {
        // Example with 3 questions: indices 0, 1 and 2 are sent, the counter reaches 3, and the
        // fourth call ends the quiz.
        if (m_questionCounter == m_selectedQuestionGroup.m_questions.Length) {  // CHECK IF SELECTED QUESTION REACHED ALL THE QUESTIONS
            m_uiInstance.ShowGameOverScreen();
        } else {
            m_selectedQuestion = m_selectedQuestionGroup.m_questions[m_questionCounter];
            // Read before the options are reordered, because m_answer points into the original
            // order; options {"Cat","Dog"} with m_answer 1 give "DOG".
            m_answer = m_selectedQuestion.m_options[m_selectedQuestion.m_answer].ToUpper();
            m_selectedQuestion.m_options = GameUtils.Randomize<string>(m_selectedQuestion.m_options);
            m_uiInstance.InitUI(m_selectedQuestion);    // INITIALIZE UI

            m_questionCounter++;
        }
    }

    // GETS THE QUESTIONS BASED ON CHOSEN CHARACTER
    QuizDT GetQuestions() {
        foreach(QuizDT data in m_questions) {
            // The first group whose character matches wins, and null is returned when none match.
            if(Manager<ImageTargetManager>.Instance.currentImageTarget[0] == data.m_character) {
                return data;
            }
        }
        return null;
    }
}
