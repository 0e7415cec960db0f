/*
 * Runs the main menu. The cup button builds a random match schedule in the static Game fields and
 * opens the first match. The replay button toggles a replay setting kept in PlayerPrefs. Scenes
 * change through loadLevel, which broadcasts a fade and then loads the scene 0.5 s later through
 * the delay coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class gui_main : MonoBehaviour
{
    public Button trainingButton;
    public Button cupButton;
    public Button replayButton;
    public Button soundButton;
    public Button moreButton;
    public Transform stadium;
    public virtual void Start()
    {
        Time.timeScale = 1f;
        PauseMenu.pausing = false;
        // Each Start adds 1 to the stadium's local z scale.
        stadium.localScale = stadium.localScale + new Vector3(0, 0, 1);
        cupButton.onClick.AddListener(() =>
        {
            Game.scorePlayer = 0;
            Game.scoreCpu = 0;
            Game.currentStep = 0;
            var steps = new UnityScript.Lang.Array();
            // Integer Range excludes the top, so opp is 2 to 4 and pla is opp+1 or opp+2, so
            // player steps always outnumber opponent steps; for example, opp 3 gives pla 4 or 5.
            var opp = UnityEngine.Random.Range(2, 5);
            var pla = UnityEngine.Random.Range(opp + 1, opp + 3);
            for (var i = 0; i < opp; i++)
            {
                steps.push(1);
            }
            for (var i = 0; i < pla; i++)
            {
                steps.push(0);
            }
            // Steps are 1 for opponent turns and 0 for player turns, shuffled into play order.
            RandomizeArray(steps);
            Game.steps = steps;
            var stepsTime = new UnityScript.Lang.Array();
            for (var i = 0; i < steps.length; i++)
            {
                // Integer division: with 7 steps each slot is 90/7 = 12, giving minutes 12, 24 ...
                // 84.
                stepsTime.push(90 / steps.length * (1 + i));
            }
            Game.stepsTime = stepsTime.Sort();
            // The first entry becomes a random minute from 1 up to below the second; for example,
            // 1 to 23 when the second is 24.
            stepsTime[0] = UnityEngine.Random.Range(1, (int)stepsTime[1]);
            BroadcastMessage("changeText", Game.stepsTime[0] + "'\n\n<b>0 - 0</b>");
            // A first step of 0 opens the "football" scene, and 1 opens "goalkeepit".
            if ((int)Game.steps[0] == 0)
            {
                loadLevel("football");
            }
            else
            {
                loadLevel("goalkeepit");
            }
        });
        replayButton.onClick.AddListener(() =>
        {
            replay.replayEnabled = !replay.replayEnabled;
            updateReplayButton();
            PlayerPrefs.SetInt("replay", (!replay.replayEnabled ? 0 : 1));
        });
        // With no saved key, replay defaults to on; otherwise only a stored 1 turns it on.
        var hasRep = !PlayerPrefs.HasKey("replay");
        if (!hasRep)
        {
            hasRep = PlayerPrefs.GetInt("replay") == 1;
        }
        replay.replayEnabled = hasRep;
        updateReplayButton();
    }

    public virtual void loadLevel(string level)
    {
        BroadcastMessage("fadeIn", true);
        StartCoroutine(delay(new CompilerGenerated.ActionCallable(() => {
            Application.LoadLevel(level);
        }),0.5f));
    }

    public virtual System.Collections.IEnumerator delay(Boo.Lang.ICallable func, object time)
    {
        yield return new WaitForSeconds(System.Convert.ToSingle(time));
        func.Call(new object[0]);
    }

    public virtual void updateReplayButton()
    {
        if (replay.replayEnabled)
            replayButton.GetComponentInChildren<Text>().text = "Replay : Yes";
        else
            replayButton.GetComponentInChildren<Text>().text = "Replay : No";
    }

    /// <summary>
    /// Shuffles in place: each pass moves a random remaining item from a copy into return_list, and
    /// the result is then written back. An empty array is left as it is.
    /// </summary>
    public static void RandomizeArray(UnityScript.Lang.Array arr)
    {
        var temp_list = new UnityScript.Lang.Array(arr);
        var return_list = new UnityScript.Lang.Array();
        for (var i = arr.Count - 1; i >= 0; i--)
        {
            var index = UnityEngine.Random.Range(0, i + 1);
            return_list.Add(temp_list[index]);
            temp_list.RemoveAt(index);
        }
        for (var i = 0; i < arr.Count; i++)
        {
            arr[i] = return_list[i];
        }
    }

    public virtual void Main()
    {
    }
}
