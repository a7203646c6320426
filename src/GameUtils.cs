using UnityEngine;

/// <summary>
/// Helpers shared by the learn games.
/// </summary>
public static class GameUtils
{
	/// <summary>
	/// Shuffles the array in place (Fisher–Yates) and returns it, so any order is equally likely.
	/// </summary>
	public static T[] Randomize<T>(T[] arr)
	{
		for (int i = arr.Length - 1; i > 0; i--)
		{
			int r = Random.Range(0, i + 1);
			T t = arr[i];
			arr[i] = arr[r];
			arr[r] = t;
		}
		return arr;
	}
}
