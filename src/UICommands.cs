/*
 * Button handlers for the game-over and menu UI, all routed through the ColorJumpManager
 * singleton. Try again zeroes the score and reloads the scene, play sets starting and makes the
 * player jump, and the others start a respawn ad or the remove-ads purchase.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class UICommands : MonoBehaviour
{
    public GameObject gameover;
    public GameObject noAdsButton;

    public void CheckAds()
    {
        if (ColorJumpManager.Instance.noAds)
        {
            noAdsButton.SetActive(false);
        }
    }
    public void TryAgain()
    {
        ColorJumpManager.Instance.status = GameStatus.starting;
        ColorJumpManager.Instance.score = 0;
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
    public void Respawn()
    {
        ColorJumpManager.Instance.adManager.RespawnAd();
    }
    public void PlayButton()
    {
        ColorJumpManager.Instance.status = GameStatus.starting;

        // Status is set to starting first, so Jump makes the body dynamic and switches to playing.
        ColorJumpManager.Instance.player.Jump();
    }
    public void NoAdsButton()
    {
        ColorJumpManager.Instance.purchaser.BuyRemoveAds();
    }


}
