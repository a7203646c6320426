/*
 * Runs one fill-in-the-letters question. The answer strings are joined into a single answer, and
 * QuizGameArranger supplies one letter box per character as m_blockText. Reset clears the boxes
 * and Play highlights the box at the current position. CheckChar fills correct letters and moves
 * forward; when the last box is filled, it starts QuizGame.GameOver. ShowClue briefly reveals the
 * remaining letters while the game's m_busy flag blocks other input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class QuestionPanel {
    [HideInInspector]
    public QuizGame m_quizInstance;
    [HideInInspector]
    public RectTransform ParentReference;
    public string textToArrange;
    public string[] m_answers;

    /// <summary>
    /// The full answer, rebuilt by Reset; characters are matched to boxes by index.
    /// </summary>
    string answerString;
    [HideInInspector]
    public Text[] m_blockText;
    /// <summary>
    /// Index of the box waiting for input, from 0 up to the box count.
    /// </summary>
    int selected;

    [HideInInspector]
    public bool m_initialized;

    /// <summary>
    /// Joins the answers in order, e.g. {"CA","T"} gives "CAT", so that index 2 belongs to the
    /// third box. It must run after m_blockText is assigned, because it loops over the boxes.
    /// </summary>
    public void Reset() {
        answerString = string.Empty;
        for (int i = 0; i < m_answers.Length; i++) {
            answerString += m_answers[i];
        }
        for (int i = 0; i < m_blockText.Length; i++) {
            m_blockText[i].text = string.Empty;
            m_blockText[i].transform.parent.GetComponent<Animator>().SetTrigger("default");
        }
        selected = 0;
    }

    public void Play() {
        m_blockText[selected].transform.parent.GetComponent<Animator>().SetTrigger("Selected");
    }

    #region Events
    /// <summary>
    /// Reveals every letter from the current box to the end, one per frame. It holds them for 2
    /// seconds, then clears them again and marks the current box as selected. m_busy stays true
    /// throughout, so no keys or navigation are handled meanwhile.
    /// </summary>
    public IEnumerator ShowClue() {
        if (m_quizInstance == null)
            m_quizInstance = GameObject.FindObjectOfType<QuizGame>();
        m_quizInstance.m_busy = true;
        int box = selected;
        while (box < m_blockText.Length) {
            m_blockText[box].text = answerString[box].ToString();
            m_blockText[box].transform.parent.GetComponent<Animator>().SetTrigger("Completed");
            yield return new WaitForEndOfFrame();
            box++;
        }
        yield return new WaitForSeconds(2f);
        box = selected;
        m_blockText[box].text = string.Empty;
        m_blockText[box].transform.parent.GetComponent<Animator>().SetTrigger("Selected");
        box++;
        while (box < m_blockText.Length) {
            m_blockText[box].text = string.Empty;
            m_blockText[box].transform.parent.GetComponent<Animator>().SetTrigger("default");
            box++;
        }
        m_quizInstance.m_busy = false;
    }

    /// <summary>
    /// The comparison uses the uppercased answer, while the box shows the answer's own case. A
    /// wrong letter is shown with the "Wrong" trigger, and selected does not advance, so the player
    /// retries the same box.
    /// </summary>
    public void CheckChar(char _char) {
        if (_char == answerString.ToUpper()[selected]) {
            m_blockText[selected].text = answerString[selected].ToString();
            m_blockText[selected].transform.parent.GetComponent<Animator>().SetTrigger("Completed");
            selected++;
        } else {
            m_blockText[selected].text = _char.ToString();
            m_blockText[selected].transform.parent.GetComponent<Animator>().SetTrigger("Wrong");
            return;
        }
        // When the last box is filled, selected equals the box count. At that point the whole
        // question is finished.
        if (selected == m_blockText.Length) {
            if (m_quizInstance == null)
                m_quizInstance = GameObject.FindObjectOfType<QuizGame>();
            m_quizInstance.StartCoroutine(m_quizInstance.GameOver());
        } else {
            Play();
        }
    }
    #endregion
}
