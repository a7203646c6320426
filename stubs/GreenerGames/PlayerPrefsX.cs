// Stands in for GreenerGames' PlayerPrefsX (arrays in PlayerPrefs): a working replacement that stores an
// int array in PlayerPrefs as one string of comma-separated numbers.
using System;
using System.Globalization;
using UnityEngine;

namespace GreenerGames
{
	public static class PlayerPrefsX
	{
		/// <summary>The array stored under key; an empty array when there is none or it is not an int array.</summary>
		public static int[] GetIntArray(string key)
		{
			string stored = PlayerPrefs.GetString(key, string.Empty);
			if (string.IsNullOrEmpty(stored))
			{
				return new int[0];
			}
			string[] parts = stored.Split(',');
			int[] values = new int[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				if (!int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i]))
				{
					Debug.LogWarning("PlayerPrefsX: \"" + key + "\" does not hold an int array");
					return new int[0];
				}
			}
			return values;
		}

		/// <summary>Stores value under key; false (nothing stored) when value is null.</summary>
		public static bool SetIntArray(string key, int[] value)
		{
			if (value == null)
			{
				return false;
			}
			string[] parts = new string[value.Length];
			for (int i = 0; i < value.Length; i++)
			{
				parts[i] = value[i].ToString(CultureInfo.InvariantCulture);
			}
			PlayerPrefs.SetString(key, string.Join(",", parts));
			return true;
		}
	}
}
