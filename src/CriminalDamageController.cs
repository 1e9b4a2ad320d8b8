/*
 * Tracks health for the vehicle tagged as criminal and draws it as a scaled bar that turns red
 * below 30%. Particle hits subtract the shared static weapon damage. At zero health, the scene's
 * single impact emitter is moved onto the vehicle, a crash sound plays, and the traffic generator
 * and police controller are told. Awake finds those shared objects by the scene names
 * impactEmitter, audio and game.
 */
using UnityEngine;
using UnityEngine.UI;

public class CriminalDamageController : MonoBehaviour {

    /// <summary>
    /// Static, so one value applies to every criminal; other code sets it for the chosen weapon.
    /// </summary>
    public static float SELECTED_WEAPON_DAMAGE_VALUE = 0;

    public AudioClip crashSound;

    private ParticleSystem impactEmmiter;    
    private AudioSource impactAudio;

    private GameController gameController;
    private PoliceGameController policeGameController;

    [HideInInspector]
    public Image healthBar;

    public float health = 100;
    private Vector3 healthScaleVector = new Vector3(1, 1, 1);

    private Color healthBarColor;

    private void Awake()
    {        
        impactEmmiter = GameObject.Find("impactEmitter").GetComponent<ParticleSystem>();
        impactAudio = GameObject.Find("audio").GetComponent<AudioSource>();

        gameController = GameObject.Find("game").GetComponent<GameController>();
        policeGameController = GameObject.Find("game").GetComponent<PoliceGameController>();

        healthBar = transform.FindChild("Canvas/healthBar").GetComponent<Image>();
        healthBarColor = healthBar.color;
    }

    // Update is called once per frame
    void Update () {
        if (!IsCriminal())
        {
            return;
        }

        // Example: health 25 gives 0.25, which is below 0.3, so the bar turns red and is scaled to
        // a quarter width.
        healthScaleVector.x = health / 100.0f;

        if (healthScaleVector.x < 0.3f && healthBar.color != Color.red)
        {
            healthBar.color = Color.red;
        }

        healthBar.rectTransform.localScale = new Vector3(health / 100.0f, 1, 1);
    }

    void OnParticleCollision(GameObject other)
    {
        // Hits are ignored while the vehicle carries the normal traffic tag.
        if (IsCriminal())
        {
            TakeDamage(SELECTED_WEAPON_DAMAGE_VALUE);            
        }         
    }

    public void TakeDamage(float amount)
    {
        health -= amount;

        // Reaching 0 destroys the vehicle. The destroy step is not guarded and runs again on every
        // further hit until the vehicle is removed.
        if (health <= 0)
        {
            // The one shared emitter is moved here before emitting 10 particles.
            impactEmmiter.transform.position = transform.position;
            impactEmmiter.Emit(10);
            impactAudio.PlayOneShot(crashSound);

            gameController.trafficGenerator.onVehicleRemoved(transform.GetComponent<TrafficVehicleController>());
            policeGameController.OnCriminalDestroyed();
        }
    }

    public void Reset()
    {
        // Restores full health and the bar color saved in Awake, undoing the red.
        health = 100;
        healthBar.color = healthBarColor;
        
        // Sticking to enabling/disabling parent of healthBar to get rid of sprite renderer jitter
        if (IsCriminal())
        {
            healthBar.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            healthBar.transform.parent.gameObject.SetActive(false);
        }
    }

    private bool IsCriminal()
    {
        return tag == CriminalController.TAG;
    }
}
