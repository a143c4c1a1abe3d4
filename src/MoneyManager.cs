/*
 * Keeps the diamond balance in PlayerPrefs under "CountDiamonds", defaulting to 0. The first
 * instance survives scene loads, and duplicates destroy themselves. IncDiamonds adds a signed
 * amount, saves at once and sends the new total to each active IncreaseTextValue.
 */
using UnityEngine;

public class MoneyManager : MonoBehaviour
{

	public static MoneyManager instance = null;

	public int countDiamonds;

	void Awake (){
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
			Load ();
		} else {
			Destroy (gameObject);
		}
	}

	void Load() {
		countDiamonds = PlayerPrefs.GetInt ("CountDiamonds", 0);
        Debug.Log("load countDiamonds = " + countDiamonds);
    }

	void Save() {
		PlayerPrefs.SetInt ("CountDiamonds", countDiamonds);
	}

	// Update is called once per frame
	void Update () {

	}

	public void IncDiamonds(int value) {
		// Nothing here stops the total going negative; ButtonSkinShop checks the balance before
		// passing a negative price.
		countDiamonds += value;
        Debug.Log("IncDiamonds countDiamonds = " + countDiamonds);
        Save ();

		IncreaseTextValue[] objs = GameObject.FindObjectsOfType<IncreaseTextValue> ();
		foreach (var obj in objs) {
			if (obj.gameObject.activeSelf && obj.enabled) {
				obj.SetNeedValue (countDiamonds);
			}
		}
	}
}
