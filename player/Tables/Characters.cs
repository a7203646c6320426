// The prefab table of the AR characters: what comes alive on each scanned sheet.
using System;
using UnityEngine;

namespace StandIn.Player
{
	public static partial class SceneTable
	{
		/// <summary>The character prefab of a target, or null for a plain model.</summary>
		static GameObject CharacterModel(string target) => null;

		static Assets.GameObjectFactory CharacterPrefab(string name) => null;
	}
}
