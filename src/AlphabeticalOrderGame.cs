/*
 * Runs an alphabetical-ordering minigame over five rounds. Each round, ImageAssigner shuffles the
 * AlphabetsInfo entries and each entry's pictures, shows the first picture of the first four
 * entries as questions, records their letters in picOrder and resets the four answer images to a
 * placeholder sprite. CheckAnswer locks input and starts a coroutine that sorts picOrder and
 * compares each answer sprite name's first character with it. Wrong slots revert to the
 * placeholder and input reopens after the wrong clip; four matches finish a round, and the fifth
 * round shows the game-over panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class AlphabeticalOrderGame : MonoBehaviour
{
	private CalroriaSceneManager_5_6 m_uiScript;

	private void Awake(){
		m_uiScript = GameObject.FindGameObjectWithTag (GameStrConst.SceneManager.ToString ()).GetComponent<CalroriaSceneManager_5_6>();
		m_uiScript.FixDependency (null, null, null, transform.parent.gameObject, this);
	}

	public void OnBack_BtnClicked(){
		m_uiScript.OnBack_BtnClicked ();
	}

	public void OnHome_BtnClicked(){
		m_uiScript.OnHome_BtnCLicked ();
	}

	public void MinigameCompleted(){
		m_uiScript.MinigameCompleted ();
	}


	public AudioSource myAudioSource;
	public AudioClip introAudio;
	public AudioClip correctAud;
	public AudioClip wrongAud;
	/// <summary>
	/// Needs at least four entries, each with at least one picture.
	/// </summary>
	public AlphabetsInfo[] _Alphabet;
	public Image[] question;
	public Image[] answer;
	public Sprite mySprite;
	public GameObject m_skipPnl,
	m_gameOverPnl;
	private bool gameStart;
	/// <summary>
	/// False until the intro ends and while a check's audio plays, so repeated clicks cannot start
	/// overlapping checks.
	/// </summary>
	private bool interactable;

	/// <summary>
	/// Filled by ImageAssigner and sorted in place by each check; sorting an already sorted array
	/// leaves it unchanged.
	/// </summary>
	private char[] picOrder = new char[4];
	private int attempts;
	private int totalAttempts;

	public void Init(){
		totalAttempts = 0;
		gameStart = false;
		interactable = false;
		CloseAllPanels ();
		m_skipPnl.SetActive (true);
		Invoke ("Initialize", PlayAudio (introAudio));
	}

	public void OnSkip_BtnClicked(){
		CancelInvoke ();
		CloseAllPanels ();
		myAudioSource.Stop ();
		if(!gameStart){
			Initialize ();
		}
	}

	public void OnHelp_BtnCLicked(){
		CloseAllPanels ();
		m_skipPnl.SetActive (true);
		Invoke ("CloseAllPanels", PlayAudio (introAudio));
	}

	public void OnReplay_BtnClicked(){
		CloseAllPanels ();
		totalAttempts = 0;
		Initialize ();
	}

	private float PlayAudio(AudioClip clip){
		myAudioSource.clip = clip;
		myAudioSource.Play ();
		return clip.length;
	}

	private void CloseAllPanels(){
		m_skipPnl.SetActive (false);
		m_gameOverPnl.SetActive (false);
	}

	private void Initialize(){
		attempts = 0;
		CloseAllPanels ();
		ImageAssigner ();
		gameStart = true;
		interactable = true;
	}

	public void ImageAssigner(){
		// Resets every answer slot to the placeholder before new questions appear.
		for (int x = 0; x < 4; x++) {
			answer [x].sprite = mySprite;
		}
		_Alphabet = ReShuffle<AlphabetsInfo> (_Alphabet);
		for (int x = 0; x < _Alphabet.Length; x++) {
			_Alphabet [x].alphabetPic = ReShuffle<Sprite> (_Alphabet [x].alphabetPic);
		}
		for(int x=0;x<4;x++){
			question [x].sprite = _Alphabet [x].alphabetPic [0];
			picOrder [x] = _Alphabet [x].alphabet;
		}
	}

	public void CheckAnswer(){
		if (!interactable) {
			return;
		}
		interactable = false;
		StartCoroutine (CheckAnswerCoroutine ());
	}

	private IEnumerator CheckAnswerCoroutine(){
		SortCharArray(picOrder);
		bool win = false;
		// Counts matching slots for this check only; totalAttempts counts finished rounds.
		attempts = 0;
		for (int i = 0; i < 4; i++) {
			string picName = answer [i].GetComponent<Image> ().sprite.name;
			// Letters C, A, D, B sort to A, B, C, D, so slot 0 matches only a sprite whose name
			// starts with A; the comparison is case-sensitive.
			if (picName [0] == picOrder [i]) {
				attempts++;
				if (attempts == 4) {
					win = true;
					// Waits for the correct clip plus 0.3 s; Initialize then sets interactable
					// back to true for the next round.
					yield return new WaitForSeconds (PlayAudio (correctAud) + 0.3f);
					totalAttempts++;
					if (totalAttempts == 5) {
						CloseAllPanels ();
						m_gameOverPnl.SetActive (true);
					} else {
						Initialize ();
					}
				}
			} else {
				answer [i].sprite = mySprite;
			}
		}
		// Reached when any slot mismatched; the player may move pictures again only after the
		// wrong clip ends.
		if(!win){
			yield return new WaitForSeconds (PlayAudio (wrongAud));
			interactable = true;
		}
	}

	private static T[] ReShuffle<T>(T[] array){
		for (int i = 0; i < array.Length; i++) {
			T tmp = array [i];
			int r = Random.Range (i, array.Length);
			array [i] = array [r];
			array [r] = tmp;
		}
		return array;
	}

	/// <summary>
	/// Each pass moves the element at i + 1 leftward past larger ones, sorting by char code, so
	/// uppercase letters come before lowercase.
	/// </summary>
	private void SortCharArray(char[] word){
		for (int i = 0; i < word.Length - 1; i++) {
			for (int j = i + 1; j > 0; j--) {
				if (word [j] < word [j - 1]) {
					var temp = word [j - 1];
					word [j - 1] = word [j];
					word [j] = temp;
				}
			}
		}
	}

	/// <summary>
	/// Serializable lets these entries be edited as an array in the Unity inspector.
	/// </summary>
	[System.Serializable]
	public class AlphabetsInfo {
		public Sprite[] alphabetPic;
		public char alphabet;
	}
}
