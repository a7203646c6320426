/*
 * A persistent object that asks SomeUtil to say hello when H is pressed and loads the next level
 * when N is pressed.
 */
using UnityEngine;

public class RedCube : MonoBehaviour {

	const string STRING_LEVEL_NEXT = "pm_test2";

	public static RedCube Instance;

	// Use this for initialization
	void Awake () {
		Instance = this;
        // Keeps this object alive across scene loads, so Instance still points to it after N loads
        // the next level.
        DontDestroyOnLoad(this);
	}

	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.H))
        {
            SomeUtil.Instance.SayHello();
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(STRING_LEVEL_NEXT);
        }
    }

    public void SayRed()
    {
        Debug.LogError("Red!");
    }
}
