using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bellalin registration form. Once the server has registered the user the form hides itself and
/// calls the action it was opened with.
/// </summary>
public class BellalinFormScript : MonoBehaviour
{
	public InputField m_nameField;
	public InputField m_phoneNumberField;
	public InputField m_emailField;
	public Text m_messageText;

	private System.Action m_onDone;

	/// <summary>
	/// Shows the form; onDone is called after a successful registration.
	/// </summary>
	public void Init(System.Action onDone)
	{
		m_onDone = onDone;
		m_messageText.text = string.Empty;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Refuses the form while any field is empty; otherwise sends it to the server.
	/// </summary>
	public void OnSubmit_BtnClicked()
	{
		if (m_nameField.text == string.Empty || m_phoneNumberField.text == string.Empty || m_emailField.text == string.Empty)
		{
			m_messageText.text = "Please fill in all the fields.";
			return;
		}
		m_messageText.text = string.Empty;
		StartCoroutine(BellalinApi.RegisterIterator(m_nameField.text, m_phoneNumberField.text, m_emailField.text, OnRegistered));
	}

	void OnRegistered(bool _success)
	{
		// A failed request leaves the form open with its entries, so the user can send it again.
		if (!_success)
		{
			m_messageText.text = "Registration failed. Please try again.";
			return;
		}
		// These keys also decide whether the main menu's login form is shown.
		PlayerPrefs.SetString("Name", m_nameField.text);
		PlayerPrefs.SetString("PhoneNumber", m_phoneNumberField.text);
		PlayerPrefs.SetString("Email", m_emailField.text);

		OnClose_BtnClicked();
		// The main menu's login form opens without Init, so it has no action to call.
		if (m_onDone != null)
		{
			m_onDone();
		}
	}

	/// <summary>
	/// Hides the form and the popup background behind it, as Back does.
	/// </summary>
	public void OnClose_BtnClicked()
	{
		Manager<NotificationManager>.Instance.m_bgImage.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
}
