/*
 * Shows one question and its options in upper case, resetting each option's background and button.
 * A wrong pick turns red and disables only that option, so the player can try again. A right pick
 * turns green, locks further input, blinks, waits m_waitforSeconds and asks QuizManager for the
 * next question. Game over waits one second, then opens the win screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.alnelio.edge;

/// <summary>
/// HANDLES QUIZ UI
/// </summary>
public class QuizUIHandler : MonoBehaviour {
    public Color m_simpleColor;
    public Color m_rightColor;
    public Color m_wrongColor;

    public Button m_backButton;

    public GameObject m_winScreen;
    public GameObject m_gameScreen;

    public Text m_questionTxt;
    public Text[] m_optionTexts;

    public float m_waitforSeconds;      

    private bool m_answered;

    public void InitUI(Question _question) {
        m_gameScreen.SetActive(true);
        m_winScreen.SetActive(false);
        m_backButton.interactable = true;

        m_questionTxt.text = _question.m_question.ToUpper();   // SETS QUESTION

        // Needs at least as many m_optionTexts as options; each text's parent carries the Image
        // and the Button.
        for (int i = 0; i < _question.m_options.Length; i++) {
            m_optionTexts[i].text = _question.m_options[i].ToUpper();
            m_optionTexts[i].transform.parent.GetComponent<Image>().color = m_simpleColor;
            m_optionTexts[i].transform.parent.GetComponent<Button>().interactable = true;
        }

        m_answered = false;
    }

    #region Event Handling
    // WHEN PLAYER CHOOSE ANY OPTION
    public void OnOption_BtnClicked(Text txt) {
        // Set only by a correct answer, and cleared by the next InitUI.
        if(m_answered) {
            return;
        }

        // The button text is already upper-case, matching the stored answer.
        if (QuizManager.Instance.CheckAnswwer(txt.text)) {		// IF PLAYER ANSWERED CORRECTLY
            CorrectAnswer(txt);
        } else {												// IF PLAYER ANSWERED WRONG
            InCorrectAnswer(txt);
        }
    }

    public void OnBackBtn_Clicked(Button _button) {
        _button.interactable = false;
        Manager<MinigameManager>.Instance.GoBack();
    }
    #endregion

    public void ShowGameOverScreen() {
        StartCoroutine(WaitAndEnd());
    }

    IEnumerator WaitAndEnd() {
        // Disabled for the whole end sequence so it cannot also trigger GoBack.
        m_backButton.interactable = false;

        yield return new WaitForSeconds(1);
        m_winScreen.SetActive(true);
        m_winScreen.GetComponent<WinScreen>().ShowWinScreen();

        yield return new WaitForSeconds(2);
    }

    // CALLED WHEN PLAYER ANSWERS CORRECT
    void CorrectAnswer(Text txt) {
        m_answered = true;

        Image bg = txt.transform.parent.GetComponent<Image>();
        bg.color = m_rightColor;

        txt.transform.parent.GetComponent<Button>().interactable = false;

        // Blinks the same background that has just turned green.
        StartCoroutine(BlinkText(txt.transform.parent.GetComponent<Image>()));
    }

    // CALLED WHEN PLAYER ANSWERS INCORRECT
    void InCorrectAnswer(Text txt) {
        Image bg = txt.transform.parent.GetComponent<Image>();
        bg.color = m_wrongColor;

        txt.transform.parent.GetComponent<Button>().interactable = false;
    }

    IEnumerator BlinkText(Image bg) {
        bool visible = true;
        Color initialColor = bg.color;
        // Four alternating steps, each lasting one physics step.
        for(int i=0; i<4; i++) {
            if(visible == true) {
                bg.color = new Color(initialColor.r, initialColor.g, initialColor.b, 0);
            } else {
                bg.color = new Color(initialColor.r, initialColor.g, initialColor.b, 255);
            }

            visible = !visible;

            yield return new WaitForFixedUpdate();
        }

        // Restores the green colour before the pause.
        bg.color = initialColor;
            
        yield return new WaitForSeconds(m_waitforSeconds);
        // Shows the next question, or the game over once the counter has passed the last one.
        QuizManager.Instance.SendQuestionToUI();
    }
}
