/*
 * Checks how a round's result code moves the cup on: the score, the minute or end message shown,
 * and the next level loaded. It also checks the pause menu and the fader. Finish broadcasts
 * onFinish with a code from the stadium object and runs one frame, so a result can be given
 * without playing the round out.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>Results, the score and the way from round to round (Game), the pause menu and the fader.</summary>
public class RoundTests
{
    private static void Finish(int code)
    {
        // BroadcastMessage reaches onFinish on the stadium and all its children; the extra frame
        // lets them act.
        Play.Find("stadium").BroadcastMessage("onFinish", code);
        Program.Step();
    }

    [Fact]
    public void EachResultScoresShowsTheNextMinuteAndTheLastRoundReturnsToTheMenu()
    {
        Play.Start("goalkeepit");
        // The kicker is switched off so that only the forced result counts.
        Play.Find("kicker").SetActive(false);
        // Code 0 in the keeping round scores for the CPU; the screen then shows 60, the second
        // minute in Play.Start's stepsTime.
        Finish(0);
        Assert.Contains("screen: 60' <b>0 - 1</b>", Play.Printed);
        Program.Wait(1.1f);
        Assert.Equal("football", Application.loadedLevelName);
        Play.Calm();
        Play.Find("player").GetComponent<player>().enabled = false;
        // With the player disabled the round ends by itself, printing code 50 after 10 s.
        Play.Until(() => Play.Printed.Contains("onfiniiiiiish 50"), 11);
        Assert.InRange(Time.timeSinceLevelLoad, 9.9f, 10.1f);
        Assert.Contains("screen: Too bad... :'( <b>0 - 1</b>", Play.Printed);
        // The end message holds for about four seconds before the menu loads.
        Program.Wait(3.9f);
        Assert.Equal("football", Application.loadedLevelName);
        Program.Wait(0.2f);
        Assert.Equal("main", Application.loadedLevelName);
    }

    [Fact]
    public void OnlyTheFirstResultCountsAndCode3EndsTheRoundOnceTwoSecondsLater()
    {
        Play.Start("football");
        Play.Calm();
        // Two code 3 results in a row must print one finish, about 2 s later; a later code 0 then
        // neither scores nor advances past step 1.
        Finish(3);
        Finish(3);
        Program.Wait(2.1f);
        Assert.Single(Play.Printed.Split('\n'), l => l == "onfiniiiiiish 15");
        Finish(0);
        Assert.Equal(0, Game.scorePlayer);
        Assert.Equal(1, Game.currentStep);
    }

    [Theory]
    [InlineData(1, 0, "Impressive ! :D")]
    [InlineData(0, 1, "Too bad... :'(")]
    [InlineData(1, 1, "So near... :/")]
    public void LastRoundsMessageFollowsTheScore(int player, int cpu, string message)
    {
        Play.Start("football");
        // Step 1 is the last of Play.Start's two rounds, so the end message replaces the minute.
        Game.currentStep = 1;
        Game.scorePlayer = player;
        Game.scoreCpu = cpu;
        Finish(7);
        Assert.Contains("screen: " + message + " <b>" + player + " - " + cpu + "</b>", Play.Printed);
    }

    [Fact]
    public void EscapePausesResumeGoesOnQuitLeavesAndRestartReloads()
    {
        Play.Start("football");
        GameObject pause = Play.Find("pause");
        Assert.False(pause.active);
        Program.Run("key escape");
        Assert.True(pause.active);
        Assert.Equal(0, Time.timeScale);
        // Reads the keeper's private paused field by reflection to show that pausing reaches it.
        Assert.True((bool)typeof(GoalKeeper_Script).GetField("paused", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Play.Get<GoalKeeper_Script>()));
        Program.Run("click Resume");
        Assert.False(pause.active);
        Assert.Equal(1, Time.timeScale);
        Program.Run("key escape");
        Program.Run("click Restart");
        Assert.Equal(1, Time.timeScale);
        // Restart loads football again, so the level line appears twice in a row.
        Assert.Contains("level: football\nlevel: football", Play.Printed);
        // An entry is pushed so that Quit can be seen emptying the saved replay.
        replay.savedReplay.push(1);
        Program.Run("key escape");
        Program.Run("click Quit");
        Assert.Equal(0, replay.savedReplay.length);
        Assert.EndsWith("screen: \n", Play.Printed);
        // Escape after Quit leaves the time scale at 1, and the menu loads within a second.
        Program.Run("key escape");
        Assert.Equal(1, Time.timeScale);
        Program.Wait(1);
        Assert.Equal("main", Application.loadedLevelName);
    }

    [Fact]
    public void FaderHoldsFourSecondsThenSlidesAwayAndAFadeToldToStayCovers()
    {
        Play.Start();
        // y of the first rect the fader drew in the last frame.
        float Top() => Engine.Drawn.First().rect.y;
        Assert.Equal(0, Top());
        // Play.Start sets fader.text to null, so both drawn items start without text.
        Assert.Equal(new string[] { null, null }, Engine.Drawn.Select(d => d.text));
        Program.Wait(3.9f);
        Assert.Equal(0, Top());
        Program.Wait(1);
        // Between 4.9 s and 6.9 s the rect moves partway down the screen; after that nothing is
        // drawn.
        Assert.InRange(Top(), 1, Screen.height - 1);
        Program.Wait(2);
        Assert.Empty(Engine.Drawn);
        Play.Find("Main Camera").BroadcastMessage("changeText", "REPLAY");
        // A fade told to stay ends back at y 0 within five seconds, showing the text sent by
        // changeText.
        Play.Find("Main Camera").BroadcastMessage("fadeIn", true);
        Program.Wait(1);
        Assert.InRange(Top(), 1, Screen.height - 1);
        Program.Wait(4);
        Assert.Equal(0, Top());
        Assert.Equal("REPLAY", Engine.Drawn.Last().text);
    }
}
