/*
 * Shows at most one of three UI objects (gift, buy, video), picking the first offer that is both
 * switched on in the inspector and currently possible, in the order gift, buy, video. Refresh runs
 * once at Start and again each time TimerGiftManager.RefreshAllAvailables runs, which its
 * once-a-second loop does.
 */
using UnityEngine;

public class AvailableSomething : MonoBehaviour {

    public bool isAvailableBuy = true;
    public bool isAvailableVideo = true;
    public bool isAvailableGift = true;

    [Space]
    public GameObject objBuy;
    public GameObject objVideo;
    public GameObject objGift;

	// Use this for initialization
	void Start () {
        Refresh ();
	}

    public void Refresh()
    {
        // The gift branch wins even when buying or a video is also possible; if nothing qualifies,
        // the last branch hides all three.
        if (isAvailableGift && TimerGiftManager.instance.IsAvailableGift())
        {
            objBuy.SetActive(false);
            objVideo.SetActive(false);
            objGift.SetActive(true);
        }
        else if(isAvailableBuy && SkinsManager.instance.IsAvailableBuySkins())
        {
            objBuy.SetActive(true);
            objVideo.SetActive(false);
            objGift.SetActive(false);
        }
        else if(isAvailableVideo && AdmobManager.instance.IsLoadVideoRewarded())
        {
            objBuy.SetActive(false);
            objVideo.SetActive(true);
            objGift.SetActive(false);
        }
        else
        {
            objBuy.SetActive(false);
            objVideo.SetActive(false);
            objGift.SetActive(false);
        }
    }
}
