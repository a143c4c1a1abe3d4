/*
 * Shows a skin on a menu copy of the ragdoll built from UI images. InitWithSkin looks the skin up
 * by name in SkinsManager and copies its sprites onto the fourteen images, with left and right
 * limbs sharing one sprite per piece. When the manager is absent or the name has no skin, the
 * images keep their current sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class RagdollForMenu : MonoBehaviour {
	public Image golova;
	public Image l_noga_bot;
	public Image l_noga_top;
	public Image r_noga_bot;
	public Image r_noga_top;
	public Image l_ruka_bot;
	public Image l_ruka_top;
	public Image l_stopa;
	public Image r_ruka_bot;
	public Image r_ruka_top;
	public Image r_stopa;
	public Image telo_top;
	public Image telo_mid;
	public Image telo_bot;

	// Use this for initialization
	void Start () {
		
	}

	public void InitWithSkin(string name) {
		if (SkinsManager.instance) {
			SkinInfo info = SkinsManager.instance.GetSkinInfo(name);
			if (info != null) {
				golova.sprite = info.golova;
				l_noga_bot.sprite = info.noga_bot;
				l_noga_top.sprite = info.noga_top;
				r_noga_bot.sprite = info.noga_bot;
				r_noga_top.sprite = info.noga_top;
				l_ruka_bot.sprite = info.ruka_bot;
				l_ruka_top.sprite = info.ruka_top;
				l_stopa.sprite = info.stopa;
				r_ruka_bot.sprite = info.ruka_bot;
				r_ruka_top.sprite = info.ruka_top;
				r_stopa.sprite = info.stopa;
				telo_top.sprite = info.telo_top;
				telo_mid.sprite = info.telo_mid;
				telo_bot.sprite = info.telo_bot;
			}
		}
	}
}
