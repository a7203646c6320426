/*
 * Accepts drops onto a basket. When the dragged item's ItemProperty colour equals the basket's
 * colour, the item is moved to the drop point, parented under the basket, made visible and counted
 * in the sorting manager's attempts.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ColorSortingDropHandler : MonoBehaviour, IDropHandler

{

    /// <summary>
    /// Read in OnDrop to tell baskets from other items and to compare colours.
    /// </summary>
    ItemProperty m_itemType;

    ColorSortingManager2_3 mySortingManager;
    void Start()

    {

        mySortingManager = FindObjectOfType<ColorSortingManager2_3>();
        m_itemType = GetComponent<ItemProperty>();

    }

    public void OnDrop(PointerEventData data)
    {

        if (m_itemType.type == ItemProperty.ItemType.Basket)
        {

            if (data.pointerDrag != null && data.pointerDrag.GetComponent<ItemProperty>().color == m_itemType.color)
            { 
           
                data.pointerDrag.transform.position = data.position;

                data.pointerDrag.transform.SetParent(transform);
				mySortingManager.attempts++;

				print (mySortingManager.attempts);

				data.pointerDrag.GetComponent<UnityEngine.UI.Image> ().enabled = true;
            }

            if (data.pointerDrag != null)

            Debug.Log("Dropped object was: " + data.pointerDrag + " reciever name: " + this.gameObject.name);

        }

    }

}
