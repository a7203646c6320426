/*
 * Runs an addition minigame. Init shows the skip panel and plays the intro clip, then Initialize
 * starts the rounds when the clip ends or when skip is pressed. Each round, AssignQuestion draws
 * two numbers from 0 to 9, shuffles the answer Text slots, writes the sum into the first shuffled
 * slot and random decoys into the rest, and stores each value on the slot parent's AddGameDragMe.
 * CheckAnswer receives a chosen value and plays the wrong clip or runs CorrectAnswer, which either
 * asks a new question or shows the game-over panel. Back, home and completion calls go to the
 * scene manager found by tag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AddManager : MonoBehaviour {

	private CalroriaSceneManager_4_5 m_uiScript;

	private void Awake(){
		// The scene manager is looked up by tag and handed this game's parent object and script,
		// so the forwarding button handlers below depend on Awake having run.
		m_uiScript = GameObject.FindGameObjectWithTag (GameStrConst.SceneManager.ToString ()).GetComponent<CalroriaSceneManager_4_5>();
		m_uiScript.FixDependency (null, transform.parent.gameObject, this);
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

	public GameObject m_gameOverPnl;
	public GameObject m_skipPanel;
	public AudioClip m_introClip;
	public AudioClip m_correctClip;
	public AudioClip m_wringClip;
	public AudioClip m_plusClip;
	public AudioClip[] m_digitsClip;
	public AudioSource m_audSource;
	public Text m_quesFirstTxt;
	public Text m_questionSecondTxt;
	public Text m_finalAnsTxt;
	public Text[] m_answerTxts;
	private bool gameStart;

	private int m_firstNumber;
	private int m_secondNumber;
	private int m_answer;

	/// <summary>
	/// Counts correct answers, not failed tries; CorrectAnswer ends the game when it reaches 5.
	/// </summary>
	private byte m_maxAttempts;

	public void Init(){
		CloseAllPanels ();
		m_skipPanel.SetActive (true);
		gameStart = false;
		// PlaySound returns the clip length, so Initialize runs just as the intro ends unless skip
		// cancels it first.
		Invoke ("Initialize", PlaySound(m_introClip));
	}

	public void OnSkip_BtnClicked(){
		CancelInvoke ();
		CloseAllPanels ();
		m_audSource.Stop ();
		// Skip during a help replay only closes the panel, and a started game keeps its current
		// question.
		if (!gameStart) {
			Initialize ();
		}
	}

	public void OnHelp_BtnClicked(){
		CloseAllPanels ();
		m_skipPanel.SetActive (true);
		Invoke ("CloseAllPanels", PlaySound(m_introClip));
	}

	public void OnReplay_BtnClicked(){
		Initialize ();
	}

	private void Initialize(){
		m_maxAttempts = 0;
		CloseAllPanels ();
		CancelInvoke ();
		AssignQuestion ();
		gameStart = true;
	}

	private void AssignQuestion(){
		m_finalAnsTxt.text = string.Empty;
		m_firstNumber = Random.Range (0, 10);
		m_secondNumber = Random.Range (0,10);
		m_quesFirstTxt.text = m_firstNumber.ToString ();
		m_questionSecondTxt.text = m_secondNumber.ToString ();
		m_answer = m_firstNumber + m_secondNumber;
		// Shuffle reorders the field's own array, so slot 0 is a different on-screen button each
		// round and always receives the correct sum.
		m_answerTxts = Shuffle<Text> (m_answerTxts);
		for (int i = 0; i < m_answerTxts.Length; i++) {
			m_answerTxts [i].transform.parent.GetComponent<Image> ().enabled = true;
			m_answerTxts [i].GetComponent<Text> ().enabled = true;
		}
		m_answerTxts [0].text = m_answer.ToString();
		m_answerTxts [0].transform.parent.GetComponent<AddGameDragMe> ().value = m_answer;
		for (int i = 1; i < m_answerTxts.Length; i++) {
			// Decoys range from 0 to 19, and one equal to the answer is redrawn for the same
			// index. For 4 + 5 = 9, a drawn 9 decrements i and the loop retries that slot.
			int decoy = Random.Range (0, 20);
			if (decoy == m_answer) {
				i--;
				continue;
			}
			m_answerTxts [i].text = decoy.ToString ();
			m_answerTxts [i].transform.parent.GetComponent<AddGameDragMe> ().value = decoy;
		}

	}

	public bool CheckAnswer(int answer){
		if(answer == m_answer){
			StartCoroutine (CorrectAnswer());
			return true;
		}else{
			PlaySound (m_wringClip);
			return false;
		}
	}

	private IEnumerator CorrectAnswer(){
		m_finalAnsTxt.text = m_answer.ToString ();
		// The next question or the game-over panel waits until the correct clip has finished.
		yield return new WaitForSeconds (PlaySound (m_correctClip));
		m_maxAttempts++;
		if (m_maxAttempts == 5) {
			CloseAllPanels ();
			m_gameOverPnl.SetActive (true);
		} else {
			AssignQuestion ();
		}
	}

	private T[] Shuffle<T>(T[] array){
		for (int i = 0; i < array.Length; i++) {
			T tmp = array [i];
			// Random.Range with ints excludes the maximum, so r falls in [i, Length) and each
			// element is swapped with itself or a later one.
			int r = Random.Range (i, array.Length);
			array [i] = array [r];
			array [r] = tmp;
		}
		return array;
	}

	private void CloseAllPanels(){
		m_gameOverPnl.SetActive (false);
		m_skipPanel.SetActive (false);
	}

	private float PlaySound(AudioClip clip){
		m_audSource.clip = clip;
		m_audSource.Play ();
		// Returns the length in seconds, which callers use as delays.
		return clip.length;
	}
}
