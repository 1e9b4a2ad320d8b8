/*
 * Records which vehicle was picked, in the static index that game controllers read when they spawn
 * the player car.
 */
using UnityEngine;

public class PoliceCarSelectController : VehicleSelectController {

	public override void OnItemSelected(int itemIndex)
	{
		VehicleSelectController.SELECTED_VEHICLE_INDEX = itemIndex;
	}
 }
