/*
 * Holds the scene's UI references and exposes itself through the static Instance, which each Awake
 * overwrites. It plays sounds through Manager<SoundManager> when one exists and steps the level
 * index between 0 and 4, passing each change to AnimManager. Start calls Init, which shows only
 * the 2x2 board. Escape closes the how-to-play popup if it is open, otherwise it goes back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Scene_Manager : MonoBehaviour {

    public static Scene_Manager Instance = null;

    public GameObject winPanel;
    public GameObject plusButton;
    public GameObject minusButton;

    public GameObject HowToPlay_PopUp;

    public GameObject level2x2;
    public GameObject level2x3;
    public GameObject level2x4;
    public GameObject level3x4;
    public GameObject level4x4;
    AnimManager myAnimManager;
    public int level;

    public void UI_PlayWinSound()
    {
        // Without a SoundManager instance the sound calls do nothing.
        if (Manager<SoundManager>.Instance != null)
        {
            Manager<SoundManager>.Instance.PlaySound(SoundManager.Sounds.Win);
        }
    }
    public void UI_PlayLooseSound()
    {
        if (Manager<SoundManager>.Instance != null)
        {
            Manager<SoundManager>.Instance.PlaySound(SoundManager.Sounds.Wrong);
        }
    }
    public void UI_PlayButtonSound()
    {
        if (Manager<SoundManager>.Instance != null)
        {
            Manager<SoundManager>.Instance.ButtonSound();
        }
    }

    public void Awake()
    {
        level = 0;
        myAnimManager = FindObjectOfType<AnimManager>();
        Instance = this;
    }

    // Use this for initialization
    void Start () 
	{
        Init();
    }

    public void Init ()
	{
        plusButton.SetActive(true);
        minusButton.SetActive(true);

        // After Awake, level is 0 here, so AnimManager receives level 0.
        myAnimManager.LevelManager(level);

        winPanel.SetActive(false);

        level2x2.SetActive(true);
        level2x3.SetActive(false);
        level2x4.SetActive(false);
        level3x4.SetActive(false);
        level4x4.SetActive(false);

        HowToPlay_PopUp.SetActive(false);
    }

    public void ChangeLevel(bool isAdd)
    {
        winPanel.SetActive(false);
        plusButton.SetActive(true);
        minusButton.SetActive(true);

        // Each call moves level by at most one within 0..4. From 2 adding gives 3; from 0 only
        // adding works, giving 1; from 4 only removing works, giving 3. Removing at 0 or adding at
        // 4 leaves level unchanged, and AnimManager is not called.
        if (level != 0 && level != 4)
        {
            if (isAdd)
            {
                level++;
                myAnimManager.LevelManager(level);
            }
            else
            {
                level--;
                myAnimManager.LevelManager(level);
            }
        }
        if (level == 0 && isAdd)
        {
            level++;
            myAnimManager.LevelManager(level);
        }
        if (level == 4 && !isAdd)
        {
            level--;
            myAnimManager.LevelManager(level);
        }
    }


	public string GetMiniGameName() {
		return "Memory Game";
	}

	//Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			HandleBackkey ();
		}
	}

    public void BackButton()
    {
        Manager<com.alnelio.edge.MinigameManager>.Instance.GoBack();
    }

	public void HandleBackkey(){

		// An open popup is closed first, so one back press never leaves the game while the popup
		// shows.
		if (HowToPlay_PopUp.activeSelf) {
			HowToPlay_PopUp.SetActive (false);
		} else {
			// go back one step
			BackButton();
		}
	}

	public void OnClick_ClosePopup(){
		HowToPlay_PopUp.SetActive(false);
	}

	public void OnClick_HowToPlay()
	{
		HowToPlay_PopUp.SetActive (true);
	}



}
