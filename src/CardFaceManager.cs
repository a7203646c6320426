/*
 * Builds one combined pool of card face sprites from the six sets assigned in the editor, then
 * puts each set and the pool in random order. Awake has to size cardFaceMix before MergeArray
 * fills it. The pool is filled from the sets before they are shuffled, and the pool is then
 * shuffled on its own.
 */
using UnityEngine;
public class CardFaceManager : MonoBehaviour {

	public Sprite[] cardFaceSet1;
	public Sprite[] cardFaceSet2;
    public Sprite[] cardFaceSet3;
    public Sprite[] cardFaceSet4;
    public Sprite[] cardFaceSet5;
    public Sprite[] cardFaceSet6;
    public Sprite[] cardFaceMix;

    public int pickCardFaceSet;

    public void Awake ()
	{
        // The pool length is the sum of the six set lengths; for example, six sets of 4 sprites
        // give 24 slots.
        cardFaceMix = new Sprite[(cardFaceSet1.Length)+ (cardFaceSet2.Length) + (cardFaceSet3.Length) + (cardFaceSet4.Length) + (cardFaceSet5.Length) + (cardFaceSet6.Length)];
        MergeArray();

        ShuffleArray(cardFaceSet1);
        ShuffleArray(cardFaceSet2);
        ShuffleArray(cardFaceSet3);
        ShuffleArray(cardFaceSet4);
        ShuffleArray(cardFaceSet5);
        ShuffleArray(cardFaceSet6);
        ShuffleArray(cardFaceMix);

    }

    void MergeArray()
    {
        // count is the next free slot in cardFaceMix and carries over between loops, so set 2
        // starts right after set 1's last sprite, at index 4 if set 1 holds 4.
        int count = 0;
        for (int i = 0; i < cardFaceSet1.Length; i++)
        {
            cardFaceMix[count] = cardFaceSet1[i];
            count++;
        }
        for (int i = 0; i < cardFaceSet2.Length; i++)
        {
            cardFaceMix[count] = cardFaceSet2[i];
            count++;
        }
        for (int i = 0; i < cardFaceSet3.Length; i++)
        {
            cardFaceMix[count] = cardFaceSet3[i];
            count++;
        }
        for (int i = 0; i < cardFaceSet4.Length; i++)
        {
            cardFaceMix[count] = cardFaceSet4[i];
            count++;
        }
        for (int i = 0; i < cardFaceSet5.Length; i++)
        {
            cardFaceMix[count] = cardFaceSet5[i];
            count++;
        }
        for (int i = 0; i < cardFaceSet6.Length; i++)
        {
            cardFaceMix[count] = cardFaceSet6[i];
            count++;
        }
    }


    /// <summary>
    /// Fisher–Yates shuffle in place: each slot from the end down is swapped with a random slot at
    /// or before it. Random.Range with ints excludes the top bound, so i + 1 lets an element stay
    /// where it is.
    /// </summary>
    void ShuffleArray<T>(T[] arr)
    {
        for (var i = arr.Length - 1; i > 0; i--)
        {
            int randomNumber = Random.Range(0, i + 1);  // type - integer

            T t = arr[i];
            arr[i] = arr[randomNumber];
            arr[randomNumber] = t;
        }
    }
}
