using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fits the element's width to its text; the pivot stays at the centre, so the centre stays put.
/// </summary>
public class CenteredUIElement : MonoBehaviour {

	public void Refresh () {
		RectTransform rt = GetComponent<RectTransform> ();
		rt.sizeDelta = new Vector2 (GetComponent<Text> ().preferredWidth, rt.sizeDelta.y);
	}
}
