using Vuforia;

/// <summary>
/// Scan manager of the colouring-sheet scene: follows the tracking of the sheets it places.
/// </summary>
public class ColorScanManager : ScanManager, ITrackableEventHandler
{
	void Start()
	{
		foreach (var target in PlaceTargets())
		{
			target.GetComponent<TrackableBehaviour>().RegisterTrackableEventHandler(this);
		}
	}

	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
	{
		// Detected, tracked and extended-tracked all count as visible.
		SetTargetVisible(newStatus == TrackableBehaviour.Status.DETECTED
			|| newStatus == TrackableBehaviour.Status.TRACKED
			|| newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED);
	}
}
