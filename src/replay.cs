/*
 * Records a short match sequence each frame into a static list and then plays it back when the
 * scene starts again. While recording, Update calls doRecord to store timestamped positions,
 * rotations and animation poses, and the onSmoke, onPrefab and onParticles handlers add event
 * entries to the same list. The list is static, so it survives a scene reload. Awake then chooses
 * between replay and a fresh recording. In replay, doReplay walks the entries in time order,
 * re-spawns recorded objects and effects, and poses the ball, player and goalkeeper. The list's
 * first entry holds the random seed, so playback starts at index 1.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class replay : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform ball;
    public UnityEngine.Transform player;
    public UnityEngine.Transform goalKeeper;
    public UnityEngine.Camera cam1;
    public UnityEngine.Camera cam2;
    /// <summary>
    /// Index of the next entry doReplay will apply; resetReplay sets it to 1 so the seed entry at
    /// index 0 is skipped.
    /// </summary>
    private int replayIndex;
    /// <summary>
    /// Clip currently playing on the player during replay, so Play is only called again when the
    /// recorded clip changes.
    /// </summary>
    private string lastPlayerClip;
    private string lastGoalKeeperClip;
    [System.NonSerialized]
    public static bool isReplaying;
    [System.NonSerialized]
    public static bool ignoreNext;
    //FX
    public UnityEngine.ParticleSystem goal1;
    public UnityEngine.ParticleSystem goal2;
    public UnityEngine.GameObject replayGui;
    private UnityEngine.Quaternion zeroQuaternion;
    /// <summary>
    /// Level time at which the current playback loop began; entry times are compared against time
    /// elapsed since this value.
    /// </summary>
    private float timeOffset;
    public UnityEngine.UI.Text speedText;
    /// <summary>
    /// Index into timeScales; starts at 0, which is the 1x entry.
    /// </summary>
    private int currentTimeScale;
    /// <summary>
    /// Playback speeds cycled by the speed button, in the order 1x, 0.5x, 0.25x.
    /// </summary>
    private UnityScript.Lang.Array timeScales;
    private UnityEngine.Rect speedButton;
    private UnityEngine.Rect cameraButton;
    private UnityEngine.Rect closeButton;
    /// <summary>
    /// Transforms of spawned objects, in spawn order; position in this list must match position in
    /// each frame's saved prefab list.
    /// </summary>
    public UnityScript.Lang.Array prefabs;
    public replay()
    {
        {
            zeroQuaternion = new UnityEngine.Quaternion(0, 0, 0, 0);
            timeScales = new UnityScript.Lang.Array(new float[] { 1, 0.5F, 0.25F });
            // Rects are in Input.mousePosition space, where y grows upward, and are sized from the
            // screen at construction. The speed area covers x from 0.6 of the width and y up to
            // 0.6 of the height; its width runs past the screen edge, so it simply reaches the
            // right side.
            speedButton = new UnityEngine.Rect(UnityEngine.Screen.width * 0.6F, 0, UnityEngine.Screen.width, UnityEngine.Screen.height * 0.6F);
            // Camera toggle area: the lower-left region below 0.4 of the width and 0.4 of the
            // height.
            cameraButton = new UnityEngine.Rect(0, 0, UnityEngine.Screen.width * 0.4F, UnityEngine.Screen.height * 0.4F);
            // Close area: the upper-right region above 0.6 of the width and height; it is tested
            // only after the speed area.
            closeButton = new UnityEngine.Rect(UnityEngine.Screen.width * 0.6F, UnityEngine.Screen.height * 0.6F, UnityEngine.Screen.width, UnityEngine.Screen.height);
        }
    }
    [System.NonSerialized]
    public static string BALL_POSITION = "b.p";
    [System.NonSerialized]
    public static string BALL_ROTATION = "b.r";
    [System.NonSerialized]
    public static string PLAYER_POSITION = "p.p";
    [System.NonSerialized]
    public static string PLAYER_ROTATION = "p.r";
    [System.NonSerialized]
    public static string PLAYER_ANIMATION_CLIP = "p.a.c";
    [System.NonSerialized]
    public static string PLAYER_ANIMATION_TIME = "p.a.t";
    [System.NonSerialized]
    public static string GK_POSITION = "gk.p";
    [System.NonSerialized]
    public static string GK_ROTATION = "gk.r";
    [System.NonSerialized]
    public static string GK_ANIMATION_CLIP = "gk.a.c";
    [System.NonSerialized]
    public static string GK_ANIMATION_TIME = "gk.a.t";
    [System.NonSerialized]
    public static string _TIME = "t";
    [System.NonSerialized]
    public static string _PREFABS = "pfs";
    [System.NonSerialized]
    public static string _SMOKE = "sm";
    [System.NonSerialized]
    public static string _PREFAB = "pf";
    [System.NonSerialized]
    public static string _SCALE = "sc";
    [System.NonSerialized]
    public static string _PARTICLE = "pt";
    [System.NonSerialized]
    public static string _PARTICLES = "pts";
    [System.NonSerialized]
    public static string _ROTATION = "ro";
    [System.NonSerialized]
    public static string _POSITION = "po";
    [System.NonSerialized]
    public static string START_SIZE = "si";
    [System.NonSerialized]
    public static string MAX_PARTICLES = "m";
    [System.NonSerialized]
    public static string START_SPEED = "sp";
    [System.NonSerialized]
    public static UnityScript.Lang.Array savedReplay = new UnityScript.Lang.Array();
    [System.NonSerialized]
    public static bool replayEnabled = true;
    /// <summary>
    /// Empties the recording without changing ignoreNext, unlike clearReplay.
    /// </summary>
    public static void resetReplayStatic()
    {
        savedReplay = new UnityScript.Lang.Array();
    }
    /// <summary>
    /// Switches the scene into playback. It removes rigidbodies, the constant force and the named
    /// control scripts, so transforms change only when doReplay assigns them. It then restores
    /// normal speed and the first camera, and rewinds through resetReplay.
    /// </summary>
    public virtual void playReplay()
    {
        UnityEngine.Object.Destroy(ball.GetComponent<UnityEngine.Rigidbody>());
        UnityEngine.Object.Destroy(player.GetComponent("player"));
        UnityEngine.Object.Destroy(goalKeeper.GetComponent("GoalKeeper_Script"));
        UnityEngine.Object.Destroy(ball.GetComponent("balle"));
        UnityEngine.Object.Destroy(player.GetComponent<UnityEngine.ConstantForce>());
        UnityEngine.Object.Destroy(player.GetComponent<UnityEngine.Rigidbody>());
        UnityEngine.Time.timeScale = 1;
        cam2.enabled = false;
        cam1.enabled = true;
        resetReplay();
    }
    public virtual void Awake()
    {
        // Replay needs more than 10 entries, the seed plus at least 10 frames or events; shorter
        // recordings are discarded and recording starts over.
        if ((replayEnabled && (!ignoreNext)) && (savedReplay.length > 10))
        {
            isReplaying = true;
            replayGui.active = true;
            playReplay();
        }
        else
        {
            ignoreNext = false;
            // Seeds the generator from the current tick count, truncated to int, and stores that
            // seed as the first entry of the new recording.
            UnityEngine.Random.seed = ((int)(System.DateTime.Now.Ticks));
            replayGui.active = false;
            // Clears the spawned-object list; onPrefab adds to it during recording.
            prefabs = new UnityScript.Lang.Array();
            savedReplay = new UnityScript.Lang.Array();
            System.Collections.Hashtable seedInfo = new System.Collections.Hashtable();
            seedInfo["seed"] = UnityEngine.Random.seed;
            savedReplay.push(seedInfo);
            cam1.enabled = true;
            cam2.enabled = false;
            UnityEngine.Time.timeScale = 1;
            isReplaying = false;
        }
        // Set on both paths, so a later Awake records anew unless ignoreNext is set false before
        // it.
        ignoreNext = true;
    }
    public virtual void Update()
    {
        if (replayEnabled)
        {
            if (!isReplaying)
            {
                doRecord();
            }
            else
            {
                doReplay();
            }
        }
    }
    public virtual void doRecord()
    {
        // Caps the list at 1000 entries, counting the seed and event entries. Past the cap, frames
        // stop being stored, although the event handlers still append.
        if (savedReplay.length < 1000)
        {
            System.Collections.Hashtable frame = new System.Collections.Hashtable();
            // timeSinceLevelLoad restarts with each level load, so these stamps line up with the
            // clock during playback.
            frame[_TIME] = UnityEngine.Time.timeSinceLevelLoad;
            frame[BALL_POSITION] = ball.position;
            frame[BALL_ROTATION] = ball.rotation;
            frame[PLAYER_POSITION] = player.position;
            frame[PLAYER_ROTATION] = player.rotation;
            frame[PLAYER_ANIMATION_CLIP] = getCurrentAnimation(player);
            // The clip time is stored only when some clip is enabled; with no clip, the time key
            // is absent and playback skips posing that character.
            if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(frame[PLAYER_ANIMATION_CLIP], null))
            {
                frame[PLAYER_ANIMATION_TIME] = player.GetComponent<UnityEngine.Animation>()[((string)(Boo.Lang.Runtime.RuntimeServices.Coerce(frame[PLAYER_ANIMATION_CLIP], typeof(string))))].normalizedTime;
            }
            frame[GK_POSITION] = goalKeeper.position;
            frame[GK_ROTATION] = goalKeeper.rotation;
            frame[GK_ANIMATION_CLIP] = getCurrentAnimation(goalKeeper);
            if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(frame[GK_ANIMATION_CLIP], null))
            {
                frame[GK_ANIMATION_TIME] = goalKeeper.GetComponent<UnityEngine.Animation>()[((string)(Boo.Lang.Runtime.RuntimeServices.Coerce(frame[GK_ANIMATION_CLIP], typeof(string))))].normalizedTime;
            }
            {
                // Stores each spawned object's position and rotation as a two-item array, in the
                // same order as prefabs, so playback can match them by index.
                UnityScript.Lang.Array prefabsList = new UnityScript.Lang.Array();
                {
                    int prefabIndex = 0;
                    while (true)
                    {
                        if (!(prefabIndex <= (prefabs.length - 1)))
                        {
                            break;
                        }
                        UnityEngine.Transform prefab = ((UnityEngine.Transform)(Boo.Lang.Runtime.RuntimeServices.Coerce(prefabs[prefabIndex], typeof(UnityEngine.Transform))));
                        {
                            UnityScript.Lang.Array prefabInfo = new UnityScript.Lang.Array();
                            prefabInfo.push(prefab.position);
                            prefabInfo.push(prefab.rotation);
                            prefabsList.push(prefabInfo);
                        }
                        ++prefabIndex;
                    }
                }
                frame[_PREFABS] = prefabsList;
            }
            savedReplay.push(frame);
        }
    }
    /// <summary>
    /// Rewinds playback to the first recorded entry after the seed. It destroys objects spawned by
    /// earlier playback and stops the goal effects, so each loop starts from the same state.
    /// </summary>
    public virtual void resetReplay()
    {
        replayIndex = 1;
        // prefabs can be null here because the replay branch of Awake reaches this call without
        // assigning it.
        if ((prefabs != null))
        {
            {
                int prefabIndex = 0;
                while (true)
                {
                    if (!(prefabIndex <= (prefabs.length - 1)))
                    {
                        break;
                    }
                    UnityEngine.Transform prefab = ((UnityEngine.Transform)(Boo.Lang.Runtime.RuntimeServices.Coerce(prefabs[prefabIndex], typeof(UnityEngine.Transform))));
                    UnityEngine.Object.Destroy(prefab.gameObject);
                    ++prefabIndex;
                }
            }
        }
        prefabs = new UnityScript.Lang.Array();
        goal1.Stop();
        goal2.Stop();
    }
    /// <summary>
    /// Applies every entry whose time has come in a single Update. It loops until the next entry
    /// lies in the future, and then returns. If playback falls behind, it catches up by applying
    /// several entries in one call. Input is checked first, and any click or Escape ends this
    /// Update's work.
    /// </summary>
    public virtual void doReplay()
    {
        while (true)
        {
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
            {
                savedReplay = new UnityScript.Lang.Array();
                // Sends onFinish to components on this GameObject and its children after the
                // recording is cleared.
                this.BroadcastMessage("onFinish", 12);
                break;
            }
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                if (speedButton.Contains(UnityEngine.Input.mousePosition))
                {
                    // Cycles the speed. For example, from index 0 a click moves to 1 (0.5x), then
                    // 2 (0.25x), then 3, which equals the length and wraps to 0 (1x).
                    ++currentTimeScale;
                    if (currentTimeScale == timeScales.length)
                    {
                        currentTimeScale = 0;
                    }
                    UnityEngine.Time.timeScale = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(timeScales[currentTimeScale]);
                    // Shows the scale followed by x, for example 0.5x.
                    speedText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(timeScales[currentTimeScale], "x");
                }
                else
                {
                    if (cameraButton.Contains(UnityEngine.Input.mousePosition))
                    {
                        if (cam1.enabled)
                        {
                            cam1.enabled = false;
                            cam2.enabled = true;
                        }
                        else
                        {
                            cam1.enabled = true;
                            cam2.enabled = false;
                        }
                    }
                    else
                    {
                        if (closeButton.Contains(UnityEngine.Input.mousePosition))
                        {
                            savedReplay = new UnityScript.Lang.Array();
                            UnityEngine.Time.timeScale = 1;
                            this.BroadcastMessage("onFinish", 11);
                        }
                    }
                }
                break;
            }
            // At the end of the list, playback loops. timeOffset becomes the current time, so an
            // entry stamped 2.5 in a loop that starts at 12 plays once timeSinceLevelLoad reaches
            // 14.5.
            if ((replayIndex >= savedReplay.length))
            {
                timeOffset = UnityEngine.Time.timeSinceLevelLoad;
                resetReplay();
                break;
            }
            System.Collections.Hashtable replayObject = ((System.Collections.Hashtable)(Boo.Lang.Runtime.RuntimeServices.Coerce(savedReplay[replayIndex], typeof(System.Collections.Hashtable))));
            float nextTime = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(replayObject[_TIME]);
            // The entry is not due yet, so it stays at replayIndex and is tried again next Update.
            if (!(nextTime <= (UnityEngine.Time.timeSinceLevelLoad - timeOffset)))
            {
                return;
            }
            replayIndex++;
            // The kind of entry is chosen by which key it holds: particles, then smoke, then
            // prefab, otherwise a pose frame. A missing Hashtable key reads as null, and ToBool
            // treats that as false.
            if (Boo.Lang.Runtime.RuntimeServices.ToBool(replayObject[_PARTICLES]))
            {
                UnityEngine.ParticleSystem p = ((UnityEngine.ParticleSystem)(Boo.Lang.Runtime.RuntimeServices.Coerce(replayObject[_PARTICLES], typeof(UnityEngine.ParticleSystem))));
                UnityEngine.Vector3 pos = ((UnityEngine.Vector3)(replayObject[_POSITION]));
                UnityEngine.Quaternion rot = ((UnityEngine.Quaternion)(replayObject[_ROTATION]));
                float startSize = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(replayObject[START_SIZE]);
                float startSpeed = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(replayObject[START_SPEED]);
                float maxParticles = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(replayObject[MAX_PARTICLES]);
                // Creates a new particle system from the recorded template and applies the size,
                // speed and maximum count captured when onParticles ran.
                UnityEngine.ParticleSystem newParticle = ((UnityEngine.ParticleSystem)(UnityEngine.ParticleSystem.Instantiate(p, pos, rot)));
                newParticle.startSize = startSize;
                newParticle.startSpeed = startSpeed;
                newParticle.maxParticles = ((int)(maxParticles));
            }
            else
            {
                if (Boo.Lang.Runtime.RuntimeServices.ToBool(replayObject[_SMOKE]))
                {
                    goal1.Play();
                    goal2.Play();
                }
                else
                {
                    if (Boo.Lang.Runtime.RuntimeServices.ToBool(replayObject[_PREFAB]))
                    {
                        UnityEngine.GameObject prefab = ((UnityEngine.GameObject)(Boo.Lang.Runtime.RuntimeServices.Coerce(replayObject[_PREFAB], typeof(UnityEngine.GameObject))));
                        // Spawns at the origin with the zeroQuaternion rotation; later pose frames
                        // move it through the prefabs list.
                        UnityEngine.GameObject newObj = ((UnityEngine.GameObject)(UnityEngine.GameObject.Instantiate(prefab, UnityEngine.Vector3.zero, zeroQuaternion)));
                        // Removes physics so the spawned copy is moved only by recorded frames.
                        UnityEngine.Object.Destroy(newObj.GetComponent<UnityEngine.Rigidbody>());
                        UnityEngine.Vector3 scale = ((UnityEngine.Vector3)(replayObject[_SCALE]));
                        newObj.GetComponent<UnityEngine.Transform>().localScale = scale;
                        // Any exception from starting the named animation is swallowed, so objects
                        // without that clip still spawn.
                        try
                        {
                            newObj.GetComponent<UnityEngine.Animation>().Play("corriendo");
                        }
                        catch (Exception)
                        {
                        }
                        // Added in the same order as onPrefab added it while recording, which
                        // keeps indexes aligned with each frame's saved prefab list.
                        prefabs.push(newObj.GetComponent<UnityEngine.Transform>());
                    }
                    else
                    {
                        ball.position = ((UnityEngine.Vector3)(replayObject[BALL_POSITION]));
                        ball.rotation = ((UnityEngine.Quaternion)(replayObject[BALL_ROTATION]));
                        player.position = ((UnityEngine.Vector3)(replayObject[PLAYER_POSITION]));
                        player.rotation = ((UnityEngine.Quaternion)(replayObject[PLAYER_ROTATION]));
                        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(lastPlayerClip, replayObject[PLAYER_ANIMATION_CLIP]))
                        {
                            lastPlayerClip = ((string)(Boo.Lang.Runtime.RuntimeServices.Coerce(replayObject[PLAYER_ANIMATION_CLIP], typeof(string))));
                            if ((lastPlayerClip != null))
                            {
                                // Speed 0 stops the clip from advancing by itself; the pose comes
                                // only from the normalizedTime set below on each frame.
                                player.GetComponent<UnityEngine.Animation>()[lastPlayerClip].speed = 0;
                                player.GetComponent<UnityEngine.Animation>().Play(lastPlayerClip);
                            }
                        }
                        if ((lastPlayerClip != null))
                        {
                            player.GetComponent<UnityEngine.Animation>()[lastPlayerClip].normalizedTime = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(replayObject[PLAYER_ANIMATION_TIME]);
                        }
                        goalKeeper.position = ((UnityEngine.Vector3)(replayObject[GK_POSITION]));
                        goalKeeper.rotation = ((UnityEngine.Quaternion)(replayObject[GK_ROTATION]));
                        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(lastGoalKeeperClip, replayObject[GK_ANIMATION_CLIP]))
                        {
                            lastGoalKeeperClip = ((string)(Boo.Lang.Runtime.RuntimeServices.Coerce(replayObject[GK_ANIMATION_CLIP], typeof(string))));
                            if ((lastGoalKeeperClip != null))
                            {
                                goalKeeper.GetComponent<UnityEngine.Animation>()[lastGoalKeeperClip].speed = 0;
                                goalKeeper.GetComponent<UnityEngine.Animation>().Play(lastGoalKeeperClip);
                            }
                        }
                        if ((lastGoalKeeperClip != null))
                        {
                            goalKeeper.GetComponent<UnityEngine.Animation>()[lastGoalKeeperClip].normalizedTime = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(replayObject[GK_ANIMATION_TIME]);
                        }
                        // Frames recorded before an object spawned have shorter lists, but
                        // playback spawns the object at the same point in the sequence. So prefabs
                        // has no more items than the frame's list when it is read.
                        UnityScript.Lang.Array savedPrefabs = ((UnityScript.Lang.Array)(Boo.Lang.Runtime.RuntimeServices.Coerce(replayObject[_PREFABS], typeof(UnityScript.Lang.Array))));
                        {
                            int prefabIndex = 0;
                            while (true)
                            {
                                if (!(prefabIndex <= (prefabs.length - 1)))
                                {
                                    break;
                                }
                                {
                                    UnityEngine.Transform prefabTransform = ((UnityEngine.Transform)(Boo.Lang.Runtime.RuntimeServices.Coerce(prefabs[prefabIndex], typeof(UnityEngine.Transform))));
                                    UnityScript.Lang.Array prefabInfo = ((UnityScript.Lang.Array)(Boo.Lang.Runtime.RuntimeServices.Coerce(savedPrefabs[prefabIndex], typeof(UnityScript.Lang.Array))));
                                    prefabTransform.position = ((UnityEngine.Vector3)(prefabInfo[0]));
                                    prefabTransform.rotation = ((UnityEngine.Quaternion)(prefabInfo[1]));
                                }
                                ++prefabIndex;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Records a smoke event; playback starts both goal particle systems when it reaches it.
    /// </summary>
    public virtual void onSmoke()
    {
        System.Collections.Hashtable smokeInfo = new System.Collections.Hashtable();
        smokeInfo[_TIME] = UnityEngine.Time.timeSinceLevelLoad;
        smokeInfo[_SMOKE] = true;
        savedReplay.push(smokeInfo);
    }
    /// <summary>
    /// Expects the prefab GameObject at index 0 and the spawned Transform at index 1. It stores the
    /// prefab and scale as an event, and tracks the live transform so doRecord captures its pose in
    /// later frames.
    /// </summary>
    public virtual void onPrefab(UnityScript.Lang.Array @params)
    {
        UnityEngine.GameObject prefabInstance = ((UnityEngine.GameObject)(Boo.Lang.Runtime.RuntimeServices.Coerce(@params[0], typeof(UnityEngine.GameObject))));
        UnityEngine.Transform prefabTransform = ((UnityEngine.Transform)(Boo.Lang.Runtime.RuntimeServices.Coerce(@params[1], typeof(UnityEngine.Transform))));
        System.Collections.Hashtable prefabInfo = new System.Collections.Hashtable();
        prefabInfo[_TIME] = UnityEngine.Time.timeSinceLevelLoad;
        prefabInfo[_PREFAB] = prefabInstance;
        prefabInfo[_SCALE] = prefabTransform.localScale;
        savedReplay.push(prefabInfo);
        prefabs.push(prefabTransform);
    }
    /// <summary>
    /// Expects, in order, a ParticleSystem, position, rotation, start size, start speed and maximum
    /// particles. These are copied into an event entry that doReplay uses to create a matching
    /// particle system.
    /// </summary>
    public virtual void onParticles(UnityScript.Lang.Array @params)
    {
        UnityEngine.ParticleSystem particle = ((UnityEngine.ParticleSystem)(Boo.Lang.Runtime.RuntimeServices.Coerce(@params[0], typeof(UnityEngine.ParticleSystem))));
        UnityEngine.Vector3 position = ((UnityEngine.Vector3)(@params[1]));
        UnityEngine.Quaternion rotation = ((UnityEngine.Quaternion)(@params[2]));
        float startSize = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(@params[3]);
        float startSpeed = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(@params[4]);
        float maxParticles = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(@params[5]);
        System.Collections.Hashtable particleInfo = new System.Collections.Hashtable();
        particleInfo[_TIME] = UnityEngine.Time.timeSinceLevelLoad;
        particleInfo[_PARTICLES] = particle;
        particleInfo[_POSITION] = position;
        particleInfo[_ROTATION] = rotation;
        particleInfo[START_SIZE] = startSize;
        particleInfo[START_SPEED] = startSpeed;
        particleInfo[MAX_PARTICLES] = maxParticles;
        savedReplay.push(particleInfo);
    }
    /// <summary>
    /// Returns the name of the enabled animation state with the greatest weight, or null if none is
    /// enabled. The comparison is strict, so on a tie the first state wins. For example, with
    /// weights 0.3 and 0.7 it returns the second.
    /// </summary>
    public virtual string getCurrentAnimation(UnityEngine.Transform obj)
    {
        string name = null;
        float maxWeight = -1;
        UnityEngine.Animation anim = obj.GetComponent<UnityEngine.Animation>();
        UnityEngine.AnimationState state;
        foreach (object animItem in anim)
        {
            state = ((UnityEngine.AnimationState)(Boo.Lang.Runtime.RuntimeServices.Coerce(animItem, typeof(UnityEngine.AnimationState))));
            if ((state.enabled && (!(state.weight <= maxWeight))))
            {
                name = state.name;
                maxWeight = state.weight;
            }
        }
        return name;
    }
    /// <summary>
    /// Empties the recording and sets ignoreNext, so the next Awake records fresh instead of
    /// replaying.
    /// </summary>
    public virtual void clearReplay()
    {
        ignoreNext = true;
        savedReplay = new UnityScript.Lang.Array();
    }
}
