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
        // LookAt points the object's forward axis at the camera.
        transform.LookAt(m_camera.transform);
    }
}
