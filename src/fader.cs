/*
 * Draws a full-screen overlay, with an optional centred text or logo, that slides down off the
 * screen when fading out or back up over it when fading in. The static fields carry the next text
 * or logo, and a flag to skip the startup fade, into the fader of the next loaded level. Other
 * objects drive it with fadeIn, fadeOut, changeText and changeLogo messages.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class fader : MonoBehaviour
{
    [NonSerialized]
    public static Texture2D nextLogo;
    [NonSerialized]
    public static string text;
    [NonSerialized]
    public static bool noFadeOnStartup;
    public Texture2D fadeTexture;
    public float fadeSpeed;
    public int drawDepth;
    private float alpha;
    private int fadeDir;
    private bool fading;
    private bool @out;
    private bool stay;
    public Texture2D logoTexture;
    public Font font;
    public float timeOffset;

    public fader()
    {
        fadeSpeed = 0.2f;
        drawDepth = -1000;
        alpha = 1.0f;
        // With fadeSpeed 0.2, alpha drops 0.4 per second, so a full fade takes 2.5 s once
        // timeOffset has run out.
        fadeDir = -2;
        // Seconds the overlay holds still before alpha starts moving; neither fadeIn nor fadeOut
        // resets it.
        timeOffset = 4;
    }

    public virtual void Awake()
    {
        if (!noFadeOnStartup)
            fadeOut();
        noFadeOnStartup = false;
        if ((nextLogo != null))
        {
            logoTexture = nextLogo;
            nextLogo = null;
        }
    }

    public virtual void OnGUI()
    {
        if ((!fading && !stay))
            return;
        if (timeOffset <= 0)
        {
            alpha += fadeDir*fadeSpeed*Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
            if (@out)
            {
                Color color = GUI.color;
                color.a = alpha;
                GUI.color = color;
                // Only the fade-out branch clears fading; after a fade-in the overlay keeps
                // drawing at full cover.
                if (GUI.color.a == 0)
                    fading = false;
            }
            else
            {
                Color color = GUI.color;
                color.a = (1 - alpha);
                GUI.color = color;
            }
        }
        else
        {
            timeOffset -= Time.deltaTime;
        }
        GUI.depth = drawDepth;
        // The overlay's top edge sits at (1 - a²) × screen height: a = 1 covers the screen, a =
        // 0.5 starts it three quarters down, and a = 0 puts it fully below.
        GUI.DrawTexture(new Rect(0, (1 - GUI.color.a*GUI.color.a)*Screen.height, Screen.width, Screen.height), fadeTexture);
        if ((text != null))
        {
            GUIStyle style = new GUIStyle();
            style.fontSize = Screen.width/8;
            style.alignment = TextAnchor.MiddleCenter;
            style.font = font;
            GUI.Label(new Rect(0, (1 - GUI.color.a*GUI.color.a)*Screen.height, Screen.width, Screen.height), text, style);
        }
        else if ((logoTexture != null))
            drawMiddle(logoTexture, GUI.color.a*GUI.color.a);
    }

    public virtual void drawMiddle(Texture texture, float alpha)
    {
        // The logo is a centred square half the screen width across, pushed down by the same
        // slide.
        float width = Screen.width/2;
        float height = Screen.width/2;
        GUI.DrawTexture((new Rect((Screen.width/2 - width/2), ((Screen.height/2 - height/2) + ((1 - alpha)*Screen.height)), width, height)), texture);
    }

    public virtual void fadeOut()
    {
        alpha = 1;
        @out = true;
        fading = true;
    }

    public virtual void fadeIn(object newStay)
    {
        alpha = 1;
        stay = RuntimeServices.UnboxBoolean(newStay);
        @out = false;
        fading = true;
    }

    public virtual void changeLogo(Texture2D newLogo)
    {
        logoTexture = newLogo;
        nextLogo = newLogo;
        text = null;
    }

    public virtual void changeText(string newText)
    {
        logoTexture = null;
        nextLogo = null;
        text = newText;
    }

}
