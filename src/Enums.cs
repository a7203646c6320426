/*
 * Declares four enums with five minigame names each; Minigame and MinigameShortened both begin
 * with None and so have six members, while the other two have no None and list their names in a
 * different order.
 */
using UnityEngine;

public enum MinigameGOName
{
	Pair_Match_BundleGame,
	Match_the_pair_BundleGame,
	Connect_the_dots_BundleGame,
	Coloring_Book_BundleGame,
	Puzzle_Game_BundleGame
}

public enum MinigameName
{
	memorymatchbundlegame,
	matchpairbundlegame,
	connectdotsbundlegame,
	coloringbookbundlegame,
	puzzlebundlegame,
}

public enum Minigame
{
	None,
	ColoringBook,
	MatchThePair,
	PuzzleGame,
	ConnectTheDots,
	MemoryGame,
}

public enum MinigameShortened
{
	None,
	CB,
	MP,
	PG,
	CD,
	MG,
}
