/*
 * Keeps a rewarded-video button enabled only while AdmobManager reports a loaded video, polling
 * once a second from Start onward. When unavailable, the title, count and icons are dimmed to 40%
 * alpha. A click disables the button before requesting the video.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardedVideoButton : MonoBehaviour {
	public Text textTitle;
	public Text textCountDiamonds;
	public Image imageIconDiamond;
	public Image imageIconVideo;

	// Use this for initialization
	void Start () {
		UpdateEverySecond();
	}

	public void ClickRewarded() {
		Refresh(false);
		AdmobManager.instance.ShowVideoRewarded();
	}

	public void Refresh(bool available) {
		Button button = GetComponent<Button>();
		if (button) {
			button.interactable = available;
		}

		Color c = Color.white;
		if (available == false) {
			c = new Color(1, 1, 1, 0.4f);
		}

		textTitle.color = c;
		textCountDiamonds.color = c;
		imageIconDiamond.color = c;
		imageIconVideo.color = c;
	}

	void UpdateEverySecond() {
		Refresh(AdmobManager.instance.IsLoadVideoRewarded());
		Invoke("UpdateEverySecond", 1);
	}
}
