/*
 * Declares ten members with None last at nine, so a default value reads as Animals.
 */
using UnityEngine;

public enum UImoduleName
{
	Animals,
	Dino,
	Cricket,
	Underwater,
	Digits,
	Monuments,
	Bellalin,
	Birds,
	Transport,
	None,
}
