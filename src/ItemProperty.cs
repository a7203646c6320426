/*
 * Holds the tags that the sorting games compare: an item's role, its colour and a pickup number.
 */
using UnityEngine;

public class ItemProperty : MonoBehaviour
{
    public enum ItemType
    {
        PickUp,
        Basket,
        Duplicate
    }
    public enum ColorType
    {
        Red,
        Blue,
        Green,
        Orange,
        Black,
        Yellow,
        White,
        Violet,
        Brown
    }
    public int pickupNumber;
    public ItemType type;
    public ColorType color;
}
