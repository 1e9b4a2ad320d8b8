using UnityEngine;

/// <summary>
/// A car of the shop and of the game level, with its upgrades stored in PlayerPrefs by id.
/// </summary>
public class VehicleInfo : ItemInfo {

    public enum Upgrades
    {
        SPEED, BRAKES, WEAPON
    }

    /// <summary>
    /// Weapon damage at upgrade level 0.
    /// </summary>
    public static int INIT_WEAPON_LEVEL = 10;

    public override string ItemPrefsSuffix()
    {
        return "vehicle_";
    }

    public int GetUpgradeLevel(Upgrades upgrade)
    {
        return PlayerPrefs.GetInt(ItemPrefsSuffix() + id + "_" + upgrade, 0);
    }

    /// <summary>
    /// Each level adds 2 to the top speed and 2 to the brake deceleration.
    /// </summary>
    public void ApplyUpgrades(CarController carController)
    {
        carController.maxSpeed += 2 * GetUpgradeLevel(Upgrades.SPEED);
        carController.SetBrakeDeceleration(carController.GetBrakeDeceleration() - 2 * GetUpgradeLevel(Upgrades.BRAKES));
    }
}
