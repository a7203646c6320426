/*
 * Declares three learning game kinds: Quiz, KnowMore and Spell, valued zero to two.
 */
using UnityEngine;

public enum LearnGames
{
	Quiz,
	KnowMore,
	Spell
}
