/*
 * Sets up a police chase scene: it spawns the chosen player car and wires it into the shared
 * GameController, its terrain, traffic, camera and the police UI. Awake puts the game in the
 * STARTED state, and OnGameStart moves it to RESUMED once the player taps. The car's
 * PoliceController reports criminal takedowns back here, and each one raises the destroyed-car
 * count and adds a bonus. UIPoliceController is fetched from the same object although it is not
 * listed as required.
 */
using UnityEngine;

[RequireComponent(typeof (GameController))]
[RequireComponent(typeof (UIController))]
public class PoliceGameController : MonoBehaviour {
	
	public bool isInTestMode = false;		
	public int testModeCarIndex;	
	public Transform[] playerCars;
	public GameObject tapToStart;
	public bool tiltSteering = true;
	
	private GameController gameController;
	private UIController uiController;
	
	private ScoreController scoreController;	
	
	void Awake()
	{
		gameController = transform.GetComponent<GameController>(); 
		gameController.changeState(GameController.State.STARTED);
		scoreController = transform.GetComponent<ScoreController>();
		uiController = transform.GetComponent<UIController>();
		
		if(isInTestMode)
		{
			// In test mode the inspector index replaces the player's menu choice before the car is
			// spawned.
			VehicleSelectController.SELECTED_VEHICLE_INDEX = testModeCarIndex;
		}
		
		// The selected index must be within playerCars, or this throws.
		Transform playerCar = (Transform) Instantiate(playerCars[VehicleSelectController.SELECTED_VEHICLE_INDEX].transform);
		CarController car = playerCar.GetComponent<CarController>();
		
		playerCar.GetComponent<PoliceController>().SetGameController(this);
		transform.GetComponent<UIPoliceController>().SetPoliceController(playerCar.GetComponent<PoliceController>());
		
		car.tiltSteeringEnabled = tiltSteering;
		
		gameController.carController = car;
		gameController.terrainController.playerController = car;
		gameController.trafficGenerator.SetVehicleController(car);
		gameController.cameraController.target = car.GetCameraTrack();
		
		car.isInTestMode = isInTestMode;		
	}
	
	public void OnGameStart()
	{
		tapToStart.SetActive(false);
		gameController.changeState(GameController.State.RESUMED);
	}
	
	public void OnCriminalDestroyed()
	{
		scoreController.destroyedCarsCount ++;
		// Each takedown adds a fixed 400 points and shows the same amount as a message.
		gameController.AddBonusScore(400);
		uiController.ShowMessage("+400");
	}
	
	public PoliceController GetPoliceController()
	{
		// Valid only after Awake has assigned gameController.carController.
		return(gameController.carController.transform.GetComponent<PoliceController>());
	}
}
