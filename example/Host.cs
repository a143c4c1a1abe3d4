// The host's part of the engine: loads the "Play" scene, then passes on the player's taps and the
// physics' contacts, typed one a line, and prints the menus shown after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host {

	/// <summary>
	/// Registers the scene builder before loading, because loading runs the builder stored under
	/// that name. It then prints the first menus and reads commands until input ends. A number that
	/// fails to parse only prints a message, and the loop goes on.
	/// </summary>
	public static void Main () {
		Engine.scenes["Play"] = PlayScene.Build;
		SceneManager.LoadScene ("Play");
		Step ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			try {
				Do (line);
			} catch (FormatException) {
				Console.WriteLine ("Not a number in: " + line);
			}
		}
	}

	public static void Do (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// The accepted forms are "click NAME [N]" with N defaulting to 1, "hit OBJECT PART
		// [SPEED]" with speed defaulting to 10, and "wait SECONDS". An unknown line returns before
		// Step, so no menus are printed for it.
		if (words.Length >= 2 && words.Length <= 3 && words[0] == "click") {
			Click (words[1], words.Length == 3 ? int.Parse (words[2]) : 1);
		} else if (words.Length >= 3 && words.Length <= 4 && words[0] == "hit") {
			Hit (words[1], words[2], words.Length == 4 ? float.Parse (words[3], CultureInfo.InvariantCulture) : 10);
		} else if (words.Length == 2 && words[0] == "wait") {
			Engine.Run (float.Parse (words[1], CultureInfo.InvariantCulture));
		} else {
			Console.WriteLine ("Unknown line, skipped: " + line);
			return;
		}
		Step ();
	}

	static void Click (string name, int n) {
		// "(Clone)" is stripped so that instantiated copies match their prefab's name. N picks the
		// Nth active match, so "click Leaderboard 2" takes the second, and an N of 0 or less skips
		// nothing and takes the first.
		Button button = UnityEngine.Object.FindObjectsOfType<Button> ().Where (b => b.name.Replace ("(Clone)", string.Empty) == name).Skip (n - 1).FirstOrDefault ();
		if (!button) {
			Console.WriteLine ("No active button " + name + " " + n);
		} else if (!button.interactable) {
			Console.WriteLine (name + " is not interactable");
		} else {
			button.onClick.Invoke ();
		}
	}

	static void Hit (string objectName, string partName, float speed) {
		GameObject other = Find (objectName);
		GameObject part = Find (partName);
		if (!other || !part) {
			Console.WriteLine ("No active object " + (other ? partName : objectName));
		} else {
			part.SendMessage ("OnCollisionEnter2D", new Collision2D (other, new Vector2 (speed, 0)));
		}
	}

	static GameObject Find (string name) {
		return UnityEngine.Object.FindObjectsOfType<Transform> ().Where (t => t.name == name).Select (t => t.gameObject).FirstOrDefault ();
	}

	static void Step () {
		// Runs 0.1 s of game time, which is five 0.02 s frames, before the menus are printed.
		Engine.Run (0.1f);
		BaseMenu menu = UnityEngine.Object.FindObjectOfType<BaseMenu> ();
		foreach (Animator a in new[] { menu.mainMenuAnimator, menu.playMenuAnimator, menu.gameOverMenuAnimator, menu.shopMenuAnimator, menu.skinsMenuAnimator }) {
			// A menu counts as shown when it is active in the hierarchy and its "Hide" trigger is
			// not set.
			if (a.gameObject.activeInHierarchy && !a.GetBool ("Hide")) {
				Console.WriteLine ("[" + a.name + "] " + string.Join (" | ", a.GetComponentsInChildren<Text> ().Select (t => t.text)));
			}
		}
	}
}
