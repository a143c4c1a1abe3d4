/*
 * These xUnit tests play the game through the simulated engine. Each test rebuilds the Play scene
 * and then drives it with text commands such as "click Name", "hit Collider Part" and "wait
 * Seconds", sent through Host.Do. Assertions read the manager singletons, UI texts, animator flags
 * and the captured console output. The engine, scenes and PlayerPrefs are shared static state, so
 * parallel test runs are switched off.
 */
using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// Everything written to Console is collected here, so tests can assert on the ad, leaderboard
	/// and achievement messages the game logs. xUnit makes a new instance for each test, so each
	/// test starts with an empty buffer.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public GameTests() {
		Console.SetOut(output);
		// Clearing PlayerPrefs before the first Start keeps saved values such as the best score,
		// skins and gift timer from leaking out of earlier tests.
		PlayerPrefs.DeleteAll();
		Start();
	}

	/// <summary>
	/// Tears the running scene down and loads a freshly built Play scene, then runs 0.1 s so that
	/// start-up code and the first frames have run. Tests also call it mid-test to imitate a
	/// relaunch: PlayerPrefs survive, and the scene objects are rebuilt.
	/// </summary>
	static void Start() {
		Engine.Quit();
		Engine.scenes["Play"] = PlayScene.Build;
		SceneManager.LoadScene("Play");
		Engine.Run(0.1f);
	}

	static void Do(params string[] lines) {
		foreach (string line in lines) {
			Host.Do(line);
		}
	}

	/// <summary>
	/// Starts play with a jump, then alternates right and left wall hits so that each one scores.
	/// For example, Die(3) hits right, left, right and ends at score 3. The first left spike is
	/// switched on by hand because spikes can still be inactive after only a few hits, and the head
	/// touching it ends the round.
	/// </summary>
	static void Die(int turns = 1) {
		Do("click Jump");
		for (int i = 0; i < turns; i++) {
			Do(i % 2 == 0 ? "hit WallRight telo3_1" : "hit WallLeft telo3_1");
		}
		GameManager.instance.spikesLeft[0].SetActive(true);
		Do("hit SpikeLeft1 golova");
	}

	/// <summary>
	/// Returns whichever object of type T the engine finds first, so it suits types that have one
	/// instance in the scene.
	/// </summary>
	static T Find<T>() where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	static BaseMenu Menu { get { return GameManager.instance.baseMenu; } }

	[Fact]
	public void MainMenuShowsBestScoreAndSwitchesSound() {
		PlayerPrefs.SetInt("BestScore", 7);
		Start();
		Assert.Equal("BEST: 7", Find<MainMenu>().textBestScore.text);
		Do("click Sound");
		Assert.False(SoundManager.instance.isSound);
		Assert.Same(Find<MainMenu>().spriteSoundOff, Find<MainMenu>().buttonSound.image.sprite);
		Assert.Equal(0, AudioListener.volume);
		Start();
		Assert.False(SoundManager.instance.isSound);
		Do("click Sound");
		Assert.Same(Find<MainMenu>().spriteSoundOn, Find<MainMenu>().buttonSound.image.sprite);
	}

	[Fact]
	public void MenusSwitchScreensAndTheFirstJumpStartsPlay() {
		Do("click Shop");
		Assert.Equal(GameState.ShopDiamonds, Menu.currentGameState);
		Assert.True(Menu.shopMenuAnimator.GetBool("Show"));
		Do("click CloseShop", "click Skins");
		Assert.Equal(GameState.ShopSkins, Menu.currentGameState);
		Assert.True(Menu.shopMenuAnimator.GetBool("Hide"));
		Assert.True(Menu.skinsMenuAnimator.GetBool("Show"));
		Assert.True(Menu.mainMenuAnimator.GetBool("Hide"));
		Do("click CloseSkins");
		Assert.Equal(GameState.MainMenu, Menu.currentGameState);
		Assert.True(Menu.mainMenuAnimator.GetBool("Show"));
		Assert.True(Menu.skinsMenuAnimator.GetBool("Hide"));
		Do("click Jump");
		Assert.Equal(GameState.Play, Menu.currentGameState);
		Die();
		Do("click Jump");
		Assert.Equal(GameState.GameOver, Menu.currentGameState);
	}

	[Fact]
	public void WallsTurnTheRagdollAndScoreOnlyInPlay() {
		// A wall hit outside Play still reverses the torso's horizontal velocity but gives no
		// point. After the jump the same kind of hit scores 1, and no spike has been switched on
		// yet.
		Rigidbody2D torso = GameManager.instance.ragdoll.GetBody("telo3_1");
		Do("hit WallRight telo3_2");
		Assert.True(torso.velocity.x < 0);
		Assert.Equal(0, ScoresManager.instance.GetCurrentScore());
		Do("click Jump", "hit WallLeft telo3_2");
		Assert.True(torso.velocity.x > 0);
		Assert.Equal("1", Find<PlayMenu>().textScore.text);
		Assert.All(GameManager.instance.spikesLeft, spike => Assert.False(spike.activeSelf));
	}

	[Fact]
	public void SpikesTearOffLimbsAndEndTheRoundOnTheHead() {
		Ragdoll ragdoll = GameManager.instance.ragdoll;
		// A spike tearing the upper arm off detaches it from the ragdoll but keeps the lower arm
		// as its child. Both drop out of GetBody, the arm's hinge is disabled, and a blood effect
		// is spawned under it.
		Transform arm = ragdoll.FindTransformOfName("l_ruka_top");
		Do("click Jump", "hit SpikeRight1 l_ruka_top");
		Assert.Null(arm.parent);
		Assert.Contains(arm.Cast<Transform>(), t => t.name == "l_ruka_bot");
		Assert.Null(ragdoll.GetBody("l_ruka_top"));
		Assert.Null(ragdoll.GetBody("l_ruka_bot"));
		Assert.False(arm.GetComponent<HingeJoint2D>().enabled);
		Assert.Contains(arm.Cast<Transform>(), t => t.name == "BloodBegin(Clone)");
		Transform foot = ragdoll.FindTransformOfName("r_stopa");
		// The foot's hinge is swapped for a wheel joint to check that tearing disables a joint of
		// another type as well.
		UnityEngine.Object.Destroy(foot.GetComponent<HingeJoint2D>());
		WheelJoint2D wheel = foot.gameObject.AddComponent<WheelJoint2D>();
		wheel.connectedBody = foot.parent.GetComponent<Rigidbody2D>();
		Do("hit SpikeRight1 r_stopa");
		Assert.Null(foot.parent);
		Assert.False(wheel.enabled);
		// A wall hit by the loose arm gives no point, and two seconds later its blood effect is
		// gone. Die then adds its single wall hit, so the final and best score is 1.
		Do("hit WallRight l_ruka_bot", "wait 2");
		Assert.DoesNotContain(arm.Cast<Transform>(), t => t.name == "BloodBegin(Clone)");
		Assert.Equal(0, ScoresManager.instance.GetCurrentScore());
		Die();
		Assert.Equal(GameState.GameOver, Menu.currentGameState);
		Assert.Equal("1", Find<GameOver>().textCurrentScore.text);
		Assert.Equal("1", Find<GameOver>().textBestScore.text);
		Assert.Equal(1, PlayerPrefs.GetInt("BestScore", 0));
	}

	[Fact]
	public void ReplayLoadsANewSceneKeepingTheDiamonds() {
		// Replay destroys the old GameManager, which Unity-style truthiness then reports as false,
		// and resets the score. The 30 diamonds survive, and there is still just one MoneyManager.
		MoneyManager.instance.IncDiamonds(30);
		GameManager old = GameManager.instance;
		Die();
		Do("click Replay");
		Assert.False(old);
		Assert.Equal(GameState.MainMenu, Menu.currentGameState);
		Assert.Equal(0, ScoresManager.instance.GetCurrentScore());
		Assert.Equal(30, MoneyManager.instance.countDiamonds);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<MoneyManager>());
	}

	[Fact]
	public void SkinsAreBoughtSelectedKeptAndReset() {
		// Cell indices in cells follow the order FindObjectsOfType returns. Buying Cell 2 leaves
		// 10 of the 60 diamonds, and Cell 3 stays closed. The Zombie skin stays bought and
		// selected across a relaunch until Reset restores Default.
		MoneyManager.instance.IncDiamonds(60);
		Do("click Skins", "click Cell 2", "click Cell 3");
		ButtonSkinShop[] cells = UnityEngine.Object.FindObjectsOfType<ButtonSkinShop>();
		Assert.Equal(10, MoneyManager.instance.countDiamonds);
		Assert.True(cells[1].panelOpen.activeSelf && cells[1].imageSelected.activeSelf);
		Assert.False(cells[0].imageSelected.activeSelf);
		Assert.False(cells[2].panelOpen.activeSelf);
		Assert.Equal("Zombie_golova", GameManager.instance.ragdoll.golova.sprite.name);
		Start();
		Assert.Equal("Zombie", SkinsManager.instance.selectedSkin);
		Assert.True(SkinsManager.instance.GetSkinInfo("Zombie").isOpen);
		Do("click Skins", "click Reset");
		Assert.Equal("Default", SkinsManager.instance.selectedSkin);
		Assert.False(SkinsManager.instance.GetSkinInfo("Zombie").isOpen);
		Assert.Equal("Default_golova", GameManager.instance.ragdoll.golova.sprite.name);
	}

	[Fact]
	public void GiftAddsDiamondsAndLocksForSixHours() {
		// The gift adds 50 diamonds, and the counter text animates up to 50 during the waits. The
		// gift button then locks with a countdown just under 6 hours, and one notification is
		// scheduled about 6 hours ahead.
		Do("click Shop", "wait 1", "click Gift", "wait 2");
		DiamondsGiftButton gift = Find<DiamondsGiftButton>();
		Assert.Equal(50, MoneyManager.instance.countDiamonds);
		Assert.Equal("50", Find<IncreaseTextValue>().GetComponent<Text>().text);
		Assert.False(gift.GetComponent<Button>().interactable);
		Assert.StartsWith("05:59:5", gift.timerForGiftText.text);
		Assert.InRange((Assert.Single(NotificationManager.pending).Item1 - DateTime.UtcNow).TotalHours, 5.99, 6);
		// Reset in the skins screen also clears the gift lock and cancels the pending
		// notification.
		Do("click CloseShop", "click Skins", "click Reset", "click CloseSkins", "click Shop", "wait 1");
		Assert.True(gift.GetComponent<Button>().interactable);
		Assert.Equal("GET DIAMONDS", gift.timerForGiftText.text);
		Assert.Empty(NotificationManager.pending);
	}

	[Fact]
	public void RewardedVideoPaysAndReturnsOnceLoaded() {
		// Watching the shop video pays 20 diamonds at once, but the button stays disabled until
		// the next video has loaded, which takes within 4 s. On game over the rewarded offer adds
		// another 20, giving 40. After a replay, the next game over sets the plain Show flag
		// instead of ShowRewarded.
		Do("click Shop", "click Video");
		Button video = Find<RewardedVideoButton>().GetComponent<Button>();
		Assert.False(video.interactable);
		Assert.Equal(20, MoneyManager.instance.countDiamonds);
		Do("wait 4");
		Assert.True(video.interactable);
		Do("click CloseShop");
		Die();
		Assert.True(Menu.gameOverMenuAnimator.GetBool("ShowRewarded"));
		Do("click Rewarded");
		Assert.True(Menu.gameOverMenuAnimator.GetBool("HideRewarded"));
		Assert.Equal(40, MoneyManager.instance.countDiamonds);
		Do("click Replay");
		Die();
		Assert.False(Menu.gameOverMenuAnimator.GetBool("ShowRewarded"));
		Assert.True(Menu.gameOverMenuAnimator.GetBool("Show"));
	}

	[Fact]
	public void FullscreenAdFollowsGameOverUnlessNoAdsIsBought() {
		// The fullscreen ad only appears a second after game over. Buying no-ads hides the banner
		// at once, and after the next death no second fullscreen line is logged.
		Die();
		Assert.DoesNotContain("fullscreen", output.ToString());
		Do("wait 1");
		Assert.Contains("Ad: fullscreen ad shown", output.ToString());
		IAPManager.instance.SetIsPurchaseNoAds(true);
		Assert.Contains("Ad: banner hidden", output.ToString());
		Do("click Replay");
		Die();
		Do("wait 1.5");
		Assert.Single(output.ToString().Split('\n'), line => line.Contains("fullscreen"));
	}

	[Fact]
	public void ShopMarkerPrefersGiftThenBuyThenVideo() {
		// Only one shop marker shows at a time. The gift marker shows first; once the gift is
		// taken, the buy marker shows; once the skin is bought, the video marker shows; once the
		// video is watched, none shows.
		AvailableSomething marker = Find<AvailableSomething>();
		Assert.True(marker.objGift.activeSelf);
		Do("click Shop", "wait 1", "click Gift", "click CloseShop", "wait 1");
		Assert.True(marker.objBuy.activeSelf);
		Assert.False(marker.objGift.activeSelf);
		Do("click Skins", "click Cell 2", "click CloseSkins", "wait 1");
		Assert.True(marker.objVideo.activeSelf);
		Assert.False(marker.objBuy.activeSelf);
		Do("click Shop", "click Video", "click CloseShop", "wait 1");
		Assert.False(marker.objGift.activeSelf || marker.objBuy.activeSelf || marker.objVideo.activeSelf);
	}

	[Fact]
	public void CameraKeepsTheTorsoSixUnitsInAndZoomsOutWhenFast() {
		Camera camera = Find<Camera>();
		Transform torso = GameManager.instance.ragdoll.FindTransformOfName("telo3_2");
		Do("wait 1");
		// Half the visible width is orthographicSize times the pixel aspect. Subtracting it from
		// the camera's x gives the left edge of the view, and the torso should sit about 6 units
		// right of it.
		float halfWidth = camera.orthographicSize * camera.pixelWidth / camera.pixelHeight;
		Assert.InRange(torso.position.x - (camera.transform.position.x - halfWidth), 5.9, 6.1);
		Assert.True(camera.orthographicSize > 10);
	}

	[Fact]
	public void OldSkinsGridLaysOutTwentyCellsAndGoesBackToPlay() {
		// Builds the old skins shop on its own canvas outside the Play scene and runs a frame so
		// that it lays out its cells.
		ShopSkins shop = PlayScene.Add<ShopSkins>("ShopSkins", new GameObject("Canvas", typeof(RectTransform)).transform);
		shop.scrollRect = PlayScene.Scroll(shop.transform);
		shop.prefabCell = PlayScene.SkinCell();
		Engine.Run(0.1f);
		RectTransform[] cells = shop.scrollRect.content.Cast<RectTransform>().ToArray();
		Assert.Equal(20, cells.Length);
		// Two 200-wide columns in a 500-wide content leave three equal gaps: (500 − 400) / 3 ≈
		// 33.33. The first centre is then at 33.33 + 100 = 133.33, the second at 500 − 33.33 − 100
		// = 366.67, and rows are 33.33 + 200 = 233.33 apart.
		float gap = 100 / 3f;
		Assert.Equal(gap + 100, cells[0].anchoredPosition.x, 3);
		Assert.Equal(500 - gap - 100, cells[1].anchoredPosition.x, 3);
		Assert.Equal(-gap - 100, cells[0].anchoredPosition.y, 3);
		Assert.Equal(gap + 200, cells[0].anchoredPosition.y - cells[2].anchoredPosition.y, 3);
		shop.ClickBack();
		Assert.False(shop);
		Assert.True(GameManager.instance);
	}

	[Fact]
	public void LeaderboardShowsTheReportedBest() {
		// Three wall hits make a best score of 3, and the leaderboard reports it under best_score.
		Die(3);
		Do("click Leaderboard", "click Achievements");
		Assert.Contains("best_score 3", output.ToString());
		Assert.Contains("Achievements: none", output.ToString());
	}

	[Theory]
	[InlineData(1, -40, 35)]
	[InlineData(-1, -35, 40)]
	public void JointLimitsTurnWithThePartAndMirrorWhenFlipped(float scaleX, float min, float max) {
		Engine.Quit();
		var root = new GameObject("Ragdoll");
		root.transform.localScale = new Vector3(scaleX, 1, 1);
		HingeJoint2D joint = PlayScene.Add<HingeJoint2D>("l_ruka_top", root.transform);
		joint.transform.localEulerAngles = new Vector3(0, 0, 350);
		joint.limits = new JointAngleLimits2D { min = -30, max = 45 };
		root.AddComponent<Ragdoll>();
		Engine.Run(0.02f);
		Assert.Equal(min, joint.limits.min, 3);
		Assert.Equal(max, joint.limits.max, 3);
	}

	[Fact]
	public void JumpLiftsTheFastestRisingBodyToSevenKeepingRelativeMotion() {
		// The head, rising at 1, is the fastest. Setting it to 7 adds 6 to every body, so the
		// torso goes from −3 to 3.
		Ragdoll ragdoll = GameManager.instance.ragdoll;
		ragdoll.GetBody("golova").velocity = new Vector2(0, 1);
		ragdoll.GetBody("telo3_1").velocity = new Vector2(0, -3);
		ragdoll.Jump();
		Assert.Equal(7, ragdoll.GetBody("golova").velocity.y, 3);
		Assert.Equal(3, ragdoll.GetBody("telo3_1").velocity.y, 3);
	}

	[Fact]
	public void OnlyHardHitsFlashThePart() {
		// The hit given the extra argument 5 leaves the part's red channel at 0, while the hit
		// with the default argument raises it.
		Do("hit WallRight l_noga_top 5", "hit WallLeft r_noga_top");
		Assert.Equal(0, GameManager.instance.ragdoll.l_noga_top.color.r);
		Assert.True(GameManager.instance.ragdoll.r_noga_top.color.r > 0);
	}

	[Fact]
	public void GiftCountdownReadsHoursMinutesSeconds() {
		Do("click Shop");
		// 7265 s is 2 h 1 min 5 s, so the text reads 02:01:05, or 02:01:04 if a second ticks over
		// before the refresh.
		TimerGiftManager.instance.timeForGift = TimerGiftManager.GetCurrentTime() + 7265;
		TimerGiftManager.instance.RefreshTimer();
		Assert.Matches("^02:01:0[45]$", Find<DiamondsGiftButton>().timerForGiftText.text);
	}
}
