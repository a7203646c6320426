using UnityEngine;
using UnityEngine.UI;
using com.alnelio.edge;

/// <summary>
/// Pop up.
/// </summary>
public class PopUp : MonoBehaviour {
	public GameObject m_parentGO;
	public Button m_button1, m_button2;
	public Text m_text1;

	/// <summary>
	/// Raises the close button clicked event.
	/// </summary>
	public void CloseBtnClicked()
	{
		// Closing goes through the UI handler's back action instead of hiding the parent here.
		Manager<GameManager>.Instance.uiHandler.OnBackBtnClicked();	
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close()
	{
		m_parentGO.SetActive(false);
	}
}
