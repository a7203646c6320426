/*
 * Runs a pairs-matching board. Start shuffles the card objects and gives each consecutive pair the
 * same value. CheckCards collects cards in state 2; once two are found, a coroutine compares them,
 * sets them to 3 on a match or back to 1 otherwise, and counts matches down to a win. Update
 * watches AnimManager's nxtLevel flag to reset the board.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelManager : MonoBehaviour 
{
    public Sprite cardback;
    public GameObject[] cards;
    /// <summary>
    /// Number of pairs still to find; it counts down during play and ResetCards restores it from
    /// myMatches.
    /// </summary>
    public int matches;

    Scene_Manager mySceneManager;
    AnimManager myAnimManager;
    CardBehaviour myCardBehaviour;

    public int check = 1;

    int myMatches;

    /// <summary>
    /// Indices into cards, not the card objects.
    /// </summary>
    List<int> pickedCards = new List<int>();

    /// <summary>
    /// Method called first
    /// </summary>
    public void Awake()
	{
        // The starting pair count is copied here, before any play, so a reset can restore it.
        myMatches = matches;

        mySceneManager = FindObjectOfType<Scene_Manager>();
        myAnimManager = FindObjectOfType<AnimManager>();
        myCardBehaviour = FindObjectOfType<CardBehaviour>();
    }

    /// <summary>
    /// Started after Awake if enabled is set to true
    /// </summary>
    void Start()
	{
        // Shuffling before values are assigned puts each pair at random positions.
        ShuffleArray(cards);
        CardValueAssigner();
    }

	//Update is called once per frame
	void Update () 
	{
        if (myAnimManager.nxtLevel)
        {
            ResetCards();
            myAnimManager.nxtLevel = false;
        }
	}

    /// <summary>
    /// Assign card values
    /// </summary>
    public void CardValueAssigner()
    {
        int j = 0;
        // j walks cards two at a time. With matches = 3, cards 0 and 1 get value 0, cards 2 and 3
        // get 1, and cards 4 and 5 get 2, so cards needs at least 2 × matches entries.
        for (int i = 0; i < matches; i++)
        {
            for (int k = 0; k < 2; k++)
            { 
                cards[j].GetComponent<CardBehaviour>().cardValue = i;
                j++;
            }
        }
    }

    /// <summary>
    /// Checks the number of cards selected
    /// </summary>
    public void CheckCards()
    {
        for (int i = 0; i < cards.Length; i++)
        {
            if (cards[i].GetComponent<CardBehaviour>().state == 2)
            {
                pickedCards.Add(i);
            }
            // The check runs inside the loop, so the comparison starts as soon as the second
            // state-2 card is found.
            if (pickedCards.Count == 2)
            {
                CardComparison(pickedCards);
                // StartCoroutine runs Delay immediately up to its first yield, so the comparison
                // has already read pickedCards before it is cleared here.
                pickedCards.Clear();
            }
        }
    }

    /// <summary>
    /// Compare two selected cards
    /// </summary>
    public void CardComparison(List<int> pickedCards)
    {
        StartCoroutine(Delay(1));  
    }
   
    /// <summary>
    /// Reset the card to initial position
    /// </summary>
    public void ResetCards()
    {
        for (int i = 0; i < cards.Length; i++)
        {
            // State 1 and a cleared press flag with the card back sprite put every card face down
            // again.
            cards[i].GetComponent<CardBehaviour>().state = 1;
            cards[i].GetComponent<CardBehaviour>().isPress = false;
            cards[i].GetComponent<Image>().sprite = cardback;
        }

        check = 1;
        CardBehaviour.DO_NOT = false;
        matches = myMatches;
        // Start is called again to reshuffle and reassign values for the new round.
        Start();
    }

    /// <summary>
    /// Cards are shuffled in random order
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

    //Coroutine
    IEnumerator Delay(int delay)
    {
        int newState = 1;
        CardBehaviour.DO_NOT = true;

        if (cards[pickedCards[0]].GetComponent<CardBehaviour>().cardValue == cards[pickedCards[1]].GetComponent<CardBehaviour>().cardValue)
        {
            // On a match both cards get state 3 and one pair comes off the count; on no match they
            // return to state 1.
            newState = 3;
            matches--;

        
            //if all matches are found
            if (matches == 0)
            {
                Debug.LogError("Win");
                // The win panel and sound wait delay seconds, which is 1 when called from
                // CardComparison.
                yield return new WaitForSeconds(delay);

                mySceneManager.winPanel.SetActive(true);
                Scene_Manager.Instance.UI_PlayWinSound();
                mySceneManager.plusButton.SetActive(false);
                mySceneManager.minusButton.SetActive(false);
                ResetCards();
            }
        }
        for (int i = 0; i < pickedCards.Count; i++)
        {
            cards[pickedCards[i]].GetComponent<CardBehaviour>().state = newState;
            cards[pickedCards[i]].GetComponent<CardBehaviour>().FalseCheck();
        }
    }
    void ChangeLevel()
    {
    }
}
