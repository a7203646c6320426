/*
 * Drives the AR camera scene's interface. On start it registers itself as the GameManager's UI
 * handler, picks interaction button labels for the current UI module and shows them on the button
 * slots. It also listens for ScanManager target events to switch the interface into its scanned
 * state. Button presses are forwarded through static actions that other code subscribes to, and
 * Move forwards only once a target has been scanned. Screenshots are requested from CaptureAndSave
 * and come back through its screenshot event, which shows the image, spawns a save notification
 * and stores it in the gallery; the file also holds a serializable button group and a component
 * that scrolls a thumbnail strip to a clicked thumbnail.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;
using com.alnelio.edge;

/// <summary>
/// Handles the Camera Scene UI -> Next, Back buttons
/// CaptureAndSaveLib-> Capturing screenshot in editor and in Android/iOS
/// CaptureAndSaveLib->Saving the screenshot into Gallery in Android/iOS
/// Vuforia ImageTarget->Initializing the respective image target module in the scene
/// ScanManager -> OnTargetFound from vuforia
/// </summary>
public class SceneUIHandler : UiHandler
{
    /// <summary>
    /// Animator paramerers in SceneUIHandler UIAnimator
    /// </summary>
    enum AnimatorParameter
    {
        /// <summary>
        /// Converted with ToString to name the animator bool; the screenshot handler sets it to
        /// false once the image has arrived.
        /// </summary>
        Capture
    }

    /// <summary>
    /// Gameplay names that select the interaction buttons
    /// </summary>
    enum GamePlayName
    {
        /// <summary>
        /// Parsed case-insensitively from a string in UI_ShowAButtons, where every member has its
        /// own case, so any parsed name assigns a label list.
        /// </summary>
        airplane,
        allosaurus,
        boat,
        bus,
        clownfish,
        diplodocus,
        dolphin,
        duck,
        eagle,
        elephant,
        flamingo,
        gazelle,
        giraffe,
        helicopter,
        hippopotamus,
        lion,
        octopus,
        ostrich,
        owl,
        parasaurolophus,
        parrot,
        peacock,
        penguin,
        pigeon,
        quetzalcoatlus,
        rhinoceros,
        shark,
        ship,
        sparrow,
        stegosaurus,
        stingray,
        train,
        triceratops,
        turtle
    }

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened handler; nothing in this class
    /// clears it.
    /// </summary>
    public static SceneUIHandler Instance;
    public GameObject m_mainPnl;
    /// <summary>
    /// Only read in the editor, where true forces the game mode to ARCards in Start, which then
    /// skips button setup.
    /// </summary>
    public bool isARCard = false;

    public GameObject customerCare_GO;

    /// <summary>
    /// Slots are filled in order from the label lists; each Text's parent object is the button that
    /// gets shown or hidden, so every Text must sit directly under its button object.
    /// </summary>
    public Text[] m_buttonsText;
    public Text m_targetText;

    public Animator m_mainAnimator;
    public RawImage m_capturedImage;
    public GameObject saveNotificationPrefab;
    public GameObject m_runPanel;
    [Tooltip("walk and fly for birds and transport")]
    public GameObject m_walkPanel;
    [Tooltip("walk and fly for birds and transport")]
    public GameObject m_flyPanel;

    public GameObject m_cancelSleep_GO;
    public GameObject m_loadingPanel;
    public GameObject m_instructionScreen, m_helpBox;

    /// <summary>
    /// Holds the labels from the latest init or UI_ShowAButtons call; it stays null until one of
    /// them assigns it.
    /// </summary>
    List<string> ButtonNames;

    /// <summary>
    /// Invoked by Move with the pointer position in screen pixels, taken from Input.mousePosition.
    /// </summary>
    public static Action<Vector3> ActionRun;
    /// <summary>
    /// These five actions are invoked by the matching OnAction methods; a press does nothing when
    /// no one is subscribed, except for ActionThree, which falls back to showing the run panel.
    /// </summary>
    public static Action ActionOne;
    public static Action ActionTwo;
    public static Action ActionThree;
    public static Action ActionFour;
    public static Action ActionFive;

    /// <summary>
    /// Capture and save object reference.
    /// Required for capture screenshot and save feature.
    /// </summary>
    private CaptureAndSave m_captureInstance;

    /// <summary>
    /// Serialized so it shows in the inspector; SwitchUI sets it, and Move refuses to forward input
    /// while it is false outside the TestAnimation scene.
    /// </summary>
    [SerializeField]
    private bool m_scanned;

    /// <summary>
    /// Tracks the torch state last requested, not the device state; it starts off and flips on each
    /// flash press.
    /// </summary>
    private bool m_flash = false;

    // UI buttons
    public GameObject UI_GetWalkPanel()
    {
        return m_walkPanel;
    }

    // UI buttons
    public GameObject UI_GetFlyPanel()
    {
        return m_flyPanel;
    }
    // UI buttons
    public GameObject UI_GetMovePanel()
    {
        // Returns the same panel that OnActionThree shows when nothing is subscribed to
        // ActionThree.
        return m_runPanel;
    }

    /// <summary>
    /// Awake:Setting the Instance
    /// </summary>
    void Awake()
    {
        // Set in Awake so that Start methods of other scripts in the scene can already reach
        // Instance.
        Instance = this;
    }

    public void UI_PhoneCall()
    {
        Application.OpenURL("tel:+15550100000");
    }
    /// <summary>
    /// Start:
    /// Initialize the m_captureinstance by calling the reference.
    /// ScanManager.TargetFound is subscribed in OnEnable and unsubscribed in OnDisable.
    /// </summary>
    /// 
    void Start()
    {
        // Unity runs OnEnable before Start, so the TargetFound subscription in OnEnable saw the
        // game mode as it stood before this assignment.
        if (Application.isEditor == true && isARCard == true)
        {
            Manager<GameManager>.Instance.gameMode = GameMode.ARCards;
        }
        // The TestAnimation scene stops here, so it gets no capture instance, no handler
        // registration and no buttons; Move still forwards input there without a scan.
        if (SceneManager.GetActiveScene().name.Equals("TestAnimation"))
        {
            return;
        }

        // Looked up once here; OnSnapClicked and the screenshot handler use it without a null
        // check.
        m_captureInstance = FindObjectOfType<CaptureAndSave>();

        if (!Application.isEditor)
        {
            // Screenshot results come back only on devices, since the subscription is skipped in
            // the editor; OnDestroy removes it either way.
            CaptureAndSaveEventListener.onScreenShot += CaptureAndSaveEventListener_onScreenShot;

            //Write in case this button is used in many panel
            if (Manager<GameManager>.Instance.SceneStack.Peek().SceneName == Scenes.ColouringSheet || Manager<GameManager>.Instance.SceneStack.Peek().SceneName == Scenes.Puzzles || Manager<GameManager>.Instance.SceneStack.Peek().SceneName == Scenes.ARCards || Manager<GameManager>.Instance.SceneStack.Peek().SceneName == Scenes.FreeSheet)
            {
                // Runs only on devices and only when the scene on top of the stack is the
                // colouring sheet, puzzles, AR cards or free sheet; exactly one entry is removed.
                Manager<GameManager>.Instance.SceneStack.Pop();
            }
        }

        // Done before the mode switch, so the handler is registered in ARCards mode too, even
        // though no buttons are built there.
        Manager<GameManager>.Instance.uiHandler = this;
        // ARCards mode skips button setup. In every other mode the buttons are filled from the UI
        // module (OnEnable has subscribed to TargetFound).
        switch (Manager<GameManager>.Instance.gameMode)
        {
            case GameMode.ARCards:
                break;
            default:
                init();
                break;
        }
    }

    ///Sets the notification screen UI texture and toggles the notification
    private void CaptureAndSaveEventListener_onScreenShot(Texture2D tex2D)
    {
        // Without the preview image the whole handler returns early, so no notification is shown
        // and nothing is saved to the gallery.
        if (m_capturedImage == null)
        {
            return;
        }
        m_capturedImage.texture = tex2D;
        // Each screenshot instantiates a new notification object; this class never destroys it.
        var verificationObj = Instantiate(saveNotificationPrefab).GetComponent<Image>();
        // Passing false keeps the prefab's local position, rotation and scale relative to the main
        // panel instead of keeping its world placement.
        verificationObj.transform.SetParent(m_mainPnl.transform, false);
        // Clears the Capture flag once the image is in, so the animator leaves whatever state
        // depends on it.
        m_mainAnimator.SetBool(AnimatorParameter.Capture.ToString(), false);
        // The same texture that was just shown in the preview is written to the gallery as PNG.
        m_captureInstance.SaveTextureToGallery(tex2D, ImageType.PNG);
    }

    private void OnEnable()
    {
        // In ARCards mode nothing subscribes to TargetFound, and OnDisable likewise skips
        // unsubscribing in that mode.
        switch (Manager<GameManager>.Instance.gameMode)
        {
            case GameMode.ARCards:
                break;
            default:
                // SwitchUI has two overloads; the one bound here is whichever matches
                // TargetFound's delegate type.
                Manager<ScanManager>.Instance.TargetFound += SwitchUI;
                break;
        }
    }

    private void OnDisable()
    {
        switch (Manager<GameManager>.Instance.gameMode)
        {
            case GameMode.ARCards:
                break;
            default:
                Manager<ScanManager>.Instance.TargetFound -= SwitchUI;
                break;
        }
    }

    private void OnDestroy()
    {
        // Removing a handler that was never added does nothing for a C# event, so this needs no
        // editor check.
        CaptureAndSaveEventListener.onScreenShot -= CaptureAndSaveEventListener_onScreenShot;
    }

    /// <summary>
    /// UI_ShowAButtons :
    /// Controls the interaction button texts which can vary
    /// Can be changed with a switch case
    /// </summary>
    public void UI_ShowAButtons(string gameplayNameStr)
    {
        Debug.LogError("UI_ShowAButtons");
        // Case-insensitive, so "Lion" and "LION" both give GamePlayName.lion; a string that is not
        // a member throws here, before the try block, so the exception reaches the caller.
        GamePlayName gameplayName = (GamePlayName)Enum.Parse(typeof(GamePlayName), gameplayNameStr, true);
        switch (gameplayName)
        {
            // These six names get the single Move label.
            case GamePlayName.airplane:
                ButtonNames = new List<string> { "Move" };
                break;
            case GamePlayName.boat:
                ButtonNames = new List<string> { "Move" };
                break;
            case GamePlayName.bus:
                ButtonNames = new List<string> { "Move" };
                break;
            case GamePlayName.helicopter:
                ButtonNames = new List<string> { "Move" };
                break;
            case GamePlayName.ship:
                ButtonNames = new List<string> { "Move" };
                break;
            case GamePlayName.train:
                ButtonNames = new List<string> { "Move" };
                break;

            // These six names share Attack, Sound, Eat; the same list appears again below for
            // elephant through rhinoceros.
            case GamePlayName.allosaurus:
                ButtonNames = new List<string> { "Attack", "Sound", "Eat" };
                break;
            case GamePlayName.diplodocus:
                ButtonNames = new List<string> { "Attack", "Sound", "Eat" };
                break;
            case GamePlayName.parasaurolophus:
                ButtonNames = new List<string> { "Attack", "Sound", "Eat" };
                break;
            case GamePlayName.quetzalcoatlus:
                ButtonNames = new List<string> { "Attack", "Sound", "Eat" };
                break;
            case GamePlayName.stegosaurus:
                ButtonNames = new List<string> { "Attack", "Sound", "Eat" };
                break;
            case GamePlayName.triceratops:
                ButtonNames = new List<string> { "Attack", "Sound", "Eat" };
                break;

            // This group gets Duck as its second label instead of Sound.
            case GamePlayName.clownfish:
                ButtonNames = new List<string> { "Attack", "Duck", "Eat" };
                break;
            case GamePlayName.dolphin:
                ButtonNames = new List<string> { "Attack", "Duck", "Eat" };
                break;
            case GamePlayName.octopus:
                ButtonNames = new List<string> { "Attack", "Duck", "Eat" };
                break;
            case GamePlayName.shark:
                ButtonNames = new List<string> { "Attack", "Duck", "Eat" };
                break;
            case GamePlayName.stingray:
                ButtonNames = new List<string> { "Attack", "Duck", "Eat" };
                break;
            case GamePlayName.turtle:
                ButtonNames = new List<string> { "Attack", "Duck", "Eat" };
                break;

            case GamePlayName.elephant:
                ButtonNames = new List<string> { "Attack", "Sound", "Eat" };
                break;
            case GamePlayName.gazelle:
                ButtonNames = new List<string> { "Attack", "Sound", "Eat" };
                break;
            case GamePlayName.giraffe:
                ButtonNames = new List<string> { "Attack", "Sound", "Eat" };
                break;
            case GamePlayName.hippopotamus:
                ButtonNames = new List<string> { "Attack", "Sound", "Eat" };
                break;
            case GamePlayName.lion:
                ButtonNames = new List<string> { "Attack", "Sound", "Eat" };
                break;
            case GamePlayName.rhinoceros:
                ButtonNames = new List<string> { "Attack", "Sound", "Eat" };
                break;

            // This group gets Walk, Fly, Eat; unlike the bird list in init, there is no Sound or
            // Dance.
            case GamePlayName.duck:
                ButtonNames = new List<string> { "Walk", "Fly", "Eat" };
                break;
            case GamePlayName.eagle:
                ButtonNames = new List<string> { "Walk", "Fly", "Eat" };
                break;
            case GamePlayName.flamingo:
                ButtonNames = new List<string> { "Walk", "Fly", "Eat" };
                break;
            case GamePlayName.ostrich:
                ButtonNames = new List<string> { "Walk", "Fly", "Eat" };
                break;
            case GamePlayName.owl:
                ButtonNames = new List<string> { "Walk", "Fly", "Eat" };
                break;
            case GamePlayName.parrot:
                ButtonNames = new List<string> { "Walk", "Fly", "Eat" };
                break;
            case GamePlayName.peacock:
                ButtonNames = new List<string> { "Walk", "Fly", "Eat" };
                break;
            case GamePlayName.penguin:
                ButtonNames = new List<string> { "Walk", "Fly", "Eat" };
                break;
            case GamePlayName.pigeon:
                ButtonNames = new List<string> { "Walk", "Fly", "Eat" };
                break;
            case GamePlayName.sparrow:
                ButtonNames = new List<string> { "Walk", "Fly", "Eat" };
                break;
        }

        try
        {
            // The inner loop fills slots 0 to Count-1 and leaves i at Count, then each pass of the
            // outer loop hides slot i. Example: 4 slots and { "Move" }: slot 0 shows Move and
            // slots 1, 2 and 3 are hidden. Count must not exceed the slot count, otherwise the
            // inner loop indexes past the array and the catch below logs it.
            for (int i = 0; i < m_buttonsText.Length; i++)
            {
                for (; i < ButtonNames.Count; i++)
                {
                    m_buttonsText[i].text = ButtonNames[i];
                    m_buttonsText[i].transform.parent.gameObject.SetActive(true);
                }
                if (i < m_buttonsText.Length)
                {
                    m_buttonsText[i].transform.parent.gameObject.SetActive(false);
                }
            }
            // In scan mode the target caption shows the first current image target, upper-cased;
            // other modes leave the caption untouched.
            if (Manager<GameManager>.Instance.gameMode == GameMode.ScanMode)
            {
                m_targetText.text = Manager<ImageTargetManager>.Instance.currentImageTarget[0].ToString().ToUpper();
            }
        }
        catch (Exception)
        {
            // Any exception while filling slots or the caption is swallowed, leaving the slots as
            // far as they had been filled.
            Debug.LogError("Exception caused");
        }
    }

    private void init()
    {

        // A module value without a case leaves ButtonNames as it was, which is null if nothing
        // assigned it before.
        switch (Manager<GameManager>.Instance.uiModule)
        {
            case UImoduleName.Animals:
                ButtonNames = new List<string> { "Attack", "Sound", "Run", "Eat" };
                break;
            case UImoduleName.Dino:
                ButtonNames = new List<string> { "Attack", "Sound", "Run", "Eat" };
                break;
            case UImoduleName.Underwater:
                ButtonNames = new List<string> { "Attack", "Duck", "Swim", "Eat" };
                break;
            case UImoduleName.Digits:
                ButtonNames = new List<string> { "Jump", "Roll", "Skid" };
                break;
            case UImoduleName.Monuments:
                ButtonNames = new List<string> { "Fireworks", "Weather" };
                break;
            case UImoduleName.Cricket:
                ButtonNames = new List<string> { "Action", "Message" };
                break;
            case UImoduleName.Bellalin:
                ButtonNames = new List<string> { "Action", "Calculator", "Video" };
                break;
            case UImoduleName.Birds:
                // Lower-cased so the peacock comparison ignores the case of the target name.
                string currentImageTargetName = Manager<ImageTargetManager>.Instance.currentImageTarget[0].ToString().ToLower();

                if (currentImageTargetName.Equals("peacock"))
                {
                    // Five labels, so this needs at least five button slots; the fill loop below
                    // has no try block, so an exception there reaches Start.
                    ButtonNames = new List<string> { "Walk", "Fly", "Sound", "Eat", "Dance" };
                }
                else
                {
                    ButtonNames = new List<string> { "Walk", "Fly", "Sound", "Eat" };
                }

                break;
            case UImoduleName.Transport:
                ButtonNames = new List<string> { "Move" };
                break;
        }

        // Same fill as in UI_ShowAButtons: with 4 slots and { "Fireworks", "Weather" }, slots 0
        // and 1 get labels and slots 2 and 3 are hidden.
        for (int i = 0; i < m_buttonsText.Length; i++)
        {
            for (; i < ButtonNames.Count; i++)
            {
                m_buttonsText[i].text = ButtonNames[i];
                m_buttonsText[i].transform.parent.gameObject.SetActive(true);
            }
            if (i < m_buttonsText.Length)
            {
                m_buttonsText[i].transform.parent.gameObject.SetActive(false);
            }
        }
        if (Manager<GameManager>.Instance.gameMode == GameMode.ScanMode)
        {
            m_targetText.text = Manager<ImageTargetManager>.Instance.currentImageTarget[0].ToString().ToUpper();
        }
    }

    private void Update()
    {

        // Unity also reports the Android back button as Escape, so both reach OnEscapeBtnClicked.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnEscapeBtnClicked();
        }
    }

    public void Move()
    {
        // The scene name is checked on every call, so the test scene can drive movement without a
        // scan.
        bool testAnimation = SceneManager.GetActiveScene().name.Equals("TestAnimation");

        if (!testAnimation && m_scanned == false)
        {
            return;
        }

        if (ActionRun != null)
            ActionRun.Invoke(Input.mousePosition);
    }

    public void OnActionOne()
    {
        if (ActionOne != null)
            ActionOne.Invoke();
    }

    public void OnActionTwo()
    {
        if (ActionTwo != null)
            ActionTwo.Invoke();
    }

    public void OnActionThree()
    {
        // When nothing listens on ActionThree, the press opens the run panel instead.
        if (ActionThree != null)
            ActionThree.Invoke();
        else
            m_runPanel.SetActive(true);
    }

    public void OnActionFour()
    {
        if (ActionFour != null)
            ActionFour.Invoke();
    }
    public void OnActionFive()
    {
        if (ActionFive != null)
            ActionFive.Invoke();
    }

    public void SwitchUI(bool enabled)
    {

        // True plays the Scanned trigger, enables Move and hides customer care; false only resets
        // those two, with no animator change.
        if (enabled)
        {
            m_mainAnimator.SetTrigger(GameStrConst.Scanned.ToString());
            m_scanned = true;
            customerCare_GO.SetActive(false);
        }
        else
        {
            m_scanned = false;
            customerCare_GO.SetActive(true);
        }
    }

    /// <summary>
    /// This parameterless variant always does what the true branch of the other overload does.
    /// </summary>
    private void SwitchUI()
    {
        m_mainAnimator.SetTrigger(GameStrConst.Scanned.ToString());
        m_scanned = true;
        customerCare_GO.SetActive(false);
    }

    public void OnFlashButton()
    {
        // The stored flag flips first and the new value is passed on, so the first press asks
        // Vuforia to turn the torch on.
        m_flash = !m_flash;
        CameraDevice.Instance.SetFlashTorchMode(m_flash);
    }


    /// <summary>
    /// Only requests the capture; the image arrives later through the onScreenShot handler, which
    /// is subscribed only outside the editor.
    /// </summary>
    public void OnSnapClicked()
    {
        // Capture screenshot
        m_captureInstance.GetFullScreenShot(ImageType.PNG);
    }



    /// <summary>
    /// OnBackBtnClicked:
    /// Destroy the VuforiaBehaviour.Instance reference
    /// Go to the previous scene through GameManager
    /// </summary>
    public override void OnBackBtnClicked()
    {
        // Shown first so it is visible while the scene changes.
        m_loadingPanel.SetActive(true);
        if (VuforiaBehaviour.Instance != null)
        {
            // Destroys the VuforiaBehaviour component, not its GameObject, before the scene is
            // left.
            Destroy(VuforiaBehaviour.Instance);
        }

        Manager<GameManager>.Instance.GoToPreviousScene();
    }

    public void OnEscapeBtnClicked()
    {
        // Each Escape closes one layer, in this order: help box, instruction screen, then a step
        // back inside the minigame flow; only when GoBack returns false does it leave the scene.
        if (m_helpBox.activeSelf)
        {
            m_helpBox.SetActive(false);
        }
        else if (m_instructionScreen.activeSelf)
        {
            m_instructionScreen.SetActive(false);
        }
        else if (Manager<MinigameManager>.Instance.GoBack())
        {
            return;
        }
        else
        {
            OnBackBtnClicked();
        }

    }

    public override void MinigameCompleted()
    {
        // Shows the main panel again when the minigame flow reports completion; overrides the
        // empty base method.
        m_mainPnl.SetActive(true);
    }

    public void OnLearnBtnClicked()
    {
        if (Manager<MinigameManager>.Instance.OpenLearnScreen() == true)
        {
        }
    }

    public void OnMinigameBtnClicked()
    {
        Manager<MinigameManager>.Instance.OpenMinigameScreen();
    }



}

/// <summary>
/// Serializable, so a parent object and its action buttons can be assigned together as one
/// inspector field.
/// </summary>
[Serializable]
public class ButtonSets
{
    public GameObject m_btnParent;
    public GameObject[] m_ActionBtns;

    public void SetBtn(bool _active)
    {
        // Toggles only the parent; in Unity its children are hidden or shown along with it.
        m_btnParent.SetActive(_active);
    }
}

/// <summary>
/// Scrolls a horizontal ScrollRect so that a clicked thumbnail comes into view, and moves a
/// highlight image onto it.
/// </summary>
public class ScrollToElement : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until a thumbnail is clicked.
    /// </summary>
    private int selectedIndex = -1;
    public RectTransform mainHolder;
    public ScrollRect mainHolderScrollRect;
    public RectTransform thumbnailHolder;

    private List<Button> thumbnails;

    private float mainHolderWidth;
    private float thumbnailHolderWidth;

    /// <summary>
    /// Update calls LerpScroll only while this is true, and LerpScroll sets it to false once the
    /// position settles.
    /// </summary>
    private bool lerp;
    Button oldHighlightButton;
    public RectTransform highlightimage;
    /// <summary>
    /// Normalized horizontal scroll target computed by the last click.
    /// </summary>
    float lerpTo;

    void Awake()
    {
        // Widths are read once in Awake, so later layout changes do not update them.
        mainHolderWidth = mainHolder.rect.width;
        thumbnailHolderWidth = 0;

        thumbnails = new List<Button>();

        for (int i = 0; i < thumbnailHolder.childCount; i++)
        {

            Transform t = thumbnailHolder.GetChild(i);
            // Passing true also finds buttons on inactive children.
            Button b = t.GetComponentInChildren<Button>(true);
            float buttonWidth = t.GetComponent<RectTransform>().rect.width;

            // The sum grows with each pass, but the listeners read the field only when clicked, so
            // they divide by the total width of all children.
            thumbnailHolderWidth += buttonWidth;
            // Copied into a local inside the loop, so each listener keeps its own index rather
            // than sharing the loop variable.
            int index = i;

            thumbnails.Add(b);
            try
            {
                // If a child has no Button, b is null and this line throws; the catch logs the
                // message and the loop continues with the next child.
                b.onClick.AddListener(() =>
                {

                    selectedIndex = index;

                    // Example with four children 100 wide each, total 400: index 2 at local x 250
                    // gives 250/400 = 0.625, while index 1 at local x 150 gives (150 - 100)/400 =
                    // 0.125, one button width further left.
                    if (index >= thumbnailHolder.childCount / 2)
                    {
                        lerpTo = b.transform.localPosition.x / thumbnailHolderWidth;
                        mainHolderScrollRect.horizontalNormalizedPosition = lerpTo;
                    }
                    else
                    {
                        lerpTo = (b.transform.localPosition.x - buttonWidth) / thumbnailHolderWidth;
                        mainHolderScrollRect.horizontalNormalizedPosition = lerpTo;
                    }

                    // Moves only the highlight's world x onto the clicked button; its y and z stay
                    // as they were.
                    highlightimage.transform.position = new Vector3(b.transform.position.x, highlightimage.transform.position.y, highlightimage.transform.position.z);
                });
            }
            catch(Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
    }

    void LerpScroll()
    {

        float position = mainHolderScrollRect.horizontalNormalizedPosition;

        // A t of 0.95 covers 95% of the remaining gap each frame: from 0 toward 0.5 it goes 0.475,
        // then 0.49875, and so on.
        float nextPosition = Mathf.Lerp(position, lerpTo, .95f);


        // Stops once a step no longer changes the position measurably; otherwise it applies the
        // step.
        if (Mathf.Approximately(position, nextPosition))
        {
            lerp = false;
        }
        else
        {
            mainHolderScrollRect.horizontalNormalizedPosition = nextPosition;
        }
    }

    void Update()
    {
        if (lerp)
        {
            LerpScroll();
        }
    }
}
