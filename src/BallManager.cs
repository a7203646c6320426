/*
 * Drives the cricket minigame ball: from Start it bowls a new ball every two seconds along the
 * bowling spline, with a random colour, an advanced overs count and a slower spline speed once
 * TotalRuns passes 25. The four shot methods are called by ClickManagerCricket and count only the
 * first press per ball. They send the ball onto a shot path only while a trigger has set
 * isAtCorrectPos. Trigger zones then score the shot: a zone that matches the ball colour adds four
 * runs, and any other scoring zone costs one run and one life. Ball count, runs and lives live in
 * GameManagerCricket.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BallManager : MonoBehaviour {

    public SWS.PathManager leftPath;
    public SWS.PathManager exLeftPath;
    public SWS.PathManager rightPath;
    public SWS.PathManager exRightPath;
    public SWS.PathManager ballingPath;
    /// <summary>
    /// True only between entering "HitTrigger" and entering any other named zone; every new ball
    /// also clears it.
    /// </summary>
    public bool isAtCorrectPos;
    public bool isBallOut;
    /// <summary>
    /// One-press latch per ball, cleared in Balling.
    /// </summary>
    private bool isButtonPressed;
    public Text ballcount_Lbl;
    public Text over_Lbl;
    /// <summary>
    /// Range 1 to 4, paired with zones: 1 red Ex-Left, 2 yellow Left, 3 green Right, 4 blue
    /// Ex-Right.
    /// </summary>
    public int ballColor;
    private SWS.splineMove _splineMovement;
    public Animator cricketerAnim;
    /// <summary>
    /// Together with currentBallNo, updated only through BallsToOver and shown as "overs.ball".
    /// </summary>
    public int overs;
    public int currentBallNo;

    // Use this for initialization
    void Start () {
        _splineMovement = gameObject.GetComponent<SWS.splineMove>();
        // First ball after 2 seconds, then every 2 seconds with no stop condition; Invoke uses
        // scaled time, so Time.timeScale 0 on pause also halts bowling.
        InvokeRepeating("Balling", 2, 2);
    }
    
    // Balling
    public void Balling()
    {
        // Incremented before BallsToOver so the sixth ball arrives as 6 and completes the over.
        GameManagerCricket.Instance.ballCount++;
        BallsToOver(GameManagerCricket.Instance.ballCount);
        ballcount_Lbl.text = overs + "." + currentBallNo;
        over_Lbl.text = overs + "." + currentBallNo;
        // Per-ball reset: the hit window closes and the shot latch reopens.
        isAtCorrectPos = false;
        isBallOut = true;
        isButtonPressed = false;
        // The int overload excludes the max, so the result is 1 to 4 and always matches a case in
        // ChangeBallColor.
        ballColor = UnityEngine.Random.Range(1, 5);
        ChangeBallColor();
        // Stops any move still running, such as the previous ball's shot path, before speed and
        // path are swapped.
        _splineMovement.Stop();
        // Example: at 26 runs the ball moves at 0.8, and at 25 or fewer at 1.2.
        if (GameManagerCricket.Instance.TotalRuns > 25)
        {
            _splineMovement.speed = 0.8f;
        }
        else
        {
            _splineMovement.speed = 1.2f;
        }
        _splineMovement.pathContainer = ballingPath;
        _splineMovement.StartMove();
    }

    // Change colour of ball randomly
    private void ChangeBallColor()
    {
        // A value outside 1 to 4 would leave the previous colour in place.
        switch (ballColor)
        {
            case 1:
                gameObject.GetComponent<Renderer>().material.color = Color.red;
                break;
            case 2:
                gameObject.GetComponent<Renderer>().material.color = Color.yellow;
                break;
            case 3:
                gameObject.GetComponent<Renderer>().material.color = Color.green;
                break;
            case 4:
                gameObject.GetComponent<Renderer>().material.color = Color.blue;
                break;
        }
    }

    // Shots
    #region Shots
    public void LeftShot()
    {
        // When the ball is outside the hit window, the first press only plays the swing and uses
        // up the press, so a later press on this ball does nothing; inside the window it also
        // redirects the ball.
        if (!isAtCorrectPos && !isButtonPressed)
        {
            cricketerAnim.SetTrigger("yellow");
            isButtonPressed = true;
        } else if (!isButtonPressed)
        {
            cricketerAnim.SetTrigger("yellow");
            _splineMovement.Stop();
            // Every shot path runs at 0.7, whatever bowling speed was set.
            _splineMovement.speed = 0.7f;
            _splineMovement.pathContainer = leftPath;
            _splineMovement.StartMove();
            isButtonPressed = true;
        }
    }

    /// <summary>
    /// Same pattern as LeftShot, with the "red" trigger and exLeftPath.
    /// </summary>
    public void ExLeftShot()
    {
        if (!isAtCorrectPos && !isButtonPressed)
        {
            isButtonPressed = true;
            cricketerAnim.SetTrigger("red");
        }
        else if (!isButtonPressed)
        {
            cricketerAnim.SetTrigger("red");
            _splineMovement.Stop();
            _splineMovement.speed = 0.7f;
            _splineMovement.pathContainer = exLeftPath;
            _splineMovement.StartMove();
            isButtonPressed = true;
        }
    }

    /// <summary>
    /// Same pattern with the "green" trigger and rightPath.
    /// </summary>
    public void RightShot()
    {
        if (!isAtCorrectPos && !isButtonPressed)
        {
            cricketerAnim.SetTrigger("green");
            isButtonPressed = true;
        }
        else if (!isButtonPressed)
        {
            cricketerAnim.SetTrigger("green");
            _splineMovement.Stop();
            _splineMovement.speed = 0.7f;
            _splineMovement.pathContainer = rightPath;
            _splineMovement.StartMove();
            isButtonPressed = true;
        }
    }

    /// <summary>
    /// Same pattern with the "blue" trigger and exRightPath.
    /// </summary>
    public void ExRightShot()
    {
        if (!isAtCorrectPos && !isButtonPressed)
        {
            isButtonPressed = true;
            cricketerAnim.SetTrigger("blue");
        }
        else if (!isButtonPressed)
        {
            cricketerAnim.SetTrigger("blue");
            _splineMovement.Stop();
            _splineMovement.speed = 0.7f;
            _splineMovement.pathContainer = exRightPath;
            _splineMovement.StartMove();
            isButtonPressed = true;
        }
    }
    #endregion

    /// <summary>
    /// Matches on the collider's object name. Example: a blue ball (4) entering "Ex-Right" adds 4
    /// runs, and a red ball entering it takes off 1 run and 1 life.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        switch (other.name)
        {
            case "Ex-Right":
                if (ballColor == 4)
                {
                    GameManagerCricket.Instance.TotalRuns += 4;
                    
                } else
                {
                    GameManagerCricket.Instance.TotalRuns -= 1;
                    GameManagerCricket.Instance.TotalLives -= 1;
                }
                isAtCorrectPos = false;
                break;
            case "Right":
                if (ballColor == 3)
                {
                    GameManagerCricket.Instance.TotalRuns += 4;

                }
                else
                {
                    GameManagerCricket.Instance.TotalRuns -= 1;
                    GameManagerCricket.Instance.TotalLives -= 1;
                }
                isAtCorrectPos = false;
                break;
            case "Left":
                if (ballColor == 2)
                {
                    GameManagerCricket.Instance.TotalRuns += 4;

                }
                else
                {
                    GameManagerCricket.Instance.TotalRuns -= 1;
                    GameManagerCricket.Instance.TotalLives -= 1;
                }
                isAtCorrectPos = false;
                break;
            case "Ex-Left":
                if (ballColor == 1)
                {
                    GameManagerCricket.Instance.TotalRuns += 4;

                }
                else
                {
                    GameManagerCricket.Instance.TotalRuns -= 1;
                    GameManagerCricket.Instance.TotalLives -= 1;
                }
                isAtCorrectPos = false;
                break;
            // A miss clears the window but leaves runs and lives unchanged.
            case "Miss":
                isAtCorrectPos = false;
                break;
            case "HitTrigger":
                isAtCorrectPos = true;
                break;
        }
    }

    /// <summary>
    /// Example: balls 1 to 5 show "0.1" to "0.5", ball 6 shows "1.0", ball 7 "1.1". currentBallNo
    /// is incremented rather than derived from numBalls, so it stays correct only while it starts
    /// in step with ballCount.
    /// </summary>
    private void BallsToOver(int numBalls)
    {
        if(numBalls % 6 == 0)
        {
            overs += 1;
            currentBallNo = 0;
        } else
        {
            currentBallNo += 1;
        }
    }
}
