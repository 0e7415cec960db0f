/*
 * Shows the average frame rate in the Text component on the same object, refreshing it every
 * updateInterval seconds.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityEngine.UI;

/**
 * Display average FPS, update n time per second / interval
 */
[Serializable]
public class FPS : MonoBehaviour
{
    public float updateInterval;
    float accum;
    int frames;
    float timeleft;

    public FPS()
    {
        updateInterval = 0.5f;
    }

    public virtual void Start()
    {
        if (!gameObject.GetComponent<Text>())
        {
            print("FramesPerSecond needs a GUIText component!");
            enabled = false;
        }
        else
        {
            timeleft = updateInterval;
        }
    }

    public virtual void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its own rate scaled by timeScale; at 60 fps with timeScale 1, about 30
        // frames of 60 each build up in 0.5 s, giving 60.00.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        if (timeleft > 0)
            return;
        GetComponent<Text>().text = (accum / frames).ToString("f2");
        timeleft = updateInterval;
        accum = 0.0f;
        frames = 0;
    }

}
