/*
 * Crawls this object forward in pulses after a start delay, and turns it around after each unit of
 * travel. Enabling it resets position and distance, then starts a coroutine that allows movement
 * after delay seconds. Each moving frame, the step is |cos| of unscaled time times x, and the
 * local z scale follows the same value clamped to 0.95 to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnailMovement : MonoBehaviour {

    public float x = 0.0005f;
    public float delay = 1.5f;

    Vector3 initPosition;
    float distance = 0f;
    bool move;

    float min = 0.95f, max = 1f;

    void Awake () {
        initPosition = transform.localPosition;
    }

    void OnEnable () {
        Reset ();
        StartCoroutine(Init ());
    }

    void Update () {
        if(move) {
            float distanceDelta = Mathf.Abs (Mathf.Cos (Time.fixedUnscaledTime));
            distance += distanceDelta * x;

            int _distance = (int)distance;
            // With x at 0.0005 and an average |cos| near 0.64, reaching 1 takes about 3100 frames.
            // The frame that reaches it only turns and does not move.
            if(_distance == 1) {
                Invert ();
                return;
            }

            transform.Translate (0f, 0f, distanceDelta * x, Space.Self);
            transform.localScale = new Vector3 (1f, 1f, Mathf.Clamp (distanceDelta, min, max));
        }
    }

    void Reset () {
        StopAllCoroutines ();
        distance = 0f;
        move = false;
        transform.localPosition = initPosition;
    }

    void Invert () {
        distance = 0f;
        transform.Rotate (Vector3.up, 180f, Space.Self);
    }

    void EnableMove () {
        move = true;
    }

    IEnumerator Init () {
        yield return new WaitForSeconds (delay);
        EnableMove();
    }
}
