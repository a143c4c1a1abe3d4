/*
 * Drives the menu screens as a small state machine. SetState switches between main menu, play,
 * game over, diamond shop and skin shop. It turns menu objects on or off and fires "Show" or
 * "Hide" animator triggers. On game over it also picks a rewarded-video variant of the menu
 * animation when a video is loaded, and schedules a fullscreen ad one second later.
 */
using Assets.SimpleAndroidNotifications;
using UnityEngine;

public class BaseMenu : MonoBehaviour
{
    public Animator mainMenuAnimator;
    public Animator playMenuAnimator;
    public Animator gameOverMenuAnimator;
    public Animator shopMenuAnimator;
    public Animator skinsMenuAnimator;

    public GameState currentGameState;

    // Use this for initialization
    void Start()
    {
        // Because SetState ignores a repeated state, this does nothing when currentGameState
        // already holds MainMenu, for example as set in the inspector.
        SetState(GameState.MainMenu);
    }

    public void SetState(GameState value)
    {
        // A repeated request for the current state returns here, so no triggers are fired twice.
        if (currentGameState == value)
        {
            return;
        }
        currentGameState = value;

        if (currentGameState == GameState.MainMenu)
        {
            // Going back to the main menu clears the current score.
            ScoresManager.instance.ResetCurrentScore();

            // Needed because entering GameOver switches the main menu object off outright instead
            // of animating it out.
            if (!mainMenuAnimator.gameObject.activeSelf)
            {
                mainMenuAnimator.gameObject.SetActive(true);
            }
            // Resetting the opposite trigger first clears a still-pending Hide, so it cannot fire
            // after this Show.
            mainMenuAnimator.ResetTrigger("Hide");
            mainMenuAnimator.SetTrigger("Show");

            playMenuAnimator.gameObject.SetActive(false);

            gameOverMenuAnimator.gameObject.SetActive(false);

            shopMenuAnimator.ResetTrigger("Show");
            skinsMenuAnimator.ResetTrigger("Show");

            // Shop and skins panels are animated out here rather than switched off, unlike in the
            // other states.
            shopMenuAnimator.SetTrigger("Hide");
            skinsMenuAnimator.SetTrigger("Hide");
        }
        else if (currentGameState == GameState.Play)
        {
            mainMenuAnimator.ResetTrigger("Show");
            mainMenuAnimator.SetTrigger("Hide");

            playMenuAnimator.gameObject.SetActive(true);
            playMenuAnimator.ResetTrigger("Hide");
            playMenuAnimator.SetTrigger("Show");

            gameOverMenuAnimator.gameObject.SetActive(false);

            shopMenuAnimator.gameObject.SetActive(false);
            skinsMenuAnimator.gameObject.SetActive(false);

            // Updates the score text now, since PlayMenu otherwise refreshes only in its own
            // Start.
            playMenuAnimator.gameObject.GetComponent<PlayMenu>().Refresh();
        }
        else if (currentGameState == GameState.GameOver)
        {
            mainMenuAnimator.gameObject.SetActive(false);

            playMenuAnimator.ResetTrigger("Show");
            playMenuAnimator.SetTrigger("Hide");

            gameOverMenuAnimator.gameObject.SetActive(true);
            gameOverMenuAnimator.ResetTrigger("Hide");

            // The rewarded variant is chosen only if a rewarded video is loaded at this exact
            // moment.
            if (AdmobManager.instance.IsLoadVideoRewarded())
            {
                gameOverMenuAnimator.SetTrigger("ShowRewarded");
            }
            else
            {
                gameOverMenuAnimator.SetTrigger("Show");
            }

            shopMenuAnimator.gameObject.SetActive(false);
            skinsMenuAnimator.gameObject.SetActive(false);

            // Invoke finds the method by its name string, so renaming TryShowFullscreenAd breaks
            // this call without a compile error.
            Invoke("TryShowFullscreenAd", 1.0f);
        }
        else if (currentGameState == GameState.ShopDiamonds)
        {
            mainMenuAnimator.ResetTrigger("Show");
            mainMenuAnimator.SetTrigger("Hide");

            playMenuAnimator.gameObject.SetActive(false);
            gameOverMenuAnimator.gameObject.SetActive(false);

            shopMenuAnimator.gameObject.SetActive(true);
            shopMenuAnimator.ResetTrigger("Hide");
            shopMenuAnimator.SetTrigger("Show");

            skinsMenuAnimator.gameObject.SetActive(false);
        }
        else if (currentGameState == GameState.ShopSkins)
        {
            mainMenuAnimator.ResetTrigger("Show");
            mainMenuAnimator.SetTrigger("Hide");

            playMenuAnimator.gameObject.SetActive(false);
            gameOverMenuAnimator.gameObject.SetActive(false);

            shopMenuAnimator.gameObject.SetActive(false);
            skinsMenuAnimator.gameObject.SetActive(true);

            skinsMenuAnimator.ResetTrigger("Hide");
            skinsMenuAnimator.SetTrigger("Show");
        }
    }


    void TryShowFullscreenAd()
    {
        AdmobManager.instance.TryShowFullscreenAd();
    }
    public void HideRewardedButtonInGameOverMenu()
    {
        // GameOver.ClickRewardedVideo calls this just before the rewarded video is shown.
        gameOverMenuAnimator.SetTrigger("HideRewarded");
    }
}
