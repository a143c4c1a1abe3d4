/*
 * Keeps one sound switch across scene loads, read from PlayerPrefs and applied as a listener
 * volume of 1 or 0.
 */
using UnityEngine;

/// <summary>
/// Persisted sound switch, applied to the listener's volume.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager instance = null;

	public bool isSound;

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
			// Sound is on when nothing is saved.
			isSound = PlayerPrefs.GetInt ("IsSound", 1) == 1;
			Apply ();
		} else {
			Destroy (gameObject);
		}
	}

	public void ChangeSoundState () {
		isSound = !isSound;
		PlayerPrefs.SetInt ("IsSound", isSound ? 1 : 0);
		Apply ();
	}

	void Apply () {
		AudioListener.volume = isSound ? 1 : 0;
	}
}
