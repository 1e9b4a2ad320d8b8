/*
 * Marks a traffic vehicle as the criminal target. It toggles a child marker and swaps the object
 * tag between the criminal tag and the normal traffic tag.
 */
using UnityEngine;

[RequireComponent(typeof(TrafficVehicleController))]
public class CriminalController : MonoBehaviour {

    public static string TAG = "criminal_vehicle";

    public bool isCriminal = false;

    private Transform criminalMark;

    private TrafficVehicleController trafficVehicleController;

    void Awake()
    {
        trafficVehicleController = transform.GetComponent<TrafficVehicleController>();
        criminalMark = transform.FindChild("criminalMark");
    }

    public void SetCriminal(bool isCriminal)
    {
        this.isCriminal = isCriminal;

        criminalMark.gameObject.SetActive(isCriminal);

        if (isCriminal)
        {
            // CriminalDamageController reads this tag to decide whether hits count.
            gameObject.tag = TAG;
        }
        else
        {
            gameObject.tag = TrafficVehicleController.TAG;
        }
    }
}
