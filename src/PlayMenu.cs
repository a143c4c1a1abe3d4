/*
 * Shows the in-game score. Refresh rereads it from ScoresManager and runs at Start and when
 * BaseMenu enters Play.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayMenu : MonoBehaviour {

    public Text textScore;

    // Use this for initialization
    void Start () {
        Refresh();
    }

    public void Refresh()
    {
        textScore.text = string.Empty + ScoresManager.instance.GetCurrentScore();
    }

		
	public void Disabled()
	{
		gameObject.SetActive (false);
	}
}
