using UnityEngine;

/// <summary>
/// House banner ads of the main menu, which the ad service shows, and the exit of the game.
/// </summary>
public class HouseBannerAdLoader : MonoBehaviour {

    public void StartExitSequence()
    {
        Application.Quit();
    }
}
