/*
 * Replays a one-shot swim. UI_DelayedMove puts this object back at the source with its start
 * scale, cancels any pending wait, then shows the fish after the delay. iTween moves it linearly
 * to the destination over time seconds while shrinking it to 90 percent, and the completion
 * callback hides the fish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FishMove : MonoBehaviour {
    Vector3 initScale;
    public Transform source;
    public Transform destination;

    public float delay;
    public float time;

    public GameObject fish;

	// Use this for initialization
	void Start () {
        initScale = transform.localScale;
        fish.SetActive(false);
    }

    public void UI_DelayedMove()
    {
        transform.position = source.position;
        transform.localScale = initScale;

        // A second press during the wait restarts the delay instead of queuing a second move.
        StopAllCoroutines();
        StartCoroutine("DelayedMove");
    }

    void OnComplete()
    {
        fish.SetActive(false);
    }
    
	IEnumerator DelayedMove () 
    {
        yield return new WaitForSeconds (delay);
        fish.SetActive(true);
        iTween.MoveTo(gameObject, iTween.Hash("position", destination, "time", time, "oncomplete", "OnComplete", "easeType", iTween.EaseType.linear));
        iTween.ScaleTo(gameObject, iTween.Hash("scale", initScale*0.9f, "time", time, "easeType", iTween.EaseType.easeOutQuad));
    }
}
