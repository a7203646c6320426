using UnityEngine;

/// <summary>
/// Info animation screen; NotificationManager closes it with SetActive(false).
/// </summary>
public class InfoAnimationScreen : MonoBehaviour {

	public void Initialize() {
		gameObject.SetActive(true);
	}
}
