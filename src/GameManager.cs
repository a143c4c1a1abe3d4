/*
 * Holds the scene's menus, ragdoll and spike rows for other scripts, and every menu switch goes
 * through BaseMenu.SetState. Each RefreshSpikes call scores a point during play and rerolls the
 * spikes on the side being moved toward.
 */
using UnityEngine;

/// <summary>
/// Per-scene entry to the menus, the ragdoll and the wall spikes.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager instance = null;

	public Ragdoll ragdoll;
	public BaseMenu baseMenu;
	public GameObject[] spikesLeft;
	public GameObject[] spikesRight;

	void Awake () {
		instance = this;
	}

	public void ShowMainMenu () {
		baseMenu.SetState (GameState.MainMenu);
	}

	public void ShowPlay () {
		if (baseMenu.currentGameState == GameState.MainMenu) {
			baseMenu.SetState (GameState.Play);
		}
	}

	public void ShowGameOver () {
		baseMenu.SetState (GameState.GameOver);
	}

	public void ShowShop () {
		baseMenu.SetState (GameState.ShopDiamonds);
	}

	public void ShowSkins () {
		baseMenu.SetState (GameState.ShopSkins);
	}

	public void RefreshSpikes (bool isMoveRight) {
		if (baseMenu.currentGameState == GameState.Play) {
			ScoresManager.instance.IncCurrentScore ();
			baseMenu.playMenuAnimator.GetComponent<PlayMenu> ().Refresh ();
		}

		// Moving right clears the left spikes and shows each right spike with a one-in-two chance,
		// since Random.Range with ints never returns its upper bound of 2.
		foreach (GameObject spike in isMoveRight ? spikesLeft : spikesRight) {
			spike.SetActive (false);
		}
		foreach (GameObject spike in isMoveRight ? spikesRight : spikesLeft) {
			spike.SetActive (Random.Range (0, 2) == 1);
		}
	}
}
