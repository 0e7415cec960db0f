/*
 * Toggles a pause overlay with Escape or its buttons, freezing play by setting Time.timeScale to 0
 * and sending onPause to the goalkeeper. The static pausing flag is shared across instances and
 * level loads.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityEngine.UI;

[Serializable]
public class PauseMenu : MonoBehaviour
{
    [NonSerialized]
    public static bool pausing;
    private bool disablePause;
    public GameObject pauseGui;
    public GameObject goalKeeper;
    public GameObject game;
    public Button resumeButton;
    public Button quitButton;
    public Button restartButton;

    static PauseMenu()
    {
        pausing = false;
    }

    public virtual void Start()
    {
        pauseGui.active = false;
        resumeButton.onClick.AddListener(ResumeGame);
        quitButton.onClick.AddListener(QuitToMenu);
        restartButton.onClick.AddListener(RestartLevel);
    }

    public virtual void LateUpdate()
    {
        if ((!replay.isReplaying && Input.GetKeyDown(KeyCode.Escape)))
            togglePause();
    }

    public virtual void togglePause()
    {
        // Once quit or restart has begun, further toggles are dropped so play cannot be paused
        // again before the level changes.
        if (disablePause)
            return;
        pausing = !pausing;
        if (pausing)
        {
            pauseGui.active = true;
            Time.timeScale = 0f;
        }
        else
        {
            pauseGui.active = false;
            Time.timeScale = 1.0f;
        }
        if ((goalKeeper != null))
            goalKeeper.BroadcastMessage("onPause", pausing);
    }

    public virtual void loadLevel(string level)
    {
        BroadcastMessage("fadeIn", true);
        StartCoroutine_Auto(delay(new ActionCallable(delegate(){Application.LoadLevel(level);}), 1));
    }

    public virtual IEnumerator delay(Boo.Lang.ICallable func, object time)
    {
        yield return new WaitForSeconds(RuntimeServices.UnboxSingle(time));
        func.Call(new object[0]);
    }

    internal void ResumeGame()
    {
        togglePause();
    }

    internal void QuitToMenu()
    {
        BroadcastMessage("changeText", string.Empty);
        loadLevel("main");
        this.game.BroadcastMessage("clearReplay");
        // Unpausing after the fade coroutine starts restores timeScale 1, which the scaled
        // WaitForSeconds in delay needs in order to finish, and clears the static pausing flag
        // before main loads.
        togglePause();
        disablePause = true;
    }

    internal void RestartLevel()
    {
        this.game.BroadcastMessage("clearReplay");
        // Clears the static pausing flag and restores timeScale before the immediate reload.
        togglePause();
        Application.LoadLevel(Application.loadedLevelName);
        disablePause = true;
    }

}
