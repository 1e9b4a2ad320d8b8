/*
 * Main menu that turns Escape into the banner loader's exit sequence and opens web pages or more
 * apps through NativeHandler. Play shows a loading dialog and then loads the next scene in build
 * order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuController : MonoBehaviour {

    public GameObject dialogLoading;

    public HouseBannerAdLoader bannerAdLoader;

	void Start ()
    {
        // The inspector value is replaced by the component on this object, so one must be
        // attached.
        bannerAdLoader = GetComponent<HouseBannerAdLoader>();

        dialogLoading.SetActive(false);
    }

	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
        {
            bannerAdLoader.StartExitSequence();
		}
	}

    public void OnPlayClicked()
    {
        dialogLoading.SetActive(true);
        StartCoroutine(LoadLevelDelayed());       
    }

    public void OnWebClicked()
    {
        NativeHandler.GoToUrl("http://ixmelix.com?os=android");
    }

    public void OnMoreGamesClicked()
    {        
        NativeHandler.ShowMoreApps();
    }

    public void OnFacebookClicked()
    {
        NativeHandler.GoToUrl("https://www.facebook.com/ixmelix.racing");
    }

    IEnumerator LoadLevelDelayed()
    {
        // The short delay lets the loading dialog show before loading.
        yield return new WaitForSeconds(0.2f);
		Application.LoadLevel(Application.loadedLevel + 1);
    }
}
