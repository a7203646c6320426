// The tables of the partner scene (Bellalin) and its character.
using System;
using UnityEngine;

namespace StandIn.Player
{
	public static partial class SceneTable
	{
		static bool BellalinScene(string scene) => false;

		static Assets.GameObjectFactory BellalinPrefab(string name) => null;
	}
}
