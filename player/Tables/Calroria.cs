// The tables of the age-group scenes Calroria_2_3 … Calroria_5_6 and their gameplay prefabs.
using System;
using UnityEngine;

namespace StandIn.Player
{
	public static partial class SceneTable
	{
		static bool CalroriaScene(string scene) => false;

		static Assets.GameObjectFactory CalroriaPrefab(string name) => null;
	}
}
