// The host's part: builds the "Play" scene in code, every reference wired as the engine would
// load it from the scene file. Sprites are blank placeholders named by skin and part.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class PlayScene {

	/// <summary>
	/// Each entry is "object parent field": the part's name, its parent part's name or "-" for the
	/// ragdoll root, and the Ragdoll field that receives the part's SpriteRenderer. A parent is
	/// looked up by name when its child is built, so it must come earlier in the list, as telo3_1
	/// does for golova.
	/// </summary>
	static readonly string[] parts = {
		"telo3_1 - telo_top", "golova telo3_1 golova", "telo3_2 telo3_1 telo_mid", "telo3_3 telo3_2 telo_bot",
		"l_ruka_top telo3_1 l_ruka_top", "l_ruka_bot l_ruka_top l_ruka_bot", "r_ruka_top telo3_1 r_ruka_top", "r_ruka_bot r_ruka_top r_ruka_bot",
		"l_noga_top telo3_3 l_noga_top", "l_noga_bot l_noga_top l_noga_bot", "l_stopa l_noga_bot l_stopa",
		"r_noga_top telo3_3 r_noga_top", "r_noga_bot r_noga_top r_noga_bot", "r_stopa r_noga_bot r_stopa"
	};

	/// <summary>
	/// Everything is wired before any Awake runs, because the engine's scene load wakes scripts
	/// only after the builder returns, in creation order. On a second load, the ScoresManager,
	/// SkinsManager and SoundManager made here destroy themselves in Awake, and the kept instances
	/// remain.
	/// </summary>
	public static void Build () {
		Add<MoneyManager> ("MoneyManager");
		Add<TimerGiftManager> ("TimerGiftManager");
		Add<IAPManager> ("IAPManager");
		Add<ScoresManager> ("ScoresManager");
		Add<SoundManager> ("SoundManager");
		AdmobManager admob = Add<AdmobManager> ("AdmobManager");
		// Default is free, so it is owned from the start, and as the first skin it is selected
		// when no choice is saved.
		Add<SkinsManager> ("SkinsManager").skins = new[] { Skin ("Default", 0), Skin ("Zombie", 50), Skin ("Robot", 150) };

		GameManager game = Add<GameManager> ("GameManager");
		// The left spikes start hidden and the right ones start shown.
		game.spikesLeft = Wall ("WallLeft", -5, false);
		game.spikesRight = Wall ("WallRight", 5, true);
		game.ragdoll = BuildRagdoll ();

		Camera camera = Add<Camera> ("Main Camera");
		camera.orthographicSize = 10;
		camera.gameObject.AddComponent<FollowCamera> ();

		// The canvas has a RectTransform, so Add gives every UI object under it a RectTransform
		// too.
		Transform canvas = new GameObject ("Canvas", typeof(RectTransform)).transform;
		BaseMenu menu = game.baseMenu = canvas.gameObject.AddComponent<BaseMenu> ();
		Button jump = Add<Button> ("Jump", canvas);
		jump.onClick.AddListener (jump.gameObject.AddComponent<MenuInGame> ().ClickJump);

		MainMenu main = Add<Animator> ("MainMenu", canvas).gameObject.AddComponent<MainMenu> ();
		menu.mainMenuAnimator = main.GetComponent<Animator> ();
		main.textBestScore = Label ("BestScore", main.transform);
		main.buttonSound = Press ("Sound", main.transform, main.ClickSound);
		main.buttonSound.gameObject.AddComponent<Image> ();
		main.spriteSoundOn = new Sprite { name = "sound_on" };
		main.spriteSoundOff = new Sprite { name = "sound_off" };
		Press ("Leaderboard", main.transform, main.ClickLeaderboard);
		Press ("Achievements", main.transform, main.ClickAchievements);
		Press ("Skins", main.transform, main.ClickShopSkins);
		AvailableSomething marker = Press ("Shop", main.transform, main.ClickShop).gameObject.AddComponent<AvailableSomething> ();
		marker.objGift = Label ("Gift", marker.transform, "GIFT").gameObject;
		marker.objBuy = Label ("Buy", marker.transform, "BUY").gameObject;
		marker.objVideo = Label ("Video", marker.transform, "VIDEO").gameObject;

		PlayMenu play = Add<Animator> ("PlayMenu", canvas).gameObject.AddComponent<PlayMenu> ();
		menu.playMenuAnimator = play.GetComponent<Animator> ();
		play.textScore = Label ("Score", play.transform);
		// PlayMenu and GameOver start inactive. Until something activates them, lookups skip them,
		// their buttons can't be clicked, their scripts aren't woken and Host prints nothing for
		// them.
		play.gameObject.SetActive (false);

		GameOver over = Add<Animator> ("GameOver", canvas).gameObject.AddComponent<GameOver> ();
		menu.gameOverMenuAnimator = over.GetComponent<Animator> ();
		over.textCurrentScore = Label ("CurrentScore", over.transform);
		over.textBestScore = Label ("BestScore", over.transform);
		Press ("Replay", over.transform, over.ClickReplay);
		Press ("Leaderboard", over.transform, over.ClickLeaderboard);
		Press ("Achievements", over.transform, over.ClickAchievements);
		over.buttonRewarded = Press ("Rewarded", over.transform, over.ClickRewardedVideo).gameObject;
		over.gameObject.SetActive (false);

		// Like the main menu, this menu and the skins menu stay active, so Host prints them unless
		// their "Hide" trigger is set.
		menu.shopMenuAnimator = Add<Animator> ("ShopDiamonds", canvas);
		Transform shop = menu.shopMenuAnimator.transform;
		DiamondsGiftButton gift = Add<Button> ("Gift", shop).gameObject.AddComponent<DiamondsGiftButton> ();
		// Add<Button> created the Button before the gift script was added, so GetComponent finds
		// it and the click reaches ClickGift.
		gift.GetComponent<Button> ().onClick.AddListener (gift.ClickGift);
		gift.timerForGiftText = Label ("Timer", gift.transform);
		gift.textCountDiamonds = Label ("Count", gift.transform, "50");
		gift.imageIconDiamond = Add<Image> ("Icon", gift.transform);
		RewardedVideoButton video = Add<Button> ("Video", shop).gameObject.AddComponent<RewardedVideoButton> ();
		video.GetComponent<Button> ().onClick.AddListener (video.ClickRewarded);
		video.textTitle = Label ("Title", video.transform, "FREE");
		video.textCountDiamonds = Label ("Count", video.transform, string.Empty + admob.rewardDiamonds);
		video.imageIconDiamond = Add<Image> ("Icon", video.transform);
		video.imageIconVideo = Add<Image> ("VideoIcon", video.transform);
		Label ("Diamonds", shop).gameObject.AddComponent<IncreaseTextValue> ();
		Press ("CloseShop", shop, game.ShowMainMenu);

		SkinsMenu skins = Add<Animator> ("SkinsMenu", canvas).gameObject.AddComponent<SkinsMenu> ();
		menu.skinsMenuAnimator = skins.GetComponent<Animator> ();
		skins.scrollRect = Scroll (skins.transform);
		// Only copies of this asset are live. Instantiate names them with "(Clone)", which Host's
		// click strips.
		skins.prefabCell = SkinCell ();
		Press ("CloseSkins", skins.transform, skins.ClickClose);
		Press ("Reset", skins.transform, skins.ResetSkins);
	}

	/// <summary>
	/// Under a RectTransform parent the object gets a RectTransform, otherwise a plain Transform,
	/// and SetParent leaves the local position at zero. Since the first Transform type listed wins,
	/// Add&lt;RectTransform&gt; returns null unless the parent is a RectTransform.
	/// </summary>
	public static T Add<T> (string name, Transform parent = null) where T : Component {
		var go = new GameObject (name, parent is RectTransform ? typeof(RectTransform) : typeof(Transform), typeof(T));
		go.transform.SetParent (parent, false);
		return go.GetComponent<T> ();
	}

	static Text Label (string name, Transform parent, string text = "") {
		Text label = Add<Text> (name, parent);
		label.text = text;
		return label;
	}

	static Button Press (string name, Transform parent, Action onClick) {
		Button button = Add<Button> (name, parent);
		button.onClick.AddListener (onClick);
		return button;
	}

	/// <summary>
	/// Every Sprite field of SkinInfo gets a placeholder named skin_field, so Skin("Zombie", 50)
	/// gives golova a sprite named "Zombie_golova". isOpen stays false until SkinsManager loads.
	/// </summary>
	static SkinInfo Skin (string name, int price) {
		var info = new SkinInfo { name = name, price = price };
		foreach (FieldInfo f in typeof(SkinInfo).GetFields ()) {
			if (f.FieldType == typeof(Sprite)) {
				f.SetValue (info, new Sprite { name = name + "_" + f.Name });
			}
		}
		return info;
	}

	/// <summary>
	/// Returns only the three spikes, not the wall. "WallLeft" gives spikes SpikeLeft1 to
	/// SpikeLeft3 at local heights 2, 0 and -2, each tagged "Spike", while the wall is tagged with
	/// its own name.
	/// </summary>
	static GameObject[] Wall (string name, float x, bool spikesOn) {
		var wall = new GameObject (name) { tag = name };
		wall.transform.localPosition = new Vector3 (x, 0, 0);
		var spikes = new GameObject[3];
		for (int i = 0; i < spikes.Length; i++) {
			spikes[i] = new GameObject (name.Replace ("Wall", "Spike") + (i + 1)) { tag = "Spike" };
			spikes[i].transform.SetParent (wall.transform, false);
			spikes[i].transform.localPosition = new Vector3 (0, 2 - 2 * i, 0);
			spikes[i].SetActive (spikesOn);
		}
		return spikes;
	}

	static Ragdoll BuildRagdoll () {
		Ragdoll ragdoll = Add<Ragdoll> ("Ragdoll");
		foreach (string line in parts) {
			string[] p = line.Split (' ');
			Transform parent = p[1] == "-" ? ragdoll.transform : ragdoll.FindTransformOfName (p[1]);
			var part = new GameObject (p[0], typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(ContactWithRagdoll));
			part.transform.SetParent (parent, false);
			part.transform.localPosition = new Vector3 (0, p[0] == "golova" ? 0.5f : -0.5f, 0);
			part.GetComponent<SpriteRenderer> ().color = Color.black;
			// The field named in the entry must exist on Ragdoll; otherwise GetField gives null
			// and SetValue throws.
			typeof(Ragdoll).GetField (p[2]).SetValue (ragdoll, part.GetComponent<SpriteRenderer> ());
			// Only parts that hang below another part get a hinge, tied to the parent's body with
			// limits from -30 to 45.
			if (parent != ragdoll.transform) {
				HingeJoint2D joint = part.AddComponent<HingeJoint2D> ();
				joint.connectedBody = parent.GetComponent<Rigidbody2D> ();
				joint.limits = new JointAngleLimits2D { min = -30, max = 45 };
			}
		}
		// MakeAsset takes the blood objects out of the live scene, so only copies of them update.
		ragdoll.prefabBloodBegin = Engine.MakeAsset (Add<SpriteRenderer> ("BloodBegin")).gameObject;
		ragdoll.prefabBloodEnd = Engine.MakeAsset (Add<SpriteRenderer> ("BloodEnd")).gameObject;
		ragdoll.audioClipDamage = new AudioClip { name = "damage" };
		ragdoll.audioClipDead = new AudioClip { name = "dead" };
		ragdoll.audioClipJump = new AudioClip { name = "jump" };
		ragdoll.audioClipChangeDirection = new AudioClip { name = "change_direction" };
		ragdoll.audioSourceDamage = ragdoll.gameObject.AddComponent<AudioSource> ();
		ragdoll.audioSourceJump = ragdoll.gameObject.AddComponent<AudioSource> ();
		return ragdoll;
	}

	public static ScrollRect Scroll (Transform parent) {
		ScrollRect scroll = Add<ScrollRect> ("Scroll", parent);
		scroll.content = Add<RectTransform> ("Content", scroll.transform);
		scroll.content.sizeDelta = new Vector2 (500, 0);
		return scroll;
	}

	/// <summary>
	/// The cell root is built with a RectTransform so that Add gives its children RectTransforms
	/// too. Its click listener is wired before it becomes an asset, and Instantiate retargets that
	/// listener to each copy.
	/// </summary>
	public static ButtonSkinShop SkinCell () {
		ButtonSkinShop cell = new GameObject ("Cell", typeof(RectTransform), typeof(Button), typeof(ButtonSkinShop)).GetComponent<ButtonSkinShop> ();
		((RectTransform)cell.transform).sizeDelta = new Vector2 (200, 200);
		cell.GetComponent<Button> ().onClick.AddListener (cell.Click);
		cell.panelOpen = Add<RectTransform> ("Open", cell.transform).gameObject;
		cell.ragdoll = Add<RagdollForMenu> ("Preview", cell.panelOpen.transform);
		// Every public instance field declared on RagdollForMenu gets an Image child named after
		// it, so each such field must accept an Image.
		foreach (FieldInfo f in typeof(RagdollForMenu).GetFields (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
			f.SetValue (cell.ragdoll, Add<Image> (f.Name, cell.ragdoll.transform));
		}
		cell.panelClosed = Add<RectTransform> ("Closed", cell.transform).gameObject;
		cell.textPrice = Label ("Price", cell.panelClosed.transform);
		cell.textPrice.gameObject.AddComponent<CenteredUIElement> ();
		cell.imageSelected = Label ("Selected", cell.transform, "SELECTED").gameObject;
		// MakeAsset removes the cell and all its children from the live objects, so lookups and
		// frame updates skip the prefab.
		return Engine.MakeAsset (cell);
	}
}
