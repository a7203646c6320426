/*
 * Controls the screen for a scanned sheet and registers itself with GameManager as the active
 * uiHandler. It counts which of four sheets was scanned, takes and saves screenshots, and opens
 * the minigame, calculator, video, thank-you and instruction panels. The back action, from Escape
 * or the override, closes only the topmost open panel in a fixed priority order. It leaves the
 * scene only when none is open. Usage counters build up in BellalinRecorder and PlayerPrefs, and
 * sendBellalinRecorderInfo reads them back and starts an upload coroutine on GameManager, both on
 * exit and on every application pause.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class BellalinUI : UiHandler {

    public Animator m_mainAnimator;
    public RawImage m_capturedImage;
    public GameObject m_mainPnl;
    
	/// <summary>
	/// Static, so one subscriber list is shared by every instance; OnActionOne invokes it only when
	/// something is subscribed.
	/// </summary>
	public static Action ActionOne;

	public GameObject m_minigameGO;
	public GameObject m_calculatorGO;
	public GameObject m_videoPanelGO;
	public GameObject m_thankYouBox1;
	public GameObject m_thankYouBox2;
	public GameObject m_loadingPanel;
	public GameObject m_instructionScreen;

	/// <summary>
	/// Set in init; sendBellalinRecorderInfo uses it as the zero point for total play time.
	/// </summary>
	private DateTime startTime;

	/// <summary>
	/// Found once in Start; OnSnapClicked and the screenshot handler dereference it, so a
	/// CaptureAndSave must exist in the scene.
	/// </summary>
	private CaptureAndSave m_captureInstance;
	[SerializeField] bool m_scanned = false;
    bool m_flash = false;

    enum AnimatorParameter
    {
        Capture
    }

    /// <summary>
    /// Paired with OnDisable so re-enabling does not attach SwitchUI twice.
    /// </summary>
    void OnEnable(){
        Manager<ScanManager>.Instance.TargetFound += SwitchUI;
    }

    void OnDisable(){
        Manager<ScanManager>.Instance.TargetFound -= SwitchUI;
    }

    void Start(){
        Manager<GameManager>.Instance.uiHandler = this;

        m_captureInstance = FindObjectOfType<CaptureAndSave>();
        // Static event, removed in OnDestroy rather than OnDisable, so the handler still runs
        // while this object is disabled.
        CaptureAndSaveEventListener.onScreenShot += CaptureAndSaveEventListener_onScreenShot;

		init();
	}

    void OnDestroy(){
        CaptureAndSaveEventListener.onScreenShot -= CaptureAndSaveEventListener_onScreenShot;
    }

    /// <summary>
    /// Finishes a capture started in OnSnapClicked: it shows the texture, clears the Capture flag
    /// and saves a PNG. With no RawImage assigned it returns early, so the flag stays set and
    /// nothing is saved.
    /// </summary>
    void CaptureAndSaveEventListener_onScreenShot(Texture2D tex2D)
    {
        if (m_capturedImage == null)
            return;

        m_capturedImage.texture = tex2D;
        m_mainAnimator.SetBool(AnimatorParameter.Capture.ToString(), false);
        m_captureInstance.SaveTextureToGallery(tex2D, ImageType.PNG);
    }

    void Update(){
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackBtnClicked();
        }
    }

	/// <summary>
	/// Starts the play-time clock and bumps the counter for the scanned sheet. Cricketer, Designer,
	/// Engineer and Doctor map to indices 0 to 3, and any other target increments nothing.
	/// </summary>
	void init(){
		startTime = DateTime.Now;
        BellalinRecorder.instance.init(BellalinApi.ID);

		// Only the first entry of currentImageTarget is considered.
		switch (Manager<ImageTargetManager>.Instance.currentImageTarget[0])
        {
            
            case ImageTargetName.BellalinCricketer:
                    BellalinRecorder.instance.incrementNumberOfTimeSheetScanned(0);
                    break;
            case ImageTargetName.BellalinDesigner:
                    BellalinRecorder.instance.incrementNumberOfTimeSheetScanned(1);
                    break;
            case ImageTargetName.BellalinEngineer:
                    BellalinRecorder.instance.incrementNumberOfTimeSheetScanned(2);
                    break;
            case ImageTargetName.BellalinDoctor:
                    BellalinRecorder.instance.incrementNumberOfTimeSheetScanned(3);
                    break;
            
        }

    }

    /// <summary>
    /// Runs when ScanManager reports a found target, firing the Scanned animator trigger and
    /// marking the sheet as scanned.
    /// </summary>
    void SwitchUI(){
        m_mainAnimator.SetTrigger(GameStrConst.Scanned.ToString());
        m_scanned = true;
    }

    public void OnActionOne()
    {
        if (ActionOne != null)
        {
            ActionOne();
        }
    }

    public void OnFlashButton()
    {
        // Flash state is tracked locally, starts off, and is never read back from the camera.
        m_flash = !m_flash;
        Vuforia.CameraDevice.Instance.SetFlashTorchMode(m_flash);
    }

    public void OnSnapClicked()
    {
        // Capture stays true until the screenshot callback resets it.
        m_mainAnimator.SetBool(AnimatorParameter.Capture.ToString(), true);

        m_captureInstance.GetFullScreenShot(ImageType.PNG);
    }

    public override void OnBackBtnClicked(){
        
        if (m_thankYouBox1.activeSelf) {
            m_thankYouBox1.SetActive(false);
        }

        else if (m_thankYouBox2.activeSelf) {
            m_thankYouBox2.SetActive(false);
        }

        else if (m_calculatorGO.activeSelf)
        {   
                m_calculatorGO.SetActive(false);
        }

        else if (m_videoPanelGO.activeSelf) {
                m_videoPanelGO.SetActive(false);
        }

        else if (m_minigameGO.activeSelf)
        {   
            // The int cast truncates, so a session of 2 minutes 50 seconds is recorded as 2.
            TimeSpan minigameTime = DateTime.Now - BellalinRecorder.instance.miniGameStartTime;
            BellalinRecorder.instance.UpdateMiniGameTime((int)minigameTime.TotalMinutes);
            m_minigameGO.SetActive(false);
            // Restores the main panel that OnLearnBtnClicked hid.
            m_mainPnl.SetActive(true);
        }

        else if (m_instructionScreen.activeSelf)
        {
            m_instructionScreen.SetActive(false);
        }

        else
        {
            // Usage is reported before the loading panel appears and the scene changes.
            sendBellalinRecorderInfo();
            m_loadingPanel.SetActive(true);
            Manager<GameManager>.Instance.GoToPreviousScene();
        }
    }

    void sendBellalinRecorderInfo()
    {
        // Elapsed time since init; both back-out and every pause pass the full span, not only the
        // time since the last report.
        TimeSpan playTime = DateTime.Now - startTime;
        BellalinRecorder.instance.UpdateBellalinPlayTime(playTime);
        BellalinRecorder.instance.storeVariables();

        // Read only after storeVariables, so the counters come from PlayerPrefs rather than from
        // the recorder directly.
        int numberOfTimesVideoWatched = PlayerPrefManager.GetPlayerPrefInt(PlayerPrefKeys.Bellalin_NumberOfTimesVideoWatched);
        int numberOfTimesMiniGamePlayed = PlayerPrefManager.GetPlayerPrefInt(PlayerPrefKeys.Bellalin_NumberOfTimesMiniGamePlayed);

        // Indices 0 to 3 match the sheet indices in init, so the array needs at least four entries
        // or this throws.
        int[] sheetsScanned = PlayerPrefManager.GetPlayerPrefIntArray(PlayerPrefKeys.Bellalin_SheetsScanned);

        float bellalinPlaytime = PlayerPrefManager.GetPlayerPrefFloat(PlayerPrefKeys.Bellalin_PlayTime);
        // Started on GameManager, so the upload is not tied to this component's lifetime while the
        // scene unloads.
        Manager<GameManager>.Instance.StartCoroutine(BellalinApi.UpdateUserInfoIterator(numberOfTimesVideoWatched, sheetsScanned[0], sheetsScanned[1], sheetsScanned[2], sheetsScanned[3], numberOfTimesMiniGamePlayed, bellalinPlaytime.ToString(), null));
    }

    /// <summary>
    /// Hides the main panel, starts the minigame through IMinigame and counts one more play.
    /// </summary>
    public void OnLearnBtnClicked() {
        m_mainPnl.SetActive(false);
        m_minigameGO.SetActive(true);
        m_minigameGO.GetComponent<IMinigame>().Initialize();
        BellalinRecorder.instance.incrementNumberOfTimesMiniGamePlayed();
    }

    public void OnCalculator_BtnClicked()
    {
        m_calculatorGO.SetActive(true);
        m_calculatorGO.GetComponent<IMinigame>().Initialize();
    }

	public void OnVideo_BtnClicked(){
		// The watch counter is incremented when playback is requested, before the movie starts.
		StartCoroutine(StartVideo());
        BellalinRecorder.instance.incrementNumberOfTimesVideoWatched();
	}

	public IEnumerator StartVideo() {

		// Waits a frame on each side of the movie call, and the video panel shows only after that
		// call returns.
		yield return new WaitForEndOfFrame();
		Handheld.PlayFullScreenMovie("bellalin.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
		yield return new WaitForEndOfFrame();
		m_videoPanelGO.SetActive(true);
	}
	public void OnContactUs_BtnClicked() {
        // Sends the contact request and replaces the video panel with the first thank-you box,
        // which the back action closes first.
        StartCoroutine(BellalinApi.ContactUsIterator(null));
		m_videoPanelGO.SetActive(false);
		m_thankYouBox1.SetActive(true);
	}
	/// <summary>
	/// pauseStatus is ignored, so a report is sent on both pause and resume.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		sendBellalinRecorderInfo ();
	}

    public void UI_PhoneCall()
    {
		// Opens the device dialler through the tel: scheme.
		Application.OpenURL("tel:+10000000000");
	}
}
