using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the shown whole number toward the needed value, reaching it within a second.
/// </summary>
public class IncreaseTextValue : MonoBehaviour {

	Text text;
	float currentValue;
	float needValue;
	float speed;

	void Start () {
		text = GetComponent<Text> ();
		currentValue = MoneyManager.instance.countDiamonds;
		needValue = currentValue;
		text.text = string.Empty + (int)currentValue;
	}

	public void SetNeedValue (float value) {
		needValue = value;
		speed = Mathf.Abs (needValue - currentValue);
	}

	void Update () {
		currentValue = Mathf.MoveTowards (currentValue, needValue, speed * Time.deltaTime);
		text.text = string.Empty + (int)currentValue;
	}
}
