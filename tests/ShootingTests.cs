/*
 * Plays the shooting round with simulated swipes. It checks the player's run and lanes, the kick's
 * strength and lift, the CPU keeper's choice of dive, and the ways the round can end. Most tests
 * call Play.Calm first so that random opponents and fire do not change the outcome. Play.Shoot
 * gives a 0.3 s upward swipe whose end x aims the shot, and 0.5 sends it straight at the keeper.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>The shooting round ("football") and its CPU goalkeeper.</summary>
public class ShootingTests
{
    private static Vector3 Position(string name) => Play.Find(name).transform.position;

    [Fact]
    public void PlayerRunsWithTheBallChangesLaneAndScores()
    {
        Play.Start("football");
        Play.Calm();
        Program.Wait(1);
        // After one second the player has reached z 148 to 150, with the ball up to 3 units ahead.
        Assert.InRange(Position("player").z, 148, 150);
        Assert.InRange(Position("ball").z - Position("player").z, 0, 3);
        // One lane change moves player and ball together by 1.35 along x.
        Program.Run("swipe 0.2 0.4 0.5 0.7 0.5");
        Assert.Equal(1.35f, Position("player").x, 3);
        Assert.Equal(1.35f, Position("ball").x, 3);
        Play.Shoot(0.59f);
        // Playing goal particles mark the goal; by then the recording must also hold a smoke
        // entry.
        Play.Until(() => Play.Find("goal particles 1").GetComponent<ParticleSystem>().isPlaying, 4);
        Assert.Contains(replay.savedReplay.Cast<System.Collections.Hashtable>(), e => e.ContainsKey(replay._SMOKE));
        // The finish comes about 2 s after the goal: not yet at 1.9 s, printed by 2.1 s.
        Program.Wait(1.9f);
        Assert.DoesNotContain("onfiniiiiiish", Play.Printed);
        Program.Wait(0.2f);
        Assert.Contains("onfiniiiiiish 0", Play.Printed);
        Assert.Equal(1, Game.scorePlayer);
    }

    [Fact]
    public void KeeperSavesAShotStraightAtHim()
    {
        Play.Start("football");
        Play.Calm();
        Play.Shoot(0.5f);
        Program.Wait(0.9f);
        Assert.True(Play.Find("goalkeeper").GetComponent<Animation>().IsPlaying("saque_banda"));
        // The ball's z velocity turning negative marks the rebound, which must happen in front of
        // z 179.3 and spawn box particles.
        Play.Until(() => Play.Find("ball").GetComponent<Rigidbody>().velocity.z < 0, 3);
        Assert.InRange(Position("ball").z, 175, 179.3f);
        Assert.Contains(Engine.Objects, o => o.name == "box particles(Clone)");
        // Three more seconds without a code 0 finish mean the save kept the score at 0.
        Program.Wait(3);
        Assert.DoesNotContain("onfiniiiiiish 0", Play.Printed);
        Assert.Equal(0, Game.scorePlayer);
    }

    [Fact]
    public void KeeperDivesLowTowardAWellAimedShotAndIsBeaten()
    {
        Play.Start("football");
        Play.Calm();
        Play.Shoot(0.58f);
        Program.Wait(1);
        GameObject keeper = Play.Find("goalkeeper");
        Assert.True(keeper.GetComponent<Animation>().IsPlaying("portero_despeje_lateral_izquierdo_raso"));
        // Capsule direction 0 lies along x during the dive; direction 1, along y, returns once the
        // dive is over.
        Assert.Equal(0, keeper.GetComponent<CapsuleCollider>().direction);
        Program.Wait(4);
        Assert.InRange(keeper.transform.position.x, 1.7f, 1.9f);
        Assert.Equal(1, keeper.GetComponent<CapsuleCollider>().direction);
        Assert.Contains("onfiniiiiiish 0", Play.Printed);
    }

    [Fact]
    public void LanesStopAtFourEachWayAndALateOrSlowSwipeDoesNotKick()
    {
        Play.Start("football");
        Play.Calm();
        for (int i = 0; i < 5; i++)
            Program.Run("swipe 0.2 0.7 0.5 0.4 0.5");
        Assert.Equal(-5.4f, Position("player").x, 3);
        Assert.Equal(-5.4f, Position("ball").x, 3);
        // A 3.1 s swipe is too slow to kick, so the ball's z speed stays between 0 and 8; a normal
        // shot reaches 12 to 35.
        Program.Swipe(3.1f, new Vector2(0.5f, 0.2f), new Vector2(0.5f, 0.5f));
        Program.Wait(1);
        Assert.InRange(Play.Find("ball").GetComponent<Rigidbody>().velocity.z, 0, 8);
        Play.Shoot(0.5f);
        Program.Wait(0.8f);
        Assert.InRange(Play.Find("ball").GetComponent<Rigidbody>().velocity.z, 12, 35);
        // After the kick, a lane swipe no longer moves the player.
        Program.Run("swipe 0.2 0.4 0.5 0.7 0.5");
        Assert.Equal(-5.4f, Position("player").x, 3);
    }

    [Fact]
    public void AShotLiftsTheBallAndFireMakesItStrongerAndFlatter()
    {
        Vector3 Kick(bool fire)
        {
            Play.Start("football");
            Play.Calm();
            // The fire is placed at z 149, where the player is after one second, and then switched
            // on or off.
            Play.Find("fire").transform.position = new Vector3(0, 0.5f, 149);
            Play.Find("fire").SetActive(fire);
            Program.Wait(1);
            Play.Shoot(0.5f);
            Program.Wait(0.8f);
            return Play.Find("ball").GetComponent<Rigidbody>().velocity;
        }
        Vector3 plain = Kick(false), strong = Kick(true);
        // A plain shot rises at a y/z ratio of 0.1 to 0.2; with fire it is about 1.5 times as
        // fast, with at most 1/1.4 of that slope.
        Assert.InRange(plain.y / plain.z, 0.1f, 0.2f);
        Assert.InRange(strong.magnitude / plain.magnitude, 1.45f, 1.55f);
        Assert.InRange(Mathf.Abs(strong.y / strong.z), 0, Mathf.Abs(plain.y / plain.z) / 1.4f);
    }

    [Theory]
    [InlineData("tackle", 10)]
    [InlineData("run", 6)]
    [InlineData("leave", 7)]
    [InlineData("rest", 1)]
    public void RoundEndsOnATackleAtZ172WithTheBallLeftBehindOrAtRest(string how, int code)
    {
        Play.Start("football");
        Play.Calm();
        if (how == "tackle")
        {
            // An opponent spawned at z 160 and given the player as its target makes the tackle.
            var opponent = Object.Instantiate(Play.Find("placement").GetComponent<placement>().opponentPrefab, new Vector3(0, 0.1f, 160), Quaternion.identity) as GameObject;
            opponent.BroadcastMessage("onTarget", Play.Find("player").transform);
        }
        if (how == "leave")
            Play.Find("ball").transform.position = new Vector3(0, 0.11f, 144);
        if (how == "rest")
        {
            // The ball is stopped off to the side at x 5, z 165, so it lies at rest.
            Play.Find("ball").transform.position = new Vector3(5, 0.11f, 165);
            Play.Find("ball").GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        Play.Until(() => Play.Printed.Contains("onfiniiiiiish"), 9);
        // The trailing newline makes the match exact, so code 1 cannot match a printed 10.
        Assert.Contains("onfiniiiiiish " + code + "\n", Play.Printed);
    }
}
