/*
 * Declares three screen states: GamePlay, Pause and GameOver, valued zero to two.
 */
using UnityEngine;

public enum ScreenTypeCri{
	GamePlay,
	Pause,
	GameOver
}
