/*
 * Loads this card's gameplay, keyed by the object's name, when it becomes visible, and unloads it
 * when it becomes invisible. Showing always shows the name's buttons, but skips loading and
 * switching the UI on when the name is already tracked. With test set, Escape runs the same path.
 */
using UnityEngine;

public class TestVisible : MonoBehaviour {

    SceneUIHandler sceneUIHandler;
    public bool test;

	// Use this for initialization
	void Start () {
        sceneUIHandler = SceneUIHandler.Instance;
	}

    void OnBecameVisible()
    {
        UI_IsVisible();
    }

    void OnBecameInvisible()
    {
            SceneUIHandler.Instance.SwitchUI(false);
            
            // Throws if this name is not tracked.
            LoadOnVisible.instance.UI_UnloadFromResource(transform.name);
    }

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape) && test) {
			UI_IsVisible();
		}
	}

    public void UI_IsVisible()
    {
        string name = transform.name;
        sceneUIHandler.UI_ShowAButtons(name);

        if(LoadOnVisible.instance.UI_HasValue(name))
        {
            return;
        }

        LoadOnVisible.instance.UI_LoadFromResource(transform.name);
        SceneUIHandler.Instance.SwitchUI(true);
    }
}
