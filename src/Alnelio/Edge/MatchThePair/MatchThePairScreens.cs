/*
 * Declares the same two-value screen enum, Game then HowToPlay, in two separate namespaces.
 */
using UnityEngine;

namespace Alnelio.Edge.MatchThePair
{
	public enum MatchThePairScreens
	{
		Game,
        HowToPlay
	}
}

namespace Alnelio.Edge.MatchTheShape
{
	public enum MatchThePairScreens
	{
		Game,
        HowToPlay
	}
}
