using UnityEngine;
using Vuforia;

/*
 * This script ensures that the Vuforia Camera Device
 * will switch to Continuous Auto Focus mode upon tracking start.
 */
public class CameraFocusController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// Both callbacks are registered only when a Vuforia controller exists.
		VuforiaARController vuforia = VuforiaARController.Instance;
		if (vuforia != null)
        {
            vuforia.RegisterVuforiaStartedCallback(OnVuforiaStarted);
            vuforia.RegisterOnPauseCallback(OnPaused);
        }
	}
	
    private void OnVuforiaStarted()
    {
        // Continuous autofocus is set once Vuforia has started, because the camera device is not
        // ready before then.
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    private void OnPaused(bool paused)
    {
        if (!paused)
        {
            // resumed
            // Set again autofocus mode when app is resumed
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        }
    }
}
