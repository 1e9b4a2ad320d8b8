/*
 * Adds a forward gun to the police car in shooter mode. Input comes from UIShooterController,
 * which must be set before the first Update. Each frame while firing, a ray is cast along world
 * +z, and hits on traffic drain this car's own health. Once health drops below zero, the car is
 * destroyed through PoliceController.DestroyAndStop. Awake turns off criminal crashing on the same
 * car, so any trigger contact destroys it.
 */
using UnityEngine;

public class ShooterController : MonoBehaviour {
	
	public float maxHitDistance = 30;
	public float health = 100f;
	
	private AudioSource firingAudio;
	private ParticleSystem hitEmitter;
	private ParticleSystem bulletsEmmiter;
	
	private UIShooterController uiShooterController;
	
	private Transform shootingPoint;
	
	private bool firingStarted;
	private bool isDestroyed;
	
	public void SetUIShooterController(UIShooterController uiShooterController)
	{
		this.uiShooterController = uiShooterController;
	}
	
	public void Initialize(Transform weaponTransform, int weaponIndex)
	{
		VehicleInfo vehicleInfo = transform.GetComponent<VehicleInfo>();
		// Damage is INIT_WEAPON_LEVEL plus 6 per weapon upgrade level; for example, level 2 gives
		// INIT_WEAPON_LEVEL + 12. It is written to a static field shared by every
		// CriminalDamageController.
		CriminalDamageController.SELECTED_WEAPON_DAMAGE_VALUE = VehicleInfo.INIT_WEAPON_LEVEL + 6 * vehicleInfo.GetUpgradeLevel(VehicleInfo.Upgrades.WEAPON);
	}
		
	void Awake () 
	{		
		hitEmitter = GameObject.Find("hitEmitter").gameObject.GetComponent<ParticleSystem>();
		hitEmitter.enableEmission = false;
		shootingPoint = transform.FindChild("shootingPoint");		
		bulletsEmmiter = transform.FindChild("bulletsEmitter").gameObject.GetComponent<ParticleSystem>();
		// The bullet emitter is reparented to the car and snapped to the shooting point's position
		// and rotation, so bullets leave from that point.
		bulletsEmmiter.transform.parent = transform;
		bulletsEmmiter.transform.position = shootingPoint.position;
		bulletsEmmiter.transform.rotation = shootingPoint.rotation;
		bulletsEmmiter.enableEmission = false;
		firingAudio = transform.FindChild("firingAudio").GetComponent<AudioSource>();
		firingAudio.loop = true;
		transform.GetComponent<PoliceController>().criminalCrashingEnabled = false;
	}
	
	void Start () 
	{
		firingStarted = false;
		isDestroyed = false;

		health = 100f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// The health bar is refreshed every frame, even after destruction.
		uiShooterController.healthBar.value = health;
		
		if(isDestroyed)
		{
			return;
		}
		
		if(uiShooterController.IsFiring)
		{
			if(!firingStarted)
			{
				StartFiring();
			}
			
			RaycastHit hit;
			Vector3 rayOrigin = bulletsEmmiter.transform.position;
			// The direction is world +z regardless of the car's rotation, and the ray length is
			// maxHitDistance.
			if (Physics.Raycast(rayOrigin, new Vector3(0f, 0f, maxHitDistance), out hit, maxHitDistance))
			{
				hitEmitter.transform.position = hit.point;
				hitEmitter.enableEmission = true;
				
				if(hit.transform.tag == TrafficVehicleController.TAG)
				{
					// Damage is 2 per frame rather than per second, so the drain depends on frame
					// rate: from 100, the 51st hitting frame gives -2 and destroys the car, under
					// a second at 60 fps.
					TakeDamage(2f);
				}
			}
			else
			{
				hitEmitter.enableEmission = false;
			}
			// The check is strict and runs only while firing, so health of exactly 0 survives.
			if(health < 0)
			{
				StopFiring();
				bulletsEmmiter.Clear();
				transform.GetComponent<PoliceController>().DestroyAndStop();
				isDestroyed = true;
			}
		}
		else
		{
			
			if(firingStarted)
			{
				StopFiring();
			}
		}
	}
	
	private void TakeDamage(float amount)
	{
		health -= amount;
		
	}
	
	public void StartFiring()
	{
		// The loop is restarted only when it is not already playing, so holding fire does not
		// restart the sound.
		if(!firingAudio.isPlaying)
		{
			firingAudio.loop = true;
			firingAudio.Play();
		}
		bulletsEmmiter.enableEmission = true;
		firingStarted = true;
		
	}
	
	public void StopFiring()
	{
		firingAudio.Stop();
		hitEmitter.enableEmission = false;
		bulletsEmmiter.enableEmission = false;
		firingStarted = false;
	}
}
