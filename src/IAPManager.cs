/*
 * Holds the no-ads purchase flag. Awake loads it from PlayerPrefs as 1 or 0. SetIsPurchaseNoAds
 * writes it back and hides the banner when it is set to true.
 */
using UnityEngine;

public class IAPManager : MonoBehaviour {

	public static IAPManager instance = null;

	public bool isPurchaseNoAds;

	void Awake (){
		// A later duplicate is not destroyed; it only skips replacing instance and loading the
		// flag.
		if(instance == null){
			instance = this; 
			DontDestroyOnLoad (gameObject);

            if(PlayerPrefs.GetInt("IsPurchaseNoAds", 0) == 1)
            {
                isPurchaseNoAds = true;
            }
            else
            {
                isPurchaseNoAds = false;
            }
		}
	}

    public void SetIsPurchaseNoAds(bool value)
    {
        isPurchaseNoAds = value;
        PlayerPrefs.SetInt("IsPurchaseNoAds", (isPurchaseNoAds == true) ? 1 : 0);

        if (isPurchaseNoAds)
        {
            AdmobManager.instance.HideBanner();
        }
    }
}
