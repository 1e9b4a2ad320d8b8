/*
 * Moves the player car forward along z and steers it across a clamped road width. Each frame
 * Update reads pedal and steering input, which sets the state and speed. It then tilts the body,
 * sets the engine pitch, spins the wheels and toggles skid trails, advances nitro, and finally
 * translates the car. Steering comes from the pedal flags, the leftPressed/rightPressed flags and
 * arrow keys, plus accelerometer tilt smoothed in LateUpdate, all meeting in the shared xAxis
 * value. PAUSED freezes the car, and DESTROYED stops the engine but keeps sliding the camera
 * track. Pause, Resume and Reset switch between these modes.
 */
using UnityEngine;

public class CarController : VehicleController {

    public enum State
    {
        ACCELERATING, BRAKING, NORMAL, PAUSED, DESTROYED
    };

    public bool isInTestMode;
    public bool disableUserControl;
    public bool disableSound;

    public Transform wheelFL;
	private Transform wheelFR;
	private Transform wheelRL;
	private Transform wheelRR;
	
	private AudioSource engineAudio;
	private AudioSource effectsAudio;
	public AudioClip soundFenceHit;
	public AudioClip soundTireSkid;
	
	private TrailRenderer rightSkid;
	private TrailRenderer leftSkid;

    private Light headlights;

	/// <summary>
	/// Hard x limits for the car. UpdatePositionX clamps to them and flags isTouchingFence, and
	/// UpdateRotation compares against them exactly.
	/// </summary>
	public float roadLeftX;
	public float roadRightX;

    /// <summary>
    /// Grows by speed times the fixed step times 0.1 in FixedUpdate; GameController turns it into
    /// distance and money.
    /// </summary>
    public float currentDistance;
    public float currentBonus;

    private Vector3 initPosition;
    /// <summary>
    /// Lateral offset added to x once per frame, without deltaTime. LateUpdate lerps it toward the
    /// tilt target, and touch or arrow input nudge it by 0.01 per frame.
    /// </summary>
    protected float xAxis;
    protected float minAccelerometerX;
    protected float maxAccelerometerX;
    protected float xSmoothSpeed;

    /*
     * Controls if user is pressing gas or brake
     */
    private bool gasPressed;
    private bool brakePressed;

    public bool leftPressed;
    public bool rightPressed;

    public bool tiltSteeringEnabled = true;

    /// <summary>
    /// Floor for every speed clamp, so braking never takes the car below 7.
    /// </summary>
    private float minSpeed = 7f;
    private float brakeDeccelerationZ = -10f;
    private float fenceDeccelerationZ = -5f;
    /// <summary>
    /// Coasting rate used by speedNormalize when neither pedal is held.
    /// </summary>
    private float deceleration = -2f;
    public float steeringSpeedFactor = 0.4f;

    protected float zRotationFactor = 1.2f;

    public float accelerationZ = 2;
    public float maxSpeed = 32f;

    public bool isTouchingFence = false;
    public bool isBraking = false;

    protected float xRotation;
    protected float yRotation;
	protected float zRotation;

    public State state = State.PAUSED;

    private Quaternion initialRotation;
    private int vertical = 0;

    /*
     * Helps to emulate engine sound effect
     */
    public float[] gearRatio;

    public AudioClip nitroSound;

    /// <summary>
    /// Used as a Lerp rate, not a time. At deltaTime 0.02 the factor is 0.01, so each frame moves
    /// the boost and nitro level 1% toward their targets.
    /// </summary>
    private float nitroRunningOutTime = 0.5f;
    /// <summary>
    /// Top boost eased in while nitro runs; it is added to speed only in UpdatePositionZ.
    /// </summary>
    private float nitroSpeedBoostTarget = 25;

    private float nitroLevel;

    public ParticleSystem nitroEmitter;

    public bool IsNitroRunning;

	void Awake()
    {
        tag = VehicleController.TAG;

		// Every child looked up here except nitro_emitter must exist; a missing one makes
		// GetComponent fail on a null Transform.
		cameraTrack = transform.FindChild ("cameraTrack");

        rightSkid = transform.FindChild("rightSkid").GetComponent<TrailRenderer>();
        leftSkid = transform.FindChild("leftSkid").GetComponent<TrailRenderer>();

        if (transform.FindChild("nitro_emitter") != null)
        {
            nitroEmitter = transform.FindChild("nitro_emitter").GetComponent<ParticleSystem>();
        }

		wheelFL = transform.FindChild ("WFL");
		wheelFR = transform.FindChild ("WFR");
		wheelRL = transform.FindChild ("WBL");
		wheelRR = transform.FindChild ("WBR");
		
		engineAudio = transform.FindChild ("engineAudio").GetComponent<AudioSource> ();
        effectsAudio = transform.FindChild("effectsAudio").GetComponent<AudioSource>();
        // The engine loops unless sound is disabled.
        engineAudio.loop = !disableSound;

        headlights = transform.FindChild("headlights").GetComponent<Light>();
        headlights.gameObject.SetActive(false);

        initPosition = transform.position;
        initialRotation = transform.rotation;

		minAccelerometerX = -0.3f;
		maxAccelerometerX = 0.3f;
        xSmoothSpeed = 5f;

		leftSkid.enabled = false;
		rightSkid.enabled = false;

        isTouchingFence = false;
        isBraking = false;

        // Upgrades are applied after the defaults above are set.
        VehicleInfo vehicleInfo = GetComponent<VehicleInfo>();

        if (vehicleInfo != null)
        {
            vehicleInfo.ApplyUpgrades(this);
        }

        // The car stays frozen until Resume sets NORMAL.
        state = State.PAUSED;
	}

    public void SetNitroLevel(float level)
    {
        // Values above 1 are capped to 1.
        nitroLevel = level > 1 ? 1f : level;
    }

    public float GetNitroLevel()
    {
        return nitroLevel;
    }

    public AudioSource GetEffectsAudio()
    {
        return effectsAudio;
    }

    public void SetBrakeDeceleration(float d)
    {
        this.brakeDeccelerationZ = d;
    }

    public float GetBrakeDeceleration()
    {
        return this.brakeDeccelerationZ;
    }

    public void RunNitro()
    {
        // The 0.05 floor matches the cutoff in UpdateNitro, so a nearly empty tank cannot restart
        // nitro.
        if (IsNitroRunning || nitroLevel < 0.05f)
        {
            return;
        }

        // The clip is optional; nitro still runs silently without it.
        if (nitroSound != null)
        {
            effectsAudio.clip = nitroSound;
            effectsAudio.loop = true;
            effectsAudio.Play();
        }        

        IsNitroRunning = true;       
    }

    public void PressGas()
    {
        // The pedals are exclusive, and detectTouchInput turns these flags into a state every
        // frame.
        gasPressed = true;
        brakePressed = false;
    }

    public void PressBrake()
    {
        gasPressed = false;
        brakePressed = true;
    }

    public void ReleasePedals()
    {
        gasPressed = false;
        brakePressed = false;
    }

	/*
     * LateUpdate depends on previous Update-method call 
     * from another MonoBehavior for particular state update
     */
	public void LateUpdate()
	{
        // LateUpdate runs after this frame's Updates, so the xAxis it smooths is used by the next
        // frame's UpdatePositionX.
        if (disableUserControl || state == State.PAUSED)
        {
            return;
        }

        // Handle driving with accelerometer
        float xInput = tiltSteeringEnabled ? Input.acceleration.x : 0f;
        xInput *= steeringSpeedFactor;
        // Example: a tilt of 1.0 times 0.4 gives 0.4, clamped to 0.3. At deltaTime 0.02 the factor
        // is 5*0.02 = 0.1, so xAxis moves 10% of the way toward 0.3. With tilt off the target is
        // 0, which pulls button or key nudges back toward center.
        xAxis = Mathf.Lerp(xAxis, Mathf.Clamp(xInput, minAccelerometerX, maxAccelerometerX), xSmoothSpeed * Time.deltaTime);        
	}

    void FixedUpdate()
    {
        if (state == State.PAUSED)
        {
            return;
        }

        // Inside FixedUpdate, Time.deltaTime is the fixed step. At speed 20 and a step of 0.02,
        // distance grows by 0.04 per step.
        currentDistance += currentSpeed * Time.deltaTime * 0.1f;
    }

	public void Update() {

        if (state == State.DESTROYED)
        {
            engineAudio.audio.Stop();
            // The car itself stops moving, but the camera track keeps going at the last speed.
            cameraTrack.Translate(0, 0, currentSpeed * Time.deltaTime);
            return;
        }
        else if (state == State.PAUSED)
        {
            return;
        }

		// The position step picks the state and updates currentSpeed first, so rotation, sound and
		// wheels see this frame's speed; translation comes last.
		UpdatePositionX ();
        UpdateRotation();
        UpdateEngineSound();
		UpdateWheels ();
        UpdateNitro();
        UpdatePositionZ();
	}

    /*
     * Moves vehicle forward based on current speed and nitro boost
     */
    void UpdatePositionZ()
    {
        // Nitro boost is added only here, so gear pitch, wheel spin and the speed label ignore it.
        transform.Translate(0, 0, (currentSpeed + currentSpeedBoost) * Time.deltaTime);
    }

    /*
     * Updates position of the vehicle based on user interaction
     */
    void UpdatePositionX()
    {
        if (disableUserControl)
        {
            return;
        }

        Vector3 p = transform.position;

        // Touch is read first and keys second, so in test mode the arrow keys overwrite the pedal
        // state.
        detectTouchInput();

        if (isInTestMode)
        {
            detectKeyInput();
        }

        p.x += xAxis;

        if (state == State.ACCELERATING)
        {
            vertical = 1;
            speedUp();
        }
        else if (state == State.BRAKING)
        {
            vertical = -1;
            slowDown();
        }
        else
        {
            vertical = 0;
            speedNormalize();
        }
        
        // isTouchingFence stays true while the car rests against a side, so the hit sound plays
        // only on the frame contact starts.
        if (p.x <= roadLeftX)
        {
            p.x = roadLeftX;
            if (!isTouchingFence && soundFenceHit != null)
            {
                effectsAudio.PlayOneShot(soundFenceHit);
            }
            isTouchingFence = true;
        }
        else if (p.x >= roadRightX)
        {
            p.x = roadRightX;
            if (!isTouchingFence && soundFenceHit != null)
            {
                effectsAudio.PlayOneShot(soundFenceHit);
            }
            isTouchingFence = true;
        }
        else
        {
            isTouchingFence = false;
        }

        transform.position = p;
    }

    void detectKeyInput()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            state = State.ACCELERATING;
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            state = State.BRAKING;
        }
        else
        {
            state = State.NORMAL;
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            xAxis += 0.01f;
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            xAxis += -0.01f;
        }
    }

    void detectTouchInput()
    {
        if (gasPressed)
        {
            state = State.ACCELERATING;
        }
        else if (brakePressed)
        {
            state = State.BRAKING;
        }
        else
        {
            state = State.NORMAL;
        }

        if (rightPressed)
        {
            xAxis += 0.01f;
        }

        if (leftPressed)
        {
            xAxis += -0.01f;
        }
    }

    private void speedUp()
    {
        // Example: speed 10, acceleration 2 and deltaTime 0.02 give 10.04, kept within
        // 7..maxSpeed.
        currentSpeed = Mathf.Clamp(currentSpeed + accelerationZ * Time.deltaTime, minSpeed, maxSpeed);
        isBraking = false;
    }

    private void slowDown()
    {
        currentSpeed = Mathf.Clamp(currentSpeed + brakeDeccelerationZ * Time.deltaTime, minSpeed, maxSpeed);
        isBraking = true;
    }

    private void fenceSlowDown()
    {
        currentSpeed = Mathf.Clamp(currentSpeed + fenceDeccelerationZ * Time.deltaTime, minSpeed, maxSpeed);        
    }

    private void speedNormalize()
    {
        // Coasting stops at minSpeed + 1 = 8. Below that the speed is left unchanged and isBraking
        // keeps its previous value.
        if (currentSpeed < minSpeed + 1)
        {
            return;
        }

        currentSpeed = Mathf.Clamp(currentSpeed + deceleration * Time.deltaTime, minSpeed, maxSpeed);
        isBraking = false;
    }

    public void ToggleHeadlights()
    {
        if (headlights == null)
        {
            return;
        }

        bool isON = !headlights.gameObject.activeSelf;
        headlights.gameObject.SetActive(isON);
    }

    private void UpdateRotation()
    {
        xRotation = 0;
        // Yaw and roll grow with speed. For example, xAxis 0.1 at speed 20 gives yaw 0.1*(50+16) =
        // 6.6 degrees and roll 0.1*(50+24) = 7.4 degrees.
        yRotation = xAxis * (50 + currentSpeed * 0.8F);
        zRotation = xAxis * (50 + currentSpeed * zRotationFactor);

        /*
         * Prevents vehilce leaving the road
         */

        Quaternion newRotation;
        
        // Exact equality holds because UpdatePositionX assigns the limit value directly. Steering
        // further outward at an edge levels the car.
        if (transform.position.x == roadLeftX && zRotation < 0)
        {
            newRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else if (transform.position.x == roadRightX && zRotation > 0)
        {
            newRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else
        {
            // Rotate car according to xAxis and speed
            newRotation = Quaternion.Euler(new Vector3(-xRotation, yRotation, zRotation));
        }

        // Quaternion.Slerp clamps t to 1, so the rotation is set straight to the target each
        // frame.
        transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, 2f);
    }

    /*
     * Rotation of wheels is bound to the speed of vehicle 
     */
    private void UpdateWheels()
    {	
		// Handle skid-effects
        if (yRotation > 6 && currentSpeed > 15)
        {
			if(!leftSkid.enabled) {
				effectsAudio.PlayOneShot(soundTireSkid);
			}
			leftSkid.enabled = true;
		}
        else if (yRotation < -6 && currentSpeed > 15)
        {
			if(!rightSkid.enabled) { 
				effectsAudio.PlayOneShot(soundTireSkid);
			}
			rightSkid.enabled = true;
        }
        else if (isBraking && currentSpeed > 20)
        {
            if (!leftSkid.enabled)
            {
                effectsAudio.PlayOneShot(soundTireSkid);
            }
			
			leftSkid.enabled = true;
			rightSkid.enabled = true;
        }
        else
        {
			leftSkid.enabled = false;
			rightSkid.enabled = false;
        }
						
		// Wheels turn currentSpeed degrees per frame, not per second.
		wheelFL.Rotate(currentSpeed, 0, 0, Space.Self);
		wheelFR.Rotate(currentSpeed, 0, 0, Space.Self);
		wheelRL.Rotate(currentSpeed, 0, 0, Space.Self);
		wheelRR.Rotate(currentSpeed, 0, 0, Space.Self);
    }

    private void UpdateNitro()
    {
        if (IsNitroRunning)
        {
            currentSpeedBoost = Mathf.Lerp(currentSpeedBoost, nitroSpeedBoostTarget, nitroRunningOutTime * Time.deltaTime);
            // Lerp toward 0 never reaches it, so the 0.05 cutoff ends nitro. Starting from 1 at a
            // factor of 0.01 per frame, that takes about 298 frames.
            nitroLevel = Mathf.Lerp(nitroLevel, 0, nitroRunningOutTime * Time.deltaTime);

            if (nitroLevel < 0.05f)
            {
                effectsAudio.loop = false;
                effectsAudio.Stop();
                nitroLevel = 0;
                IsNitroRunning = false;
            }
        }
        else
        {
            // After nitro ends, the boost decays back toward 0 at the same rate.
            currentSpeedBoost = Mathf.Lerp(currentSpeedBoost, 0, nitroRunningOutTime * Time.deltaTime);
        }
        
        if (nitroEmitter != null)
        {
            nitroEmitter.enableEmission = IsNitroRunning;
        }
    }

    /*
     * Emulates engine sound based on current speed vs. list of prespecified speed values
     */
    private void UpdateEngineSound()
    {
        // gearRatio must be sorted ascending and must not be empty. gearNum becomes the first gear
        // whose top speed is above currentSpeed, or the last gear.
        int gearNum = 0;
        for (; gearNum < gearRatio.Length - 1; gearNum++)
        {
            if (gearRatio[gearNum] > currentSpeed)
            {
                break;
            }
        }

        float pitch = 0f;      

        float gearMinValue = 0f;
        float gearMaxValue = 0f;

        if (gearNum == 0)
        {
            gearMinValue = 0;
            gearMaxValue = gearRatio[gearNum];
        }
        else
        {
            gearMinValue = gearRatio[gearNum - 1];
            gearMaxValue = gearRatio[gearNum];
        }

        // Pitch runs from 1 at the bottom of a gear to 2 at its top. For example, gears {10,20} at
        // speed 15 give (15-10)/(20-10)+1 = 1.5. Above the last ratio the pitch goes on past 2.
        pitch = (currentSpeed - gearMinValue) / (gearMaxValue - gearMinValue) + 1.0f;        
        
        engineAudio.audio.pitch = pitch;
    }

    public void Reset()
    {
        // Only the state and position are restored; speed, distance and rotation keep their
        // values.
        this.state = State.NORMAL;
        transform.position = initPosition;
    }

    public void Pause()
    {
        engineAudio.audio.Stop();
        state = State.PAUSED;
    }

    public void Resume()
    {
        // Resume sets NORMAL even with sound disabled, so Update runs again.
        if (!disableSound)
        {
            engineAudio.audio.Play();
        }
 
        state = State.NORMAL;
    }

    public Transform GetCameraTrack()
    {
        return cameraTrack;
    }
}
