/*
 * Runs a one-on-one race against an AI car, with a stake of BETTING_MONEY. It extends the
 * no-opponent controller, reusing its inspector fields, and registers itself with GameController
 * to hear state changes. Start freezes both cars, then a countdown coroutine enables control for
 * both at once. Each car reports crossing the finish line through OnFinishEnter. The player's
 * position depends on whether the AI crossed first, and the result coroutine pays out, pauses both
 * cars and shows the result dialog.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent (typeof (UIController))]
[RequireComponent (typeof (GameController))]
public class RacerGameController : RacerGameControllerNoOpponent, GameController.StateChangeListener {
	
	/// <summary>
	/// One shared static stake: a win pays twice this, and the quit messages show it as a loss.
	/// </summary>
	public static int BETTING_MONEY = 100;
	
	public Text lblTitle;
	public Text lblCountDown;
	public GameObject countdownPanel;
	
	public Text lblGiveUpMessage;
	public Text lblPauseGiveUpMessage;
	
	public GameObject raceFinishedDialog;
	public Text lblRaceFinishedTitle;
	public Text lblRaceFinishedResult;	
	
	private float startSpeed = 10f;
	
	public int testAICarIndex = 0;
	
	public AudioClip beepSound;
	public AudioClip beepFinalSound;
	
	public AudioClip cheeringSound;
	public AudioClip dissapointedSound;
	
	public AIController comController;
	
	public AIController[] comCars;
	
	/// <summary>
	/// Starts at 1 and goes up by one for each AI finish reported before the player's.
	/// </summary>
	private int playerFinishPosition = 1;
	
	private bool raceFinished = false;
	
	public float GetNoTrafficDistance(){
		// Current player z plus the traffic generator's aheadRemovingDistance.
		return(gameController.carController.transform.position.z + gameController.trafficGenerator.aheadRemovingDistance); 
	}
	
	void Awake() 
	{
		gameController = transform.GetComponent<GameController>();
		gameController.SetStateChangeListener(this);
		
		// Distance scoring is off here, unlike the no-opponent race, so the result depends on
		// finishing order.
		gameController.distanceScoreEnabled = false;
		gameController.changeState(GameController.State.STARTED);
		uiController = transform.GetComponent<UIController>();
		
		// Random.Range with ints excludes the upper bound, so the index runs from 0 to
		// comCars.Length - 1; an empty array gives 0, which then fails to index.
		int aiCarIndex = Random.Range(0, comCars.Length);
		
		if(isInTestMode)
		{			
			VehicleSelectController.SELECTED_VEHICLE_INDEX = testModeCarIndex;
			// Test mode fixes both the player car and the AI car.
			aiCarIndex = testAICarIndex;
		}		
		
		Transform playerCar = (Transform) Instantiate(playerCars[VehicleSelectController.SELECTED_VEHICLE_INDEX].transform);
		CarController car = playerCar.GetComponent<CarController>();
		
		playerCar.GetComponent<RacerController>().SetGameController(this);
		
		gameController.carController = car;
		gameController.terrainController.playerController = car;
		gameController.trafficGenerator.SetVehicleController(car);
		gameController.cameraController.target = car.GetCameraTrack();
		
		comController = ((Transform) Instantiate(comCars[aiCarIndex].transform)).GetComponent<AIController>();
		comController.racerGameController = this;
		transform.GetComponent<LevelIndicatorsController>().player = car.transform;
		transform.GetComponent<LevelIndicatorsController>().comPlayer = comController.transform;
		
		car.isInTestMode = isInTestMode;
	}
	
	void Start()
	{
		// The player cannot steer until the countdown ends, while the state is already RESUMED and
		// both cars roll at startSpeed.
		gameController.carController.disableUserControl = true;
		// Both cars get the same finish z, from the level end point.
		gameController.carController.GetComponent<RacerController>().SetFinishPositionZ(transform.GetComponent<LevelIndicatorsController>().levelEndPoint.position.z);
		comController.SetFinishPositionZ(transform.GetComponent<LevelIndicatorsController>().levelEndPoint.position.z);
		comController.EnableControl(false);
		gameController.carController.currentSpeed = startSpeed;
		comController.carController.currentSpeed = startSpeed;
		gameController.changeState(GameController.State.RESUMED);
		
		StartCoroutine(Countdown ());
	}
	
	IEnumerator Countdown() 
	{
		countdownPanel.SetActive(true);
		// Hiding the pause button during the countdown keeps the player from pausing before
		// control is handed over.
		uiController.btnPause.gameObject.SetActive(false);
		gameController.cameraController.audioSource.PlayOneShot(beepSound);
		lblCountDown.text = "3";
		yield return new WaitForSeconds (1f);
		gameController.cameraController.audioSource.PlayOneShot(beepSound);
		lblCountDown.text = "2";
		yield return new WaitForSeconds (1f);
		gameController.cameraController.audioSource.PlayOneShot(beepSound);
		lblCountDown.text = "1";
		yield return new WaitForSeconds (1f);
		gameController.cameraController.audioSource.PlayOneShot(beepFinalSound);
		// Player and AI control are enabled in the same step, so neither car gets a head start.
		gameController.carController.disableUserControl = false;
		comController.EnableControl(true);
		lblCountDown.text = "GO!";
		yield return new WaitForSeconds (0.3f);
		countdownPanel.SetActive(false);
		uiController.btnPause.gameObject.SetActive(true);
	}
	
	public void OnFinishEnter(bool IsPlayer)
	{
		if(IsPlayer)
		{
			raceFinished = true;
			StartCoroutine(FinishCoroutine());
		}
		else
		{
			//Position
			if(!raceFinished)
			{
				// The AI's finish counts only before the player's; for example, an AI crossing
				// first gives position 2, and the result is a loss.
				playerFinishPosition ++;
			}
		}
		
		
	}
	string resultText;
	IEnumerator FinishCoroutine()
	{
		countdownPanel.SetActive(true);
		lblTitle.text = "Race finished!";
		// resultText is a field so the dialog title below can reuse it after the yield.
		resultText = string.Empty;
		if(playerFinishPosition == 1)
		{
			resultText = "YOU WIN!";
			gameController.cameraController.audioSource.PlayOneShot(cheeringSound);
		}
		else
		{
			resultText = "YOU LOSE!";
			gameController.cameraController.audioSource.PlayOneShot(dissapointedSound);
		}
		lblCountDown.text = resultText;
		yield return new WaitForSeconds (1f);
		
		// The result shows for one second while the cars still move; only then are they paused and
		// the state set to RACE_FINISHED.
		gameController.carController.Pause();
		comController.carController.Pause();
		gameController.changeState(GameController.State.RACE_FINISHED);
		lblRaceFinishedTitle.text = resultText;

		
		int award = 0;
		if(playerFinishPosition == 1)
		{
			// A win gives 2 * 100 = +200, shown as "+$200".
			award = BETTING_MONEY * 2;
		}
		else
		{
			award = - BETTING_MONEY;
		}
		
		string awardText = (award > 0)? "+$" + award : "-$" + Mathf.Abs(award);
		// Only a positive award is added to saved money; a loss is shown as "-$100" but does not
		// change the balance here.
		if(award > 0)
		{
			PrefsHelper.AddMoney(award);
		}
		lblRaceFinishedResult.text = awardText;
		raceFinishedDialog.SetActive(true);
	}
	
	public void OnCrashMenuQuit()
	{
		// The message shows the stake; this method does not change saved money.
		lblGiveUpMessage.text = "-$" + RacerGameController.BETTING_MONEY;
		lblGiveUpMessage.gameObject.SetActive(true);
		StartCoroutine(GoToMenu());
	}
	
	public void OnPauseQuit()
	{
		lblPauseGiveUpMessage.text = "-$" + RacerGameController.BETTING_MONEY;
		lblPauseGiveUpMessage.gameObject.SetActive(true);
		StartCoroutine(GoToMenu());
	}
	
	IEnumerator GoToMenu()
	{
		// WaitForSeconds runs on scaled time, so with a time scale of 0 the one-second delay would
		// never end; the scale is reset to 1 first, and then scene 0 loads.
		Time.timeScale = 1;
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(0);
	}
	
	public void OnPauseClicked()
	{
		gameController.carController.Pause();
		comController.carController.Pause();
		gameController.changeState(GameController.State.PAUSED);
	}
	
	public void OnResumeClicked()
	{
		gameController.carController.Resume();
		comController.carController.Resume();
		gameController.changeState(GameController.State.RESUMED);
	}
		
	/// <summary>
	/// Called by GameController through the listener registered in Awake.
	/// </summary>
	public void OnStateChanged(GameController.State state)
	{
		if(state == GameController.State.GAME_OVER)
		{
			gameController.carController.Pause();
			comController.carController.Pause();
		}
	}
}
