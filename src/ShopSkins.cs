/*
 * Fills a scroll view with 20 cells in two columns, and the Back button loads the Play scene with
 * a tinted loading screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSkins : MonoBehaviour {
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
		Debug.Log("scrollRect.content.rect.width = " + scrollRect.content.rect.width);
		Debug.Log("rt.size.width = " + rt.rect.width);

		// Splits the leftover width into three equal gaps: left, middle and right. For example,
		// content 600 wide with cells 250 wide gives gaps of 33.3.
		offsetX = (scrollRect.content.rect.width - 2 * rt.rect.width) / 3;
		offsetY = offsetX;

		int countCells = 20;

		for (int i = 0; i < countCells; i++) {
			var newCell = Instantiate<ButtonSkinShop>(prefabCell, scrollRect.content);
			RectTransform newRT = newCell.GetComponent<RectTransform>();

			float x;
			if (i % 2 == 0) {
				x = offsetX + newRT.rect.width * 0.5f;
			} else {
				x = 2 * offsetX + newRT.rect.width * 1.5f;
			}
			int idx = i / 2;
			// A cell's centre sits below idx full rows, half its own height and idx + 1 gaps. The
			// content height is then grown to one gap past the bottom of that cell.
			float y = (idx + 0.5f) * newRT.rect.height + (idx + 1) * offsetY;
			newRT.anchoredPosition = new Vector2(x, -y);

			scrollRect.content.sizeDelta = new Vector2(scrollRect.content.sizeDelta.x, y + offsetY + newRT.rect.height * 0.5f);
		}
	}

	public void ClickBack() {
		Color c = new Color(178 / 255f, 227 / 255f, 218 / 255f);
		LoadingScreenManager.LoadScene("Play", c);
	}
}
