using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen shown while an asset bundle downloads; NotificationManager hides it when the download ends.
/// </summary>
public class DownloadProgressScript : MonoBehaviour
{
	public Text m_progressText;
	public Image m_progressBar;

	/// <summary>
	/// Shows the download screen at 0 % and returns its progress callback.
	/// </summary>
	public System.Action<float> Init ()
	{
		Progress(0);
		gameObject.SetActive(true);
		return Progress;
	}

	public void Progress(float amount){
		m_progressBar.fillAmount = amount;
		// Truncates, so 0.999 reads as 99 %.
		m_progressText.text = string.Empty + (int)(amount * 100) + " %";
	}
}
