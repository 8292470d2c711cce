// Flip-book animation, sound by name, camera zoom and scenery.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// Checks single components of the built scene by running frames through Play: the flip-book's
/// frame per tick and its end behaviour, sound lookup by name, camera size per screen shape, and
/// the scenery's scroll, swing and pulse. xUnit makes a new test class instance for each test, so
/// each test gets a fresh Play, scene and set of captured lines. Results are read from texture
/// names, material alphas and printed lines.
/// </summary>
public class ComponentTests
{
    readonly Play play = new Play();

    [Fact]
    public void AFlipBookShowsAFrameEachTickAndIgnoresARepeatButStopsForAnotherName()
    {
        play.Run(Step);
        Game.behold.SendMessage("PlayAnimation", "Behold");
        Assert.Equal("Behold/0", Pose(Game.behold));
        // 0.1 s is two Step frames, which should advance the book by one texture; asking again for
        // the running name must not restart it at 0.
        play.Run(0.1f);
        Game.behold.SendMessage("PlayAnimation", "Behold");
        Assert.Equal("Behold/1", Pose(Game.behold));
        play.Run(0.1f);
        Assert.Equal("Behold/2", Pose(Game.behold));
        // Asking for another name stops the book, so 0.3 s later it still shows frame 2.
        Game.behold.SendMessage("PlayAnimation", "other");
        play.Run(0.3f);
        Assert.Equal("Behold/2", Pose(Game.behold));
    }

    [Fact]
    public void AFlipBookReportsItsEndLoopsOrDestroysItsObject()
    {
        Monster monster = ((GameObject)Object.Instantiate(Game.monsterPrefabs[0])).GetComponent<Monster>();
        GameObject explosion = (GameObject)Object.Instantiate(monster.explosion);
        play.Run(Step);
        monster.SendMessage("PlayAnimation", "Birth");
        // Birth ends within 0.55 s, and its end switches the pose to Idle1's first frame.
        play.Run(0.55f);
        Assert.Equal("Idle1/0", Pose(monster.gameObject));
        // The explosion copy is expected to have destroyed itself when its animation ended.
        Assert.False(explosion.live);
        play.Run(0.4f);
        Assert.Equal("Idle1/4", Pose(monster.gameObject));
        // Idle1 ends on frame 4, so one more tick loops it back to 0.
        play.Run(0.1f);
        Assert.Equal("Idle1/0", Pose(monster.gameObject));
    }

    [Fact]
    public void PlaySoundPlaysEveryClipOfTheNameAndNothingForAnUnknownOne()
    {
        // The two expected lines show that the list then holds two clips named select, and each
        // one plays.
        Sound.Instance.listAudio.Add(new AudioClip { name = "select" });
        // Clears the lines printed during setup, so only these two calls count.
        play.lines.Clear();
        Sound.Instance.PlaySound("select");
        Sound.Instance.PlaySound("unknown");
        Assert.Equal(new[] { "Sound plays select", "Sound plays select" }, play.lines);
    }

    [Theory]
    [InlineData(1280, 1024, 5.2f)]
    [InlineData(1920, 1080, 3.7f)]
    [InlineData(1024, 768, 4.96f)]
    public void TheCameraZoomFollowsTheAspectRatio(int width, int height, float size)
    {
        Screen.width = width;
        Screen.height = height;
        play.Run(Step);
        // These values are compared to two decimals; for example, 1280x1024 gives 5.2 and
        // 1920x1080 gives 3.7.
        Assert.Equal(size, Camera.mainCamera.orthographicSize, 2);
    }

    [Fact]
    public void SceneryScrollsSwingsAndPulsesAndThePlatformIsGone()
    {
        play.Run(Step);
        Assert.False(play.scene.platform.gameObject.live);
        List<float> alphas = new List<float>();
        for (int frame = 1; frame < 121; frame++)
        {
            play.Run(Step);
            alphas.Add(Alpha(play.scene.glow.gameObject));
            // 61 frames (about 3 s) in, the light reads 20 degrees, and after all 121 frames it is
            // back at 0.
            if (frame == 60)
                Assert.Equal(20, play.scene.light.transform.eulerAngles.z, 2);
        }
        Assert.Equal(0, play.scene.light.transform.eulerAngles.z, 2);
        // 121 frames of 0.05 s at 0.1 units per second give an offset of 0.605.
        Assert.Equal(0.1f * Step * 121, play.scene.scenery.renderer.material.GetTextureOffset("_MainTex").x, 3);
        Assert.InRange(alphas.Min(), 0.19f, 0.25f);
        // The glow must dip to about 0.2, then climb above 0.95 after its first reading below
        // 0.25.
        Assert.Contains(alphas.Skip(alphas.FindIndex(alpha => alpha < 0.25f)), alpha => alpha > 0.95f);
    }
}
