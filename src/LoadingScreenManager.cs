using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene behind a fade of the given colour; nothing here draws the fade, so it is logged.
/// </summary>
public class LoadingScreenManager {

	public static void LoadScene (string sceneName, Color color) {
		Debug.Log ("LoadScene " + sceneName + " fade " + color);
		SceneManager.LoadScene (sceneName);
	}
}
