/*
 * Declares seventeen names as enum members; _Bordered keeps its leading underscore.
 */
using UnityEngine;

public enum GameStrConst
{
	noColor,
	SecCamera,
	GamePlay,
	Image,
	DownloadBtn,
	MovementPlane,
	_Bordered,
	GameOverPanel,
	Minigame,
	ARComponent,
	MinigameCam,
	SceneManager,
	Bar,
	InfoTxt,
	Scanned,
	Finish,
	ToCheck
}
