/*
 * Swims this object forward at translation units per second with a sine-driven yaw wobble. It
 * turns around every two units of travel, and OnEnable returns it to its Awake position with the
 * count cleared.
 */
using UnityEngine;

public class FishMovement : MonoBehaviour {

    public float translation = 0.75f;
    public float rotation = 30f;

    Vector3 initPosition;
    float distance = 0f;

    void Update () {
        float distanceDelta = translation * Time.deltaTime;
        distance += distanceDelta;

        transform.Translate (0f, 0f, distanceDelta, Space.Self);
        transform.Rotate (0f, rotation * Mathf.Sin (Time.fixedUnscaledTime) * Time.deltaTime, 0f, Space.Self);

        int _distance = (int)distance;
        // The cast truncates, so the turn happens on the first frame distance reaches 2. At 0.75
        // units per second that is about every 2.7 s.
        if(_distance == 2) {
            Invert();
        }

    }

    void Awake () {
        initPosition = transform.localPosition;
    }

    void OnEnable () {
        Reset ();
    }

    void Reset () {
        distance = 0f;
        transform.localPosition = initPosition;
    }

    void Invert () {
        transform.Rotate (0f, 180f, 0f, Space.Self);
        distance = 0f;
    }
}
