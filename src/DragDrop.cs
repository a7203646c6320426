using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A picture of the colour-sort game. Dropped on a basket it is put into it and stops dragging;
/// dropped anywhere else it goes back to where it was picked up.
/// </summary>
public class DragDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    Vector3 m_startPos;

    public void OnBeginDrag(PointerEventData data)
    {
        m_startPos = transform.position;
    }

    public void OnDrag(PointerEventData data)
    {
        transform.position = data.position;
    }

    public void OnEndDrag(PointerEventData data)
    {
        ItemProperty basket = data.pointerEnter != null ? data.pointerEnter.GetComponent<ItemProperty>() : null;
        if (basket != null && basket.type == ItemProperty.ItemType.Basket)
        {
            // ImageManager reads the basket's children on a check and enables this again for
            // the pictures it sends back.
            transform.SetParent(basket.transform);
            enabled = false;
        }
        else
        {
            transform.position = m_startPos;
        }
    }
}
