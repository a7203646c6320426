/*
 * FlipCardFace stores the target sprite and raises the Animator's Flip flag; FlipImage later
 * applies that sprite to the Image and clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardFlip : MonoBehaviour {

	Animator myAnimator;
	Sprite image;

	public void Awake ()
	{
		myAnimator = GetComponent<Animator>();
	}

	public void FlipCardFace(Sprite endImage)
	{
		myAnimator.SetBool("Flip", true);
		image = endImage;
	}

	public void FlipImage()
	{
		GetComponent<Image>().sprite = image;
		myAnimator.SetBool("Flip", false);
	}
}
