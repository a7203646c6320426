/*
 * Runs a sound-matching round loop: after an intro clip, a letter is shown and voiced, four
 * picture buttons are filled, and the player must pick the two pictures that belong to that
 * letter. Init plays the intro and schedules Initialize, which the skip button can call early.
 * Initialize shuffles the letters and the placeholders and deals a new round. OnOptionClicked
 * collects two picks and then starts the CheckAnswer coroutine, which either moves to the next
 * round or re-enables the buttons for another try. Five correct rounds lead to GameOver.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BeginSoundGame : MonoBehaviour {

	/// <summary>
	/// One letter entry. Initialize reads m_images[0] and m_images[1] when a letter is the winner,
	/// and m_images[0] when it is a distractor, so each entry needs at least two sprites.
	/// </summary>
	[System.Serializable]
	public class Alphabets{
		public Sprite[] m_images;
		public char m_letter;
		public AudioClip m_audio;
        
    }

    public Alphabets[] m_characters;
    public Image[] m_imagePlaceHolder;
    public Text m_mainTxt;
    public AudioSource myAudioSource;
    public AudioClip m_introAudio;
    public AudioClip m_correctAudio;
    public AudioClip m_wrongAudio;
    public GameObject m_gamePanel;
    public GameObject m_gameOverPanel;
    public GameObject m_skipPanel;

    Alphabets m_winningAlphabet;
    /// <summary>
    /// Count of picks made in the current round, from 0 to 2. While it is 2, OnOptionClicked
    /// ignores further clicks, including during the audio wait in CheckAnswer.
    /// </summary>
    byte m_optionSelected;
    Image[] m_optionSprites;
    /// <summary>
    /// Correct rounds so far; reaching 5 ends the game.
    /// </summary>
    byte m_totalAttempts;
    bool gameStart;

    CalroriaSceneManager_3_4 m_uiScript;
    AudioClip m_repeatClip;

    void Awake(){
        m_uiScript = GameObject.FindGameObjectWithTag(GameStrConst.SceneManager.ToString()).GetComponent<CalroriaSceneManager_3_4>();
        m_uiScript.FixDependency(null, null, null, transform.parent.gameObject, this, null, null, null);

    }

    public void OnBack_BtnClicked()
    {
        m_uiScript.OnBack_BtnClicked();

    }

    public void OnHome_BtnClicked()
    {
        m_uiScript.OnHome_BtnCLicked();
    }

    public void MinigameCompleted()
    {
        m_uiScript.MinigameCompleted();
    }
    void CloseAllPanel(){
       
        
        m_skipPanel.SetActive(false);
        m_gameOverPanel.SetActive(false);
    }
    float PlayAudio(AudioClip clip){
        myAudioSource.clip = clip;
        myAudioSource.Play();
        return clip.length;
    }

    public void Init(){
       foreach (Image img in m_imagePlaceHolder)
        {
            img.sprite = null;
            img.gameObject.transform.parent.gameObject.GetComponentInChildren<Text>().text = string.Empty;
        }
        gameStart = false;
        
        m_mainTxt.text =string.Empty;
        CloseAllPanel();
        m_skipPanel.SetActive(true);
        m_totalAttempts = 0;
        // Invoke waits for the intro clip length returned by PlayAudio before dealing the first
        // round.
        Invoke("Initialize", PlayAudio(m_introAudio));
    }
    
	public void OnHelp_BtnClicked(){
		m_skipPanel.SetActive (true);
        Invoke("CloseSkipScreen", PlayAudio(m_introAudio));
    }

    void CloseSkipScreen(){
        m_skipPanel.SetActive(false);
    }

    public void OnSkipBtnClicked(){
        // Cancels the pending Initialize or CloseSkipScreen so it does not run again after the
        // skip.
        CancelInvoke();
        myAudioSource.Stop();
        CloseAllPanel();
        // When help is skipped during a running game, only the panels close and the current round
        // is kept.
        if (!gameStart)
            Initialize();
        
    }
    public void Initialize(){

        m_skipPanel.SetActive(false);
        gameStart = true;
        CloseAllPanel();
      
        for (int i = 0 ; i < m_imagePlaceHolder.Length; i++){
            
                m_imagePlaceHolder[i].gameObject.transform.parent.GetComponent<Button>().interactable = true;
        }
        // Both arrays are shuffled in place, so the winner is a random letter and its two pictures
        // land on random buttons. This needs at least three letters and four placeholders.
        m_characters = reshuffle(m_characters);
        m_imagePlaceHolder = reshuffle(m_imagePlaceHolder);
        m_winningAlphabet = m_characters[0];

        for (int i = 0; i < 2; i++)
        {
            m_imagePlaceHolder[i].sprite = m_winningAlphabet.m_images[i];
            m_imagePlaceHolder[i].gameObject.transform.parent.gameObject.GetComponentInChildren<Text>().text = m_imagePlaceHolder[i].sprite.name;
        }
        // Placeholders 2 and 3 get the first picture of two other letters as distractors.
        m_imagePlaceHolder[2].sprite = m_characters[1].m_images[0];
        m_imagePlaceHolder[2].gameObject.transform.parent.gameObject.GetComponentInChildren<Text>().text = m_imagePlaceHolder[2].sprite.name;

        m_imagePlaceHolder[3].sprite = m_characters[2].m_images[0];
        m_imagePlaceHolder[3].gameObject.transform.parent.gameObject.GetComponentInChildren<Text>().text = m_imagePlaceHolder[3].sprite.name;

        m_mainTxt.text = m_winningAlphabet.m_letter.ToString();
        PlayAudio(m_winningAlphabet.m_audio);
        m_repeatClip = m_winningAlphabet.m_audio;
        // A fresh array each round drops the picks from the previous round.
        m_optionSprites = new Image[2];
        m_optionSelected = 0;
    }
    public void OnOptionClicked(Image img){
        if (!gameStart || m_optionSelected >= m_optionSprites.Length)
            return;
        
        img.GetComponent<Button>().interactable = false;
        // The child Image named by GameStrConst.Image holds the sprite that CheckAnswer compares.
        m_optionSprites[m_optionSelected] = img.gameObject.transform.Find(GameStrConst.Image.ToString()).GetComponent<Image>();
        m_optionSelected++;
        if (m_optionSelected == 2)
            StartCoroutine(CheckAnswer());
    }
    IEnumerator CheckAnswer(){
        bool win=false;
        for (int i =0; i<m_optionSprites.Length; i++){
            Debug.Log("Sprite selected "+i+" "+m_optionSprites[i].sprite.name);
            // The comparison is by sprite reference. The first pick that is not one of the
            // winner's two sprites stops the loop with win set to false.
            if (m_optionSprites[i].sprite == m_winningAlphabet.m_images[0] || m_optionSprites[i].sprite == m_winningAlphabet.m_images[1])
            {
                win = true;
            }
            else {
                win = false;
                break;
            }
        }
        if (win)
        {
            yield return new WaitForSeconds(PlayAudio(m_correctAudio));
            m_totalAttempts++;
            if (m_totalAttempts == 5)
            {
                GameOver();
            }
            else
            {
                Initialize();
            }
        }
        else {
            yield return new WaitForSeconds(PlayAudio(m_wrongAudio));
            // After a wrong answer every button is re-enabled and the pick count is reset, so the
            // same round is played again.
            for (int i = 0; i < m_imagePlaceHolder.Length; i++)
            {
              
                    m_imagePlaceHolder[i].gameObject.transform.parent.GetComponent<Button>().interactable = true;
            }
            m_optionSelected = 0;

        }

    }
    public void GameOver(){
        CloseAllPanel();
        m_gameOverPanel.SetActive(true);
        m_totalAttempts = 0;
    }

    public void RepeatSound()
    {
        if (m_repeatClip != null)
        {
            PlayAudio(m_repeatClip);
        }
    }
   

    private T[] reshuffle<T>(T[] arr)
    {
        
        for (int i = 0; i < arr.Length; ++i)
        {
            T temp = arr[i];
            // The upper bound of Range is exclusive, so slot i swaps with a random slot from i to
            // the end. For length 4, i=0 picks from 0 to 3, and i=3 always swaps with itself.
            int randomIndex = UnityEngine.Random.Range(i, arr.Length);
            arr[i] = arr[randomIndex];
            arr[randomIndex] = temp;
        }
        return arr;
    }

  
}
