/*
 * Scene singleton that is found or created on demand and routes alert button presses, named "1",
 * "2" or "3", to three assignable callbacks.
 */
using UnityEngine;

public class MobileNativeBehaviour : MonoBehaviour {
    private static MobileNativeBehaviour _instance;
    public static MobileNativeBehaviour instance
    {
        get
        {
            // The getter searches the scene first and only creates a new GameObject with this
            // component when none exists. It caches the result for later calls.
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<MobileNativeBehaviour>();
                if (_instance == null)
                {
                    GameObject holder = new GameObject(typeof(MobileNative).Name);
                    _instance = holder.AddComponent<MobileNativeBehaviour>();
                }
            }
            return _instance;
        }
    }

    public System.Action onClickButton1;
    public System.Action onClickButton2;
    public System.Action onClickButton3;

    /// <summary>
    /// Any other button name, or a callback left unassigned, does nothing.
    /// </summary>
    void OnClickAlert(string buttonName)
    {
        switch (buttonName)
        {
            case "1":
                if (onClickButton1 != null)
                {
                    onClickButton1();
                }
                break;
            case "2":
                if (onClickButton2 != null)
                {
                    onClickButton2();
                }
                break;
            case "3":
                if (onClickButton3 != null)
                {
                    onClickButton3();
                }
                break;
            default:
                break;
        }
    }

}
