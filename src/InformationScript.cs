/*
 * Holds information pages for each image target. On Start it writes all of them to WriteText.txt
 * under persistentDataPath with the markup removed. The Choose methods load the first Info entry,
 * show its main text and page 0 with "<br>" turned into newlines, and hide the option screen. Next
 * and Previous step m_page, and AdjustButtons enables only the directions that stay inside the
 * page array.
 */
using UnityEngine;
using UnityEngine.UI;
using com.alnelio.edge;
using System.IO;

/// <summary>
/// HANDLES PROCESS OF LINE INFORMATION ABOUT CHOSEN THING
/// </summary>
public class InformationScript : MonoBehaviour {

    [System.Serializable]
    public class Info {
        public ImageTargetName m_name;
        public string m_mainTxt;

        public string[] m_info;
    }

    public Info[] m_information;

    public GameObject m_infoScreen;
    public Text m_mainInfo;
    public Text m_text;

    public GameObject m_optionScreen;
    public Text m_option1;
    public Text m_option2;

    public Button m_nextBtn, m_prevBtn;
    public Button m_closeBtn;

    Info m_chosenInfo;
    /// <summary>
    /// Index into m_chosenInfo.m_info; kept in range because AdjustButtons disables the button that
    /// would step past either end.
    /// </summary>
    byte m_page = 0;
    
    void Awake () {

    }

    void Start() {
        WriteToAFile();
    }

    void WriteToAFile() {
        // Opens the file for overwrite on every Start; the using block closes and flushes it.
        using (StreamWriter sw = new StreamWriter(Path.Combine(Application.persistentDataPath, "WriteText.txt")))
        {

            for (int i = 0; i < m_information.Length; i++)
            {
                // Layout per entry: the name, two blank lines, one line per page, then six blank
                // lines.
                sw.WriteLine(m_information[i].m_name.ToString());

                //write 2 empty lines
                sw.WriteLine(string.Empty);
                sw.WriteLine(string.Empty);

                // for each line write a seperate line
                for (int j = 0; j < m_information[i].m_info.Length; j++)
                    sw.WriteLine(m_information[i].m_info[j]
                        .Replace("<br>", string.Empty)
                        .Replace("<b>-</b>", string.Empty));

                //write 6 empty lines
                sw.WriteLine(string.Empty);
                sw.WriteLine(string.Empty);
                sw.WriteLine(string.Empty);
                sw.WriteLine(string.Empty);
                sw.WriteLine(string.Empty);
                sw.WriteLine(string.Empty);
            }
        }
    }

    // PREPARES SCREEN TO INTIALIZE
    public void Init() {
        m_closeBtn.interactable = true;
        // Resets only the page index, not the text on screen.
        m_page = 0;
    }

    void ChooseForColoring() {
        // Always takes the first entry, whatever target is current.
        m_chosenInfo = m_information[0];
       
        m_mainInfo.text = m_chosenInfo.m_mainTxt;
        m_text.text = m_chosenInfo.m_info[0].Replace("<br>", "\n");
        m_page = 0;

        // The option screen is optional, so a null reference is skipped.
        if(m_optionScreen != null) {
            m_optionScreen.SetActive(false);
        }
        m_infoScreen.SetActive(true);

        AdjustButtons();
    }

    // WHEN FORWARD BUTTON CLICKED
    public void OnNext_BtnClicked() {
        // Pre-increment, so the new page is shown.
        m_text.text = m_chosenInfo.m_info[++m_page].Replace("<br>", "\n");
        AdjustButtons();
    }

    // WHEN PREVIOIUS BUTTON CLICKED
    public void OnPrevious_BtnClicked() {
        m_text.text = m_chosenInfo.m_info[--m_page].Replace("<br>", "\n");
        AdjustButtons();
    }

    public void OnBackBtnClicked(Button backBtn) {
        backBtn.interactable = false;
    }

    void ChooseForPuzzle() {
        m_chosenInfo = m_information[0];

        m_mainInfo.text = m_chosenInfo.m_mainTxt;
        m_text.text = m_chosenInfo.m_info[0].Replace("<br>", "\n");
        m_page = 0;

        if(m_optionScreen != null) {
            m_optionScreen.SetActive(false);
        }
        m_infoScreen.SetActive(true);

        AdjustButtons();
    }

    // ADJUST BUTTON STATES
    void AdjustButtons() {
        // Example with 3 pages: page 0 enables next only, page 1 both, page 2 previous only. One
        // page is tested first because there page 0 is also the last page.
        if (m_chosenInfo.m_info.Length == 1) { // IF JUST ONE PAGE IS THERE DISABLE BOTH BUTTONS
            m_nextBtn.interactable = false;
            m_prevBtn.interactable = false;
        } else if (m_page == 0) {      // IF ON FIRST PAGE DISABLE PREVIOUS BUTTON
            m_nextBtn.interactable = true;
            m_prevBtn.interactable = false;
        } else if (m_page == (m_chosenInfo.m_info.Length - 1)) {   // IF ON LAST PAGE DISABLE FORWARD BUTTON
            m_nextBtn.interactable = false;
            m_prevBtn.interactable = true;
        } else {    // OTHERWISE ENABLE BOTH
            m_nextBtn.interactable = true;
            m_prevBtn.interactable = true;
        }
    }
}
