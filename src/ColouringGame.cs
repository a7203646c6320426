/*
 * Runs a colouring screen. Picking a category on the list panel activates one entry of
 * Coloring_Sets and gathers that set's pages into _current_Set_List, and only the page at
 * current_Id is shown. A mouse press tints the Image under the pointer with the colour last taken
 * from a palette button. Auto colour and reset recolour every active Image on the current page.
 * Save and share both capture the screen rectangle of _target, and the screenshot event handler
 * uses _IsClickedOnSave to share only when the request came from save-and-share.
 */
using System.Linq;
using com.alnelio.edge;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.alnelio;

public class ColouringGame : MonoBehaviour
{
    public GameObject List_Panel;
    public GameObject[] Coloring_Sets;
    public GameObject Gameplay_Screen;
    /// <summary>
    /// Colour applied on tap; starts white in Init and is replaced by each palette button press.
    /// </summary>
    Color _colorChoosen;
    public CaptureAndSave snapShot;
    public RectTransform _target;

    /// <summary>
    /// Pages of the active set, in hierarchy order; current_Id indexes into it, so it must be
    /// rebuilt whenever the set changes.
    /// </summary>
    private List<GameObject> _current_Set_List;

    string userMsg = string.Empty;
    /// <summary>
    /// Eleven-colour palette for auto colour.
    /// </summary>
    Color[] auto_color = new Color[] { new Color32(0xF8, 0xE7, 0x1C, 0xff),
                                            new Color32(0xE9, 0x71, 0x15, 0xff),
                                            new Color32(0xff, 0x00, 0x7b, 0xff),
                                            new Color32(0x4D, 0x00, 0xff, 0xff),
                                            new Color32(0x91, 0x36, 0x28, 0xff),
                                            new Color32(0xf4, 0xb7,0x0b, 0xff),
                                            new Color32(0xff, 0x00, 0x00, 0xff),
                                            new Color32(0x03, 0x9b, 0x3f, 0xff),
                                            new Color32(0x10, 0x4e, 0x3a, 0xff),
                                            new Color32(0x06, 0x29, 0x71, 0xff),
                                            new Color32(0x0B, 0xbd, 0xf4, 0xff)};

    /// <summary>
    /// Set true by OnClick_Save and false by OnCick_SaveNShare, so the screenshot callback knows
    /// which button asked for it.
    /// </summary>
    bool _IsClickedOnSave = false;
    int current_Id;

    void Start()
    {
        Init();
    }
    public void UI_PlayButtonSound()
    {
        if (Manager<SoundManager>.Instance != null)
        {
            Manager<SoundManager>.Instance.ButtonSound();
        }
    }

    /// <summary>
    /// Sets up the starting state with set 0 and its first page showing. The list panel opens on
    /// top, so the player can choose a category straight away.
    /// </summary>
    public void Init()
    {
        _colorChoosen = Color.white;

        _current_Set_List = new List<GameObject>();

        Gameplay_Screen.SetActive(true);
        snapShot = FindObjectOfType<CaptureAndSave>();
        List_Panel.SetActive(true);
        Coloring_Sets[0].SetActive(true);
        EnableSets(0);

        
    }


    public string GetMiniGameName()
    {
        return "ColouringGame";
    }


    public void BackButton()
    {
        Manager<MinigameManager>.Instance.GoBack();
    }

    /// <summary>
    /// Escape closes the list panel first; only when the panel is already hidden does it leave the
    /// mini game.
    /// </summary>
    private void HandleBackkey()
    {
        if (List_Panel.activeSelf)
        {
            List_Panel.SetActive(false);
        }
        else
        {
            BackButton();
        }
    }


    public void OnClick_Color(GameObject obj)
    {
        _colorChoosen = obj.GetComponent<Image>().color;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {

            // A zero direction makes this a point test: it returns whatever 2D collider lies at
            // the pointer position. The hit object must carry an Image, because its colour is set
            // directly.
            RaycastHit2D hit = Physics2D.Raycast(Input.mousePosition, Vector2.zero);
            if (hit != null && hit.collider != null)
            {
                hit.collider.gameObject.GetComponent<Image>().color = _colorChoosen;
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HandleBackkey();
        }
    }

    #region List - OPtions
    public void OnClick_OnList()
    {
        List_Panel.SetActive(true);
    }
    public void OnClick_Close_List()
    {
        List_Panel.SetActive(false);
    }

    public void OnClick_AutoColor()
    {

        // Only active Images are collected, including one on the page object itself. Each takes an
        // independent pick, so neighbouring regions may share a colour.
        Image[] img = _current_Set_List[current_Id].GetComponentsInChildren<Image>();
        foreach (Image image in img)
        {
            // The integer overload of Random.Range excludes its maximum, so the index runs 0 to 10
            // and covers all eleven palette entries.
            image.color = auto_color[Random.Range(0, auto_color.Length)];
        }
    }

    public void OnClick_ListBtns(GameObject obj)
    {
        Gameplay_Screen.SetActive(true);

        // The old pages are hidden before the list is cleared, because clearing first would lose
        // the references needed to hide them.
        DisableAllSets();
        DisableCurrentSet();

        _current_Set_List.Clear();
        current_Id = 0;
        // The button's GameObject name selects the set. Any name not listed leaves every set
        // hidden and the page list empty.
        switch (obj.name)
        {
            case "Animals":
                Coloring_Sets[0].SetActive(true);
                EnableSets(0);
                break;
            case "Birds":
                Coloring_Sets[1].SetActive(true);
                EnableSets(1);
                break;
            case "Dino":
                Coloring_Sets[2].SetActive(true);
                EnableSets(2);
                break;
            case "Vehicles":
                Coloring_Sets[3].SetActive(true);
                EnableSets(3);
                break;
            case "Fish":
                Coloring_Sets[4].SetActive(true);
                EnableSets(4);
                break;

        }
        List_Panel.SetActive(false);

    }

    /// <summary>
    /// Every Text under the set, inactive ones included, marks one page, so a set needs at least
    /// one Text for index 0 to exist. Pages are appended, so the caller must clear the list first,
    /// as OnClick_ListBtns does.
    /// </summary>
    public void EnableSets(int id)
    {
        Text[] texts = Coloring_Sets[id].GetComponentsInChildren<Text>(true);
        foreach (Text text in texts)
        {
            _current_Set_List.Add(text.gameObject);
        }
        _current_Set_List[0].SetActive(true);
    }

    void DisableCurrentSet()
    {
        foreach (GameObject go in _current_Set_List)
        {
            go.SetActive(false);
        }
    }

    #endregion

    #region Nav - Buttons
    public void OnClick_Back()
    {
        BackButton();
    }

    /// <summary>
    /// Hides every page, then steps forward with wrap-around. With 3 pages, id 2 becomes 3, which
    /// equals Count, so it resets to 0.
    /// </summary>
    public void OnClick_Next()
    {
        DisableCurrentSet();

        current_Id++;
        if (current_Id == _current_Set_List.Count)
        {
            current_Id = 0;
        }
        _current_Set_List[current_Id].SetActive(true);
    }

    /// <summary>
    /// Steps back with wrap-around. With 3 pages, id 0 becomes -1, which is below zero, so it jumps
    /// to Count - 1 = 2.
    /// </summary>
    public void OnClick_Previous()
    {
        DisableCurrentSet();

        current_Id--;
        if (current_Id < 0)
        {
            current_Id = _current_Set_List.Count - 1;
        }
        _current_Set_List[current_Id].SetActive(true);
    }

    public void OnClick_Reset()
    {
        Image[] img = _current_Set_List[current_Id].GetComponentsInChildren<Image>();
        foreach (Image image in img)
        {
            image.color = Color.white;
        }
    }

    void DisableAllSets()
    {
        foreach (GameObject go in Coloring_Sets)
        {
            go.SetActive(false);
        }
    }

    #endregion

    #region Share

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a hidden game from reacting to
    /// screenshots taken elsewhere.
    /// </summary>
    void OnEnable()
    {
        CaptureAndSaveEventListener.onScreenShot += OnScreenShot;
    }

    void OnDisable()
    {
        CaptureAndSaveEventListener.onScreenShot -= OnScreenShot;
    }

    void OnScreenShot(Texture2D tex2D)
    {
        if (!_IsClickedOnSave)
        {
            MobileNative.ShareImage(tex2D, userMsg);
            Debug.LogError("share image called");
        }
    }

    public void OnCick_SaveNShare()
    {
        _IsClickedOnSave = false;

        // The y argument converts the rect's top edge into a distance from the top of the screen.
        // With Screen.height 1920, y 400 and height 800, yMax is 1200, so 720 is passed.
        Rect rect = RectTransformToScreenSpace(_target);


        snapShot.GetScreenShot((int)rect.x, (int)(Screen.height - rect.yMax), (int)rect.width, (int)rect.height, ImageType.PNG);


    }

    public void OnClick_Save()
    {
        _IsClickedOnSave = true;
        Rect rect = RectTransformToScreenSpace(_target); 
        // Both calls use the same rectangle. The flag set just above keeps the screenshot callback
        // from sharing this capture.
        snapShot.CaptureAndSaveToAlbum((int)rect.x, (int)(Screen.height - rect.yMax), (int)rect.width, (int)rect.height, ImageType.PNG);
        snapShot.GetScreenShot((int)rect.x, (int)(Screen.height - rect.yMax), (int)rect.width, (int)rect.height, ImageType.PNG);
    }

    /// <summary>
    /// Treats transform.position as the centre of the rectangle and scales the rect size by
    /// lossyScale. For example, size 400x300 at scale 2 centred on (540,960) gives Rect(140, 660,
    /// 800, 600).
    /// </summary>
    public Rect RectTransformToScreenSpace(RectTransform transform)
    {
        Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
        return new Rect((Vector2)transform.position - (size * 0.5f), size);
    }
    #endregion


}
