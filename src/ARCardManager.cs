/*
 * Shows a card's content only while Vuforia sees its image target. Start hides the first child and
 * registers for tracking changes. Each change then turns that child on for detected, tracked or
 * extended-tracked states, and off for any other state.
 */
using UnityEngine;
using Vuforia;

public class ARCardManager : MonoBehaviour, ITrackableEventHandler{
	GameObject m_gameplay;

	// Use this for initialization
	void Start () {
		m_gameplay = transform.GetChild(0).gameObject;
		m_gameplay.SetActive (false);
		ImageTargetBehaviour imageTarget = GetComponent<ImageTargetBehaviour> ();
		imageTarget.RegisterTrackableEventHandler (this);
	}

	public void OnTrackableStateChanged (TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
	{
		if (newStatus == TrackableBehaviour.Status.DETECTED ||
			newStatus == TrackableBehaviour.Status.TRACKED ||
			newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED) {
			m_gameplay.SetActive (true);
        }else{
			m_gameplay.SetActive (false);
        }
	}
}
