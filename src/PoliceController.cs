/*
 * Drives the player's police car: siren lights and audio, crash handling and the hand-off to the
 * game controllers. Awake finds its child lights and audio by name, and SetGameController must be
 * called before any collision so that the crash paths have controllers to report to. Trigger
 * contacts either score a criminal takedown or destroy the player, depending on
 * criminalCrashingEnabled. Update animates the two lights only while the siren is on.
 */
using UnityEngine;

[RequireComponent(typeof (CarController))]
public class PoliceController : MonoBehaviour {
	
	private Light lightBlue;
	private Light lightRed;
	
	private AudioSource sirenAudio;
	private bool isSirenOn;
	public float policeLightsSpeed = 2f;
	
	private CarController carController;
	
	public float maxPoliceLightsIntensitiy = 0.7f;
	public bool criminalCrashingEnabled = true;
	
	private ParticleSystem impactEmmiter;
	
	public AudioClip soundCarCrash;
	public AudioClip soundCriminalCrash;
	private AudioSource effectsAudio;
	
	private GameController gameController;
	private PoliceGameController policeGameController;
	
	
	void Awake () 
	{
		carController = transform.GetComponent<CarController>();
		impactEmmiter = GameObject.Find("impactEmitter").GetComponent<ParticleSystem>();
		// Child objects must be named exactly effectsAudio, redLight, blueLight and
		// policeSirenAudio, or Awake throws.
		effectsAudio = transform.FindChild("effectsAudio").GetComponent<AudioSource>();
		lightRed = transform.FindChild("redLight").GetComponent<Light>();
		lightBlue = transform.FindChild("blueLight").GetComponent<Light>();
		// Both lights start off so they match isSirenOn being false.
		lightRed.gameObject.SetActive(false);
		lightBlue.gameObject.SetActive(false);
		sirenAudio = transform.FindChild("policeSirenAudio").GetComponent<AudioSource>();
	}
	
	public void SetGameController(PoliceGameController gc)
	{
		policeGameController = gc;
		gameController = gc.transform.GetComponent<GameController>();
	}
	
	public void TogglePoliceSiren()
	{
		isSirenOn = !isSirenOn;
		if(isSirenOn)
		{
			lightBlue.gameObject.SetActive(true);
			lightRed.gameObject.SetActive(true);
			sirenAudio.Play();
		}
		else
		{
			lightBlue.gameObject.SetActive(false);
			lightRed.gameObject.SetActive(false);
			sirenAudio.Stop();
		}
	}
	
	/// <summary>
	/// With criminalCrashingEnabled false, any trigger contact destroys the player, whatever the
	/// other object's tag.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		
		if(criminalCrashingEnabled)
		{
			if(other.tag == CriminalController.TAG)
			{
				impactEmmiter.transform.position = other.transform.position;
				impactEmmiter.Emit(10);
				effectsAudio.audio.PlayOneShot(soundCriminalCrash);
				// The traffic generator is told the criminal is gone before the score is raised.
				gameController.trafficGenerator.onVehicleRemoved(other.transform.GetComponent<TrafficVehicleController>());
				policeGameController.OnCriminalDestroyed();
			}
			else if (other.tag == TrafficVehicleController.TAG)
			{
				DestroyAndFollow();
			}
			
		}
		else 
		{
			DestroyAndFollow();
		}		
	}
	
	public void DestroyAndFollow()
	{
		// Detaching the camera track from the car means the track no longer moves with the car
		// after the crash; DestroyAndStop skips this and leaves it attached.
		carController.GetCameraTrack().parent = null;
		Vector3 pos = this.transform.position;
		// The impact burst is placed 2 units ahead of the car on z.
		pos.z += 2f;
		impactEmmiter.transform.position = pos;
		impactEmmiter.Emit(50);
		carController.state = CarController.State.DESTROYED;
		effectsAudio.audio.PlayOneShot(soundCarCrash);
		Pause();
		gameController.OnPlayerDestroyed();
	}
	
	public void DestroyAndStop()
	{
		Vector3 pos = this.transform.position;
		pos.z += 2f;
		impactEmmiter.transform.position = pos;
		impactEmmiter.Emit(50);
		carController.state = CarController.State.DESTROYED;
		effectsAudio.audio.PlayOneShot(soundCarCrash);
		Pause();
		gameController.OnPlayerDestroyed();
	}
	
	
	void Update()
	{
		if(isSirenOn)
		{
			// The 1.57 offset is about a quarter turn, so the lights alternate: when Time.time *
			// speed is 1.57, red is 0.7 * 1 = 0.7 while blue is 0.7 * |sin(3.14)|, near 0. With
			// speed 2 each light repeats about every 1.57 seconds.
			lightRed.intensity = maxPoliceLightsIntensitiy * Mathf.Abs(Mathf.Sin(Time.time * policeLightsSpeed));
			lightBlue.intensity = maxPoliceLightsIntensitiy * Mathf.Abs(Mathf.Sin(Time.time * policeLightsSpeed + 1.57f));
		}
	}
	
	public void Pause()
	{
		sirenAudio.Stop();
	}
	
	public void Resume()
	{
		// The siren resumes only if it was on before the pause.
		if(isSirenOn)
		{
			sirenAudio.Play();
		}
	}
}
