using UnityEngine;

/// <summary>
/// Holds the Calroria menu panels, which MainUiHandler's own panel fields do not cover.
/// </summary>
public class CalroriaMainUI : MonoBehaviour {

	public GameObject m_arViewPanel;
	public GameObject m_packChoosePanel;
	public GameObject m_chooseAgeScreen;

	/// <summary>
	/// Returns this script's panel for the value, or null for every panel it does not hold
	/// (None included).
	/// </summary>
	public GameObject GetCalroriaPanelGO(Panels panel) {
		switch (panel) {
		case Panels.ArViewPanel:
			return m_arViewPanel;
		case Panels.PackChoosePanel:
			return m_packChoosePanel;
		case Panels.ChooseAgeScreen:
			return m_chooseAgeScreen;
		default:
			return null;
		}
	}
}
