/*
 * Handles the player car in race scenes: crashes into traffic, and detecting when the car passes
 * the finish line. The scene controller passes itself in through SetGameController, and
 * RacerGameController.Start supplies the finish z. Until that is set, FinishCheck returns early,
 * so a car in the no-opponent scene never reports finishing.
 */
using UnityEngine;

[RequireComponent(typeof (CarController))]
public class RacerController : MonoBehaviour {
	
	public AudioClip soundCarCrash;
	
	private CarController carController;
	
	private ParticleSystem impactEmmiter;
	private AudioSource effectsAudio;
	
	private GameController gameController;
	private RacerGameController racerGameController;
	
	private bool isFinishPositionSet;
	private float finishPositionZ;
	private bool finished;
	
	/// <summary>
	/// Setting the z also arms FinishCheck.
	/// </summary>
	public void SetFinishPositionZ(float position)
	{
		finishPositionZ = position;
		isFinishPositionSet = true;
	}	
	
	void Awake () 
	{
		carController = transform.GetComponent<CarController>();
		impactEmmiter = GameObject.Find("impactEmitter").GetComponent<ParticleSystem>();
		
		effectsAudio = transform.FindChild("effectsAudio").GetComponent<AudioSource>();
	}
	
	void Update () 
	{
		FinishCheck();
	}
	
	public void SetGameController(RacerGameControllerNoOpponent rgc)
	{
		// The "as" cast gives null when the scene controller is the no-opponent base; that is
		// harmless only while no finish position is set.
		racerGameController = rgc as RacerGameController;
		gameController = rgc.transform.GetComponent<GameController>();
	}
		
	void OnTriggerEnter(Collider other)
	{		
		// Only traffic-tagged triggers crash the car, and the camera track is detached the same
		// way as in the police mode.
		if(other.tag == TrafficVehicleController.TAG)
		{
			carController.GetCameraTrack().parent = null;
			Vector3 pos = this.transform.position;
			pos.z += 2f;
			impactEmmiter.transform.position = pos;
			impactEmmiter.Emit(50);
			carController.state = CarController.State.DESTROYED;
			effectsAudio.audio.PlayOneShot(soundCarCrash);
			gameController.OnPlayerDestroyed();
		}
	}
	
	private void FinishCheck()
	{
		// The finished flag makes the finish report fire once, even though the car keeps moving
		// past the line.
		if (finished || !isFinishPositionSet)
		{
			return;
		}
		
		// The car finishes when its z is strictly greater than the finish z.
		if(transform.position.z > finishPositionZ)
		{
			racerGameController.OnFinishEnter(true);
			finished = true;
		}
	}
}
