/*
 * One second after PlayFadeOnDelay, sets the sprite to white at alpha 30 of 255 (about 12%
 * opaque), calls the puzzle manager's grid handler, then hides its own object.
 */
using UnityEngine;
using System.Collections;

public class PuzzleHintSprite : MonoBehaviour {

	private Color32 m_translucent = new Color32 (255, 255, 255, 30 );

	private const float m_delay = 1f;

	public void PlayFadeOnDelay(){

		StartCoroutine (FadeOnDelay ());
	}
		
	IEnumerator FadeOnDelay()
	{
		

		yield return new WaitForSeconds (m_delay);

		this.gameObject.GetComponent<SpriteRenderer> ().color = m_translucent;

		PuzzleManager.Instance.OnClick_Grid_Plus ();

		gameObject.SetActive (false);
	}
}
