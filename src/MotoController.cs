using UnityEngine;

/// <summary>
/// Has no behaviour of its own.
/// </summary>
public class MotoController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
/// <summary>
/// Shows an interstitial once, when the object starts.
/// </summary>
public class HouseInterstitialLoader : MonoBehaviour
{
    void Start()
    {        
        NativeHandler.ShowHouseInterstitial();
    }
}
