using UnityEngine;

/// <summary>
/// Keeps the puzzle minigame's grid size.
/// </summary>
public class PuzzleManager : MonoBehaviour
{
	public static PuzzleManager Instance;

	/// <summary>
	/// Pieces per side of the puzzle.
	/// </summary>
	public int m_gridSize = 2;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Moves on to the next grid size, one piece more per side.
	/// </summary>
	public void OnClick_Grid_Plus()
	{
		m_gridSize++;
	}
}
