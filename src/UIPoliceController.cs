/*
 * Forwards the siren button to the police controller, which SetPoliceController must have set
 * before the first click.
 */
using UnityEngine;

/// <summary>
/// The police mode's siren button.
/// </summary>
public class UIPoliceController : MonoBehaviour {

    private PoliceController policeController;

    public void SetPoliceController(PoliceController policeController)
    {
        this.policeController = policeController;
    }

    public void OnSirenClicked()
    {
        policeController.TogglePoliceSiren();
    }
}
