using UnityEngine;

/// <summary>
/// Holds the puzzle minigame's puzzles, one for each grid size, and shows the current size's
/// pieces only.
/// </summary>
public class PuzzleManager : MonoBehaviour
{
	public static PuzzleManager Instance;

	public PuzzleStruct[] m_puzzles;

	private PuzzleSize m_size = PuzzleSize.P_2x2;

	void Awake()
	{
		Instance = this;
		ShowPieces();
	}

	/// <summary>
	/// Moves on to the next grid size; the last one, P_5x5, stays.
	/// </summary>
	public void OnClick_Grid_Plus()
	{
		if (m_size < PuzzleSize.P_5x5)
		{
			m_size++;
		}
		ShowPieces();
	}

	/// <summary>
	/// Shows the pieces of the current size's puzzle and hides the others'.
	/// </summary>
	void ShowPieces()
	{
		foreach (PuzzleStruct puzzle in m_puzzles)
		{
			foreach (GameObject piece in puzzle.puzzle)
			{
				piece.SetActive(puzzle.size == m_size);
			}
		}
	}
}
