using UnityEngine;

/// <summary>
/// Drives the opponent car of the betting race: it holds the gas once control is enabled and
/// reports its finish once.
/// </summary>
[RequireComponent(typeof (CarController))]
public class AIController : MonoBehaviour {

    public CarController carController;
    public RacerGameController racerGameController;

    private bool isFinishPositionSet;
    private float finishPositionZ;
    private bool finished;

    void Awake()
    {
        carController = GetComponent<CarController>();
        // The player's tilt must not steer this car.
        carController.tiltSteeringEnabled = false;
    }

    /// <summary>
    /// Without control the car rolls on at its current speed.
    /// </summary>
    public void EnableControl(bool enabled)
    {
        carController.disableUserControl = !enabled;

        if (enabled)
        {
            carController.PressGas();
        }
        else
        {
            carController.Resume();
        }
    }

    public void SetFinishPositionZ(float position)
    {
        finishPositionZ = position;
        isFinishPositionSet = true;
    }

    void Update()
    {
        if (finished || !isFinishPositionSet)
        {
            return;
        }

        if (transform.position.z > finishPositionZ)
        {
            racerGameController.OnFinishEnter(false);
            finished = true;
        }
    }
}
