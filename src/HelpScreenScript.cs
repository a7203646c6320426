using UnityEngine;

/// <summary>
/// Help screen; NotificationManager closes it with SetActive(false).
/// </summary>
public class HelpScreenScript : MonoBehaviour {

	public void Initialize() {
		gameObject.SetActive(true);
	}
}
