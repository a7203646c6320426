/*
 * Declares seven values from Idle at zero, with Math2 last after Repeat.
 */
using UnityEngine;

public enum CalroriaAnimEnums
{
	Idle,
	Intro,
	Math,
	Language,
	Awareness,
	Repeat,
    Math2
}
