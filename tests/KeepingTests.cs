/*
 * Drives the keeping round through Play and checks the CPU kick's timing and slow motion, what a
 * swipe makes the keeper do, and the score and level that follow. Each test starts with
 * Play.Start("goalkeepit"), which resets the cup so this round comes first. The random aim is then
 * overwritten so shots repeat. The theory calls letJump directly with a two-point touch list
 * rather than simulated input.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>The keeping round ("goalkeepit"): the CPU kicker and the player's keeper.</summary>
public class KeepingTests
{
    /// <summary>
    /// Looked up anew on each access rather than cached.
    /// </summary>
    private static GameObject Ball => Play.Find("ball");

    /// <summary>Starts the round with the kicker's aim moved to x; his Start drew it at random.</summary>
    private static void Start(float aimX)
    {
        Play.Start("goalkeepit");
        // Moving goal_center after the level has started replaces the random aim; the second test
        // uses x 9 for its wide shot.
        Play.Find("goal_center").transform.position = new Vector3(aimX, 0, 60);
    }

    [Fact]
    public void KickerShootsInSlowMotionAndADiveTheRightWaySavesIt()
    {
        Start(2);
        // A time scale below 1 is taken as the moment of the kick; the asserts below then expect
        // the kicker between z 25 and 40 and a scale of about 0.1.
        Play.Until(() => Time.timeScale < 1, 5);
        float kickZ = Play.Find("kicker").transform.position.z;
        Assert.InRange(kickZ, 25, 40);
        Assert.InRange(Time.timeScale, 0.1f, 0.11f);
        Play.Until(() => Ball.transform.position.z > 40, 5);
        // By the time the ball passes z 40 the scale has risen above 0.11 but is still below 1.
        Assert.InRange(Time.timeScale, 0.11f, 0.9f);
        Program.Swipe(0.1f, new Vector2(0.8f, 0.8f), new Vector2(0.2f, 0.2f));
        Play.Until(() => Play.Printed.Contains("onfiniiiiiish"), 6);
        Program.Wait(0.5f);
        // Waiting half a second more and then requiring exactly one such line checks that the
        // result is reported once.
        Assert.Single(Play.Printed.Split('\n'), l => l == "onfiniiiiiish 4");
        Assert.True(Play.Find("goalkeeper").transform.position.x > 1.7f);
        Assert.Equal(0, Game.scoreCpu);
    }

    [Fact]
    public void AnUnstoppedShotScoresForTheCpuIsNotReplayedAndAWideOneEndsAfterSevenSeconds()
    {
        Start(2);
        // Replays are switched on to show that a CPU goal still does not start one.
        replay.replayEnabled = true;
        Play.Until(() => Play.Printed.Contains("onfiniiiiiish"), 15);
        Assert.Contains("onfiniiiiiish 0", Play.Printed);
        Assert.Equal(1, Game.scoreCpu);
        Play.Until(() => Application.loadedLevelName == "football", 5);
        Program.Step();
        Assert.Equal("football", Application.loadedLevelName);
        Assert.False(replay.isReplaying);
        // Start resets the score, so the wide shot's scoreCpu of 0 does not depend on the first
        // shot.
        Start(9);
        Play.Until(() => Play.Printed.Contains("onfiniiiiiish"), 15);
        Assert.Contains("onfiniiiiiish 5", Play.Printed);
        Assert.Equal(0, Game.scoreCpu);
    }

    /// <summary>
    /// Across these cases, x0 &gt; x1 picks an izquierdo clip and x0 &lt; x1 a derecho one; a rise
    /// of 0.3 picks an alto clip, or saque_banda when almost vertical; a drop of 0.1 picks a raso
    /// clip; a flat swipe plays nothing and sets strafe to ±0.5 with the sign of x0 − x1; the short
    /// 0.03 diagonal does neither.
    /// </summary>
    [Theory]
    [InlineData(0.7f, 0.3f, 0.5f, 0.6f, "portero_despeje_lateral_izquierdo_alto", 0f)]
    [InlineData(0.3f, 0.3f, 0.5f, 0.6f, "portero_despeje_lateral_derecho_alto", 0f)]
    [InlineData(0.52f, 0.3f, 0.5f, 0.6f, "saque_banda", 0f)]
    [InlineData(0.6f, 0.6f, 0.5f, 0.5f, "portero_despeje_lateral_izquierdo_raso", 0f)]
    [InlineData(0.4f, 0.6f, 0.5f, 0.5f, "portero_despeje_lateral_derecho_raso", 0f)]
    [InlineData(0.6f, 0.5f, 0.5f, 0.5f, null, 0.5f)]
    [InlineData(0.4f, 0.5f, 0.5f, 0.5f, null, -0.5f)]
    [InlineData(0.53f, 0.53f, 0.5f, 0.5f, null, 0f)]
    public void LetJumpPicksTheDiveFromTheSwipe(float x0, float y0, float x1, float y1, string clip, float strafe)
    {
        Play.Start("goalkeepit");
        var keeper = Play.Get<goalkeepit>();
        var touches = new UnityScript.Lang.Array();
        // Screen fractions are scaled to pixels by Screen.width and Screen.height.
        touches.push(new Vector3(x0 * Screen.width, y0 * Screen.height, 0));
        touches.push(new Vector3(x1 * Screen.width, y1 * Screen.height, 0));
        keeper.letJump(touches, 0, 0.2f);
        // Names of the enabled animation states: expected to be empty or exactly the one clip.
        var playing = keeper.GetComponent<Animation>().Cast<AnimationState>().Where(s => s.enabled).Select(s => s.name);
        Assert.Equal(clip == null ? new string[0] : new[] { clip }, playing);
        Assert.Equal(strafe, keeper.strafe);
        // The factor is the swipe's x plus y distance in screen fractions, capped at 1; for
        // example, 0.7,0.3 to 0.5,0.6 gives 0.2 + 0.3 = 0.5.
        if (clip != null)
            Assert.Equal(Mathf.Min(1, Mathf.Abs(x0 - x1) + Mathf.Abs(y0 - y1)), keeper.factor, 4);
    }
}
