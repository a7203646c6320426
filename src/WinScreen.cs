using UnityEngine;

/// <summary>
/// The quiz's win screen.
/// </summary>
public class WinScreen : MonoBehaviour
{
	/// <summary>
	/// Plays the win sound once the screen has been shown.
	/// </summary>
	public void ShowWinScreen()
	{
		Manager<SoundManager>.Instance.PlaySound(SoundManager.Sounds.Win);
	}
}
