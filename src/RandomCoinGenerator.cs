/*
 * Deals a coin-counting round: six random coin prefabs are spawned into slots tagged "1" to "6",
 * and the sum of a random subset of them is shown as the target. Init plays the intro with the
 * skip panel up and calls Initialize when the clip ends, unless the skip button starts the round
 * sooner. interactable gates the drop target in DropMeCoinGame, whose validate compares its own
 * total with sum and starts CheckAnswer. A correct answer deals a new round until five have been
 * won; a wrong answer respawns the same coins through reset and keeps the same target.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class RandomCoinGenerator : MonoBehaviour 
{
	public GameObject[] coins;
	private GameObject[] selectedCoins;
	public GameObject text;

	/// <summary>
	/// Static so that DropMeCoinGame.validate can read the target without holding a reference.
	/// </summary>
	public static int sum;

	public GameObject m_skipPnl;
	public GameObject m_gameOverPnl;
	public AudioSource m_audioSource;
	public AudioClip m_introClip;
	public AudioClip m_correctAud;
	public AudioClip m_wrongAud;

	private bool gameStart = false;

	public bool interactable;

	//--------------------------------------------------------------------//
	private int[] coinChoices;
	private int totalAttempts;

	CalroriaSceneManager_5_6 m_uiScript;
	void Awake ()
	{
		// The scene needs an object tagged with the scene-manager name that carries
		// CalroriaSceneManager_5_6, or this throws at load.
		m_uiScript = GameObject.FindGameObjectWithTag(GameStrConst.SceneManager.ToString()).GetComponent<CalroriaSceneManager_5_6>();
		m_uiScript.FixDependency (null, null, null, null, null, transform.parent.gameObject, this);
		coinChoices = new int[6];
		selectedCoins = new GameObject[6];
	}

	public void OnBack_BtnClicked ()
	{
		m_uiScript.OnBack_BtnClicked ();
	}

	public void OnHome_BtnClicked()
	{
		m_uiScript.OnHome_BtnCLicked ();
	}

	public void MinigameCompleted()
	{
		m_uiScript.MinigameCompleted ();
	}

	public void Init ()
	{
		CloseAllPanels ();
		m_skipPnl.SetActive (true);
		gameStart = false;

		totalAttempts = 0;
		// Invoke waits for the clip length returned by PlayAudio before Initialize runs.
		Invoke ("Initialize", PlayAudio(m_introClip));
	}

	public void OnSkip_BtnCLicked ()
	{
		m_audioSource.Stop ();
		// Cancels the pending Initialize so the round is not dealt twice. gameStart keeps a skip
		// pressed after the round has started from dealing it again.
		CancelInvoke ();
		CloseAllPanels ();
		if (!gameStart)
			Initialize ();
	}

	public void OnHelp_BtnClicked ()
	{
		CloseAllPanels ();
		m_skipPnl.SetActive (true);
		// The panels close when the intro finishes; the round in progress is not dealt again.
		Invoke ("CloseAllPanels", PlayAudio(m_introClip));
	}

	public void OnReplay_BtnClicked ()
	{
		CloseAllPanels ();
		totalAttempts = 0;
		Initialize ();
	}

	void CloseAllPanels ()
	{
		m_skipPnl.SetActive (false);
		m_gameOverPnl.SetActive (false);
	}

	float PlayAudio (AudioClip clip)
	{
		m_audioSource.clip = clip;
		m_audioSource.Play ();
		return clip.length;
	}

	void Initialize ()
	{
		CloseAllPanels ();
		newScene ();
		gameStart = true;
		// Opens drag-and-drop input only after the new coins and the target exist.
		interactable = true;
	}

	public void newScene()
	{
		Debug.Log ("newScene");
		for(int i=0;i<selectedCoins.Length;i++)
		{
			try
			{
				Destroy (selectedCoins [i]);
			}
			catch
			{
				
			}
		}

		for(int i=0;i<selectedCoins.Length;i++)
		{
			// Only the first three prefabs can be picked, since the upper bound is exclusive. The
			// choices are kept in coinChoices so reset can rebuild the same coins.
			coinChoices [i] = Random.Range (0, 3);
			selectedCoins[i] = coins[coinChoices[i]];
			selectedCoins [i] = Instantiate (selectedCoins [i]);
			// Each coin is placed at, and parented to, the object tagged with its slot number. It
			// is then given unit scale so it keeps its prefab size under the slot.
			selectedCoins [i].transform.position = GameObject.FindGameObjectWithTag ((i + 1).ToString()).transform.position;
			try
			{
				selectedCoins [i].transform.SetParent (GameObject.FindGameObjectWithTag ((i + 1).ToString()).transform);
			}
			catch
			{
				
			}
			selectedCoins [i].transform.localScale = new Vector3 (1, 1, 1);
		}

		/*---------------------------------------To Calculate Sum and Display Text------------------------------------------*/

		int count = Random.Range (0, 5);
		// count is 0 to 4, so count+1 distinct slot indices from 0 to 4 are drawn; the loop ends
		// because at most five values are needed. The sixth coin is never part of the target. For
		// example, count 2 with list {3,0,4} and tags coin1, coin5 and coin2 gives a sum of 8.
		List<int> list = new List<int> ();

		int j = 0;
		do 
		{
			int slot = Random.Range (0, 5);

			if (!list.Contains (slot)) 
			{
				list.Add (slot);
				j++;
			} 
		} while (j <= count);

		sum=0;

		for (int i = 0; i <= count; i++) 
		{
			if (selectedCoins[list[i]].tag == "coin1")
				sum++;
			else if (selectedCoins[list[i]].tag == "coin2")
				sum+=2;
			else if (selectedCoins[list[i]].tag == "coin5")
				sum+=5;
			else if (selectedCoins[list[i]].tag == "coin10")
				sum+=10;
		}

		text.GetComponent<Text> ().text = sum.ToString();
	}

	/// <summary>
	/// Rebuilds the coins from the saved coinChoices without touching sum, so a retry faces the
	/// same coins and the same target.
	/// </summary>
	public void reset()
	{
		Debug.Log ("Reset");
		for(int i=0;i<selectedCoins.Length;i++)
		{
			try
			{
				Destroy (selectedCoins [i]);
			}
			catch
			{

			}
		}

		for(int i=0;i<selectedCoins.Length;i++)
		{
			selectedCoins[i] = coins[coinChoices[i]];
			selectedCoins [i] = Instantiate (selectedCoins [i]);
			selectedCoins [i].transform.position = GameObject.FindGameObjectWithTag ((i + 1).ToString()).transform.position;
			selectedCoins [i].transform.SetParent (GameObject.FindGameObjectWithTag ((i + 1).ToString()).transform);
			selectedCoins [i].transform.localScale = new Vector3 (1, 1, 1);
		}
	}

	public IEnumerator CheckAnswer (bool win)
	{
		// Blocks drops and hover while the feedback plays. On a win, Initialize reopens input; on
		// a loss, the last line does.
		interactable = false;
		if (win) 
		{
			// Adds an extra quarter second after the correct clip before the next round.
			yield return new WaitForSeconds (PlayAudio (m_correctAud) + 0.25f);
			totalAttempts++;
			if (totalAttempts == 5)
			{
				CloseAllPanels ();
				m_gameOverPnl.SetActive (true);
			}
			else
				Initialize ();
		}
		else
		{
			yield return new WaitForSeconds (PlayAudio (m_wrongAud));
			reset ();
			interactable = true;
		}
	}
}
