using System;
using UnityEngine;

/// <summary>
/// Records how the partner scene is used: sheets scanned, minigames played, videos watched,
/// minigame time and play time. The totals are kept in PlayerPrefs, so each visit adds to them.
/// </summary>
public class BellalinRecorder : MonoBehaviour
{
	public static BellalinRecorder instance;

	/// <summary>
	/// Set when a minigame opens; its time is taken from here when it closes.
	/// </summary>
	public DateTime miniGameStartTime;

	private int[] m_sheetsScanned;
	private int m_miniGamesPlayed;
	private int m_videosWatched;
	private int m_miniGameTime;
	private float m_storedPlayTime;
	private float m_sessionPlayTime;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Starts recording for the registered user, from the totals stored so far (the device keeps one
	/// user's totals; the upload names the user itself).
	/// </summary>
	public void init(string _userId)
	{
		m_sheetsScanned = new int[4];
		int[] stored = PlayerPrefManager.GetPlayerPrefIntArray(PlayerPrefKeys.Bellalin_SheetsScanned);
		Array.Copy(stored, m_sheetsScanned, Mathf.Min(stored.Length, m_sheetsScanned.Length));

		m_miniGamesPlayed = PlayerPrefs.GetInt(PlayerPrefKeys.Bellalin_NumberOfTimesMiniGamePlayed.ToString(), 0);
		m_videosWatched = PlayerPrefs.GetInt(PlayerPrefKeys.Bellalin_NumberOfTimesVideoWatched.ToString(), 0);
		m_miniGameTime = PlayerPrefs.GetInt(PlayerPrefKeys.Bellalin_MiniGameTime.ToString(), 0);
		m_storedPlayTime = PlayerPrefManager.GetPlayerPrefFloat(PlayerPrefKeys.Bellalin_PlayTime);
		m_sessionPlayTime = 0;
	}

	/// <summary>
	/// Sheets: 0 cricketer, 1 designer, 2 engineer, 3 doctor.
	/// </summary>
	public void incrementNumberOfTimeSheetScanned(int _sheet)
	{
		m_sheetsScanned[_sheet]++;
	}

	public void incrementNumberOfTimesMiniGamePlayed()
	{
		m_miniGamesPlayed++;
		miniGameStartTime = DateTime.Now;
	}

	public void incrementNumberOfTimesVideoWatched()
	{
		m_videosWatched++;
	}

	/// <summary>
	/// Adds the minutes of one minigame play.
	/// </summary>
	public void UpdateMiniGameTime(int minutes)
	{
		m_miniGameTime += minutes;
	}

	/// <summary>
	/// The time played since the scene started; it replaces the last value given, so the session is
	/// counted once however often it is reported.
	/// </summary>
	public void UpdateBellalinPlayTime(TimeSpan _playTime)
	{
		m_sessionPlayTime = (float)_playTime.TotalMinutes;
	}

	/// <summary>
	/// Writes the totals to PlayerPrefs (play time in minutes).
	/// </summary>
	public void storeVariables()
	{
		PlayerPrefManager.SetPlayerPrefIntArray(PlayerPrefKeys.Bellalin_SheetsScanned, m_sheetsScanned);
		PlayerPrefManager.SetPlayerPrefInt(PlayerPrefKeys.Bellalin_NumberOfTimesMiniGamePlayed, m_miniGamesPlayed);
		PlayerPrefManager.SetPlayerPrefInt(PlayerPrefKeys.Bellalin_NumberOfTimesVideoWatched, m_videosWatched);
		PlayerPrefManager.SetPlayerPrefInt(PlayerPrefKeys.Bellalin_MiniGameTime, m_miniGameTime);
		PlayerPrefManager.SetPlayerPrefFloat(PlayerPrefKeys.Bellalin_PlayTime, m_storedPlayTime + m_sessionPlayTime);
	}
}
