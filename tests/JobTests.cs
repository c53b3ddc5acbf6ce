/*
 * Drives the game through text commands and checks the live scene with xUnit facts. The
 * constructor routes console output into a writer, deletes the save file and starts the program,
 * so each fact begins at level 1 with no best score and no purchase. Facts pass lines such as
 * waits, taps, clicks and axis moves to Program.Command through Run. They then read state through
 * tag, type and element-name lookups and the ColorJumpManager singleton. Helpers place, repaint or
 * kill the ball at set heights so later steps happen at known times. Facts run one at a time, as
 * the assembly attribute sets, because the console, save file and singleton are process-wide.
 */
using Console = System.Console;
using System.IO;
using System.Linq;
using DoozyUI;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job played from the example's start, as typed lines.</summary>
public class JobTests
{
    /// <summary>
    /// Holds everything the program prints; the ad and purchase facts search its text for lines
    /// such as "ad video" or "unpaid".
    /// </summary>
    readonly StringWriter screen = new StringWriter();

    public JobTests()
    {
        // Redirecting before Start means output written during start-up is captured too.
        Console.SetOut(screen);
        // File.Delete does nothing when the file is absent, so a first run needs no save file.
        File.Delete("SaveFile.es3");
        // Start comes after the redirect and the delete, so loading finds no saved values.
        Program.Start();
    }

    static void Run(params string[] lines)
    {
        // Each command returns before the next one runs, so a wait advances time before any tap or
        // click that follows it.
        foreach (string line in lines) Program.Command(line);
    }

    /// <summary>
    /// The singleton is re-read on every access rather than cached, so reads after a second
    /// Program.Start see whatever instance is then current.
    /// </summary>
    static ColorJumpManager Game => ColorJumpManager.Instance;

    /// <summary>
    /// The ball is looked up by tag on each access, so it is still found after the scene is
    /// rebuilt.
    /// </summary>
    static Transform Ball => GameObject.FindWithTag("Player").transform;

    [Fact]
    public void Tutorial_ball_bounces_the_axis_turns_the_ground_and_LoadGame_opens_the_level()
    {
        // One second in, the tutorial ball has bounced above height 1, the ground trigger is
        // inactive and the ball is red.
        Run("wait 1");
        Assert.True(Ball.position.y > 1);
        Assert.False(Object.FindObjectsOfType<GroundTrigger>(true)[0].gameObject.activeSelf);
        Assert.Equal(new Color(1, 0, 0), Ball.GetComponent<Renderer>().material.color);
        // The spin axis is held at 1 for half a second and then released, after which its yaw must
        // read 315 to one decimal place.
        Run("axis 1", "wait 0.5", "axis 0");
        Assert.Equal(315, Object.FindObjectsOfType<SpinAxisController>()[0].transform.eulerAngles.y, 1);
        Run("click LoadGame", "wait 0.02");
        Assert.Equal("ColorJump", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Level_start_builds_the_pole_the_platforms_in_palette_colours_and_frees_the_ball()
    {
        // Only 0.1 s after loading, the ball is still held. By 0.3 s the pole is 53 high and the
        // ball sits at 48 among 13 platforms, and it is free to move while the status is still
        // starting.
        Run("click LoadGame", "wait 0.1");
        Assert.True(Ball.GetComponent<PlayerJump>().cantDoAnything);
        Run("wait 0.2");
        Assert.Equal(53, GameObject.FindWithTag("Pipe").transform.localScale.y);
        Assert.Equal(48, Ball.position.y);
        Assert.Equal(13, Object.FindObjectsOfType<PlatformManager>().Length);
        // Every part's colour must come from the palette, and together the parts use exactly three
        // distinct colours.
        Assert.All(Object.FindObjectsOfType<ColorTrigger>(), part => Assert.Contains(part.myColor, Game.pallet.colorOptions));
        Assert.Equal(3, Object.FindObjectsOfType<ColorTrigger>().Select(part => part.myColor).Distinct().Count());
        Assert.False(Ball.GetComponent<PlayerJump>().cantDoAnything);
        Assert.Equal(GameStatus.starting, Game.status);
    }

    [Fact]
    public void A_tap_or_the_play_button_releases_the_ball_and_each_lifts_it_the_same()
    {
        // A tap after the level settles switches to playing and sets the upward speed to 6. The
        // play button later sets the same 6, not 6 added to the ball's current speed.
        Run("click LoadGame", "wait 0.5", "tap");
        Assert.Equal(GameStatus.playing, Game.status);
        Assert.Equal(6, Ball.GetComponent<Rigidbody>().velocity.y);
        Run("wait 0.5", "click PlayButton");
        Assert.Equal(6, Ball.GetComponent<Rigidbody>().velocity.y);
        Run("wait 0.1");
        Assert.True(Ball.position.y > 48);
    }

    /// <summary>
    /// Heights are matched exactly with ==, so callers pass the heights the platforms sit at, such
    /// as 45.5, 42 and 38.5. First throws when no platform matches.
    /// </summary>
    static PlatformManager PlatformAt(float y) => Object.FindObjectsOfType<PlatformManager>().First(p => p.transform.position.y == y);

    /// <summary>Puts the released ball at rest at a height, over the front parts.</summary>
    static void Drop(float y)
    {
        // Setting the position and zeroing the speed together starts the ball from rest, so how
        // long it takes to reach a part depends only on the height it falls from.
        Ball.position = new Vector3(0, y, -0.67f);
        Game.player.myBody.velocity = Vector3.zero;
    }

    /// <summary>
    /// Facts repaint a platform to force an outcome whatever the random palette gives: the ball's
    /// colour makes a pass and black makes a death.
    /// </summary>
    static void Paint(float y, Color color) => PlatformAt(y).colorManager.ChangeColor(color, 0);

    /// <summary>Passes the top platform, painted once the ball is past any switch above it, then meets it again from below once it is black.</summary>
    static void DieAfterAPass()
    {
        // The single pass scores 100. Repainting the platform black before the second tap makes
        // the ball's next meeting with it fatal, so the run ends with a score of 100.
        Run("tap", "wait 1.3");
        Paint(45.5f, Game.player.myColor);
        Run("wait 0.4");
        Paint(45.5f, new Color(0, 0, 0));
        Run("tap", "wait 0.5");
    }

    /// <summary>
    /// Searching includes inactive objects, so a hidden screen is still found and its activeSelf
    /// can be checked; First throws when no element has the name.
    /// </summary>
    static GameObject Screen(string name) => Object.FindObjectsOfType<UIElement>(true).First(e => e.elementName == name).gameObject;

    [Fact]
    public void Platforms_turn_until_game_over()
    {
        Run("click LoadGame", "wait 0.3");
        Transform top = PlatformAt(45.5f).transform;
        float angle = top.eulerAngles.y;
        // A black top platform kills the ball at its first landing. The platform's angle changes
        // while the run is played, then holds for 0.5 s after game over.
        Paint(45.5f, new Color(0, 0, 0));
        Run("tap", "wait 2");
        Assert.Equal(GameStatus.gameover, Game.status);
        Assert.NotEqual(angle, top.eulerAngles.y);
        angle = top.eulerAngles.y;
        Run("wait 0.5");
        Assert.Equal(angle, top.eulerAngles.y);
    }

    [Fact]
    public void A_part_of_the_balls_colour_lets_it_through_for_100_once_per_platform()
    {
        Run("click LoadGame", "wait 0.3");
        Paint(45.5f, Game.player.myColor);
        // After two taps the score is still 100, not more, so the same platform never scores
        // twice.
        Run("tap", "wait 1.6", "tap", "wait 1.3");
        Assert.Equal(100, Game.score);
        Assert.True(Game.levelManager.levelExpBar.valueCurrent > 0);
        Assert.Contains(Object.FindObjectsOfType<TextEffect>(true), e => e.tm.text == "100");
    }

    [Fact]
    public void Two_passes_without_a_tap_set_fire_and_the_next_platform_explodes_for_500()
    {
        Run("click LoadGame", "wait 0.3");
        // Two platforms in a row in the ball's colour, passed without a tap between them, set the
        // ball on fire. The platform at 38.5 then explodes, giving 100 + 100 + 500 = 700.
        // Afterwards it stops turning and all its parts are hidden.
        Paint(45.5f, Game.player.myColor);
        Paint(42, Game.player.myColor);
        Run("tap", "wait 2");
        Assert.True(Game.player.onFire);
        Run("wait 0.5");
        PlatformManager exploded = PlatformAt(38.5f);
        Assert.True(exploded.exploding);
        Assert.False(Game.player.onFire);
        Assert.Equal(700, Game.score);
        float angle = exploded.transform.eulerAngles.y;
        Run("wait 1.2");
        Assert.Equal(angle, exploded.transform.eulerAngles.y);
        Assert.All(exploded.colorManager.parts, part => Assert.False(part.gameObject.activeSelf));
    }

    [Fact]
    public void A_colour_switch_gives_the_ball_its_colour_and_is_gone()
    {
        Run("click LoadGame", "wait 0.3", "tap");
        // The highest switch is chosen because it is the one the ball meets first from above.
        // Painting the ball black first makes the colour change visible.
        ColorSwitch colorSwitch = Object.FindObjectsOfType<ColorSwitch>().OrderByDescending(s => s.transform.position.y).First();
        Game.player.SetColor(new Color(0, 0, 0));
        Drop(colorSwitch.transform.position.y + 0.8f);
        Run("wait 0.2");
        // Unity's == reports a destroyed object as null, yet the managed object still holds
        // myColor for the comparison that follows.
        Assert.True(colorSwitch == null);
        Assert.Contains(Game.player.myColor, Game.pallet.colorOptions);
        Assert.Equal(colorSwitch.myColor, Game.player.myColor);
    }

    [Fact]
    public void The_pad_wins_and_the_next_level_is_built_taller_with_the_next_palette()
    {
        Run("click LoadGame", "wait 0.3", "tap");
        // Landing at height 1.5 wins within 0.5 s. Two seconds later the pole has grown from 53 to
        // 56.5 and the platforms from 13 to 14; the 3.5 of growth equals the spacing between
        // platforms at 45.5, 42 and 38.5.
        Drop(1.5f);
        Run("wait 0.5");
        Assert.Equal(GameStatus.win, Game.status);
        Assert.Equal(2, Game.Level);
        Assert.Same(Game.palletSwap.colorPallets[2], Game.pallet);
        Assert.Equal(100, Game.levelManager.levelExpBar.valueCurrent);
        Assert.Equal("Level 1\nComplete", Game.levelManager.victoryTextUI.text);
        Run("wait 2");
        Assert.Equal(56.5f, GameObject.FindWithTag("Pipe").transform.localScale.y);
        Assert.Equal(14, Object.FindObjectsOfType<PlatformManager>().Length);
    }

    [Fact]
    public void A_part_of_another_colour_ends_the_run_with_the_game_over_screen_and_a_new_best()
    {
        Run("click LoadGame", "wait 0.3");
        // The one pass sets both score and best to 100, and the animator state is compared as the
        // hash of "Dead".
        DieAfterAPass();
        Assert.Equal(GameStatus.gameover, Game.status);
        Assert.True(Screen("GameOver").activeSelf);
        Assert.Equal(100, Game.highScore);
        Assert.Equal("Score:100", Game.levelManager.score.text);
        Assert.Equal("Best: 100", Game.levelManager.highScore.text);
        Assert.Equal(Animator.StringToHash("Dead"), Game.player.myAnim.state);
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.gameObject.name == "Death");
    }

    /// <summary>Game overs that count for the interstitial, each followed by try-again.</summary>
    static void CountedGameOvers(int count)
    {
        // Each round gives the restarted level 0.3 s to settle, scores once and dies, then leaves
        // the game-over screen 1.1 s before pressing try-again.
        for (int i = 0; i < count; i++)
        {
            Run("wait 0.3");
            DieAfterAPass();
            Run("wait 1.1", "click TryAgain");
        }
    }

    [Fact]
    public void The_interstitial_shows_on_the_5th_counted_game_over_not_before()
    {
        Run("click LoadGame");
        CountedGameOvers(4);
        // Four counted game overs write no "ad video" line, and the fifth writes one.
        Assert.DoesNotContain("ad video", screen.ToString());
        CountedGameOvers(1);
        Assert.Contains("ad video", screen.ToString());
    }

    [Fact]
    public void The_revive_offer_shows_the_ad_button_and_its_bar_or_try_again_when_it_may_not()
    {
        Run("click LoadGame", "wait 0.3");
        // The first death comes with no score and offers try-again only. After the later death
        // that follows a pass, the ad button shows with its bar part way, between 1 and 99, and
        // one second later try-again replaces it.
        Paint(45.5f, new Color(0, 0, 0));
        Run("tap", "wait 2");
        VanishButton offer = Object.FindObjectsOfType<VanishButton>()[0];
        Assert.True(offer.tryAgainButton.activeSelf);
        Assert.False(offer.addButton.activeSelf);
        Run("click TryAgain", "wait 0.3");
        DieAfterAPass();
        offer = Object.FindObjectsOfType<VanishButton>()[0];
        Assert.True(offer.addButton.activeSelf);
        Assert.False(offer.tryAgainButton.activeSelf);
        Assert.InRange(offer.bar.valueCurrent, 1, 99);
        Run("wait 1");
        Assert.True(offer.tryAgainButton.activeSelf);
        Assert.False(offer.addButton.activeSelf);
    }

    [Fact]
    public void A_finished_rewarded_ad_brings_the_ball_back_above_the_part_that_killed_it()
    {
        Run("click LoadGame", "wait 0.3");
        DieAfterAPass();
        // Respawning logs a rewarded ad and puts the ball 2.3 above the platform that killed it,
        // checked to three decimals.
        Run("click Respawn");
        Assert.Contains("ad rewardedVideo", screen.ToString());
        Assert.Equal(Game.platformThatKilledPlayer.transform.position.y + 2.3f, Ball.position.y, 3);
        Assert.Equal(GameStatus.starting, Game.status);
        Assert.False(Screen("GameOver").activeSelf);
    }

    [Fact]
    public void Try_again_resets_the_score_and_rebuilds_the_scene()
    {
        Run("click LoadGame", "wait 0.3");
        // The old top platform is kept so the fact can check that the rebuild destroyed it.
        PlatformManager old = PlatformAt(45.5f);
        DieAfterAPass();
        Run("wait 1.1", "click TryAgain", "wait 0.3");
        Assert.Equal(0, Game.score);
        Assert.True(old == null);
        Assert.Equal(48, Ball.position.y);
        Assert.Equal(GameStatus.starting, Game.status);
    }

    [Fact]
    public void The_lose_zone_ends_the_run()
    {
        Run("click LoadGame", "wait 0.3", "tap");
        // Dropping the ball to -3.5 reaches the lose zone within 0.3 s.
        Drop(-3.5f);
        Run("wait 0.3");
        Assert.Equal(GameStatus.gameover, Game.status);
        Assert.True(Screen("GameOver").activeSelf);
    }

    [Fact]
    public void Only_a_paid_purchase_removes_the_no_ads_button_and_the_interstitial()
    {
        // Without payment the click logs "unpaid" and noAds stays false; after PayForTest the same
        // click sets it.
        Run("click LoadGame", "wait 0.3", "click NoAdsButton");
        Assert.Contains("unpaid", screen.ToString());
        Assert.False(Game.noAds);
        UnityEngine.Purchasing.UnityPurchasing.PayForTest();
        Run("click NoAdsButton");
        Assert.True(Game.noAds);
        // Five counted rounds, the number that showed the interstitial before, now log no ad line
        // and leave the button hidden.
        CountedGameOvers(5);
        Assert.False(Object.FindObjectsOfType<UICommands>()[0].noAdsButton.activeSelf);
        Assert.DoesNotContain("ad video", screen.ToString());
    }

    [Fact]
    public void Quitting_saves_best_level_and_no_ads_and_the_next_start_loads_them()
    {
        Run("click LoadGame", "wait 0.3");
        Assert.Equal((1, 0, false), (Game.Level, Game.highScore, Game.noAds));
        DieAfterAPass();
        // The level and no-ads flag are set directly, while the best of 100 comes from the pass.
        // Quitting saves them and a fresh Start loads them. Level 3 is then kept through a pause
        // instead of a quit.
        Game.Level = 2;
        Game.NoAds();
        Run("quit");
        Program.Start();
        Run("click LoadGame", "wait 0.3");
        Assert.Equal((2, 100, true), (Game.Level, Game.highScore, Game.noAds));
        Game.Level = 3;
        Host.Pause(true);
        Program.Start();
        Run("click LoadGame", "wait 0.3");
        Assert.Equal(3, Game.Level);
    }

    [Fact]
    public void The_ad_service_is_ready_once_the_level_starts()
    {
        // Before any level loads the video placement is not ready; 0.1 s after LoadGame it is.
        Assert.False(Advertisement.IsReady("video"));
        Run("click LoadGame", "wait 0.1");
        Assert.True(Advertisement.IsReady("video"));
    }
}
