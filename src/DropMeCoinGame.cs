using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// Place this script on the Image that you want to be able to drop draggable items into.
/// Requires that the receiving object have a Image component attached to it
/// (Approximately all UI elements have a Image component already attached
/// when they are created from the Unity menu.)
/// </summary>
public class DropMeCoinGame : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
	//When no longer receiving a Image this image will return to its normal color                                                      
	public Image containerImage;
	//When over a container that is ready to receive an image 
	//this script will cache the received image
	public Image receivingImage;
	//The color of the highlight when hovering over the receiving object                                         
	public Color highlightColor = Color.yellow;
	//Assigned when the OnEnable function is called
	//When OnEnable is called the containerImage gets cached
	//and the normalColor is assigned from the containerImage
	//
	//Will be whatever the assigned Images start color was
	private Color normalColor;

	public Image coin1;
	public Image coin2;
	public Image coin3;
	public Image coin4;
	public Image coin5;
	public Image coin6;

	private List<string> selectedCoins = new List<string>();

	Sprite emptySlotSprite;

	public RandomCoinGenerator randomGen;

	int droppedCount;

	// Use this for initialization
	void Start()
	{
		// The first slot's starting sprite is kept so validate can put every slot back to the
		// empty look.
		emptySlotSprite = coin1.sprite;
		droppedCount = 0;
	}

	// Update is called once per frame
	void Update()
	{
		// While the generator is busy with answer feedback, slot selection stops advancing.
		if (randomGen.interactable == false)
			return;
		
		// droppedCount counts coins dropped so far, so the next drop fills slot droppedCount+1.
		// After six drops it is 6 and there is no slot left, so a seventh drop is refused.
		switch (droppedCount)
		{
			case 5:
				receivingImage = coin6;
				break;
			case 4:
				receivingImage = coin5;
				break;
			case 3:
				receivingImage = coin4;
				break;
			case 2:
				receivingImage = coin3;
				break;
			case 1:
				receivingImage = coin2;
				break;
			case 0:
				receivingImage = coin1;
				break;
			default:
				receivingImage = null;
				break;
		}
	}

	public void OnEnable()
	{
		if (containerImage != null)
			normalColor = containerImage.color;
	}

	public void OnDrop(PointerEventData data)
	{
		if (randomGen.interactable == false)
			return;
		
		// The highlight from OnPointerEnter is cleared on every drop, even if the drop is refused
		// below.
		containerImage.color = normalColor;

		if (this.receivingImage == null)
			return;

		Sprite dropSprite = GetDropSprite(data);

		if (dropSprite != null)
		{
			GameObject dragged = data.pointerDrag;

			// The coin's value is read from its tag, so each dragged coin prefab must carry one of
			// the tags validate checks.
			selectedCoins.Add (dragged.tag);
			Destroy (dragged);
			// Any object named "icon" is removed as well. GameObject.Find returns only one match,
			// or null, which Destroy ignores.
			Destroy (GameObject.Find ("icon"));

			this.receivingImage.overrideSprite = dropSprite;

			// droppedCount only advances on an accepted drop, so a drop with no sprite does not skip
			// a slot.
			droppedCount++;
		}
	}

	#region IPointerEnterHandler implementation

	public void OnPointerEnter(PointerEventData data)
	{
		if (randomGen.interactable == false)
			return;

		if (containerImage == null)
			return;

		Sprite dropSprite = GetDropSprite(data);

		if (dropSprite != null)
			containerImage.color = highlightColor;
	}

	#endregion

	#region IPointerExitHandler implementation

	public void OnPointerExit(PointerEventData data)
	{
		if (randomGen.interactable == false)
			return;

		if (containerImage == null)
			return;

		containerImage.color = normalColor;
	}

	#endregion

	private Sprite GetDropSprite(PointerEventData data)
	{
		// Returning null here makes enter and drop both ignore the pointer while input is locked.
		if (randomGen.interactable == false)
			return null;

		var originalObj = data.pointerDrag;
		if (originalObj == null)
			return null;
		//We check for a dragMe component on the item we are dragging
		//so we can check if we are actually 
		//dragging the item.
		var dragMe = originalObj.GetComponent<DragMeCoinGame>();
		if (dragMe == null)
			return null;

		//The Image component of the item we are dragging
		//must then be grabbed so we can pull its sprite information
		var srcImage = originalObj.GetComponent<Image>();
		if (srcImage == null)
			return null;

		return srcImage.sprite;
	}
		
	/// <summary>
	/// Sums the dropped coins and compares the total with the target. For example coin5, coin2 and
	/// coin1 give 8. Tags outside the four known ones add nothing. With no coins dropped the sum is
	/// 0.
	/// </summary>
	public void validate ()
	{
		if (randomGen.interactable == false)
			return;
		
		int sum=0;

		for (int i = 0; i < selectedCoins.Count; i++) 
		{
			if (selectedCoins[i] == "coin1")
			{
				sum++;
			}
			else if (selectedCoins[i] == "coin2")
			{
				sum+=2;
			}
			else if (selectedCoins[i] == "coin5")
			{
				sum+=5;
			}
			else if (selectedCoins[i] == "coin10")
			{
				sum+=10;
			}
		}

		// Slots and the list are emptied before feedback starts, so a wrong answer begins again
		// from the first slot.
		droppedCount = 0;

		selectedCoins.Clear ();

		coin1.overrideSprite = emptySlotSprite;
		coin2.overrideSprite = emptySlotSprite;
		coin3.overrideSprite = emptySlotSprite;
		coin4.overrideSprite = emptySlotSprite;
		coin5.overrideSprite = emptySlotSprite;
		coin6.overrideSprite = emptySlotSprite;

		if (sum == RandomCoinGenerator.sum) 
		{
			Debug.Log ("Correct");
			// The coroutine runs on the generator so it keeps going on that object's lifetime, and
			// it locks input right away.
			randomGen.StartCoroutine (randomGen.CheckAnswer (true));
		} 
		else 
		{
			Debug.Log ("Incorrect");
			randomGen.StartCoroutine (randomGen.CheckAnswer (false));
		}
	}
}
