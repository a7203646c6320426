/*
 * Declares panel identifiers with None first at zero, so a default Panels value names no panel;
 * appending new members keeps existing values stable.
 */
using UnityEngine;

public enum Panels
{
	None,
	MainPanel,
	ArViewPanel,
	ColoringSheetPanel,
	DinoColorPanel,
	JungleSafariPanel,
	UnderwaterPanel,
	DigitsPanel,
	WowPanel,
	PuzzlePanel,
	FreeSheetPanel,
	LoadingPanel,
	HelpPanel,
	CricketPanel,
	BellalinPanel,
	PackChoosePanel,
	ChooseAgeScreen,
	BirdsPanel,
	TransportPanel,
	SuperBigPanel,
	SuperBigSheetPanel
}
