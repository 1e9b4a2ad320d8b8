using UnityEngine;

/// <summary>
/// Car shop: the chosen car's index is read by the game level.
/// </summary>
public abstract class VehicleSelectController : ItemSelectController {

    public static int SELECTED_VEHICLE_INDEX = 0;

    public override string PurchaseSuccessMessage()
    {
        return "Car unlocked!";
    }

    public override string PurchaseFailedMessage()
    {
        return "Not enough money!";
    }
}
