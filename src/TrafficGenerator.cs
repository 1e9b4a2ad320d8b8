using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps vehiclesCount vehicles on the road ahead of the player car. Vehicles that fall behind or
/// get too far ahead go back to the pool and are placed again later.
/// </summary>
public class TrafficGenerator : MonoBehaviour {

    public TrafficVehicleController[] trafficPrefabs;
    public float[] lanes;
    public int vehiclesCount = 6;

    // Below the player's minimum speed of 7, so the player closes on them.
    public float minSpeed = 3f;
    public float maxSpeed = 6f;

    public float aheadPlacingDistance = 40f;
    public float distanceBetween = 15f;
    public float aheadRemovingDistance = 150f;
    public float behindRemovingDistance = 20f;

    public float criminalChance = 0.3f;

    private CarController vehicleController;

    private List<TrafficVehicleController> vehicles = new List<TrafficVehicleController>();
    private List<TrafficVehicleController> pool = new List<TrafficVehicleController>();

    public void SetVehicleController(CarController vehicleController)
    {
        this.vehicleController = vehicleController;
    }

    void Update()
    {
        float playerZ = vehicleController.transform.position.z;

        for (int i = vehicles.Count - 1; i >= 0; i--)
        {
            float z = vehicles[i].transform.position.z;

            if (z < playerZ - behindRemovingDistance || z > playerZ + aheadRemovingDistance)
            {
                onVehicleRemoved(vehicles[i]);
            }
        }

        // A new vehicle goes ahead of the player and of every vehicle already placed.
        float lastZ = playerZ + aheadPlacingDistance - distanceBetween;

        foreach (TrafficVehicleController vehicle in vehicles)
        {
            lastZ = Mathf.Max(lastZ, vehicle.transform.position.z);
        }

        while (vehicles.Count < vehiclesCount && lastZ + distanceBetween <= playerZ + aheadRemovingDistance)
        {
            lastZ += distanceBetween;
            PlaceVehicle(lastZ);
        }
    }

    private void PlaceVehicle(float z)
    {
        TrafficVehicleController vehicle;

        if (pool.Count > 0)
        {
            vehicle = pool[0];
            pool.RemoveAt(0);
        }
        else
        {
            Transform prefab = trafficPrefabs[Random.Range(0, trafficPrefabs.Length)].transform;
            vehicle = ((Transform) Instantiate(prefab)).GetComponent<TrafficVehicleController>();
        }

        vehicle.transform.position = new Vector3(lanes[Random.Range(0, lanes.Length)], vehicle.transform.position.y, z);
        vehicle.currentSpeed = Random.Range(minSpeed, maxSpeed);
        vehicle.gameObject.SetActive(true);
        vehicles.Add(vehicle);

        CriminalController criminalController = vehicle.GetComponent<CriminalController>();

        if (criminalController != null)
        {
            criminalController.SetCriminal(Random.Range(0f, 1f) < criminalChance);

            // A reused criminal starts with full health, and only criminals show a health bar.
            CriminalDamageController damageController = vehicle.GetComponent<CriminalDamageController>();

            if (damageController != null)
            {
                damageController.Reset();
            }
        }
    }

    public void onVehicleRemoved(TrafficVehicleController vehicle)
    {
        vehicle.gameObject.SetActive(false);
        vehicles.Remove(vehicle);
        pool.Add(vehicle);
    }
}
