// Plays the example's levels through the engine stand-in, with the example's commands.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
    /// <summary>
    /// What the game logs.
    /// </summary>
    public readonly StringWriter log = new StringWriter();

    public Play(string mode, int level = 2)
    {
        Console.SetOut(log);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Input.acceleration = Vector3.zero;
        VehicleSelectController.SELECTED_VEHICLE_INDEX = 0;
        Levels.Install(mode);
        Host.LoadLevel(level);
    }

    /// <summary>
    /// Runs the commands and returns what they print.
    /// </summary>
    public string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();

        foreach (string command in commands)
        {
            Program.Execute(command, output);
        }

        return output.ToString();
    }

    public T Get<T>() where T : Component
    {
        return (T) Host.Components().Find(component => component is T);
    }

    public CarController Car
    {
        get { return Get<GameController>().carController; }
    }

    /// <summary>
    /// Moves the first vehicle of the traffic into the player's lane, dz ahead of the car.
    /// </summary>
    public TrafficVehicleController PutAhead(float dz)
    {
        TrafficVehicleController vehicle = Get<TrafficVehicleController>();
        Vector3 p = Car.transform.position;
        vehicle.transform.position = new Vector3(p.x, 0, p.z + dz);
        return vehicle;
    }
}
