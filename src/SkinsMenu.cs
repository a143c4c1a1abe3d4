/*
 * Builds one cell per skin in SkinsManager, handing each cell its SkinInfo, in the same two-column
 * grid as the shop. It also closes to the main menu, resets skins together with the gift timer,
 * and can hide its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinsMenu : MonoBehaviour {
	public ScrollRect scrollRect;
	public ButtonSkinShop prefabCell;

	// Use this for initialization
	void Start () {
		AddCells();
	}

	void AddCells() {
		float offsetX = 0;
		float offsetY = 0;

		RectTransform rt = prefabCell.GetComponent<RectTransform>();
		offsetX = (scrollRect.content.rect.width - 2 * rt.rect.width) / 3;
		offsetY = offsetX;

		for (int i = 0; i < SkinsManager.instance.skins.Length; i++) {
			var newCell = Instantiate<ButtonSkinShop>(prefabCell, scrollRect.content);
			RectTransform newRT = newCell.GetComponent<RectTransform>();
			newCell.SetSkinInfo(SkinsManager.instance.skins[i]);
			
			float x;
			if (i % 2 == 0) {
				x = offsetX + newRT.rect.width * 0.5f;
			} else {
				x = 2 * offsetX + newRT.rect.width * 1.5f;
			}
			int idx = i / 2;
			float y = (idx + 0.5f) * newRT.rect.height + (idx + 1) * offsetY;
			newRT.anchoredPosition = new Vector2(x, -y);

			// Rewritten on every iteration, so the last cell's row sets the final height. For
			// example, with cells 100 high and gaps of 20, the first row centre is at 70 and the
			// content height becomes 140.
			scrollRect.content.sizeDelta = new Vector2(scrollRect.content.sizeDelta.x, y + offsetY + newRT.rect.height * 0.5f);
		}
	}

	public void ClickClose() {
		GameManager.instance.ShowMainMenu();
	}

	public void ResetSkins() {
		SkinsManager.instance.Reset();
		TimerGiftManager.instance.ResetTimer();
	}

	public void Disabled() {
		gameObject.SetActive(false);
	}
}
