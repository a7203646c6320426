/*
 * Destroys a line's GameObject as soon as the line is disabled, so hiding a line also removes it.
 */
using UnityEngine;

public class ConnectingLine : MonoBehaviour
{
    private void OnDisable()
    {
        Destroy(gameObject);
    }
}
