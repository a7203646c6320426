/*
 * Runs a letter-finding minigame in which letter clouds spawn every four seconds and the player
 * looks for a spoken target letter. Init destroys old clouds, shows the skip panel and plays the
 * intro, after which Initialize shuffles the characters array, starts the repeating
 * Alphabet_Generator and picks the first target with AssignAlphabet. Clouds are copied from a
 * template at one of the first four spawn points and take the shuffled letters in order, cycling
 * after 14. Update polls two counters that this class only resets: three wrong tries restore the
 * target text, and reaching six attempts shows game over and cancels every pending call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Alphabet_Manager : MonoBehaviour
{
	private CalroriaSceneManager_2_3 m_uiScript;

	private void Awake(){
		m_uiScript = GameObject.FindGameObjectWithTag (GameStrConst.SceneManager.ToString ()).GetComponent<CalroriaSceneManager_2_3>();
		m_uiScript.FixDependency (null, null, null, transform.parent.gameObject, this);
	}

	public void OnBack_BtnClicked(){
		// A paused game is left at normal speed, or the scene change that follows never ends.
		Time.timeScale = 1f;
		m_uiScript.OnBack_BtnClicked ();
	}

	public void OnHome_BtnClicked(){
		Time.timeScale = 1f;
		m_uiScript.OnHome_BtnCLicked ();
	}

	public void MinigameCompleted(){
		m_uiScript.MinigameCompleted ();
	}


	public GameObject alphabets;
	public GameObject parent_Panel;
	/// <summary>
	/// Reordered in place on each Initialize; only indices 0 to 13 are read, by clouds and by
	/// targets alike.
	/// </summary>
	public char[] characters;
	public float speed = 3;
	/// <summary>
	/// Clouds are written to slots 0 to 13, and DisableAlphabets walks all 15 to destroy what is
	/// left.
	/// </summary>
	public GameObject[] cloudsInstantiated = new GameObject[15];
	public Text myText;
	public GameObject[] spownPoints;
	public AudioSource _audioSource;
	public AudioClip _introAudio;
	public AudioClip _correctAudio;
	public AudioClip _wrongAudio;
	public AudioClip _findAudio;
	public AudioClip[] _alphabetsSound;
	private GameObject temp;
	/// <summary>
	/// i and t advance together for each spawned cloud and both return to 0 after the fourteenth; j
	/// is the next target index and e keeps the current one for MyTextAssign.
	/// </summary>
	public int i;
	public int j;
	public int t;
	public int e;
	private CloudBehaviour _myCloud;

	/// <summary>
	/// Set to 1 in Initialize; Update shows game over once it reaches 6.
	/// </summary>
	public int attempts;
	public GameObject m_skipPnl,
	m_gameOverPnl;
	public bool pause;
	public int falseAttempts;
	private bool m_gameStart;
	private string selectedAudio;

	private void CloseAllPanels(){
		Time.timeScale = 1f;
		m_skipPnl.SetActive (false);
		m_gameOverPnl.SetActive (false);
	}

	public void Init(){
		// Removes clouds left from an earlier run before the intro plays.
		if (cloudsInstantiated != null) {
			DisableAlphabets ();
		}
		// Stops the cloud generator and any pending start or help close before the intro is
		// scheduled again.
		CancelInvoke ();
		m_gameStart = false;
		CloseAllPanels ();
		m_skipPnl.SetActive (true);
		Invoke ("Initialize", PlayAudio (_introAudio));

		for (int x = 0; x < spownPoints.Length; x++) {
			Debug.Log (spownPoints [x].transform.localPosition);
		}
	}

	public float PlayAudio(AudioClip clip){
		_audioSource.clip = clip;
		_audioSource.Play ();
		return clip.length;
	}

	public void OnSkip_BtnCLicked(){
		Time.timeScale = 1f;
		// Cancels the pending start or help close; a running game's cloud generator goes on.
		CancelInvoke ("Initialize");
		CancelInvoke ("CloseAllPanels");
		_audioSource.Stop ();
		CloseAllPanels ();
		if(!m_gameStart){
			Initialize ();
		}
	}


	public void OnReplay_BtnClicked(){
		DisableAlphabets ();
		Initialize ();
	}

	public void OnHelp_BtnClicked(){
		CloseAllPanels ();
		// Invoke counts scaled time, so with timeScale at 0 the panel stays open until skip, back
		// or home restore normal speed; the intro audio still plays.
		Time.timeScale = 0;
		m_skipPnl.SetActive (true);
		Invoke ("CloseAllPanels", PlayAudio (_introAudio));
	}

	public void Initialize(){
		falseAttempts = 0;
		// Stopping the generator first keeps a replay from running two repeating spawners at once.
		CancelInvoke ("Alphabet_Generator");
		i = 0;
		// j starts at 0-2 and grows by 1-3 per target, wrapping within the 14 letters shown per
		// cycle.
		j = UnityEngine.Random.Range(0,3);
		t = 0;
		attempts = 1;
		CloseAllPanels ();
		reshuffle (characters);

		// First cloud after 1 s, then one every 4 s of scaled time, so PauseGame also halts
		// spawning.
		InvokeRepeating ("Alphabet_Generator", 1f, 4f);
		AssignAlphabet ();
		pause = false;
		m_gameStart = true;
	}

	void Update(){
		if (falseAttempts >= 3) {
			MyTextAssign ();
		}
		// Checked every frame; CancelInvoke stops further spawning once the game-over panel shows.
		if (attempts >= 6) {
			CloseAllPanels ();
			m_gameOverPnl.SetActive (true);
			CancelInvoke ();
		}
	}

	public void Alphabet_Generator(){

		// Range(0, 4) yields 0 to 3, so only the first four spawn points are used.
		var r = Random.Range (0, 4);
		print ("Spown" + r);
		print (r + "Time " + Time.time);
		cloudsInstantiated [t] = Instantiate (alphabets);
		cloudsInstantiated [t].SetActive (true);
		cloudsInstantiated [t].transform.SetParent (parent_Panel.transform, false);
		// SetParent with false keeps the template's local values, and the chosen spawn point's
		// local position then replaces the position.
		cloudsInstantiated[t].GetComponent<RectTransform>().localPosition = spownPoints[r].GetComponent<RectTransform>().localPosition;
		cloudsInstantiated [t].GetComponentInChildren<UnityEngine.UI.Text> ().text = characters [i].ToString ();
		cloudsInstantiated [t].transform.SetAsLastSibling();
		t++;//count for instantiated clones
		i++;//count for indexing Character
		// After the letter at index 13, both counters wrap to 0, so the next cycle reuses the same
		// 14 letters and array slots.
		if (i > 13) {
			i = 0;
			t = 0;
		}
	}


	public void AssignAlphabet(){
		myText.text = characters[j].ToString();
		Debug.Log (myText.text + "Index " + j);
		StartCoroutine (PlaySound (characters[j].ToString()));
		// The step is 1 to 3. With j = 12 and r = 3, e becomes 12 and j becomes 15 % 14 = 1.
		int r = UnityEngine.Random.Range (1, 4);
		e = j;
		j = (j + r) % 14;
	}

	public void OnRepeatAudio_BtnCLicked(){
		StartCoroutine (PlaySound(selectedAudio));
	}

	/// <summary>
	/// Remembers the letter for the repeat button, waits for the find prompt, then plays the
	/// letter's clip with PlayOneShot, leaving the source's clip unchanged. A to Z map to indices 0
	/// to 25, and any other string plays nothing after the prompt.
	/// </summary>
	public IEnumerator PlaySound(string character){
		selectedAudio = character;
		yield return new WaitForSeconds (PlayAudio (_findAudio));
		if(character != null){
			switch (character) {
			case "A":
				{
					_audioSource.PlayOneShot (_alphabetsSound [0]);
					break;
				}

			case "B":
				{
					_audioSource.PlayOneShot (_alphabetsSound [1]);
					break;
				}

			case "C":
				{
					_audioSource.PlayOneShot (_alphabetsSound [2]);
					break;
				}

			case "D":
				{
					_audioSource.PlayOneShot (_alphabetsSound [3]);
					break;
				}

			case "E":
				{
					_audioSource.PlayOneShot (_alphabetsSound [4]);
					break;
				}

			case "F":
				{
					_audioSource.PlayOneShot (_alphabetsSound [5]);
					break;
				}

			case "G":
				{
					_audioSource.PlayOneShot (_alphabetsSound [6]);
					break;
				}

			case "H":
				{
					_audioSource.PlayOneShot (_alphabetsSound [7]);
					break;
				}

			case "I":
				{
					_audioSource.PlayOneShot (_alphabetsSound [8]);
					break;
				}

			case "J":
				{
					_audioSource.PlayOneShot (_alphabetsSound [9]);
					break;
				}

			case "K":
				{
					_audioSource.PlayOneShot (_alphabetsSound [10]);
					break;
				}

			case "L":
				{
					_audioSource.PlayOneShot (_alphabetsSound [11]);
					break;
				}

			case "M":
				{
					_audioSource.PlayOneShot (_alphabetsSound [12]);
					break;
				}

			case "N":
				{
					_audioSource.PlayOneShot (_alphabetsSound [13]);
					break;
				}

			case "O":
				{
					_audioSource.PlayOneShot (_alphabetsSound [14]);
					break;
				}

			case "P":
				{
					_audioSource.PlayOneShot (_alphabetsSound [15]);
					break;
				}

			case "Q":
				{
					_audioSource.PlayOneShot (_alphabetsSound [16]);
					break;
				}

			case "R":
				{
					_audioSource.PlayOneShot (_alphabetsSound [17]);
					break;
				}

			case "S":
				{
					_audioSource.PlayOneShot (_alphabetsSound [18]);
					break;
				}

			case "T":
				{
					_audioSource.PlayOneShot (_alphabetsSound [19]);
					break;
				}

			case "U":
				{
					_audioSource.PlayOneShot (_alphabetsSound [20]);
					break;
				}

			case "V":
				{
					_audioSource.PlayOneShot (_alphabetsSound [21]);
					break;
				}

			case "W":
				{
					_audioSource.PlayOneShot (_alphabetsSound [22]);
					break;
				}

			case "X":
				{
					_audioSource.PlayOneShot (_alphabetsSound [23]);
					break;
				}

			case "Y":
				{
					_audioSource.PlayOneShot (_alphabetsSound [24]);
					break;
				}

			case "Z":
				{
					_audioSource.PlayOneShot (_alphabetsSound [25]);
					break;
				}
			}

		}
	}

	/// <summary>
	/// In-place shuffle; its local i and j shadow the fields of the same names, which stay
	/// untouched.
	/// </summary>
	void reshuffle(char[] arr){
		for (var i = 0; i < arr.Length; i++) {
			char temp = arr [i];
			int j = UnityEngine.Random.Range(i, arr.Length);
			arr[i] = arr[j];
			arr[j] = temp; 
		}
	}

	/// <summary>
	/// Null slots are skipped, so this is harmless on a fresh array or a second call.
	/// </summary>
	public void DisableAlphabets()
	{
		for(int i=0;i<15;i++)
		{
			if (cloudsInstantiated [i] != null) {
				Destroy (cloudsInstantiated [i]);
			}
		}
	}

	/// <summary>
	/// Uses e, the current target, because j has already moved to the next one.
	/// </summary>
	public void MyTextAssign(){
		myText.text = characters [e].ToString ();
	}

	/// <summary>
	/// Toggles between frozen and normal time; Update still runs at timeScale 0, so the game-over
	/// check continues.
	/// </summary>
	public void PauseGame(){
		if (!pause) {
			Time.timeScale = 0f;
			pause = true;
		} else {
			Time.timeScale = 1f;
			pause = false;
		}
	}
}
