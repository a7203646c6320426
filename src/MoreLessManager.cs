/*
 * Runs a more-or-less round: two baskets show random counts of one shared picture, and a spoken
 * prompt asks which basket holds more or which holds less. MyStart resets the score and calls
 * AssignQuestion, which clears both baskets, fills them through ImageAssigner and picks the prompt
 * through QuestionAssigner. A basket button calls CheckAnswer, whose coroutine waits for the
 * feedback clip to finish. Only a correct pick adds to totalAttempts and deals a new round, and
 * the fifth correct pick shows myPanel3 instead. The navigation buttons forward to the scene
 * manager found in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MoreLessManager : MonoBehaviour
{
    /*  1 = more
        2 = less
        */
    public AudioSource myAudioSource;
    public AudioClip moreAudio;
    public AudioClip lessAudio;
    public AudioClip m_correctAnswer;
    public AudioClip m_wrongAnswer;

    public Text questionText;
    /// <summary>
    /// Holds 1 or 2 as in the key above, taken from the shuffled questionAry. CheckAnswerCoroutine
    /// compares the player's pick against it.
    /// </summary>
    int moreLess;//used to store the value of question
    public int[] questionAry;
    /// <summary>
    /// After shuffling, the first two entries become the two basket counts, so each must not exceed
    /// the length of its basket's image array.
    /// </summary>
    public int[] totalObjects;
    public Image[] Basket_1_images;
    public Image[] Basket_2_images;

    public Sprite[] images;
    public int ObjectInBasket_1;
    public int ObjectInBasket_2;
    /// <summary>
    /// Counts correct answers only; a wrong answer leaves both this count and the current question
    /// unchanged.
    /// </summary>
    public int totalAttempts;

    public GameObject myPanel2;
    public GameObject myPanel3;
    public Sprite mySprite;

    CalroriaSceneManager_3_4 m_uiScript;
    /// <summary>
    /// Finds the scene manager by its tag and registers this manager and its parent object with it;
    /// without that tagged object in the scene the lookup throws here.
    /// </summary>
    void Awake ()
    {
        m_uiScript = GameObject.FindGameObjectWithTag(GameStrConst.SceneManager.ToString()).GetComponent<CalroriaSceneManager_3_4>();
        m_uiScript.FixDependency (null, transform.parent.gameObject, this);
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

    #region Variables To Hold Music Clips
    AudioClip m_repeatClip;
    #endregion

    public void MyStart()
    {
        myPanel3.SetActive(false);
        totalAttempts = 0;
        AssignQuestion();
    }

    public void ImageAssigner()
    {
        reshuffle(totalObjects);
        ObjectInBasket_1 = totalObjects[0];
        ObjectInBasket_2 = totalObjects[1];
        // The int overload excludes the upper bound, so index runs from 0 to 13 and images needs
        // at least 14 sprites. Both baskets use this same sprite, so only the counts differ.
        int index = Random.Range(0, 14);
        // Only the first ObjectInBasket_1 slots get the picture; the other slots keep the
        // placeholder that AssignQuestion set.
        for (int i = 0; i < ObjectInBasket_1; i++)
        {
            Basket_1_images[i].sprite = images[index];
        }
        for (int i = 0; i < ObjectInBasket_2; i++)
        {
            Basket_2_images[i].sprite = images[index];
        }
    }

    public void QuestionAssigner()
    {
        reshuffle(questionAry);
        moreLess = questionAry[0];

        if (moreLess == 1)
        {
            questionText.text = "more";
            PlayAudio(moreAudio);
            // Kept so that OnRepeat_BtnClicked can replay the current prompt.
            m_repeatClip = moreAudio;
        }
        else if (moreLess == 2)
        {
            questionText.text = "less";
            PlayAudio(lessAudio);
            m_repeatClip = lessAudio;
        }
    }

    /// <summary>
    /// Shuffles in place: each position i swaps with a random position from i to the end. For
    /// example, with {1,2}, i=0 swaps with index 0 or 1, and then i=1 can only swap with itself.
    /// </summary>
    void reshuffle(int[] arr)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            int temp = arr[i];
            int randomIndex = Random.Range(i, arr.Length);
            arr[i] = arr[randomIndex];
            arr[randomIndex] = temp;
        }
    }

    public void CheckAnswer(int answer)
    {
        StartCoroutine(CheckAnswerCoroutine(answer));
    }

    /// <summary>
    /// Returns the clip length in seconds, so callers can wait exactly as long as the clip plays.
    /// </summary>
    float PlayAudio(AudioClip clip)
    {
        myAudioSource.clip = clip;
        myAudioSource.Play();
        return clip.length;
    }

    /// <summary>
    /// answer names the basket picked, 1 or 2. With moreLess 1 and counts 4 and 2, picking basket 1
    /// wins. Equal counts make both picks wrong under either prompt.
    /// </summary>
    IEnumerator CheckAnswerCoroutine(int answer)
    {
        ////first == basket1 second==basket2

        //basket 1 == 1 
        //basket 2==2
        if (answer == 1)
        {
            if (moreLess == 1)
            {
                if (ObjectInBasket_1 > ObjectInBasket_2)
                {
                    Debug.Log("You Win");
                    // Waiting here lets the correct clip finish before the baskets are dealt
                    // again.
                    yield return new WaitForSeconds (PlayAudio (m_correctAnswer));
                    #region Call Another Question
                    totalAttempts += 1;
                    if (totalAttempts == 5)
                    {
                        myPanel3.SetActive(true);
                    }
                    else
                    {
                        AssignQuestion();
                    }

                    #endregion
                }
                else
                {
                    Debug.Log("You lose");
                    yield return new WaitForSeconds (PlayAudio (m_wrongAnswer));
                }
            }
            else if (moreLess == 2)
            {
                if (ObjectInBasket_1 < ObjectInBasket_2)
                {
                    Debug.Log("You Win");
					yield return new WaitForSeconds (PlayAudio (m_correctAnswer));
                    #region Call Another Question
                    totalAttempts += 1;
                    if (totalAttempts == 5)
                    {
                        myPanel3.SetActive(true);
                    }
                    else
                    {
                        AssignQuestion();
                    }

                    #endregion
                }
                else
                {
                    Debug.Log("You lose");
                    yield return new WaitForSeconds (PlayAudio (m_wrongAnswer));
                }
            }
        }

        if (answer == 2)
        {
            if (moreLess == 1)
            {
                if (ObjectInBasket_2 > ObjectInBasket_1)
                {
                    Debug.Log("You Win");
					yield return new WaitForSeconds (PlayAudio (m_correctAnswer));
                    #region Call Another Question
                    totalAttempts += 1;
                    if (totalAttempts == 5)
                    {
                        myPanel3.SetActive(true);
                    }
                    else
                    {
                        AssignQuestion();
                    }

                    #endregion
                }
                else
                {
                    Debug.Log("You lose");
                    yield return new WaitForSeconds (PlayAudio (m_wrongAnswer));
                }
            }
            else if (moreLess == 2)
            {
                if (ObjectInBasket_2 < ObjectInBasket_1)
                {
					Debug.Log("You Win");
					yield return new WaitForSeconds (PlayAudio (m_correctAnswer));
                    #region Call Another Question
                    totalAttempts += 1;
                    if (totalAttempts == 5)
                    {
                        myPanel3.SetActive(true);
                    }
                    else
                    {
                        AssignQuestion();
                    }

                    #endregion
                }
                else
                {
                    Debug.Log("You lose");
                    yield return new WaitForSeconds (PlayAudio (m_wrongAnswer));
                }
            }
            else
            {
                Debug.Log("You lose");
                yield return new WaitForSeconds (PlayAudio (m_wrongAnswer));
            }
        }
    }

    void AssignQuestion()
    {
        // Resets the first six slots of each basket to the placeholder, so each image array needs
        // at least six entries. ImageAssigner then overwrites only as many slots as the new
        // counts.
        for (int k = 0; k < 6; k++)
        {
            Basket_1_images[k].sprite = mySprite;
            Basket_2_images[k].sprite = mySprite;
        }

        ImageAssigner();
        QuestionAssigner();
    }

    public void OnRepeat_BtnClicked ()
    {
        if (m_repeatClip != null)
            PlayAudio (m_repeatClip);
    }
}
