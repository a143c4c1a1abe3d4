/*
 * Keeps one score keeper across scene loads. The round's score counts up from zero, and the best
 * score is read once from PlayerPrefs, then saved and reported to Social whenever the round passes
 * it.
 */
using UnityEngine;

/// <summary>
/// Current score of the round and the persisted best score, reported to the leaderboard.
/// </summary>
public class ScoresManager : MonoBehaviour {

	public static ScoresManager instance = null;

	public string leaderboardId = "best_score";

	int currentScore;
	int bestScore;

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
			bestScore = PlayerPrefs.GetInt ("BestScore", 0);
		} else {
			Destroy (gameObject);
		}
	}

	public void IncCurrentScore () {
		currentScore++;
		// With a best of 5, scores 1 to 5 change nothing, and 6 saves and reports 6.
		if (currentScore > bestScore) {
			bestScore = currentScore;
			PlayerPrefs.SetInt ("BestScore", bestScore);
			Social.ReportScore (bestScore, leaderboardId, success => Debug.Log ("ReportScore " + success));
		}
	}

	public void ResetCurrentScore () {
		currentScore = 0;
	}

	public int GetCurrentScore () {
		return currentScore;
	}

	public int GetBestScore () {
		return bestScore;
	}

	public void OpenLeaderboardScore () {
		Social.ShowLeaderboardUI ();
	}

	public void OpenAchievements () {
		Social.ShowAchievementsUI ();
	}
}
