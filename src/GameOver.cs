/*
 * Drives the game-over screen. It fills in the best and current score once at Start. It passes
 * leaderboard and achievement clicks to ScoresManager, reloads the "Play" scene with a black
 * transition on replay, and starts a rewarded video.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {

    public Text textBestScore;
    public Text textCurrentScore;

	public GameObject buttonRewarded;
    // Use this for initialization
    void Start ()
	{

		textBestScore.text = string.Empty + ScoresManager.instance.GetBestScore ();
		textCurrentScore.text = string.Empty + ScoresManager.instance.GetCurrentScore ();
	}

	public void ClickLeaderboard()
	{
		ScoresManager.instance.OpenLeaderboardScore();
	}

	public void ClickAchievements()
	{
		ScoresManager.instance.OpenAchievements();
	}

	public void ClickReplay()
	{
		LoadingScreenManager.LoadScene ("Play", Color.black);
	}

    public void ClickRewardedVideo()
    {
        // First hides the rewarded button through BaseMenu, if a BaseMenu exists in the scene.
        BaseMenu menu = FindObjectOfType<BaseMenu>();
        if(menu)
            menu.HideRewardedButtonInGameOverMenu();
        AdmobManager.instance.ShowVideoRewarded();
    }
}
