/*
 * Drives the main menu. It shows the best score as "BEST: n" and toggles sound through
 * SoundManager, swapping the button sprite to match. It sends the shop, skins, leaderboard and
 * achievement buttons on to the managers.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Text textBestScore;

    public Button buttonSound;
	public Sprite spriteSoundOn;
	public Sprite spriteSoundOff;

    // Use this for initialization
    void Start()
    {
        textBestScore.text = "BEST: " + ScoresManager.instance.GetBestScore();
        RefreshButtonSound();
    }

    public void ClickLeaderboard()
    {
		ScoresManager.instance.OpenLeaderboardScore();
    }

    public void ClickAchievements()
    {
		ScoresManager.instance.OpenAchievements();
    }

	public void ClickSound()
	{
		SoundManager.instance.ChangeSoundState();
		// The sprite is refreshed after the toggle, so it shows the new isSound value.
		RefreshButtonSound();
	}

	void RefreshButtonSound()
	{
		if (SoundManager.instance.isSound) {
			buttonSound.image.sprite = spriteSoundOn;
		} else {
			buttonSound.image.sprite = spriteSoundOff;
		}
	}

    public void ClickShopSkins()
    {
        GameManager.instance.ShowSkins();
    }
    public void ClickShop()
    {
        GameManager.instance.ShowShop();
    }
    public void Disabled()
    {
        gameObject.SetActive(false);
    }
}
