/*
 * Static wrappers over Unity PlayerPrefs that use the PlayerPrefKeys enum name as the key, with
 * fixed defaults for missing keys: an empty string, -1 for ints and 0 for floats.
 */
using GreenerGames;

public class PlayerPrefManager
{
public static string GetPlayerPrefString(PlayerPrefKeys _key)
{
return UnityEngine.PlayerPrefs.GetString(_key.ToString(), string.Empty);
}

public static int GetPlayerPrefInt(PlayerPrefKeys _key)
{
return UnityEngine.PlayerPrefs.GetInt(_key.ToString(), -1);
}

public static int[] GetPlayerPrefIntArray(PlayerPrefKeys _key)
{
// Int arrays are stored through PlayerPrefsX under the same enum-name key.
return PlayerPrefsX.GetIntArray(_key.ToString());
}

public static float GetPlayerPrefFloat(PlayerPrefKeys _key)
{
return UnityEngine.PlayerPrefs.GetFloat(_key.ToString(), 0);
}

public static bool GetPlayerPrefBool(PlayerPrefKeys _key)
{
// Bools are stored inverted: 0 reads as true and any other value as false. A missing key defaults
// to 1, so it reads false.
int val = UnityEngine.PlayerPrefs.GetInt(_key.ToString(), 1);
if (val == 0)// pref value is ZERO then say it is true.
return true;
else
return false;
}

public static void SetPlayerPrefString(PlayerPrefKeys _key, string _value)
{
UnityEngine.PlayerPrefs.SetString(_key.ToString(), _value);
}

public static void SetPlayerPrefInt(PlayerPrefKeys _key, int _value)
{
UnityEngine.PlayerPrefs.SetInt(_key.ToString(), _value);
}

public static void SetPlayerPrefIntArray(PlayerPrefKeys _key, int[] _value)
{
PlayerPrefsX.SetIntArray(_key.ToString(), _value);
}

public static void SetPlayerPrefFloat(PlayerPrefKeys _key, float _value)
{
UnityEngine.PlayerPrefs.SetFloat(_key.ToString(), _value);
}

/// <summary>
/// Writes 0 for true and 1 for false, the reverse of GetPlayerPrefBool.
/// </summary>
public static void SetPlayerPrefBool(PlayerPrefKeys _key, bool _value)
{
int val = 0;
if (!_value)
val = 1;
UnityEngine.PlayerPrefs.SetInt(_key.ToString(), val);
}

public static bool IsHasKey(PlayerPrefKeys _key)
{
if (UnityEngine.PlayerPrefs.HasKey(_key.ToString()))
return true;
else
return false;
}
}
