/*
 * Contract for a minigame: initialize it, report a name string, return its main GameObject.
 */
using UnityEngine;

public interface IMinigame
{
	void Initialize();

	string GetName();

    GameObject GetMainGO();
}
