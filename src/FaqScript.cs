using UnityEngine;

/// <summary>
/// FAQ popup; NotificationManager closes it with SetActive(false).
/// </summary>
public class FaqScript : MonoBehaviour {

	public void Initialize() {
		gameObject.SetActive(true);
	}
}
