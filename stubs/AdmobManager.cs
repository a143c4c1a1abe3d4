// Stand-in for the ad service: one rewarded video loaded at a time, fullscreen ads and the banner
// are printed instead of shown. No purchase is ever made here.
using UnityEngine;

public class AdmobManager : MonoBehaviour {

	public static AdmobManager instance = null;

	public int rewardDiamonds = 20;
	public float secondsToLoadVideo = 3;

	bool isLoadVideoRewarded;

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
			LoadVideoRewarded ();
		} else {
			Destroy (gameObject);
		}
	}

	void LoadVideoRewarded () {
		isLoadVideoRewarded = true;
	}

	public bool IsLoadVideoRewarded () {
		return isLoadVideoRewarded;
	}

	public void ShowVideoRewarded () {
		if (!isLoadVideoRewarded) {
			return;
		}
		isLoadVideoRewarded = false;
		Debug.Log ("Ad: rewarded video shown");
		MoneyManager.instance.IncDiamonds (rewardDiamonds);
		Invoke ("LoadVideoRewarded", secondsToLoadVideo);
	}

	public void TryShowFullscreenAd () {
		if (!IAPManager.instance.isPurchaseNoAds) {
			Debug.Log ("Ad: fullscreen ad shown");
		}
	}

	public void HideBanner () {
		Debug.Log ("Ad: banner hidden");
	}
}
