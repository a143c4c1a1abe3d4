using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Forwards the in-game jump button to the scene's ragdoll.
/// </summary>
public class MenuInGame : MonoBehaviour {

    Ragdoll ragdoll;

    // Use this for initialization
    void Start () {
        // Found once at start; a ragdoll created later is not picked up.
        ragdoll = GameObject.FindObjectOfType<Ragdoll>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ClickJump()
    {
        GameManager.instance.ShowPlay();
        ragdoll.Jump();
    }
}
