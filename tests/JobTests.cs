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
        Assert.Equal(8.3f, Ball.GetComponent<Rigidbody>().velocity.y);
        Run("wait 0.5", "click PlayButton");
        Assert.Equal(8.3f, Ball.GetComponent<Rigidbody>().velocity.y);
        Run("wait 0.1");
        Assert.True(Ball.position.y > 48);
    }
}
