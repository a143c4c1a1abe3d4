/*
 * Drives the free-gift button. Clicking adds 50 diamonds and pushes the next gift six hours away.
 * TimerGiftManager calls Refresh with the countdown text; while the gift is unavailable, the
 * button cannot be pressed and its visuals fade to 40% opacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondsGiftButton : MonoBehaviour {

	public Text timerForGiftText;
	public Text textCountDiamonds;
	public Image imageIconDiamond;
	// Use this for initialization
	void Start () {
		TimerGiftManager.instance.RefreshTimer ();
	}
	
	public void ClickGift()
	{
		MoneyManager.instance.IncDiamonds (50);
		// IncTimer takes hours, so 6.0f puts the next gift 21600 seconds from now.
		TimerGiftManager.instance.IncTimer (6.0f);
	}

	public void Refresh(string text, bool available) 
	{
		timerForGiftText.text = text;

		Button btn = GetComponent<Button> ();
		if (btn) {
			btn.interactable = available;
		}

		Color color = Color.white;
		if (!available) {
			color = new Color (1.0f, 1.0f, 1.0f, 0.4f);
		}

		timerForGiftText.color = color;
		textCountDiamonds.color = color;
		imageIconDiamond.color = color;
	}
}
