using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the program does, from a fresh cup, and reads what it printed.</summary>
internal static class Play
{
    private static StringWriter output;

    public static string Printed => output.ToString();

    /// <summary>
    /// Starts at "main" with the given saved replay choice (none when null), then loads the level as the first of
    /// a cup of two rounds.
    /// </summary>
    public static void Start(string level = "main", int? replays = 0)
    {
        output = new StringWriter();
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        if (replays != null)
            PlayerPrefs.SetInt("replay", replays.Value);
        Game.scorePlayer = Game.scoreCpu = Game.currentStep = 0;
        Game.steps = (UnityScript.Lang.Array)(level == "goalkeepit" ? new int[] { 1, 0 } : new int[] { 0, 1 });
        Game.stepsTime = (UnityScript.Lang.Array)new int[] { 30, 60 };
        replay.resetReplayStatic();
        fader.text = null;
        Program.Start();
        if (level != "main")
        {
            Engine.Load(level);
            Program.Step();
        }
    }

    /// <summary>Takes out the opponents and the fire that the football level's Start placed at random.</summary>
    public static void Calm()
    {
        foreach (GameObject o in Engine.Objects.Where(o => o.name == "opponent(Clone)"))
            UnityEngine.Object.Destroy(o);
        Find("fire").SetActive(false);
    }

    public static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);

    public static T Get<T>() => Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);

    public static string Text(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
    public static void Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++)
            Program.Step();
    }

    /// <summary>An upward swipe in 0.3 s from the bottom middle, ending at x (a screen fraction), for a low shot.</summary>
    public static void Shoot(float x)
    {
        Program.Swipe(0.3f, new Vector2(0.5f, 0.2f), new Vector2(x, 0.4f));
    }
}
