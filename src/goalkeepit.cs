/*
 * Controls a goalkeeper from mouse drags. While resting it records the pointer position on each
 * held frame. On release, letJump turns the drag into a high dive, a low save, a jump or a
 * sideways shuffle, starting an animation and setting state. Update then moves the keeper for that
 * state until its animation stops and it returns to resting, and only then reads input again.
 * factor, set from the drag length, scales the sideways movement.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class goalkeepit : MonoBehaviour
{
    private float mTouchTimeBegin;
    private float mTouchTimeEnd;
    [NonSerialized]
    public static int STATE_RESTING;
    private UnityScript.Lang.Array mTouches;
    private int state;
    private AnimationState animationState;
    [NonSerialized]
    public static int STATE_JUMP_LEFT = 1;
    [NonSerialized]
    public static int STATE_JUMP_RIGHT = 2;
    [NonSerialized]
    public static int STATE_DOWN_LEFT = 3;
    [NonSerialized]
    public static int STATE_DOWN_RIGHT = 4;
    [NonSerialized]
    public static int STATE_JUMP_UP = 5;
    /// <summary>
    /// Drag size, as a fraction of the screen, below which an axis counts as unmoved.
    /// </summary>
    [NonSerialized]
    public static float TRESHOLD = 0.05f;
    public CapsuleCollider capsuleCollider;
    /// <summary>
    /// Drag length clamped to 1; it multiplies every dive and shuffle distance.
    /// </summary>
    public float factor;
    public float strafe;

    public goalkeepit()
    {
        state = STATE_RESTING;
        mTouches = new UnityScript.Lang.Array();
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (state == STATE_DOWN_LEFT)
        {
            // Direction 0 lays the capsule along the X axis while the keeper is down; 1 stands it
            // upright again.
            capsuleCollider.direction = 0;
            // Sideways travel stops at 45% of the clip; at factor 1 it moves 4 units per second
            // until then.
            if (!(GetComponent<Animation>()["portero_despeje_lateral_izquierdo_raso"].normalizedTime >= 0.45f))
                transform.position = transform.position - transform.right*Time.deltaTime*4f*factor;
            if (!GetComponent<Animation>().IsPlaying("portero_despeje_lateral_izquierdo_raso"))
            {
                state = STATE_RESTING;
                capsuleCollider.direction = 1;
            }
        }
        else if (state == STATE_DOWN_RIGHT)
        {
            capsuleCollider.direction = 0;
            if (!(GetComponent<Animation>()["portero_despeje_lateral_derecho_raso"].normalizedTime >= 0.45f))
                transform.position = transform.position + transform.right*Time.deltaTime*4f*factor;
            if (!GetComponent<Animation>().IsPlaying("portero_despeje_lateral_derecho_raso"))
            {
                state = STATE_RESTING;
                capsuleCollider.direction = 1;
            }
        }
        else
        {
            if (state == STATE_JUMP_LEFT)
            {
                capsuleCollider.direction = 0;
                animationState = GetComponent<Animation>()["portero_despeje_lateral_izquierdo_alto"];
                if (!(animationState.normalizedTime >= 0.45f))
                    transform.position = transform.position - transform.right*Time.deltaTime*6f*factor;
                // Height follows max(0, sin(2πt) × 0.5) of the clip's normalized time t: 0.5 at t
                // = 0.25, and back to 0 from t = 0.5.
                transform.position = new Vector3(transform.position.x, Mathf.Max(0f, Mathf.Sin(animationState.normalizedTime*2f*Mathf.PI)*0.5f), transform.position.z);
                if (!GetComponent<Animation>().IsPlaying("portero_despeje_lateral_izquierdo_alto"))
                {
                    // Drops the keeper back to y = 0 when the clip ends.
                    transform.position = transform.position - transform.up*transform.position.y;
                    capsuleCollider.direction = 1;
                    state = STATE_RESTING;
                }
            }
            else if (state == STATE_JUMP_RIGHT)
            {
                capsuleCollider.direction = 0;
                animationState = GetComponent<Animation>()["portero_despeje_lateral_derecho_alto"];
                if (!(animationState.normalizedTime >= 0.45f))
                    transform.position = transform.position + transform.right*Time.deltaTime*6f*factor;
                transform.position = new Vector3(transform.position.x, Mathf.Max(0f, Mathf.Sin(animationState.normalizedTime*2f*Mathf.PI)*0.5f), transform.position.z);
                if (!GetComponent<Animation>().IsPlaying("portero_despeje_lateral_derecho_alto"))
                {
                    transform.position = transform.position - transform.up*transform.position.y;
                    capsuleCollider.direction = 1;
                    state = STATE_RESTING;
                }
            }
            else if (state == STATE_JUMP_UP)
            {
                // The collider stays upright here; only the height curve applies.
                animationState = GetComponent<Animation>()["saque_banda"];
                transform.position = new Vector3(transform.position.x, Mathf.Max(0f, Mathf.Sin(animationState.normalizedTime*2f*Mathf.PI)*0.5f), transform.position.z);
                if (!GetComponent<Animation>().IsPlaying("saque_banda"))
                {
                    transform.position = transform.position - transform.up*transform.position.y;
                    capsuleCollider.direction = 1;
                    state = STATE_RESTING;
                }
            }
            else if (state == STATE_RESTING)
            {
                if (isPressBegin())
                {
                    // A new press discards earlier points, and the press frame itself adds none
                    // because the branches are exclusive.
                    mTouches = new UnityScript.Lang.Array();
                    mTouchTimeBegin = Time.timeSinceLevelLoad;
                }
                else if (isPressing())
                    mTouches.push(pressingPosition());
                else if (isPressEnd())
                {
                    mTouchTimeEnd = Time.timeSinceLevelLoad;
                    // The release frame adds no point either, so a one-frame click gives an empty
                    // list and letJump does nothing.
                    letJump(mTouches, mTouchTimeBegin, mTouchTimeEnd);
                    mTouches = new UnityScript.Lang.Array();
                }
                // The shuffle moves factor × strafe / 3 per frame, not per second, and shrinks 5%
                // per frame: from 0.5 it takes 45 frames to fall to 0.05.
                if (!(Mathf.Abs(strafe) <= TRESHOLD))
                {
                    float newX = GetComponent<Transform>().position.x + factor*(strafe/3f);
                    Vector3 position = GetComponent<Transform>().position;
                    position.x = newX;
                    GetComponent<Transform>().position = position;
                    strafe *= 0.95f;
                }
            }
        }
    }

    public virtual void letJump(UnityScript.Lang.Array touches, float touchTimeBegin, float touchTimeEnd)
    {
        if ((touches == null || touches.length <= 0))
            return;
        Vector3 pos = (Vector3)touches[0];
        Vector3 last = (Vector3)touches[touches.length - 1];
        // First point minus last point, so dragging right gives a negative strafe; mouse y grows
        // upward, so dragging up gives a negative up.
        float strafe = (pos.x - last.x)/Screen.width;
        float up = (pos.y - last.y)/Screen.height;
        if ((Mathf.Abs(strafe) > TRESHOLD || !(Mathf.Abs(up) <= TRESHOLD)))
        {
            // Upward drags jump: strafe above 0.1 dives left, below -0.1 dives right, and anything
            // between jumps straight up.
            if (!(up >= -TRESHOLD))
            {
                // Pressing at (500, 200) and releasing at (300, 400) on a 1000×800 screen gives
                // strafe 0.2 and up -0.25, so a left dive with factor 0.45.
                if (!(strafe <= TRESHOLD*2f))
                {
                    GetComponent<Animation>().Play("portero_despeje_lateral_izquierdo_alto");
                    state = STATE_JUMP_LEFT;
                }
                else if (!(strafe >= (-TRESHOLD)*2f))
                {
                    GetComponent<Animation>().Play("portero_despeje_lateral_derecho_alto");
                    state = STATE_JUMP_RIGHT;
                }
                else
                {
                    GetComponent<Animation>().Play("saque_banda");
                    state = STATE_JUMP_UP;
                }
            }
            else if (!(up <= TRESHOLD))
            {
                // Downward drags past 0.05 give a low save to the left or right; with little
                // sideways movement nothing starts.
                if (!(strafe <= TRESHOLD))
                {
                    GetComponent<Animation>().Play("portero_despeje_lateral_izquierdo_raso");
                    state = STATE_DOWN_LEFT;
                }
                else if (!(strafe >= -TRESHOLD))
                {
                    GetComponent<Animation>().Play("portero_despeje_lateral_derecho_raso");
                    state = STATE_DOWN_RIGHT;
                }
            }
            else if (!(strafe <= TRESHOLD))
                this.strafe = 0.5f;
            else if (!(strafe >= -TRESHOLD))
                this.strafe = -0.5f;
            // Mostly horizontal drags only start a shuffle of ±0.5 with the drag's sign. Any drag
            // past the threshold sets factor, even one that starts no move.
            factor = Mathf.Min(1f, Mathf.Abs(strafe) + Mathf.Abs(up));
        }
    }

    public virtual IEnumerator delay(Boo.Lang.ICallable func, object time)
    {
        yield return new WaitForSeconds(RuntimeServices.UnboxSingle(time));
        func.Call(new object[0]);
    }


    /// <summary>
    /// Left mouse button 0 stands in for touch; these four wrappers are the only input reads here.
    /// </summary>
    public virtual bool isPressBegin()
    {
        return Input.GetMouseButtonDown(0);
    }

    public virtual bool isPressEnd()
    {
        return Input.GetMouseButtonUp(0);
    }

    public virtual bool isPressing()
    {
        return Input.GetMouseButton(0);
    }

    public virtual Vector3 pressingPosition()
    {
        return Input.mousePosition;
    }

}
