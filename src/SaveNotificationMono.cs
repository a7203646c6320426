/*
 * Destroys its own object when UI_Destroy is called; DelayedDestroy does the same two seconds
 * after it starts as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class SaveNotificationMono : MonoBehaviour
{
    private const float m_delayInterval = 2.0f;
    // public interface to destroy this game object
    public void UI_Destroy()
    {
        Destroy(gameObject);
    }

    IEnumerator DelayedDestroy()
    {
        yield return new WaitForSeconds(m_delayInterval);
        UI_Destroy();
    }
}
