using UnityEngine;

/// <summary>
/// Root of the puzzle minigame's board; its child "New Sprite" is the picture shown as a hint.
/// </summary>
public class PuzzleController : MonoBehaviour
{
}
