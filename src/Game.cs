/*
 * Runs a match as a fixed sequence of rounds held in static fields, so scores and the current
 * round survive each level load. Each round ends through onFinish, called by message or by this
 * object's own delayed timers. onFinish updates the score, picks the next level, sends text and a
 * fade to the camera, and loads that level after a delay. The instance flags last one level's
 * lifetime, since a reload creates fresh ones.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Game : MonoBehaviour
{
    [NonSerialized]
    public static float difficulty = 3f;
    [NonSerialized]
    public static int scorePlayer;
    [NonSerialized]
    public static int scoreCpu;
    [NonSerialized]
    public static int currentStep;
    /// <summary>
    /// Round kinds by index: 0 loads the football level and 1 the goalkeepit level; the array's
    /// length sets the number of rounds.
    /// </summary>
    [NonSerialized]
    public static UnityScript.Lang.Array steps = (UnityScript.Lang.Array) new int[] {
            0,
            1,
            0,
            1,
            0,
            1,
            0,
            1,
            0
        };
    [NonSerialized]
    public static UnityScript.Lang.Array stepsTime = (UnityScript.Lang.Array) new int[] {
            0,
            1,
            0,
            1,
            0,
            1,
            0,
            1,
            0
        };
    public GameObject mainCamera;
    /// <summary>
    /// Set by the first ending in a level so that repeated onFinish calls are ignored until the
    /// reload.
    /// </summary>
    public bool alreadyFinished;
    public Texture2D kickLogo;
    public Texture2D replayLogo;
    public bool goalBugFinish;

    public Game()
    {
    }

    public virtual void Start()
    {
        Time.timeScale = 1.0f;
        GetComponent<Transform>().localScale = GetComponent<Transform>().localScale + (new Vector3(0.0f, 0.0f, 1));
        // Outside a replay, ends the round with code 50 after 10 seconds if nothing else has ended
        // it.
        if (!replay.isReplaying)
            StartCoroutine_Auto(delay(new ActionCallable(TimeoutFinish), 10));
    }

    public virtual void onFinish(int success)
    {
        // Code 3 does not end the round itself; the first one schedules code 15 two seconds later,
        // which ends it without scoring.
        if (success == 3)
        {
            if (goalBugFinish)
                return;
            goalBugFinish = true;
            StartCoroutine_Auto(delay(new ActionCallable(GoalBugFinish), 2));
        }
        else
        {
            print("onfiniiiiiish " + success);
            if (alreadyFinished)
                return;
            alreadyFinished = true;
            if (success == 0)
            {
                // Only code 0 scores: in a football round it counts for the player, in a
                // goalkeepit round for the CPU.
                if (RuntimeServices.EqualityOperator(steps[currentStep], 0))
                    scorePlayer += 1;
                else
                    scoreCpu += 1;
            }
            string level = "football";
            string score = scorePlayer + " - " + scoreCpu;
            // A player goal with replay enabled reloads football without advancing currentStep, so
            // the same round plays again; otherwise the round advances.
            if ((RuntimeServices.EqualityOperator(steps[currentStep], 0) && (success == 0 && replay.replayEnabled)))
            {
                mainCamera.BroadcastMessage("changeText", "REPLAY");
                level = "football";
            }
            else
            {
                replay.resetReplayStatic();
                ++currentStep;
                if (currentStep < steps.length)
                {
                    if (RuntimeServices.EqualityOperator(steps[currentStep], 1))
                        level = "goalkeepit";
                    else
                        level = "football";
                    mainCamera.BroadcastMessage("changeText", stepsTime[currentStep] + "'\n\n<b>" + score + "</b>");
                }
                else
                {
                    // After the last round, returns to main with a verdict and waits 4 seconds
                    // instead of 1 before loading.
                    level = "main";
                    string message = "So near... :/";
                    if (scorePlayer > scoreCpu)
                        message = "Impressive ! :D";
                    else if (scoreCpu > scorePlayer)
                        message = "Too bad... :\'(";
                    mainCamera.BroadcastMessage("changeText", message + "\n\n<b>" + score + "</b>");
                }
            }
            mainCamera.BroadcastMessage("fadeIn", true);
            StartCoroutine_Auto(delay(new ActionCallable(delegate(){print("load : " + level);Application.LoadLevel(level);}), (level == "main" ? 4 : 1)));
        }
    }

    public virtual IEnumerator delay(Boo.Lang.ICallable func, object time)
    {
        yield return new WaitForSeconds(RuntimeServices.UnboxSingle(time));
        func.Call(new object[0]);
    }

    internal void TimeoutFinish()
    {
        onFinish(50);
    }

    internal void GoalBugFinish()
    {
        onFinish(15);
    }

}
