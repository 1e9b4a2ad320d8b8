/*
 * Coordinates a race through changeState, which stores the state, notifies one listener, then sets
 * Time.timeScale and pauses or resumes the car, music and menus. Update turns Escape into a pause
 * and the first touch or click in READY into RESUMED. Once a second, a repeating call converts the
 * car's distance into score and money, and FixedUpdate writes the speed label. OnPlayerDestroyed
 * reaches GAME_OVER after a one-second coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIController))]
[RequireComponent(typeof(ScoreController))]
public class GameController : MonoBehaviour {

    public enum State
    {
        STARTED, READY, RESUMED, PAUSED, GAME_OVER, RACE_FINISHED
    }

    public interface StateChangeListener
    {
        void OnStateChanged(State state);
    }

    public bool adsDisabled;

    public CameraController1 cameraController;
    public CarController carController;
    public TerrainController terrainController;
    public TrafficGenerator trafficGenerator;

    public InGameMusicController musicController;

    public UIController uiController;
    private ScoreController scoreController;

    public State state;

    public bool distanceScoreEnabled = true;

    /// <summary>
    /// Only one listener is kept; setting another replaces it.
    /// </summary>
    private StateChangeListener stateChangeListener;

    public void SetStateChangeListener(StateChangeListener listener)
    {
        stateChangeListener = listener;
    }

    void Awake()
    {        
        uiController = gameObject.GetComponent<UIController>();
        scoreController = gameObject.GetComponent<ScoreController>();
        
        // First call after 1 second, then every second. Invoke timing follows scaled time, so it
        // stops while Time.timeScale is 0.
        InvokeRepeating("UpdateHUD", 1, 1);

        InitMusic();
    }

    void Start () {

    }
	
	void FixedUpdate () {
        // Example: speed 10 gives 10*3.6 - 5.2 = 30.8, shown as 31 km/h.
        uiController.lblSpeed.text = string.Empty + Mathf.RoundToInt(carController.GetCurrentSpeed() * 3.6f - 5.2f) + " km/h";
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored on the start and game-over screens. Anywhere else it re-enters
            // PAUSED, even if already paused.
            if (state == State.READY || state == State.GAME_OVER)
            {
                return;
            }
            changeState(State.PAUSED);
        }

        if (state != State.READY)
        {
            return;
        }

        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
            changeState(State.RESUMED);
        }
	}

    private void UpdateHUD()
    {
        if (!distanceScoreEnabled)
        {
            return;
        }

        scoreController.distance = Mathf.RoundToInt(carController.currentDistance * 0.1f);
        // Example: currentDistance 123 gives distance 12 and money = bonusScore + 600.
        scoreController.money = scoreController.bonusScore + Mathf.RoundToInt(scoreController.distance * 50);
        uiController.lblMoney.text = "$" + scoreController.money;
    }

    private void InitMusic()
    {
        bool musicOn = PrefsHelper.IsMusicOn();

        if (!musicOn && musicController != null)
        {
            musicController.gameObject.SetActive(false);
            return;
        }
    }

    private void Reset()
    {
        carController.Reset();
        terrainController.Reset();
    }

    public void AddBonusScore(int bonus)
    {
        if (!distanceScoreEnabled)
        {
            return;
        }

        // The bonus shows up in the money label on the next HUD tick.
        scoreController.bonusScore += bonus;
        uiController.ShowMessage("+$" + bonus);
    }

    public void OnPlayerDestroyed()
    {
        StartCoroutine("WaitForGameOver");
    }

    IEnumerator WaitForGameOver()
    {
        // WaitForSeconds uses scaled time, so a pause during the wait delays game over.
        yield return new WaitForSeconds(1);
        changeState(State.GAME_OVER);
    }

    public void changeState(State state)
    {
        this.state = state;

        // The listener runs after the state is stored but before the time scale and menus change.
        if (stateChangeListener != null)
        {
            stateChangeListener.OnStateChanged(state);
        }

        switch (state)
        {           
            case State.STARTED:
                // A time scale of 0 stops deltaTime-driven motion, while Update keeps running so
                // input is still read.
                Time.timeScale = 0;
                break;

            case State.READY:
                uiController.ShowStartMenu();
                Time.timeScale = 0;
                carController.Pause();
                break;

            case State.RESUMED:
                Time.timeScale = 1;
                uiController.ClearMenus();
                if (musicController != null)
                {
                    musicController.Play();
                }
                carController.Resume();
                break;

            case State.PAUSED:                
                Time.timeScale = 0;
                carController.Pause();
                uiController.ShowPauseMenu();

                if (musicController != null)
                {
                    musicController.Pause();
                }
                break;

            case State.GAME_OVER:
                Time.timeScale = 0;
                carController.Pause();
                scoreController.OnGameOver();
                PrepareGameResult();                

                // With ads on, the basic menu is shown before the interstitial.
                if (!adsDisabled)
                {
                    uiController.ShowGameOverMenuBasic();
                    NativeHandler.ShowInterstitialAd(); 
                }                
                else
                {
                    uiController.ShowGameOverMenu();
                }

                break;

            case State.RACE_FINISHED:
                Time.timeScale = 0;
                break;
        }
    }

    private void PrepareGameResult()
    {
        if (scoreController.IsHighScore())
        {
            uiController.lblGameOverTitle.text = "Crashed!";            
        }
        else
        {
            uiController.lblGameOverTitle.text = "Crashed";
        }

        uiController.lblGameOverResult.text = scoreController.GetFinalScoreMessage();        
    }	
}
