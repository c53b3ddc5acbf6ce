/*
 * Builds each level and drives its in-game UI. On start it reads the level and palette from the
 * ColorJumpManager singleton, scales the pipe tagged "Pipe" by level, stacks platform prefabs
 * along it and places the player at the top. After a short delay the player is unfrozen, added as
 * a camera target and the status set to starting. NextLevel reloads the active scene, so this
 * whole build runs again for the new level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using EnergyBarToolkit;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class LevelManager : MonoBehaviour
{
    [SerializeField]
    private int level = 1;
    [SerializeField]
    private float sizePerLevel = 3.5f;

    private GameObject thePipe;
    private GameObject player;

    public EnergyBar levelExpBar;

    public TextMeshProUGUI levelGui;
    public TextMeshProUGUI nextLevelGui;

    public float playerStartY;
    public GameObject bumpSafe;

    public GameObject gameOverUI;
    public TextMeshProUGUI highScore;
    public TextMeshProUGUI score;
    public TextMeshProUGUI playingScoreUI;

    public ProCamera2DNumericBoundaries camBounds;

    public TextMeshProUGUI victoryTextUI;

    public SpriteRenderer background;
    public FilledRendererUGUI bar;
    public Image levelUiBackground1;
    public Image levelUiBackground2;

    private float platformZOffset = 0.97f;
    public float spaceBetweeenPlatforms = 3.5f;

    void Start()
    {
        ColorJumpManager manager = ColorJumpManager.Instance;
        manager.levelManager = this;
        levelGui.text = "" + manager.Level;
        nextLevelGui.text = "" + (manager.Level + 1);

        // level must be set before StartLevel, because pipe height and platform count are derived
        // from it.
        level = manager.Level; 

        player = GameObject.FindWithTag("Player");
        StartLevel();

        background.color = manager.pallet.background;

        // thePipe is only looked up inside StartLevel, so this line has to come after that call.
        thePipe.GetComponent<Renderer>().material.SetColor(IDCache.matColor, ColorJumpManager.Instance.pallet.pole);

        bar.spriteBarColor = manager.pallet.colorOptions[1];

        levelUiBackground1.color = manager.pallet.colorOptions[1];
        levelUiBackground2.color = manager.pallet.colorOptions[1];
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "colorphase");

    }

 

    public void GetScore()
    {
        playingScoreUI.text = "" + ColorJumpManager.Instance.score;
    }

    public void NextLevel()
    {
        // The text is built before the increment, so it names the level just finished.
        victoryTextUI.text = "Level " + ColorJumpManager.Instance.Level + "\nComplete";
        ColorJumpManager.Instance.Level++;
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "colorphase", ColorJumpManager.Instance.score); //send score to analytics
        // The coroutine is started by name, so the string must match the method name; two seconds
        // later the scene reloads and Start runs with the new level.
        StartCoroutine("LoadNextLevel");
    }

    private IEnumerator LoadNextLevel()
    {
        yield return new WaitForSeconds(2f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void StartLevel()
    {
        thePipe = GameObject.FindWithTag("Pipe");
        // Example: level 2 with sizePerLevel 3.5 gives a pipe scale of 56.5.
        float pipeHeight = ((sizePerLevel * level) + 49.5f);
        thePipe.transform.localScale = new Vector3(1, pipeHeight, 1);
        // SpawnPlatforms sets playerStartY and moves the player and bumpSafe, which the next lines
        // read.
        SpawnPlatforms();
        camBounds.TopBoundary = bumpSafe.transform.position.y + 7;
        StartCoroutine("PlayerUnFreeze");
        camBounds.gameObject.transform.DOMoveY(player.transform.position.y + 4.75f, .2f); //move the bounds
    }

    private IEnumerator PlayerUnFreeze()
    {
        // The 0.195 s wait ends just before the 0.2 s bounds tween started in StartLevel finishes.
        yield return new WaitForSeconds(.195f);
        player.GetComponent<PlayerJump>().cantDoAnything = false;
        ProCamera2D.Instance.AddCameraTarget(player.transform, 0, 1f, .09f, new Vector2(0, 4.5f));
        ColorJumpManager.Instance.status = GameStatus.starting;
    }

    public void GetPercentageOfLevel()
    {
        // Progress is the share of height descended from playerStartY: at the start it is 0,
        // halfway down 50, and below y 0 the computed value goes past 100.
        float percentageFinished = player.transform.position.y / playerStartY;
        percentageFinished = 1 - percentageFinished;
        percentageFinished = percentageFinished * 100;
        levelExpBar.SetValueCurrent(Mathf.RoundToInt(percentageFinished));
    }

    public void GameOver()
    {
        // With no gameOverUI assigned, the scores and panel are left as they are.
        if (gameOverUI != null)
        {
            score.text = "Score:" + ColorJumpManager.Instance.score;
            highScore.text = "Best: " + ColorJumpManager.Instance.highScore;
            gameOverUI.GetComponent<UICommands>().gameover.SetActive(true);
            playingScoreUI.gameObject.SetActive(false);
        }
    }
    public void Respawn()
    {
        score.text = "Score:" + ColorJumpManager.Instance.score;
        highScore.text = "Best: " + ColorJumpManager.Instance.highScore;
        gameOverUI.GetComponent<UICommands>().gameover.SetActive(false);
        playingScoreUI.gameObject.SetActive(true);
        ProCamera2D.Instance.MoveCameraInstantlyToPosition(new Vector2(0, player.transform.position.y + 15));
    }

    public void SetBarFull()
    {
        levelExpBar.SetValueCurrent(100);
    }

    public void SpawnPlatforms()
    {
        // Example: pipe scale 56.5 gives a limit of 49.5; divided by spacing 3.5 that rounds to 14
        // platforms, the top one at y 49 and the player at 51.5.
        float platformSpawnLimit = thePipe.transform.localScale.y - 7;
        GameObject victoryObject = Instantiate(Resources.Load("Victory")) as GameObject;
        // The victory object sits at y 0, one spacing below the lowest platform.
        victoryObject.transform.position = new Vector3(0,0, platformZOffset); 
        int platformCount = Mathf.RoundToInt(platformSpawnLimit / spaceBetweeenPlatforms);
        playerStartY = (platformCount * spaceBetweeenPlatforms) + 2.5f;

        // Counting down to 1 places platforms from the top down and never at y 0, where the
        // victory object is.
        for (int i = platformCount; i > 0; i--)
        {
            GameObject platform = Instantiate(Resources.Load("Platform")) as GameObject;

            platform.transform.position = new Vector3(0, i * spaceBetweeenPlatforms, platformZOffset);
        }
        player.transform.position = new Vector3(0, playerStartY, -.67f);
        bumpSafe.transform.position = new Vector3(0, playerStartY + 2.9f, -.67f);
    }

}
