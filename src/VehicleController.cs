using UnityEngine;

/// <summary>
/// Base of the vehicles on the road: moves at currentSpeed plus the boost.
/// </summary>
public class VehicleController : MonoBehaviour {

    public static string TAG = "player_vehicle";

    public float currentSpeed;
    public float currentSpeedBoost;

    protected Transform cameraTrack;

    public float GetCurrentSpeed()
    {
        return currentSpeed + currentSpeedBoost;
    }

    public Vector3 GetCameraTrackPosition()
    {
        return cameraTrack.position;
    }
}
