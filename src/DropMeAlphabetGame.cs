using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// An answer slot of the alphabetical-order game: a picture dropped on it gives the slot its sprite,
/// which AlphabeticalOrderGame.CheckAnswer reads.
/// </summary>
public class DropMeAlphabetGame : MonoBehaviour, IDropHandler
{
	public void OnDrop(PointerEventData data)
	{
		if (data.pointerDrag == null)
			return;

		Image dropImage = data.pointerDrag.GetComponent<Image> ();
		if (dropImage != null)
			GetComponent<Image> ().sprite = dropImage.sprite;
	}
}
