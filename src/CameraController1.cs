using UnityEngine;

/// <summary>
/// Keeps the camera at the target's position and rotation.
/// </summary>
public class CameraController1 : MonoBehaviour {

    public Transform target;

    public AudioSource audioSource;

    void LateUpdate()
    {
        transform.position = target.position;
        transform.rotation = target.rotation;
    }
}
