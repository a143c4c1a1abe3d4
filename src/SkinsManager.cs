/*
 * Keeps the skin list across scene loads, with ownership and the selection stored in PlayerPrefs
 * under "Skin_" plus the name and under "SelectedSkin". Selecting a skin refreshes the first
 * active Ragdoll, if any, and every active shop cell.
 */
using UnityEngine;

[System.Serializable]
public class SkinInfo {
	public string name;
	public int price;
	public bool isOpen;

	public Sprite golova;
	public Sprite noga_bot;
	public Sprite noga_top;
	public Sprite ruka_bot;
	public Sprite ruka_top;
	public Sprite stopa;
	public Sprite telo_top;
	public Sprite telo_mid;
	public Sprite telo_bot;
}

/// <summary>
/// Skins of the scene with the owned ones and the selected one persisted; free skins are owned
/// from the start and the first skin is selected by default.
/// </summary>
public class SkinsManager : MonoBehaviour {

	public static SkinsManager instance = null;

	public SkinInfo[] skins;
	public string selectedSkin;

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
			Load ();
		} else {
			Destroy (gameObject);
		}
	}

	void Load () {
		foreach (SkinInfo info in skins) {
			info.isOpen = info.price == 0 || PlayerPrefs.GetInt ("Skin_" + info.name, 0) == 1;
		}
		// Needs at least one skin; when no selection is saved, the first skin is selected.
		selectedSkin = PlayerPrefs.GetString ("SelectedSkin", skins[0].name);
	}

	public SkinInfo GetSkinInfo (string name) {
		foreach (SkinInfo info in skins) {
			if (info.name == name) {
				return info;
			}
		}
		// An unknown name gives null, so BuySkin with an unknown name throws a
		// NullReferenceException.
		return null;
	}

	public void SetSelectedSkin (string name) {
		selectedSkin = name;
		PlayerPrefs.SetString ("SelectedSkin", selectedSkin);

		Ragdoll ragdoll = FindObjectOfType<Ragdoll> ();
		if (ragdoll) {
			ragdoll.RefreshSkin ();
		}
		foreach (ButtonSkinShop cell in FindObjectsOfType<ButtonSkinShop> ()) {
			cell.RefreshView ();
		}
	}

	public void BuySkin (string name) {
		GetSkinInfo (name).isOpen = true;
		PlayerPrefs.SetInt ("Skin_" + name, 1);
	}

	public bool IsAvailableBuySkins () {
		foreach (SkinInfo info in skins) {
			// A closed skin counts when its price is at most the diamond count, so a price of 50
			// counts with 50 diamonds.
			if (!info.isOpen && info.price <= MoneyManager.instance.countDiamonds) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Clears every saved purchase and then reloads, so only free skins stay open, and then selects
	/// the first skin.
	/// </summary>
	public void Reset () {
		foreach (SkinInfo info in skins) {
			PlayerPrefs.SetInt ("Skin_" + info.name, 0);
		}
		Load ();
		SetSelectedSkin (skins[0].name);
	}
}
