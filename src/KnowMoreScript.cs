/*
 * Shows an information text one page at a time for the block or blocks that match the current
 * image targets. Start registers the component with MinigameManager. Initialize picks coloring or
 * puzzle setup from the game mode, chooses the block, then calls Arrange. Arrange lays out one
 * slider marker per page, shows page 0 and sets Counter. Prev and next buttons step Counter, whose
 * setter rejects out-of-range pages and moves the slider. ArrangeSlider replaces m_markers with
 * its own array, and the Counter setter reads that array.
 */
using com.alnelio.edge;
using System;
using UnityEngine;
using UnityEngine.UI;

public class KnowMoreScript : MonoBehaviour, IMinigame
{
    public Text m_colorHeadText;


    [Header("Puzzle header")]
    public GameObject m_puzzHeader;
    public Button[] m_buttons;
    public Text[] m_btnTexts;
    public Color m_inactiveColor;


    public KnowMoreBlock[] m_blocks;

    public Text m_mainTxt;
    public Button m_nextButton;
    public Button m_prevButton;

    [Header("Markers")]
    public GameObject[] m_markers;
    public GameObject m_Slider;
    /// <summary>
    /// Stays constant across layouts, because markers 0 and 1 are always re-placed exactly this far
    /// apart.
    /// </summary>
    float m_interMarkerDistance;
    KnowMoreBlock m_blockChosen;
    private int counter;
    bool m_sliderInitialized;
    KnowMoreBlock[] m_puzzleBlocks;

    /// <summary>
    /// Keeps the previous layout so its clones from index 2 on can be destroyed before the next
    /// layout.
    /// </summary>
    GameObject[] markers;

    int Counter
    {
        get { return counter; }
        set
        {
            // Invalid values are ignored silently, so next or prev at an end leaves the page
            // unchanged.
            if (value < 0 || value >= m_blockChosen.m_information.Length) return;
            counter = value;
            m_Slider.transform.localPosition = m_markers[counter].transform.localPosition;

            m_prevButton.interactable = true;
            m_nextButton.interactable = true;


            // The first page disables prev and the last page disables next. With three pages,
            // Counter 1 leaves both enabled.
            if (counter==0)
            {
                m_prevButton.interactable = false;
            }
            else if (counter == m_blockChosen.m_information.Length-1)
            {
                m_nextButton.interactable = false;
            }
        }

    }

    public string m_gameName = "Know More";

    private void Start()
    {
        // Overwrites any inspector value, so GetName always reports this name.
        m_gameName = "Know More";
        Manager<MinigameManager>.Instance.RegisterLearnGames(this);
    }

    public void Initialize()
    {
        if (Manager<GameManager>.Instance.gameMode == GameMode.Coloring)
        {
            InitForColoring();
        }
        else
        {
            InitForPuzzle();
        }
        GetMainGO().SetActive(true);
    }

    void Arrange()
    {
        // Must run before Counter is set, since the setter reads m_markers, which ArrangeSlider
        // replaces.
        ArrangeSlider();
        // Later UI siblings draw on top, so the slider stays above freshly cloned markers.
        m_Slider.transform.SetAsLastSibling();
        m_mainTxt.text = m_blockChosen.m_information[0];
        Counter = 0;
    }

    void InitForColoring()
    {
        m_colorHeadText.text = Manager<ImageTargetManager>.Instance.currentImageTarget[0].ToString();
        m_colorHeadText.gameObject.SetActive(true);
        m_puzzHeader.SetActive(false);
        for (int i = 0; i < m_blocks.Length; i++)
        {
            // Every block is checked with no break, so the last match wins. If none match, the
            // earlier choice is kept.
            if (m_blocks[i].m_target == Manager<ImageTargetManager>.Instance.currentImageTarget[0])
            {
                m_blockChosen = m_blocks[i];
            }
        }
        Arrange();
    }
    void InitForPuzzle()
    {
        m_colorHeadText.gameObject.SetActive(false);
        m_puzzHeader.SetActive(true);
        m_puzzleBlocks = new KnowMoreBlock[2];
        int counter = 0;
        int foundBlocks = 0;
        // Fills the two slots with the first two blocks, in m_blocks order, whose target equals
        // either of the first two current targets.
        for (; counter < m_blocks.Length; counter++)
        {
            if(m_blocks[counter].m_target == Manager<ImageTargetManager>.Instance.currentImageTarget[0] ||
                m_blocks[counter].m_target == Manager<ImageTargetManager>.Instance.currentImageTarget[1])
            {
                m_puzzleBlocks[foundBlocks] = m_blocks[counter];
                foundBlocks++;
            }
            if (foundBlocks>=2)
            {
                break;
            }
        }

        // Both buttons start dimmed. Button 0 is then highlighted to match the default block.
        for (int i = 0; i < 2; i++)
        {
            m_btnTexts[i].text = m_puzzleBlocks[i].m_target.ToString();
            m_btnTexts[i].color = m_inactiveColor;
            m_buttons[i].GetComponent<Image>().enabled = false;
        }

        m_blockChosen =  m_puzzleBlocks[0];
        m_buttons[0].GetComponent<Image>().enabled = true;
        m_btnTexts[0].color = Color.white;
        Arrange();
    }

    public GameObject GetMainGO()
    {
        return this.gameObject;
    }

    void ArrangeSlider()
    {
        // Set only in coloring mode, so puzzle mode lays out again on every block switch.
        if (m_sliderInitialized) return;
        m_interMarkerDistance = m_markers[1].transform.localPosition.x - m_markers[0].transform.localPosition.x;

        float x = 0;

        // A single page needs no slider, so every marker in the current array is hidden, earlier
        // clones included.
        if (m_blockChosen.m_information.Length==1)
        {
            for (int i = 0; i < m_markers.Length; i++)
            {
                m_markers[i].gameObject.SetActive(false);
            }
            m_Slider.gameObject.SetActive(false);
            return;
        }
        else if(m_blockChosen.m_information.Length % 2 == 0)
        {
            // Centres the row on 0. Four pages 100 apart give x starting at -150, so markers sit
            // at -150, -50, 50 and 150.
            x = -1 * (m_interMarkerDistance/2);
            for (int i = 1; i < m_blockChosen.m_information.Length/2; i++)
            {
                x -= m_interMarkerDistance;
            }
        }
        else
        {
            // Three pages 100 apart start at -100, giving -100, 0 and 100.
            int markersLeftOfCentre = (m_blockChosen.m_information.Length - 1) / 2;
            for (int i = 0; i < markersLeftOfCentre; i++)
            {
                x -= m_interMarkerDistance;
            }
        }


        if (markers != null && markers.Length > 2)
        {
            for (int i = 2; i < markers.Length; i++)
            {
                Destroy(markers[i].gameObject);
            }
        }

        markers = new GameObject[m_blockChosen.m_information.Length];
        // The two original markers are reused, and only the extra pages get clones.
        markers[0] = m_markers[0];
        markers[1] = m_markers[1];
        // A one-page block before may have hidden them; clones copy marker 0's state.
        markers[0].SetActive(true);
        markers[1].SetActive(true);
        m_Slider.SetActive(true);

        markers[0].transform.localPosition = new Vector3(x, markers[0].transform.localPosition.y, markers[0].transform.localPosition.z);
        x += m_interMarkerDistance;
        // Marker 1 takes marker 0's y and z, so the row stays level.
        markers[1].transform.localPosition = new Vector3(x, markers[0].transform.localPosition.y, markers[0].transform.localPosition.z);

        for (int i = 2; i < m_blockChosen.m_information.Length; i++)
        {
            x += m_interMarkerDistance;
            // Clones are copies of marker 0 under the same parent.
            markers[i] = Instantiate(markers[0], markers[0].transform.parent);
            markers[i].transform.localPosition = new Vector3(x, markers[0].transform.localPosition.y, markers[0].transform.localPosition.z);
        }


        m_markers = markers;
        if (Manager<GameManager>.Instance.gameMode == GameMode.Coloring)
        {
            // In coloring mode this layout is final and later calls return early.
            m_sliderInitialized = true;
        }
    }

    public void OnNextBtnClicked()
    {
        // Reads Counter back, so a rejected step re-shows the current page.
        Counter += 1;
        m_mainTxt.text = m_blockChosen.m_information[Counter];
    }

    public void OnPreviousBtnClicked()
    {
        Counter -= 1;
        m_mainTxt.text = m_blockChosen.m_information[Counter];
    }

    public void OnPuzzleSwitchBtnClicked(int number)
    {
        // Number indexes the two-slot arrays, so it must be 0 or 1.
        for (int i = 0; i < 2; i++)
        {
            m_buttons[i].GetComponent<Image>().enabled = false;
            m_btnTexts[i].color = m_inactiveColor;
        }
        m_blockChosen = m_puzzleBlocks[number];

        m_buttons[number].GetComponent<Image>().enabled = true;
        m_btnTexts[number].color = Color.white;
        Arrange();
    }

    public string GetName()
    {
        return m_gameName;
    }

    public void OnBackBtnClicked()
    {
        Manager<MinigameManager>.Instance.GoBack();
    }
}

[Serializable]
public class KnowMoreBlock
{
    /// <summary>
    /// Matched against the current image targets. m_information holds one string per page.
    /// </summary>
    public ImageTargetName m_target;
    public string[] m_information;
}
