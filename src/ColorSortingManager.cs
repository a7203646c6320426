/*
 * Drives a colour-sorting round of seven pickups and two baskets. MStart records the pickups'
 * starting positions, plays the intro and then shows the repeat-sound panel. MyStart resets the
 * pickups and baskets and calls PickupColorAssigner, which gives each basket a random colour and
 * splits the pickups between them. Update watches attempts: at 8 it starts a new round and counts
 * it in totalAttempts, and after 5 rounds it shows the play-again panel. MStart must run before
 * MyStart, because MyStart restores positions from initialPos.
 */
using UnityEngine;
using System.Collections;

public class ColorSortingManager : MonoBehaviour {

   
	public Color[] myColors;

	public UnityEngine.UI.Image[] pickup;
	public UnityEngine.UI.Image[] basket;

	/// <summary>
	/// Colour codes 0 to 7 that match the switch cases in PickupColorAssigner. The array is
	/// shuffled each round and only its first two entries are used.
	/// </summary>
	public int[] colorTypes;

	/// <summary>
	/// Pickup indices, shuffled each round. The first seven decide which pickup gets which basket's
	/// colour.
	/// </summary>
	public int[] pickupPos;

	public ItemProperty myItemProperty;
    
    public GameObject startPanel, gamePanel;
    public GameObject playAgainPanel;
    public GameObject repeatSoundPanel;

    /// <summary>
    /// Starts at 1 in MyStart, so a round ends once attempts has been raised seven times, once per
    /// pickup.
    /// </summary>
    public int attempts;
    public int totalAttempts;

	public int obj1,obj2;

	public GameObject pickupParent;

	public Vector2[] initialPos;

	public Sprite blackCookie, blackMug;

	public Sprite cookie, mug;

    public AudioSource myAudioSource;

	public AudioClip introAudio, byeByeAudio, playAgainAudio, QuitAudio,comeBackAudio,areYouSureAudio;

	void Awake ()
	{ 

        startPanel.SetActive(true);
        playAgainPanel.SetActive(false);
        repeatSoundPanel.SetActive(false);

	}

	public void MStart()
	{

        totalAttempts = 0;

		myItemProperty = GetComponent<ItemProperty> ();

        startPanel.SetActive(false);
        playAgainPanel.SetActive(false);
        repeatSoundPanel.SetActive(false);

        myAudioSource.clip = introAudio;
        myAudioSource.Play();

        // Assumes at least seven pickups and seven initialPos entries.
        for (int i = 0; i < 7; i++) {

			initialPos [i] = pickup [i].gameObject.transform.localPosition;

		}

        // The repeat-sound panel appears once the intro clip has finished.
        Invoke("RepeatSoundPanel", introAudio.length);

	}

    public void RepeatSoundPanel()
    {

        startPanel.SetActive(false);
        playAgainPanel.SetActive(false);
        repeatSoundPanel.SetActive(true);
    }
    public void PlayAgain()
    {

        myAudioSource.clip = playAgainAudio;
        myAudioSource.Play();

        totalAttempts = 0;

        // PlayAgain does not call MStart, so the initialPos values from the first start are
        // reused.
        MyStart();

    }
    public void Quit()
    {
        StartCoroutine(QuitCoroutine());
    }

    /// <summary>
    /// Plays three clips back to back, waiting for each clip's length before starting the next.
    /// </summary>
    IEnumerator QuitCoroutine()
    {
        myAudioSource.clip = areYouSureAudio;
        myAudioSource.Play();

        yield return new WaitForSeconds(areYouSureAudio.length);



        myAudioSource.clip = byeByeAudio;
        myAudioSource.Play();

        yield return new WaitForSeconds(byeByeAudio.length);

        myAudioSource.clip = comeBackAudio;
        myAudioSource.Play();

        yield return new WaitForSeconds(comeBackAudio.length);
    }

    public void MyStart()
    {

        startPanel.SetActive(false);
        playAgainPanel.SetActive(false);
        repeatSoundPanel.SetActive(false);

        for (int i = 0; i < 7; i++) {

			// Passing false keeps the local values, so the stored local position is restored
			// exactly. This also pulls pickups back out of any basket they were parented to.
			pickup[i].gameObject.transform.SetParent (pickupParent.transform,false);
			pickup[i].transform.localPosition = initialPos[i];

			pickup [i].sprite = cookie;
			pickup [i].color = Color.white;

		}

		basket [0].sprite = mug;
		basket [0].color =  Color.white;

		basket [1].sprite = mug;
		basket [1].color =  Color.white;

        attempts = 1;

		PickupColorAssigner ();

    }

    void Update()
    {

        // Checked every frame. MyStart resets attempts to 1, which keeps this from firing twice
        // for the same round.
        if (attempts >= 8) {

            MyStart();
            totalAttempts++;

            print(totalAttempts);

        }

        // Stays true until PlayAgain resets totalAttempts, so the panels are set again on every
        // frame.
        if (totalAttempts == 5)
        {

            startPanel.SetActive(false);
            playAgainPanel.SetActive(true);
            repeatSoundPanel.SetActive(false);

        }


    }
    void PickupColorAssigner() {

	

		reshuffleInt (colorTypes);

		reshuffleInt (pickupPos);

		// The top of Range is exclusive, so obj1 is 1 to 5 and basket 1 gets 2 to 6 pickups.
		// Example: with obj1 = 3 and pickupPos starting 4, 0, 6, pickups 4, 0 and 6 go to basket 0
		// and the other four go to basket 1.
		obj1 = Random.Range (1, 6);

		// Only the first two shuffled codes are used, so the baskets differ when colorTypes holds
		// distinct values. A code outside 0 to 7 leaves that basket and its pickups as MyStart set
		// them.
		switch (colorTypes [0]) {

		case 0: 

			basket [0].color = myColors [0];

			basket [0].GetComponent<ItemProperty> ().color = ItemProperty.ColorType.Blue;

			SetColor1 (myColors [0], ItemProperty.ColorType.Blue);

			break;

		case 1:

			// Black is shown by swapping to black sprites instead of tinting, so myColors[1] is
			// not read.
			basket [0].sprite = blackMug;

			basket [0].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Black;

			for (int i = 0; i < obj1; i++) {

				pickup [pickupPos [i]].sprite = blackCookie;
				pickup [pickupPos [i]].GetComponent<ItemProperty> ().color = ItemProperty.ColorType.Black;

			}

			break;

		case 2: 

			basket [0].color = myColors [2];

			basket [0].GetComponent<ItemProperty> ().color = ItemProperty.ColorType.Green;

			SetColor1 (myColors [2], ItemProperty.ColorType.Green);

			break;

		case 3: 
		

			basket [0].color = myColors [3];

			basket [0].GetComponent<ItemProperty> ().color = ItemProperty.ColorType.Orange;

			SetColor1 (myColors [3], ItemProperty.ColorType.Orange);

			break;
		case 4: 
	

			basket [0].color = myColors [4];

			basket [0].GetComponent<ItemProperty> ().color = ItemProperty.ColorType.White;

			SetColor1 (myColors [4], ItemProperty.ColorType.White);

			break;

		case 5: 
		

			basket [0].color = myColors [5];

			basket [0].GetComponent<ItemProperty> ().color = ItemProperty.ColorType.Red;

			SetColor1 (myColors [5], ItemProperty.ColorType.Red);

			break;
		
		case 6: 
			

			basket [0].color = myColors [6];

			basket [0].GetComponent<ItemProperty> ().color = ItemProperty.ColorType.Violet;

			SetColor1 (myColors [6], ItemProperty.ColorType.Violet);

			break;

		
		case 7: 


			basket [0].color = myColors [7];

			basket [0].GetComponent<ItemProperty> ().color = ItemProperty.ColorType.Yellow;

			SetColor1 (myColors [7], ItemProperty.ColorType.Yellow);

			break;

		}

		switch(colorTypes[1])
		{
		case 0: 

			basket [1].color = myColors [0];

			basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Blue;

			SetColor2(myColors[0], ItemProperty.ColorType.Blue);
		
			break;

		case 1:

			basket [1].sprite = blackMug;

			basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Black;

			// Uses the same split as SetColor2: the shuffled positions from obj1 up to 6.
			for (int i = obj1; i < 7; i++) {

				pickup [pickupPos [i]].sprite = blackCookie;
				pickup [pickupPos [i]].GetComponent<ItemProperty> ().color = ItemProperty.ColorType.Black;

			}

			break;

		case 2: 

			basket [1].color = myColors [2];

			basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Green;

			SetColor2(myColors[2], ItemProperty.ColorType.Green);

			break;

		case 3: 

			basket [1].color = myColors [3];

			basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Orange;

			SetColor2(myColors[3], ItemProperty.ColorType.Orange);
			
			break;
		case 4: 
			
			basket [1].color = myColors [4];

			basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.White;

			SetColor2(myColors[4], ItemProperty.ColorType.White);
			
			break;
		
		case 5: 

			basket [1].color = myColors [5];

			basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Red;

			SetColor2(myColors[5], ItemProperty.ColorType.Red);
			
			break;

		case 6: 

			basket [1].color = myColors [6];

			basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Violet;

			SetColor2(myColors[6], ItemProperty.ColorType.Violet);
			
			break;

		
		case 7: 

			basket [1].color = myColors [7];

			basket[1].GetComponent<ItemProperty>().color = ItemProperty.ColorType.Yellow;

			SetColor2(myColors[7], ItemProperty.ColorType.Yellow);
			
			break;

		}

	}

	public void SetColor1(Color tint,ItemProperty.ColorType colorType) {
	
		for (int i = 0; i < obj1; i++) {
		
			pickup [pickupPos[i]].color = tint;
			pickup [pickupPos[i]].GetComponent<ItemProperty>().color = colorType;

		}
	
	}

	public void SetColor2(Color tint,ItemProperty.ColorType colorType) {

		for (int i = obj1; i < 7; i++) {

			pickup [pickupPos[i]].color = tint;
			pickup [pickupPos[i]].GetComponent<ItemProperty>().color = colorType;

		}

	}


	/// <summary>
	/// Shuffles in place: each slot swaps with a random slot at or after it, so every ordering can
	/// come out.
	/// </summary>
	void reshuffleInt(int[] arr) {

		for (int i = 0; i<arr.Length; ++i) {

			int temp = arr[i];
			int randomIndex = Random.Range(i, arr.Length);
			arr[i] = arr[randomIndex];
			arr[randomIndex] = temp;
		}

	}
	
}
