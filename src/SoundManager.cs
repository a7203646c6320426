using UnityEngine;

/// <summary>
/// Plays the win, wrong and button sounds of the minigames and keeps the app-wide mute setting.
/// </summary>
public class SoundManager : Manager<SoundManager>
{
	public enum Sounds { Win, Wrong }

	/// <summary>
	/// Raised with the new state whenever the mute setting is applied.
	/// </summary>
	public static event System.Action<bool> MuteAction;

	public AudioSource m_audioSource;
	public AudioClip m_winClip;
	public AudioClip m_wrongClip;
	public AudioClip m_buttonClip;

	/// <summary>
	/// Saved under PlayerPrefKeys.Mute, so it survives restarts; unsaved reads as not muted.
	/// Setting it silences or restores all sound and raises MuteAction.
	/// </summary>
	public bool Mute
	{
		get
		{
			return PlayerPrefManager.GetPlayerPrefBool(PlayerPrefKeys.Mute);
		}
		set
		{
			PlayerPrefManager.SetPlayerPrefBool(PlayerPrefKeys.Mute, value);
			ApplyMute(value);
		}
	}

	void Start() {
		// The saved setting is applied once the scene's listeners are enabled, so the menu icon
		// matches it from the start.
		ApplyMute(Mute);
	}

	public void PlaySound(Sounds _sound) {
		switch (_sound) {
		case Sounds.Win:
			Play(m_winClip);
			break;
		case Sounds.Wrong:
			Play(m_wrongClip);
			break;
		}
	}

	public void ButtonSound() {
		Play(m_buttonClip);
	}

	void Play(AudioClip _clip) {
		// A sound with no clip assigned is skipped.
		if (_clip == null) {
			return;
		}
		m_audioSource.PlayOneShot(_clip);
	}

	void ApplyMute(bool _mute) {
		// The listener volume silences every AudioSource in the app, not only this one.
		AudioListener.volume = _mute ? 0f : 1f;
		if (MuteAction != null) {
			MuteAction(_mute);
		}
	}
}
