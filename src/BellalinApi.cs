using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Calls to the Bellalin partner server; the user's registration id is kept in PlayerPrefs.
/// </summary>
public static class BellalinApi
{
	/// <summary>
	/// Address of the partner server, a setting; calls go to this address plus the call name.
	/// </summary>
	public static string ServerUrl = "http://localhost:8480/bellalin/";

	/// <summary>
	/// The id the server gave at registration, or an empty string before it.
	/// </summary>
	public static string ID
	{
		get
		{
			return PlayerPrefManager.GetPlayerPrefString(PlayerPrefKeys.BellalinID);
		}
	}

	public static bool IsUserRegistered()
	{
		return ID != string.Empty;
	}

	/// <summary>
	/// Registers the user; on the server's answer the returned id is saved as ID and callback gets
	/// true, on a failed request it gets false and nothing is saved.
	/// </summary>
	public static IEnumerator RegisterIterator(string _name, string _phoneNumber, string _email, Action<bool> callback)
	{
		WWWForm form = new WWWForm();
		form.AddField("name", _name);
		form.AddField("phone", _phoneNumber);
		form.AddField("email", _email);
		return Post("register", form, _id => PlayerPrefManager.SetPlayerPrefString(PlayerPrefKeys.BellalinID, _id), callback);
	}

	/// <summary>
	/// Uploads the user's usage: videos watched, the scans of the four sheets, minigames played and
	/// the play time; callback gets whether the server took it.
	/// </summary>
	public static IEnumerator UpdateUserInfoIterator(int _videosWatched, int _sheet0, int _sheet1, int _sheet2, int _sheet3, int _miniGamesPlayed, string _playTime, Action<bool> callback)
	{
		WWWForm form = new WWWForm();
		form.AddField("id", ID);
		form.AddField("videosWatched", _videosWatched);
		form.AddField("sheet0", _sheet0);
		form.AddField("sheet1", _sheet1);
		form.AddField("sheet2", _sheet2);
		form.AddField("sheet3", _sheet3);
		form.AddField("miniGamesPlayed", _miniGamesPlayed);
		form.AddField("playTime", _playTime);
		return Post("updateUserInfo", form, null, callback);
	}

	/// <summary>
	/// Asks the partner to contact the user; on the server's answer BellalinHasContacted is saved and
	/// callback gets true, on a failed request it gets false.
	/// </summary>
	public static IEnumerator ContactUsIterator(Action<bool> callback)
	{
		WWWForm form = new WWWForm();
		form.AddField("id", ID);
		return Post("contactUs", form, _answer => PlayerPrefManager.SetPlayerPrefBool(PlayerPrefKeys.BellalinHasContacted, true), callback);
	}

	/// <summary>
	/// Sends the form to the server's call; its answer goes to answered (when given), then callback
	/// gets true, or false when the request failed.
	/// </summary>
	static IEnumerator Post(string _call, WWWForm _form, Action<string> answered, Action<bool> callback)
	{
		using (WWW www = new WWW(ServerUrl + _call, _form))
		{
			yield return www;

			if (www.error != null)
			{
				Debug.Log("Bellalin " + _call + " failed : " + www.error);
				if (callback != null)
				{
					callback(false);
				}
				yield break;
			}

			if (answered != null)
			{
				answered(www.text);
			}
			if (callback != null)
			{
				callback(true);
			}
		}
	}
}
