/*
 * Declares six modes; Coloring is an alias sharing ColoringSheet's value, zero.
 */
using UnityEngine;

public enum GameMode{
	ColoringSheet,  
	Puzzle,
	MiniGame,
	Calroria,
	ARCards,
	ScanMode,
	Coloring = ColoringSheet
}
