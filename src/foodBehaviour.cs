using UnityEngine;
using Vuforia;

public class foodBehaviour : MonoBehaviour, ITrackableEventHandler
{
    public static System.Action<Vector3> foodFound;

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        // Only the TRACKED status triggers the event. Other statuses are ignored.
        if (newStatus == TrackableBehaviour.Status.TRACKED)
        {
            Debug.Log("food found");
            // foodFound must have a subscriber by then, otherwise Invoke throws a
            // NullReferenceException.
            foodFound.Invoke(transform.position);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Requires a TrackableBehaviour on this object or on one of its parents.
        GetComponentInParent<TrackableBehaviour>().RegisterTrackableEventHandler(this);
    }

    void OnDestroy()
    {
        // The trackable may outlive this object, so the handler is released with it.
        GetComponentInParent<TrackableBehaviour>().UnregisterTrackableEventHandler(this);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
