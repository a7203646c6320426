using UnityEngine;

/// <summary>
/// Switches the memory game's card grids: level 0 to 4 are the 2x2, 2x3, 2x4, 3x4 and 4x4 grids.
/// </summary>
public class AnimManager : MonoBehaviour
{
	/// <summary>
	/// Set when a grid is shown; the shown grid's PanelManager deals its cards again and clears it.
	/// </summary>
	public bool nxtLevel;

	public void LevelManager(int level)
	{
		Scene_Manager scene = Scene_Manager.Instance;
		GameObject[] grids = { scene.level2x2, scene.level2x3, scene.level2x4, scene.level3x4, scene.level4x4 };
		for (int i = 0; i < grids.Length; i++)
		{
			grids[i].SetActive(i == level);
		}
		nxtLevel = true;
	}
}
