/*
 * Holds the HUD labels and the four menu panels. Each Show method first hides all four through
 * ClearMenus, so only the panel it names is left visible. Pause and resume go as a state change to
 * the GameController on the same object, and quit resets the time scale to 1 before loading level
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD labels, the menus shown for each game state, and the handlers of their buttons.
/// </summary>
public class UIController : MonoBehaviour {

    public Text lblSpeed;
    public Text lblMoney;
    public Text lblMessage;
    public Text lblGameOverTitle;
    public Text lblGameOverResult;

    public Button btnPause;

    public GameObject startMenu;
    public GameObject pauseMenu;
    public GameObject gameOverMenu;
    public GameObject gameOverMenuBasic;

    public void ShowStartMenu()
    {
        ClearMenus();
        startMenu.SetActive(true);
    }

    public void ShowPauseMenu()
    {
        ClearMenus();
        pauseMenu.SetActive(true);
    }

    public void ShowGameOverMenu()
    {
        ClearMenus();
        gameOverMenu.SetActive(true);
    }

    public void ShowGameOverMenuBasic()
    {
        ClearMenus();
        gameOverMenuBasic.SetActive(true);
    }

    public void ClearMenus()
    {
        startMenu.SetActive(false);
        pauseMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        gameOverMenuBasic.SetActive(false);
    }

    public void ShowMessage(string message)
    {
        lblMessage.text = message;
    }

    public void OnPauseClicked()
    {
        // GetComponent finds the GameController only if it sits on this same object, as Levels
        // builds it on "game".
        GetComponent<GameController>().changeState(GameController.State.PAUSED);
    }

    public void OnResumeClicked()
    {
        GetComponent<GameController>().changeState(GameController.State.RESUMED);
    }

    public void OnQuitClicked()
    {
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }
}
