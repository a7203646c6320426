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

		using (WWW www = new WWW(ServerUrl + "register", form))
		{
			yield return www;

			if (www.error != null)
			{
				Debug.Log("Bellalin registration failed : " + www.error);
				if (callback != null)
				{
					callback(false);
				}
				yield break;
			}

			PlayerPrefManager.SetPlayerPrefString(PlayerPrefKeys.BellalinID, www.text);
			if (callback != null)
			{
				callback(true);
			}
		}
	}
}
