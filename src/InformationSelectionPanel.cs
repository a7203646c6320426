using UnityEngine;

/// <summary>
/// Instruction screen; NotificationManager closes it with SetActive(false).
/// </summary>
public class InformationSelectionPanel : MonoBehaviour {

	public void Initialize() {
		gameObject.SetActive(true);
	}
}
