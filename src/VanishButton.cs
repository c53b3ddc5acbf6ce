/*
 * On each enable, shows either a reward-ad button with a countdown bar or the try-again button.
 * The ad button appears only if the manager reports more than one percent, the 5-second delay from
 * the last offer is over, and the ad manager's deathCount is not 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VanishButton : MonoBehaviour
{
    public EnergyBar bar;
    public GameObject tryAgainButton;
    public GameObject addButton;

    private bool showRewardAdDelay = false;

    public void OnEnable()
    {
        if (ColorJumpManager.Instance.MoreThanOnePercent() && showRewardAdDelay == false && ColorJumpManager.Instance.adManager.deathCount != 4)
        {
            addButton.SetActive(true);
            tryAgainButton.SetActive(false);
            StartCoroutine(BarCountDown());
            // Starting RewardDelay here sets the flag, so an enable within 5 seconds goes to the
            // try-again branch.
            StartCoroutine(RewardDelay());
        }
        else
        {
            tryAgainButton.SetActive(true);
            addButton.SetActive(false);
            return;
        }
    }

    public IEnumerator RewardDelay()
    {
        showRewardAdDelay = true;
        yield return new WaitForSeconds(5);
        showRewardAdDelay = false;
    }

    public IEnumerator BarCountDown()
    {
        int countDown = 0;
        // 50 steps of 2 every 0.02 s fill the bar to 100 in about one second, and then try-again
        // replaces the ad button.
        while (countDown < 100)
        {
            countDown = countDown + 2;
            
            bar.SetValueCurrent(countDown);
            
            yield return new WaitForSeconds(0.02f);
        }
        addButton.SetActive(false);
        tryAgainButton.SetActive(true);
    }
}
