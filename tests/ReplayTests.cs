/*
 * Exercises the goal replay: recording during the football round, playback after the reload that
 * follows a player goal, the replay GUI's swipes for speed, camera and closing, and the second
 * camera's follow. RecordAndReload records one second and then reloads the level by hand. It
 * clears replay.ignoreNext first, and the tests that use it then expect playback.
 */
using System.Collections;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>The replay of the player's goal (replay), its GUI (heighter) and the second camera (SmoothFollow).</summary>
public class ReplayTests
{
    private static replay Replay => Play.Get<replay>();

    /// <summary>Records a second of the football level, then reloads it as Game does after the player's goal.</summary>
    private static void RecordAndReload()
    {
        Play.Start("football", replays: 1);
        // Calm removes the randomly placed opponents and fire so that runs repeat.
        Play.Calm();
        Program.Wait(1);
        replay.ignoreNext = false;
        Engine.Load("football");
        Program.Step();
    }

    [Fact]
    public void PlayersGoalIsReplayedAtTheChosenSpeedAndCameraUntilClosed()
    {
        Play.Start("football", replays: 1);
        Play.Calm();
        Play.Shoot(0.58f);
        // Waits for the reload printed after the goal, then one frame so that the reloaded level
        // has started.
        Play.Until(() => Play.Printed.Contains("load : football"), 8);
        Program.Step();
        Assert.Equal(1, Game.scorePlayer);
        Assert.Contains("screen: REPLAY", Play.Printed);
        Assert.Equal(0, Game.currentStep);
        Assert.True(replay.isReplaying);
        Assert.True(Play.Find("replay gui").active);
        // During playback the ball has no Rigidbody and the keeper no GoalKeeper_Script, so their
        // motion can only come from the recording.
        Assert.Null(Play.Find("ball").GetComponent<Rigidbody>());
        Assert.Null(Play.Find("goalkeeper").GetComponent<GoalKeeper_Script>());
        Program.Wait(2);
        Assert.InRange(Play.Find("ball").transform.position.z, 152, 175);
        Assert.InRange(Play.Find("goalkeeper").transform.position.x, 0.5f, 1.9f);
        // The three swipes differ only in their coordinates; in this order they select 0.5x speed,
        // the second camera, and closing.
        Program.Run("swipe 0 0.9 0.1");
        Assert.Equal("0.5x", Play.Text("speed"));
        Assert.Equal(0.5f, Time.timeScale);
        Program.Run("swipe 0 0.1 0.1");
        Assert.True(Play.Find("Camera 2").GetComponent<Camera>().enabled);
        Assert.False(Play.Find("Main Camera").GetComponent<Camera>().enabled);
        Program.Run("swipe 0 0.9 0.9");
        Assert.Contains("onfiniiiiiish 11", Play.Printed);
        Assert.Equal(1, Time.timeScale);
        Program.Wait(1.1f);
        // About a second after closing, the cup moves on to step 1, the keeping level.
        Assert.Equal("goalkeepit", Application.loadedLevelName);
        Assert.False(replay.isReplaying);
        Assert.Equal(1, Game.currentStep);
    }

    [Fact]
    public void RecordingKeepsTheSeedFramesOpponentsAndParticlesInOrder()
    {
        Play.Start("football", replays: 1);
        // Counted right after Start, to match one prefab entry for each spawned opponent.
        int opponents = Engine.Objects.Count(o => o.name == "opponent(Clone)");
        Program.Wait(0.5f);
        // A hit with the "poteau" tag at a given position adds the last entry, which carries the
        // ball's postParticles and that position.
        Play.Find("ball").GetComponent<balle>().handleWithTag("poteau", Vector3.one);
        Hashtable[] entries = replay.savedReplay.Cast<Hashtable>().ToArray();
        Assert.True(entries[0].ContainsKey("seed"));
        Assert.Equal(opponents, entries.Count(e => e.ContainsKey(replay._PREFAB)));
        // Half a second at 60 frames a second is 30 frames, so 29 to 31 ball entries means one
        // position per frame.
        Assert.InRange(entries.Count(e => e.ContainsKey(replay.BALL_POSITION)), 29, 31);
        Assert.All(entries.Where(e => e.ContainsKey(replay.BALL_POSITION)), e => Assert.Equal(opponents, ((UnityScript.Lang.Array)e[replay._PREFABS]).length));
        Hashtable post = entries.Last();
        Assert.Equal(Play.Find("ball").GetComponent<balle>().postParticles, post[replay._PARTICLES]);
        Assert.Equal(Vector3.one, post[replay._POSITION]);
        // Entry 0 holds the seed and no time, so it is skipped; the remaining times must never
        // decrease.
        float[] times = entries.Skip(1).Select(e => (float)e[replay._TIME]).ToArray();
        Assert.Equal(times.OrderBy(t => t), times);
    }

    [Fact]
    public void PlaybackLoopsTheRecordingAndEscapeEndsIt()
    {
        RecordAndReload();
        // The first frame that has a ball position; playback must start there.
        Vector3 first = (Vector3)replay.savedReplay.Cast<Hashtable>().First(e => e.ContainsKey(replay.BALL_POSITION))[replay.BALL_POSITION];
        Assert.Equal(first, Play.Find("ball").transform.position);
        Program.Wait(0.5f);
        Assert.NotEqual(first, Play.Find("ball").transform.position);
        Assert.Equal(replay.savedReplay.Cast<Hashtable>().Count(e => e.ContainsKey(replay._PREFAB)), Engine.Objects.Count(o => o.name == "opponent(Clone)"));
        // At about 1.05 s, past the one second recorded, the ball is back near its starting z, so
        // playback has looped.
        Program.Wait(0.55f);
        Assert.InRange(Play.Find("ball").transform.position.z, first.z, first.z + 0.5f);
        // During playback, escape ends it with code 12 and does not open the pause menu.
        Program.Run("key escape");
        Assert.Contains("onfiniiiiiish 12", Play.Printed);
        Assert.False(Play.Find("pause").active);
    }

    [Fact]
    public void ReplayGuiBarTakesTheScreensWidthAndItsShareOfTheHeight()
    {
        RecordAndReload();
        var bar = (RectTransform)Play.Find("bar").transform;
        Assert.Equal(Screen.width, bar.sizeDelta.x);
        Assert.Equal(Screen.height * 0.15f, bar.sizeDelta.y, 3);
        Assert.Equal(0, bar.position.y);
    }

    [Fact]
    public void SecondCameraFollowsTheBallFromBehind()
    {
        Play.Start("football");
        Play.Calm();
        // Three seconds let the camera settle behind the running ball.
        Program.Wait(3);
        Transform camera = Play.Find("Camera 2").transform, ball = Play.Find("ball").transform;
        Assert.Equal(ball.position.x, camera.position.x, 3);
        Assert.Equal(ball.position.z - 2.75f, camera.position.z, 3);
        Assert.Equal(ball.position.y + 2.5f, camera.position.y, 1);
        // A dot product within 0.001 of 1 between the camera's forward and the unit vector to the
        // ball means it looks straight at the ball.
        Assert.InRange(Vector3.Dot(camera.rotation * Vector3.forward, (ball.position - camera.position).normalized), 0.999f, 1.001f);
    }
}
