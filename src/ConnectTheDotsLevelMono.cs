/*
 * Each time a level becomes active, shows again every animated dot under it that
 * ShowWinScreenOnDelay hid when the level was completed.
 */
using UnityEngine;

public class ConnectTheDotsLevelMono : MonoBehaviour
{
    private Animator[] points;

    private void Awake()
    {
        // Collected once in Awake, while the dots are still active, so later OnEnable calls can
        // find them even after they have been hidden.
        points = gameObject.GetComponentsInChildren<Animator>();
    }
    private void OnEnable()
    {
        foreach (Animator point in points)
        {
            point.gameObject.SetActive(true);
        }
    }
}
