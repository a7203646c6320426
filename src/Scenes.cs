/*
 * Declares thirteen scene identifiers, from MainUI at zero to ARCards at twelve.
 */
using UnityEngine;

public enum Scenes
{
	MainUI,
	Tutorial,
	Calroria,
	FreeSheet,
	ColouringSheet,
	Puzzles,
	MiniGames,
	Bellalin,
	Calroria_2_3,
	Calroria_3_4,
	Calroria_4_5,
	Calroria_5_6,
	ARCards
}
