/*
 * Checks the main menu: what it resets when it loads, how the replay choice is read from and saved
 * to PlayerPrefs, how a cup is drawn and started, the array shuffle it uses, and the frame-rate
 * label. The tests reload a level with Engine.Load followed by one Program.Step, and they press
 * buttons through Program.Run commands.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>The main menu ("main") and the start of a cup.</summary>
public class MenuTests
{
    [Fact]
    public void MenuResetsTimeAndPauseAndLabelsTheSavedReplayChoice()
    {
        // Time scale and pause are set beforehand so the asserts show that the menu itself
        // restores them.
        Time.timeScale = 0.1f;
        PauseMenu.pausing = true;
        // replays: null leaves no saved choice at all, and the label still reads Yes.
        Play.Start(replays: null);
        Assert.Equal(1, Time.timeScale);
        Assert.False(PauseMenu.pausing);
        Assert.Equal("Replay : Yes", Play.Text("Replay text"));
        PlayerPrefs.SetInt("replay", 0);
        // Reloading after saving 0 shows that the choice is read from PlayerPrefs on load and also
        // copied into replay.replayEnabled.
        Engine.Load("main");
        Program.Step();
        Assert.Equal("Replay : No", Play.Text("Replay text"));
        Assert.False(replay.replayEnabled);
    }

    [Fact]
    public void ReplayButtonFlipsTheChoiceAndSavesIt()
    {
        Play.Start(replays: 1);
        Program.Run("click Replay");
        Assert.Equal("Replay : No", Play.Text("Replay text"));
        Assert.Equal(0, PlayerPrefs.GetInt("replay"));
        // Setting the static back to true before the reload shows that the label follows the saved
        // preference, not the static.
        replay.replayEnabled = true;
        Engine.Load("main");
        Program.Step();
        Assert.Equal("Replay : No", Play.Text("Replay text"));
        Program.Run("click Replay");
        Assert.Equal("Replay : Yes", Play.Text("Replay text"));
        Assert.Equal(1, PlayerPrefs.GetInt("replay"));
    }

    [Fact]
    public void CupDrawsTheRoundsSpreadsTheMinutesAndLoadsTheFirstRound()
    {
        Play.Start();
        Program.Run("click Cup");
        List<int> steps = Game.steps.Cast<int>().ToList(), minutes = Game.stepsTime.Cast<int>().ToList();
        int keeping = steps.Count(s => s == 1);
        Assert.InRange(keeping, 2, 4);
        // Shooting rounds outnumber keeping rounds by one or two; for example, 3 keeping rounds
        // means 4 or 5 shooting rounds.
        Assert.InRange(steps.Count - keeping, keeping + 1, keeping + 2);
        // Entry i starts at minute 90 / count × (i + 1) in integer division; with 6 rounds this
        // gives 30, 45, 60, 75, 90. Only the first minute is random, and it lies below the second.
        Assert.Equal(Enumerable.Range(2, steps.Count - 1).Select(i => 90 / steps.Count * i), minutes.Skip(1));
        Assert.InRange(minutes[0], 1, minutes[1] - 1);
        Assert.Contains("screen: " + minutes[0] + "' <b>0 - 0</b>", Play.Printed);
        // The first round's level loads between 0.4 s and 0.6 s after the click.
        Program.Wait(0.4f);
        Assert.Equal("main", Application.loadedLevelName);
        Program.Wait(0.2f);
        Assert.Equal(steps[0] == 0 ? "football" : "goalkeepit", Application.loadedLevelName);
    }

    [Fact]
    public void RandomizeArrayKeepsEveryElementInAnyOrder()
    {
        var firsts = new HashSet<int>();
        // Sixty shuffles of three items are expected to put each of them first at least once.
        for (int i = 0; i < 60; i++)
        {
            var array = (UnityScript.Lang.Array)new int[] { 1, 2, 3 };
            gui_main.RandomizeArray(array);
            Assert.Equal(new[] { 1, 2, 3 }, array.Cast<int>().OrderBy(n => n));
            firsts.Add((int)array[0]);
        }
        Assert.Equal(3, firsts.Count);
        var empty = new UnityScript.Lang.Array();
        gui_main.RandomizeArray(empty);
        Assert.Equal(0, empty.length);
    }

    [Fact]
    public void FpsShowsTheAverageEveryHalfSecondAndDisablesItselfWithoutAText()
    {
        Play.Start();
        Program.Wait(0.4f);
        Assert.Null(Play.Text("FPS"));
        Program.Wait(0.2f);
        Assert.Equal("60.00", Play.Text("FPS"));
        // An object with FPS but no text component gets the message printed and FPS disabled
        // within one frame.
        var bare = new GameObject("bare", typeof(FPS));
        Program.Step();
        Assert.Contains("FramesPerSecond needs a GUIText component!", Play.Printed);
        Assert.False(bare.GetComponent<FPS>().enabled);
    }
}
