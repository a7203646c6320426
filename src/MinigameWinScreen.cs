/*
 * Hides a win screen after a delay or from a button, and the three flags decide what hiding also
 * does. A puzzle screen makes the puzzle's hint sprite opaque white and adds a fade component to
 * it. A pair screen asks the scene manager to change level. Every path deactivates this object.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;

using System.Collections.Generic;
using Alnelio.Edge;

using com.alnelio.edge;

public class MinigameWinScreen : MonoBehaviour
{
	public bool isPuzzleWinScreen;
	public bool isPairWinScreen;
	public bool isMatchScreen;

	private Color32 m_white = new Color32(255, 255, 255, 255);

	/// <summary>
	/// Static, so one delay is shared by all win screens.
	/// </summary>
	public static float m_delay = 2.5f;

	// Hide the win screen automatically after a delay
	void OnEnable()
	{
		// Match screens wait for UI_HideWinScreen; other screens start the timer again each time
		// they are enabled.
		if (!isMatchScreen)
			StartCoroutine (HideOnDelay ());
	}

	IEnumerator HideOnDelay()
	{
		yield return new WaitForSeconds (m_delay);

		HideWinScreen ();
	}
	// hide the win screen.  Go load the next level.
	public void UI_HideWinScreen()
	{
		HideWinScreen();
	}

	public void HideWinScreen()
	{
		// The puzzle flag is checked first, so it wins when both flags are set.
		if (isPuzzleWinScreen)
		{
			PuzzleController controller = GameObject.FindObjectOfType<PuzzleController>();
			if (controller != null)
			{
				Transform sprite = controller.transform.Find ("New Sprite");

				if (sprite != null)
				{
					sprite.GetComponent<SpriteRenderer> ().color = m_white;

					PuzzleHintSprite fadeComponent = sprite.gameObject.AddComponent<PuzzleHintSprite> ();
					fadeComponent.PlayFadeOnDelay ();
				}
			}
			this.gameObject.SetActive(false);

		}
		else if (isPairWinScreen)
		{
			Scene_Manager.Instance.ChangeLevel(true);

			this.gameObject.SetActive(false);
		}
		else
		{
			this.gameObject.SetActive(false);
		}


	}
}
