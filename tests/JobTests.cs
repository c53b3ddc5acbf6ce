using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job played from the example's start, as typed lines.</summary>
public class JobTests
{
    public JobTests()
    {
        File.Delete("SaveFile.es3");
        Program.Start();
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines) Program.Command(line);
    }

    static ColorJumpManager Game => ColorJumpManager.Instance;

    static Transform Ball => GameObject.FindWithTag("Player").transform;

    [Fact]
    public void J1_tutorial_ball_bounces_the_axis_turns_the_ground_and_LoadGame_opens_the_level()
    {
        Run("wait 1");
        Assert.True(Ball.position.y > 1);
        Assert.False(Object.FindObjectsOfType<GroundTrigger>(true)[0].gameObject.activeSelf);
        Assert.Equal(new Color(1, 0, 0), Ball.GetComponent<Renderer>().material.color);
        Run("axis 1", "wait 0.5", "axis 0");
        Assert.Equal(315, Object.FindObjectsOfType<SpinAxisController>()[0].transform.eulerAngles.y, 1);
        Run("click LoadGame", "wait 0.02");
        Assert.Equal("ColorJump", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J2_level_start_builds_the_pole_the_platforms_in_palette_colours_and_frees_the_ball()
    {
        Run("click LoadGame", "wait 0.1");
        Assert.True(Ball.GetComponent<PlayerJump>().cantDoAnything);
        Run("wait 0.2");
        Assert.Equal(53, GameObject.FindWithTag("Pipe").transform.localScale.y);
        Assert.Equal(48, Ball.position.y);
        Assert.Equal(13, Object.FindObjectsOfType<PlatformManager>().Length);
        Assert.All(Object.FindObjectsOfType<ColorTrigger>(), part => Assert.Contains(part.myColor, Game.pallet.colorOptions));
        Assert.Equal(3, Object.FindObjectsOfType<ColorTrigger>().Select(part => part.myColor).Distinct().Count());
        Assert.False(Ball.GetComponent<PlayerJump>().cantDoAnything);
        Assert.Equal(GameStatus.starting, Game.status);
    }

    [Fact]
    public void J3_a_tap_or_the_play_button_releases_the_ball_and_each_lifts_it_the_same()
    {
        Run("click LoadGame", "wait 0.5", "tap");
        Assert.Equal(GameStatus.playing, Game.status);
        Assert.Equal(6, Ball.GetComponent<Rigidbody>().velocity.y);
        Run("wait 0.5", "click PlayButton");
        Assert.Equal(6, Ball.GetComponent<Rigidbody>().velocity.y);
        Run("wait 0.1");
        Assert.True(Ball.position.y > 48);
    }

    static PlatformManager PlatformAt(float y) => Object.FindObjectsOfType<PlatformManager>().First(p => p.transform.position.y == y);

    /// <summary>Puts the released ball at rest at a height, over the front parts.</summary>
    static void Drop(float y)
    {
        Ball.position = new Vector3(0, y, -0.67f);
        Game.player.myBody.velocity = Vector3.zero;
    }

    static void Paint(float y, Color color) => PlatformAt(y).colorManager.ChangeColor(color, 0);

    [Fact]
    public void J4_platforms_turn_until_game_over()
    {
        Run("click LoadGame", "wait 0.3");
        Transform top = PlatformAt(45.5f).transform;
        float angle = top.eulerAngles.y;
        Paint(45.5f, new Color(0, 0, 0));
        Run("tap", "wait 2");
        Assert.Equal(GameStatus.gameover, Game.status);
        Assert.NotEqual(angle, top.eulerAngles.y);
        angle = top.eulerAngles.y;
        Run("wait 0.5");
        Assert.Equal(angle, top.eulerAngles.y);
    }

    [Fact]
    public void J5_a_part_of_the_balls_colour_lets_it_through_for_100_once_per_platform()
    {
        Run("click LoadGame", "wait 0.3");
        Paint(45.5f, Game.player.myColor);
        Run("tap", "wait 1.6", "tap", "wait 1.3");
        Assert.Equal(100, Game.score);
        Assert.True(Game.levelManager.levelExpBar.valueCurrent > 0);
        Assert.Contains(Object.FindObjectsOfType<TextEffect>(true), e => e.tm.text == "100");
    }

    [Fact]
    public void J6_two_passes_without_a_tap_set_fire_and_the_next_platform_explodes_for_500()
    {
        Run("click LoadGame", "wait 0.3");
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
    public void J7_a_colour_switch_gives_the_ball_its_colour_and_is_gone()
    {
        Run("click LoadGame", "wait 0.3", "tap");
        ColorSwitch colorSwitch = Object.FindObjectsOfType<ColorSwitch>().OrderByDescending(s => s.transform.position.y).First();
        Game.player.SetColor(new Color(0, 0, 0));
        Drop(colorSwitch.transform.position.y + 0.8f);
        Run("wait 0.2");
        Assert.True(colorSwitch == null);
        Assert.Contains(Game.player.myColor, Game.pallet.colorOptions);
        Assert.Equal(colorSwitch.myColor, Game.player.myColor);
    }

    [Fact]
    public void J12_the_pad_wins_and_the_next_level_is_built_taller_with_the_next_palette()
    {
        Run("click LoadGame", "wait 0.3", "tap");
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
}
