/*
 * Copies a Vuforia trackable's visibility into a local flag and into the scan manager. Start
 * fetches the manager as a PuzzleScanManager and registers this handler.
 */
using UnityEngine;
using Vuforia;

public class PuzzleTrackerHandler : MonoBehaviour, ITrackableEventHandler
{
    public PuzzleScanManager m_scanManager;
    public bool visible;


    private void Start()
    {
        m_scanManager = Manager<ScanManager>.Instance as PuzzleScanManager;
        GetComponent<TrackableBehaviour>().RegisterTrackableEventHandler(this);
    }


    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        // Only DETECTED and TRACKED count as visible; any other status clears both flags.
        if (newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED)
        {
            visible = true;
            m_scanManager.IsVisible = true;
        }
        else
        {
            visible = false;
            m_scanManager.IsVisible = false;
        }

        Debug.Log("Target: " + visible);

    }
}
