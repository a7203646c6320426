/*
 * Runs a connect-the-dots game over a shuffled array of level objects, only one of which is active
 * at a time. Taps must follow the dot numbers in order: each correct dot after the first gets a
 * line from the previous dot, and a wrong dot plays a "Wrong" animation and sound. The last dot
 * also closes the shape back to the first dot, then shows the completion image and, one second
 * later, the complete screen. Moving on resets the dot counter, destroys the tagged lines and
 * activates the next level, reshuffling after the last one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using com.alnelio;
using com.alnelio.edge;

public class ConnectTheDots : MonoBehaviour
{
    public GameObject winning_GO;
    public Image Connecting_Line;
    public GameObject[] Levels;
    public GameObject Complete_Screen;
    public GameObject InGame_Screen;
    public GameObject Help_PopUp;
    private Image _completion_image;
    private GameObject _current_Dotted_Image;
    private int _number_of_dots;
    /// <summary>
    /// One-based number of the dot the player must tap next. It is reset to 1 between levels.
    /// </summary>
    private int _next_dot = 1;
    /// <summary>
    /// Start point for the next drawn line. It is set to the first dot just before the closing line
    /// is drawn.
    /// </summary>
    private Transform _last_dot_transform;
    private Transform _first_dot;
    private bool _bool;
    private Transform _line;
    private int _current_Level;
    private bool _isCompleted;

    void Start()
    {
        OnClick_Start();
    }



    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HandleBackkey();
        }
    }

    void BackButton()
    {
		Manager<MinigameManager>.Instance.GoBack();
    }

    /// <summary>
    /// Escape closes the help popup first, then the complete screen (moving on to the next level),
    /// and only then leaves the game.
    /// </summary>
    public void HandleBackkey()
    {
        if (Help_PopUp.activeSelf)
        {
            Help_PopUp.SetActive(false);
        }
        else if (Complete_Screen.activeSelf)
        {
            OnClick_Next();
        }
        else
        {
            BackButton();
        }
    }


    #region UI_Button Sounds
    public void UI_PlayWinSound()
    {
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
    #endregion

    /// <summary>
    /// Shuffles the level order, hides every level, then shows the first one in the new order.
    /// </summary>
    void Initalize()
    {
        ShuffleArray(Levels);
        foreach (GameObject g in Levels)
        {
            g.SetActive(false);
        }
        _current_Level = 0;
        Levels[_current_Level].SetActive(true);

    }

    public void OnClick_Start()
    {
        InGame_Screen.SetActive(true);
        Complete_Screen.SetActive(false);
        Initalize();
    }

    private void NextLevel()
    {
        Levels[_current_Level].SetActive(false);
        _current_Level++;
        // After the final level the order is reshuffled and play restarts from index 0, so levels
        // never run out.
        if (_current_Level >= Levels.Length)
        {
            ShuffleArray(Levels);
            _current_Level = 0;
        }
        Levels[_current_Level].SetActive(true);
    }

    void Reset()
    {
        _next_dot = 1;
        Complete_Screen.SetActive(false);
        if (_isCompleted)
        {
            _completion_image.enabled = false;
        }
        // Lines are found by tag rather than through a stored list, so each instantiated line
        // prefab must carry the "ConnectingLine" tag.
        GameObject[] lines = GameObject.FindGameObjectsWithTag("ConnectingLine");
        foreach (GameObject line in lines)
        {
            Destroy(line);
        }
    }

    IEnumerator ShowWinScreenOnDelay(Animator[] points, ConnectingLine[] lines)
    {
        yield return new WaitForSeconds(1);
        winning_GO.SetActive(true);
        Complete_Screen.SetActive(true);
        // Hiding the lines disables their ConnectingLine components, and each one then destroys
        // its own GameObject.
        foreach (Animator point in points)
        {
            point.gameObject.SetActive(false);
        }
        foreach (ConnectingLine line in lines)
        {
            line.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The sound and completion image appear at once, while the complete screen waits one second in
    /// the coroutine.
    /// </summary>
    void OnGameCompletion(Animator[] points, ConnectingLine[] lines)
    {
        StartCoroutine(ShowWinScreenOnDelay(points, lines));
        UI_PlayWinSound();
        _completion_image.enabled = true;
    }

    public void OnClick_Next()
    {
        InGame_Screen.SetActive(true);
        _completion_image.enabled = false;
        Complete_Screen.SetActive(false);
        Reset();
        NextLevel();
    }

    public void OnClick_Dots(GameObject obj)
    {
        _current_Dotted_Image = obj.transform.parent.gameObject;
        // The parent holds two children that are not dots, one of them named "Image", so 12
        // children mean 10 dots.
        _number_of_dots = _current_Dotted_Image.transform.childCount - 2;
        // Characters from index 6 onward must parse as an integer, otherwise Int32.Parse throws.
        // For example, a name whose tail reads "12" gives dot 12.
        int dot_number = System.Int32.Parse(obj.name.Substring(6));
        if (_next_dot == dot_number)
        {
            obj.GetComponent<Animator>().SetTrigger("Right");
            if (_next_dot == 1)
            {
                // The first dot draws nothing; it only becomes the anchor for both the next line
                // and the closing line.
                _first_dot = obj.transform;
                _last_dot_transform = obj.transform;
                _next_dot++;
            }
            else
            {
                ConnectTheDotsVisually(obj.transform);
                _last_dot_transform = obj.transform;
                if (_next_dot == _number_of_dots)
                {
                    // Pointing the start at the first dot makes the next call draw a line from the
                    // first dot to this last one, which closes the outline.
                    _last_dot_transform = _first_dot;
                    ConnectTheDotsVisually(obj.transform);
                    //______________________WINNING GAME____________
                    _completion_image = obj.transform.parent.Find("Image").GetComponent<Image>();
                    Debug.Log(_completion_image.name);
                    Animator[] points = obj.transform.parent.GetComponentsInChildren<Animator>();
                    ConnectingLine[] lines = GetComponentsInChildren<ConnectingLine>();
                    OnGameCompletion(points, lines);
                }
                _next_dot++;
            }
        }
        else
        {
            Debug.Log("Wrong Clicked");
            obj.GetComponent<Animator>().SetTrigger("Wrong");
            if (Manager<SoundManager>.Instance != null)
            {
                Manager<SoundManager>.Instance.PlaySound(SoundManager.Sounds.Wrong);
            }
        }
    }

    private void ConnectTheDotsVisually(Transform otherObj)
    {
        _line = Instantiate(Connecting_Line).transform;
        _line.SetParent(GameObject.Find("Connect The Dots").transform, false);
        // UI siblings render in order, so index 1 draws the line behind the siblings that follow
        // it.
        _line.SetSiblingIndex(1);
        _line.transform.position = _last_dot_transform.position;
        Vector3 diff = otherObj.transform.position - _last_dot_transform.position;
        // Vector3.Angle only returns 0 to 180 degrees, so the sign is taken from diff.y. For
        // example, diff (1,-1) gives 45, which becomes -45.
        float rot_z = Vector3.Angle(Vector3.right, diff);
        if (diff.y < 0)
        {
            rot_z = -rot_z;
        }
        _line.transform.rotation = Quaternion.Euler(0f, 0f, rot_z);
        // Both dots share the same parent, so the distance between their local positions sets the
        // line length in that parent's units. The line is always 15 units thick.
        _line.GetComponent<RectTransform>().sizeDelta = new Vector2(Vector2.Distance(otherObj.transform.localPosition, _last_dot_transform.transform.localPosition), 15f);
    }

    /// <summary>
    /// Fisher–Yates shuffle in place. Range(0, i + 1) picks from 0 to i, so each element can stay
    /// where it is or swap with any earlier one.
    /// </summary>
    private void ShuffleArray<T>(T[] arr)
    {
        for (int i = arr.Length - 1; i > 0; i--)
        {
            int rnd = UnityEngine.Random.Range(0, i + 1);
            T temp = arr[i];
            arr[i] = arr[rnd];
            arr[rnd] = temp;
        }
    }

    public void OnClick_Cancel_Popup()
    {
        Help_PopUp.SetActive(false);
    }

    public void OnClick_HowToPlay()
    {
        Help_PopUp.SetActive(true);
    }

}
