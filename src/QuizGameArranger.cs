/*
 * Lays out a sentence inside a question panel. Each word becomes a text object, and a word
 * starting with '_' becomes one letter box per character. Items flow along rows and move to a new
 * row when the remaining width is too small. Row number and remaining width are shared by all the
 * helpers. Init waits for the whole layout, then hands the boxes' Text components to the panel in
 * reading order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuizGameArranger : MonoBehaviour {
    public RectTransform ParentReference, LetterReference, BlockReference;

    public string textToArrange;
    float remainingSpace;

    Text m_selectedTxt;
    int rowCount;
    List<Text> m_blockText;

    public IEnumerator Init(QuestionPanel panel, RectTransform parent) {
        ParentReference = parent;
        textToArrange = panel.textToArrange;
        rowCount = 0;
        m_blockText = new List<Text>();

        yield return StartCoroutine(ArrangeText());
        panel.m_blockText = m_blockText.ToArray();
    }

    IEnumerator ArrangeText() {
        NewLine();
        // Splitting on single spaces can leave empty entries, and those are skipped; e.g. "____"
        // gives four boxes and no visible underscores.
        string[] words = textToArrange.Split(new char[] { ' ' });

        for (int i = 0; i < words.Length; i++) {
            if (!string.IsNullOrEmpty(words[i]) && words[i][0] == '_') {
                AddBlock(words[i].Length);
            } else if (!string.IsNullOrEmpty(words[i])) {
                yield return StartCoroutine(MakeNewTextObj(words[i]));
            }
        }
    }

    void CanAdjustText() {
        float width = GetWidth();
        if (width > remainingSpace) {
            NewLine();
        }
        AddText();
    }

    float GetWidth() {
        return m_selectedTxt.GetComponent<RectTransform>().rect.width;
    }

    /// <summary>
    /// The width is read only after waiting for the end of the frame, once the new text has been
    /// applied.
    /// </summary>
    IEnumerator MakeNewTextObj(string text) {
        GameObject textObject = Instantiate(LetterReference.gameObject, ParentReference.transform);
        m_selectedTxt = textObject.GetComponent<Text>();
        m_selectedTxt.text = text + " ";
        textObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        CanAdjustText();
    }

    /// <summary>
    /// Resets the available width to the full panel width and moves down a row; the first call in
    /// ArrangeText makes the first row 1.
    /// </summary>
    void NewLine() {
        remainingSpace = ParentReference.rect.width;
        rowCount++;
    }

    void AddText() {
        float xPos = -remainingSpace;
        // Each row is centred at height × (row − 0.5), plus a 12-unit gap per earlier row; e.g.
        // height 60, row 2 gives 102, placed at −102.
        float yPos = BlockReference.rect.height * (rowCount - 0.5f) + 12 * (rowCount - 1);
        m_selectedTxt.transform.localPosition = new Vector2(xPos, -yPos);

        remainingSpace -= GetWidth();
    }

    /// <summary>
    /// Fit is checked per box, so one blank word can break across rows.
    /// </summary>
    void AddBlock(int _noOfBlock) {
        for (int i = 0; i < _noOfBlock; i++) {
            if (!CanAdjustBlock())
                NewLine();
            MakeBlockObj();
        }
    }

    bool CanAdjustBlock() {
        float blockWidth = BlockReference.rect.width;
        if (blockWidth > remainingSpace) {
            return false;
        } else {
            return true;
        }
    }

    GameObject MakeBlockObj() {
        // Centres the box inside the remaining space; e.g. remaining 800 and width 60 give x −770,
        // then remaining becomes 733 after the 7-unit gap.
        float _xPos = -(remainingSpace - BlockReference.rect.width / 2f);
        float _yPos = BlockReference.rect.height * (rowCount - 0.5f) + 12 * (rowCount - 1);
        GameObject block = Instantiate(BlockReference.gameObject, ParentReference.transform);
        block.transform.localPosition = new Vector2(_xPos, -_yPos);

        remainingSpace -= BlockReference.rect.width + 7;
        block.SetActive(true);
        m_blockText.Add(block.GetComponentInChildren<Text>());
        return block;
    }
}
