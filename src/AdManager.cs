/*
 * Shows Unity Ads in two ways: a rewarded video whose full viewing revives the player through the
 * game manager, and an interstitial video after every few deaths unless ads were removed.
 */
using UnityEngine;
using UnityEngine.Advertisements;
 
public class AdManager : MonoBehaviour
{
    public int deathCount = 0;
    /// <summary>
    /// Zeroing deathCount restarts the interstitial countdown after a revive.
    /// </summary>
    public void RespawnAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var showOptions = new ShowOptions { resultCallback = HandleAction };
            Advertisement.Show("rewardedVideo", showOptions);
            deathCount = 0;
        }
    }

    public void ShowAd()
    {
        if (ColorJumpManager.Instance.MoreThanOnePercent())
        {
            // The count is checked before it is incremented, and only when MoreThanOnePercent is
            // true. From 0, the first four such deaths raise it to 4. The fifth resets it and
            // shows the video, leaving it at 1, so later videos come every fourth death. The reset
            // happens even when noAds or an unready video prevents showing.
            if (deathCount >= 4)
            {
                deathCount = 0;
                if (!ColorJumpManager.Instance.noAds && Advertisement.IsReady("video"))
                {
                    Advertisement.Show("video");
                }
            }
            deathCount++;
        }
        

      
    }

    /// <summary>
    /// Only a fully watched video revives; skipped and failed results do nothing.
    /// </summary>
    private void HandleAction(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                //il giocatore ha visto tutto il video
                ColorJumpManager.Instance.Respawn();
                break;

            case ShowResult.Skipped:
                //il giocatore ha skippato
                break;

            case ShowResult.Failed:
                //l'advertising ha fallito
                break;
        }



    }

}
