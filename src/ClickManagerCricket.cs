/*
 * Button handlers: the four shot buttons forward to BallManager, and the rest switch game state.
 * Pause sets Time.timeScale to 0, which freezes motion and bowling. Resume, quit, retry and the
 * instruction OK all set it back to 1 before acting, so nothing starts frozen.
 */
using UnityEngine;
using com.alnelio.edge;

public class ClickManagerCricket : MonoBehaviour
{
    public BallManager ballManager;

    public void OnClick_ExLeft()
    {
        ballManager.ExLeftShot();
    }

    public void OnClick_Left()
    {
        ballManager.LeftShot();
    }

    public void OnClick_Right()
    {
        ballManager.RightShot();
    }

    public void OnClick_ExRight()
    {
        ballManager.ExRightShot();
    }

    public void OnClick_Pause()
    {
        Time.timeScale = 0;
        GameManagerCricket.Instance.ShowPauseUI();
    }

    public void OnClick_Resume()
    {
        Time.timeScale = 1;
        GameManagerCricket.Instance.ShowGameplayUI();
    }

    public void OnClick_Quit()
    {
        // Restored before leaving so the next screen does not inherit a paused clock.
        Time.timeScale = 1;
        Manager<MinigameManager>.Instance.GoBack();
    }

    public void OnClick_Retry()
    {
        Time.timeScale = 1;
        // Resets the game state before the gameplay UI is shown again.
        GameManagerCricket.Instance.Reset(true);
        GameManagerCricket.Instance.ShowGameplayUI();
    }

    public void OnClick_OK_Instruction()
    {
        Time.timeScale = 1;
        GameManagerCricket.Instance.ShowGameplayUI();
    }
}
