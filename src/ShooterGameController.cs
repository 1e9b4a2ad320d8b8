/*
 * Sets up shooter mode once the police car exists. It looks up the player car through
 * PoliceGameController, which spawns the car in Awake, then hands that car's ShooterController the
 * UI and the first weapon.
 */
using UnityEngine;

[RequireComponent (typeof (UIShooterController))]
[RequireComponent (typeof (PoliceGameController))]
[RequireComponent (typeof (GameController))]
public class ShooterGameController : MonoBehaviour {
	
	public Transform[] weapons;
	public AudioClip[] weaponSounds;
	
	private ShooterController shooterController;
	
	void Start () 
	{
		shooterController = transform.GetComponent<PoliceGameController>().GetPoliceController().transform.GetComponent<ShooterController>();
		shooterController.SetUIShooterController(transform.GetComponent<UIShooterController>());
		// Always the first weapon, at index 0; weapons must be non-empty.
		shooterController.Initialize(weapons[0], 0);
	}
}
