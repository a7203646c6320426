// The tables of the learn games and the downloadable minigames (scene MiniGames).
using System;
using UnityEngine;

namespace StandIn.Player
{
	public static partial class SceneTable
	{
		static bool MinigameScene(string scene) => false;

		static Assets.GameObjectFactory MinigamePrefab(string name) => null;
	}
}
