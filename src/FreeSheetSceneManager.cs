/*
 * Runs one scan of a coloring sheet. Vuforia status callbacks set IsTargetVisible, and FixedUpdate
 * pairs it with Region_Capture.MarkerIsIN to show a green or red cue. The first frame where both
 * hold captures the screen, paints the capture onto the gameplay object and reveals it. After
 * that, FixedUpdate only swaps the secondary camera as the target comes and goes.
 */
using Firebase;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Analytics;
using Vuforia;


public class FreeSheetSceneManager : ScanManager, ITrackableEventHandler
{
	public GameObject m_redScreen;
	public GameObject m_greenScreen;
	public GameObject imageTarget;
	public GameObject gamePlay;

	private GameObject BackgroundPlane;

    public Region_Capture regionCapture;
    
    /// <summary>
    /// Latches true on the first full detection. Only this class can set it and nothing here clears
    /// it, so the capture runs once per scene instance.
    /// </summary>
    private bool isDetected;
    
	private void Awake()
	{
		this.init();
    }

    private void init()
    {
		base.gameObject.tag = GameStrConst.SceneManager.ToString();
		Manager<GameManager>.Instance.gameMode = GameMode.ColoringSheet;

        this.isDetected = false;

        // Must be fetched before setRegionCapture, which hands BackgroundPlane on to the region
        // capture.
        this.BackgroundPlane = this.AR_Camera.GetComponentInChildren<BackgroundPlaneBehaviour>().gameObject;

        this.setRegionCapture();

        // FixedUpdate calls TargetFound on detection, so pointing it at TakePic is what starts the
        // capture.
        TargetFound = TakePic;
		imageTarget.GetComponent<TrackableBehaviour>().RegisterTrackableEventHandler(this);
		Manager<ImageTargetManager>.Instance.activeGameplayTargets = new GameObject[]
		{
			gamePlay
		};
		gamePlay.SetActive(false);
		m_redScreen.SetActive(false);
		m_greenScreen.SetActive(false);

		FirebaseAnalytics.LogEvent("FreeSheet_Opened");
		Analytics.CustomEvent("FreeSheet_Opened");
	}

    private void setRegionCapture()
    {
        this.regionCapture.ARCamera = this.AR_Camera;
        this.regionCapture.BackgroundPlane = this.BackgroundPlane;
        this.regionCapture.ImageTarget = this.imageTarget;
        this.regionCapture.RecalculateRegionSize();
    }

    private void FixedUpdate()
    {
        if (!this.isDetected)
        {
            if (IsTargetVisible && Region_Capture.MarkerIsIN)
            {
                this.isDetected = true;
                this.m_greenScreen.SetActive(true);
                this.m_redScreen.SetActive(false);
                this.TargetFound();
				FirebaseAnalytics.LogEvent(AssetBundleManager.bundleRef.name.ToString() + "_Scanned");
				Analytics.CustomEvent(AssetBundleManager.bundleRef.name.ToString() + "_Scanned");
				Analytics.CustomEvent(Manager<ImageTargetManager>.Instance.currentImageTarget[0].ToString() + "_Scanned");
			}
            else if (IsTargetVisible || Region_Capture.MarkerIsIN)
            {
                this.m_greenScreen.SetActive(false);
                this.m_redScreen.SetActive(true);
            }
            else
            {
                this.m_greenScreen.SetActive(false);
                this.m_redScreen.SetActive(false);
            }
        }
        else
        {
            // After the capture, a lost target turns the secondary camera on and hides the
            // ARComponent layer from the AR camera; regaining the target reverses this.
            if (IsTargetVisible)
            {
                this.disableSecondaryCam();
            }
            else
            {
                this.enableSecondaryCam();
            }
        }
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        // Any of these three statuses counts as visible; every other status clears the flag.
        if (newStatus == TrackableBehaviour.Status.DETECTED
            || newStatus == TrackableBehaviour.Status.TRACKED
            || newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            IsTargetVisible = true;
        }
        else
            IsTargetVisible = false;
    }

    private void enableSecondaryCam()
    {
        this.Secondary_Camera.SetActive(true);
        this.AR_Camera.GetComponentInChildren<Camera>().cullingMask = ~(1 << LayerMask.NameToLayer("ARComponent"));
    }

    private void disableSecondaryCam()
    {
        this.Secondary_Camera.SetActive(false);
        this.AR_Camera.GetComponentInChildren<Camera>().cullingMask = LayerMask.NameToLayer("Everything");
    }

    private void TakePic()
    {
        RenderTextureCamera.Instance.MakeScreen();
        // Invoke finds the method by its name string, so renaming ApplyTexture or
        // DisableRenderTextureCamera means changing these strings too.
        Invoke("ApplyTexture",0.3f);
    }

    private void ApplyTexture()
    {
        Debug.Log(gamePlay.name);
		// The true argument includes inactive children, and gamePlay itself is still inactive at
		// this point.
		foreach (Renderer renderer in gamePlay.GetComponentsInChildren<Renderer>(true))
		{
			// Renderers tagged noColor keep their texture and the rest get the capture. Writing
			// sharedMaterial changes the material for every renderer that shares it, including any
			// outside gamePlay.
			if (renderer.tag != GameStrConst.noColor.ToString())
            {
				renderer.sharedMaterial.mainTexture = RenderTextureCamera.Instance.coloredImage;
			}
			else
			{
                Debug.Log("No Color: " + renderer.name);
            }
		}
		gamePlay.SetActive(true);
		m_redScreen.SetActive(false);
		m_greenScreen.SetActive(false);
		Invoke("DisableRenderTextureCamera",1f);
	}

	private void DisableRenderTextureCamera()
	{
		regionCapture.gameObject.SetActive(false);
	}
}
