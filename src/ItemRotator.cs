/*
 * Spins the object about its up axis at speed degrees per second.
 */
using UnityEngine;

public class ItemRotator : MonoBehaviour {

    public float speed = 35;

    void Update ()
    {
        transform.Rotate(Vector3.up * Time.deltaTime * speed);
    }
}
