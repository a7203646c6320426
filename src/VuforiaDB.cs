using UnityEngine;

/// <summary>
/// An unset VuforiaDB reads as Bellalin (0), not None (19).
/// </summary>
public enum VuforiaDB
{
	Bellalin,
	Cricket,
	Digits,
	Digits_Bordered,
	Dino,
	Dino_Bordered,
	Dino_Puzz,
	Jungle,
	Jungle_Bordered,
	Jungle_Puzz,
	Underwater,
	Underwater_Bordered,
	Underwater_Puzz,
	Wow,
	Wow_Puzz,
    Calroria,
	Birds_Bordered,
	Transport_Bordered,
	Transport_Bordered_Old,
	None
}
