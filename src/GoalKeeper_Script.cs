using System;
using UnityEngine;

/// <summary>
/// The CPU goalkeeper of the shooting round. When the player strikes the ball he dives toward where it will
/// cross his line, with the clips and states of goalkeepit, at a speed set by the difficulty.
/// </summary>
[Serializable]
public class GoalKeeper_Script : MonoBehaviour
{
    public Rigidbody ball;
    private float difficulty;
    private bool paused;
    private bool watching;
    private int state;
    private float reach;
    /// <summary>
    /// The clip of each state of goalkeepit, by its value.
    /// </summary>
    private static string[] clips = new string[] {
            null,
            "portero_despeje_lateral_izquierdo_alto",
            "portero_despeje_lateral_derecho_alto",
            "portero_despeje_lateral_izquierdo_raso",
            "portero_despeje_lateral_derecho_raso",
            "saque_banda"
        };

    public GoalKeeper_Script()
    {
        state = goalkeepit.STATE_RESTING;
    }

    public virtual void onDifficulty(float newDifficulty)
    {
        difficulty = newDifficulty;
    }

    /// <summary>
    /// Sent when the ball is struck; its motion is read in the next Update, once the strike has moved it.
    /// </summary>
    public virtual void onTire()
    {
        watching = true;
    }

    public virtual void onPause(bool pause)
    {
        paused = pause;
    }

    /// <summary>
    /// A dive moves the keeper sideways in the first 45% of its clip, as goalkeepit does, until he reaches the
    /// ball's line, lying his collider on its side; a high dive and the jump up lift him on one hump of a sine.
    /// At the end of the clip he rests, upright on the ground.
    /// </summary>
    public virtual void Update()
    {
        if (paused)
            return;
        if (watching)
        {
            watching = false;
            dive();
        }
        if (state == goalkeepit.STATE_RESTING)
            return;
        AnimationState animationState = GetComponent<Animation>()[clips[state]];
        if (state != goalkeepit.STATE_JUMP_UP)
        {
            GetComponent<CapsuleCollider>().direction = 0;
            // At the game's difficulty of 3, 6 units a second high and 4 low: the player's keeper at a full swipe.
            float speed = (state == goalkeepit.STATE_JUMP_LEFT || state == goalkeepit.STATE_JUMP_RIGHT ? 6f : 4f)*difficulty/3f;
            float step = Mathf.Min(reach, Time.deltaTime*speed);
            if (!(animationState.normalizedTime >= 0.45f))
            {
                bool left = state == goalkeepit.STATE_JUMP_LEFT || state == goalkeepit.STATE_DOWN_LEFT;
                transform.position = transform.position + transform.right*(left ? -step : step);
                reach -= step;
            }
        }
        if (state != goalkeepit.STATE_DOWN_LEFT && state != goalkeepit.STATE_DOWN_RIGHT)
            transform.position = new Vector3(transform.position.x, Mathf.Max(0f, Mathf.Sin(animationState.normalizedTime*2f*Mathf.PI)*0.5f), transform.position.z);
        if (!GetComponent<Animation>().IsPlaying(clips[state]))
        {
            transform.position = transform.position - transform.up*transform.position.y;
            GetComponent<CapsuleCollider>().direction = 1;
            state = goalkeepit.STATE_RESTING;
        }
    }

    /// <summary>
    /// Picks the dive from where the ball, flying on as it moves now, crosses the keeper's line: within half a
    /// unit of him he jumps up, otherwise he dives to that side, high above 1 unit and low below.
    /// </summary>
    public virtual void dive()
    {
        Vector3 velocity = ball.velocity;
        float time = (transform.position.z - ball.position.z)/velocity.z;
        if (!(time > 0f) || state != goalkeepit.STATE_RESTING)
            return;
        Vector3 crossing = ball.position + velocity*time + new Vector3(0f, -4.905f*time*time, 0f);
        float side = Vector3.Dot(crossing - transform.position, transform.right);
        bool high = crossing.y > 1f;
        reach = Mathf.Abs(side);
        if (reach < 0.5f)
            state = goalkeepit.STATE_JUMP_UP;
        else if (side < 0f)
            state = high ? goalkeepit.STATE_JUMP_LEFT : goalkeepit.STATE_DOWN_LEFT;
        else
            state = high ? goalkeepit.STATE_JUMP_RIGHT : goalkeepit.STATE_DOWN_RIGHT;
        GetComponent<Animation>().Play(clips[state]);
    }
}
