/*
 * Holds the central game state as a static singleton: score, high score, level and the no-ads
 * flag. These are saved with ES3 on quit and on pause and reloaded in Awake. GameOver freezes the
 * player, shows the game-over UI, pauses all tweens and, after a short delay, asks AdManager for
 * an interstitial. Respawn reverses these steps and places the player above the platform recorded
 * as the killer. Platform colors are drawn at random from the current level's pallet.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using DoozyUI;
using DG.Tweening;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine;

public class ColorJumpManager : MonoBehaviour
{
    public GameStatus status;
    public PalletSwapManager palletSwap;
    public ColorPallet pallet;

    public static ColorJumpManager Instance;
    public PlayerJump player;
    public LevelManager levelManager;
    [SerializeField] public int Level = 1;
    public int highScore = 0;
    public int score = 0;
    private bool newHighScore = false;
    public GameObject platformThatKilledPlayer = null;

    public AdManager adManager;
    public IAPManager purchaser;

    public bool disabledAdsPublisher = true;
    public bool noAds = false;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
        LoadData();
        adManager = GetComponent<AdManager>();
        palletSwap = GetComponent<PalletSwapManager>();
        // Requires a PalletSwapManager on the same object; pallet must be set before any PickColor
        // or GetRandomColor call.
        pallet = palletSwap.GetThisLevelPallet();
    }

    void OnApplicationQuit()
    {
        // Progress is written here, on quit, and below when the app goes to the background.
        SaveData();
    }

    void OnApplicationPause(bool paused)
    {
        // A mobile app closed from the background gets no quit, so progress is written here too.
        if (paused) SaveData();
    }

    void SaveData()
    {
        ES3.Save("highScore", highScore);
        ES3.Save("level", Level);
        ES3.Save("noAds", noAds);
    }

    /// <summary>
    /// Each key is read only if present, so on a first run the fields keep the values they already
    /// hold.
    /// </summary>
    void LoadData()
    {
        if (ES3.KeyExists("highScore"))
        {
            highScore = ES3.Load<int>("highScore");
        }
        if (ES3.KeyExists("level"))
        {
            Level = ES3.Load<int>("level");
        }
        if (ES3.KeyExists("noAds"))
        {
            noAds = ES3.Load<bool>("noAds");
        }
    }

    public void NoAds()
    {
        noAds = true;
    }

    public void GameOver()
    {
        // AddScore only raises the flag, so the new high score is copied here from the final
        // score, and the flag is cleared below for the next run.
        if (newHighScore) highScore = score;

        ProCamera2DShake.Instance.Shake(0);
        newHighScore = false;
        player.myAnim.Play("Dead");
        player.myAnim.SetBool("dead", true);
        UINavigation.ShowUiElement("GameOver", "HyperCasual1", true, false);
        player.myBody.isKinematic = true;
        status = GameStatus.gameover;
        levelManager.GameOver();
        // The coroutine is started by name and asks for the ad 0.05 seconds later, while
        // DOTween.PauseAll below runs at once.
        StartCoroutine("ShowAdAfterDelay");
        DOTween.PauseAll();
    }

    IEnumerator ShowAdAfterDelay()
    {
        yield return new WaitForSeconds(0.05f);
        adManager.ShowAd();
    }

    /// <summary>
    /// True once the level bar's current value is at least 1; AdManager counts deaths only then.
    /// </summary>
    public bool MoreThanOnePercent()
    {
        return levelManager.levelExpBar.valueCurrent >= 1;
    }

    /// <summary>
    /// Needs platformThatKilledPlayer, which ColorTrigger sets right after calling GameOver. The
    /// player goes 2.3 units above its y with x and z unchanged: a platform at y 10 puts the player
    /// at 12.3.
    /// </summary>
    public void Respawn()
    {
        player.myBody.isKinematic = true;
        player.dead = false;
        levelManager.Respawn();
        DOTween.PlayAll();
        UINavigation.HideUiElement("GameOver", "HyperCasual1", true, false);
        float diff = 2.3f;
        player.myAnim.SetBool("dead", false);
        player.transform.position = new Vector3(player.transform.position.x, platformThatKilledPlayer.transform.position.y + diff, player.transform.position.z);
        status = GameStatus.starting;
    }

    /// <summary>
    /// The flag is set the first time score passes highScore, for example score 900 against 800;
    /// highScore itself changes only in GameOver.
    /// </summary>
    public void AddScore(int moreScore)
    {
        score += moreScore;
        if (score > highScore && !newHighScore) { newHighScore = true; }
        
    }
    public void LevelPassed()
    {

        UINavigation.ShowUiElement("Victory", "HyperCasual1", true, false);

        // The next level's pallet is loaded before levelManager advances, so colors picked
        // afterward come from it.
        pallet = palletSwap.GetThisLevelPallet(Level + 1);

        levelManager.NextLevel();

    }

    public void PickColor(GameObject ofObject)
    {
        ofObject.GetComponent<Renderer>().material.SetColor(IDCache.matColor, GetRandomColor());
    }

    public Color GetRandomColor()
    {
        // The int overload of Random.Range excludes the upper bound, so indices 0 to Count-1 can
        // be picked; the list needs at least one color.
        return pallet.colorOptions[Random.Range(0, pallet.colorOptions.Count)];
    }
}
