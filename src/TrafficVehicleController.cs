using UnityEngine;

/// <summary>
/// Ordinary traffic, driving straight ahead at currentSpeed.
/// </summary>
public class TrafficVehicleController : VehicleController {

    public static new string TAG = "traffic_vehicle";

    void Awake()
    {
        tag = TAG;
    }

    void Update()
    {
        transform.Translate(0, 0, currentSpeed * Time.deltaTime);
    }
}
