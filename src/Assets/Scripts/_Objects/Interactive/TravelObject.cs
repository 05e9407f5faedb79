/*
 * OpenTravelMenu toggles the vehicle's exit door, then opens the travel menu.
 */
using UnityEngine;

public class TravelObject : MonoBehaviour
{
	void OpenTravelMenu()
	{
		GetComponent<ControllableVehicle>().openOnExitDoor.ToggleOpen();
		GameGuiController.instance.OpenTravelMenu();
	}
}
