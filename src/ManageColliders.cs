/*
 * Fits each wall's BoxCollider2D once at Start to width 20 and its RectTransform height plus 20,
 * so a wall 1080 high gets a 20 by 1100 collider.
 */
using UnityEngine;

/// <summary>
/// ADJUSTS THE COLLIDERS WITH DEVICE RESOLUTION
/// </summary>
public class ManageColliders : MonoBehaviour {
    public GameObject[] m_walls;

    void Start () {
        Init();
	}

    void Init() {
        foreach(GameObject go in m_walls) {
            Rect DeviceRect = go.GetComponent<RectTransform>().rect;
            BoxCollider2D bc = go.GetComponent<BoxCollider2D>();

            bc.size = new Vector2(20, DeviceRect.height + 20);
        }
    }
}
