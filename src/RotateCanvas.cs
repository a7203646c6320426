using UnityEngine;

/// <summary>
/// Turns this object to face the given camera on every frame.
/// </summary>
public class RotateCanvas : MonoBehaviour
{
    public Camera m_camera;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The forward axis points away from the camera, so a world-space canvas shows its front.
        transform.LookAt(2 * transform.position - m_camera.transform.position);
    }
}
