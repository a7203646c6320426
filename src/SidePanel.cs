using UnityEngine;

/// <summary>
/// Side menu of the main screen.
/// </summary>
public class SidePanel : MonoBehaviour {

	public void Initialize() {
		gameObject.SetActive(true);
	}

	public void CloseSidePAnel() {
		gameObject.SetActive(false);
	}
}
