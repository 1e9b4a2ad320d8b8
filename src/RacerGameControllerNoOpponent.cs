/*
 * Base race controller for a solo run with traffic and no opponent, and the parent of
 * RacerGameController. Awake turns on distance scoring, spawns the selected player car and wires
 * it into GameController's terrain, traffic and camera. Start gives the car a rolling speed and
 * sets the state to READY. Its public fields let the subclass reuse the same inspector setup.
 */
using UnityEngine;

[RequireComponent (typeof (UIController))]
[RequireComponent (typeof (GameController))]
public class RacerGameControllerNoOpponent : MonoBehaviour {
	
	public bool isInTestMode;
	public int testModeCarIndex;
	public Transform[] playerCars;
	/// <summary>
	/// Public so the subclass and RacerController can reach it; Awake overwrites any inspector
	/// value.
	/// </summary>
	public GameController gameController;
	public UIController uiController;
	
	void Awake() 
	{
		gameController = transform.GetComponent<GameController>();
		
		gameController.distanceScoreEnabled = true;
		gameController.changeState(GameController.State.STARTED);
		uiController = transform.GetComponent<UIController>();
		
		if(isInTestMode)
		{			
			VehicleSelectController.SELECTED_VEHICLE_INDEX = testModeCarIndex;
		}
		
		Transform playerCar = (Transform) Instantiate(playerCars[VehicleSelectController.SELECTED_VEHICLE_INDEX].transform);
		CarController car = playerCar.GetComponent<CarController>();
		
		// The car's RacerController gets this base type; it is also the only object passed in when
		// the subclass runs.
		playerCar.GetComponent<RacerController>().SetGameController(this);
		
		gameController.carController = car;
		gameController.terrainController.playerController = car;
		gameController.trafficGenerator.SetVehicleController(car);
		gameController.cameraController.target = car.GetCameraTrack();
		
		car.isInTestMode = isInTestMode;
	}
	
	void Start()
	{
		// The car starts at 7.5 before play, unlike the 10 used by the opponent race.
		gameController.carController.currentSpeed = 7.5f;
		gameController.changeState(GameController.State.READY);
	}
}
