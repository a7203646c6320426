/*
 * Serializable struct pairing a GameObject array with a PuzzleSize and a solved flag.
 */
using UnityEngine;

public enum PuzzleSize
{
	P_2x2,
	P_3x3,
	P_4x4,
	P_5x5
}

[System.Serializable]
public struct PuzzleStruct
{
	public GameObject[] puzzle;
	public PuzzleSize size;
	public bool IsSolved;
}
