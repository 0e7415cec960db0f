/*
 * Drives the ball's game events: it reports round endings to gameHolder with onFinish codes,
 * spawns impact particles sized by the ball's speed, and tracks a fire effect. Staying still for
 * over two seconds sends code 1, falling below y = -1 sends code 2, and a goal sends code 0 two
 * seconds after its effects start. Collisions and trigger entries with ball_replacement objects
 * change the ball's velocity directly, and every other tag goes through handleWithTag.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class balle : MonoBehaviour
{
    public ParticleSystem postParticles;
    public ParticleSystem boxParticles;
    public ParticleSystem goal1;
    public ParticleSystem goal2;
    public Transform ball_pos;
    public Rigidbody player;
    public Transform fire;
    /// <summary>
    /// isIdle and lastTimeSinceNoVelocity together time how long the velocity has been exactly
    /// zero.
    /// </summary>
    public bool isIdle;
    public int lastTimeSinceNoVelocity;
    public GameObject gameHolder;
    /// <summary>
    /// Set once by a fire hit; after that the fire transform follows the ball each frame.
    /// </summary>
    public bool inFireWow;

    public balle()
    {
    }

    public virtual void Update()
    {
        if (inFireWow)
        {
            fire.position = GetComponent<Transform>().position;
        }
    }

    public virtual void LateUpdate()
    {
        if (GetComponent<Rigidbody>().velocity == Vector3.zero)
        {
            if (isIdle)
            {
                // This repeats every frame while the ball stays idle, so onFinish keeps being
                // sent. The start time is truncated to whole seconds: a stop at 5.9 s stores 5, so
                // this fires once the time passes 7 s.
                if (Time.timeSinceLevelLoad - lastTimeSinceNoVelocity > 2f)
                    gameHolder.BroadcastMessage("onFinish", 1);
            }
            else
            {
                // Records when the ball first stopped.
                lastTimeSinceNoVelocity = (int)Time.timeSinceLevelLoad;
                isIdle = true;
            }
        }
        else if (isIdle)
        {
            isIdle = false;
        }
        // Below y = -1 the ball counts as out, and code 2 is sent every frame it stays there.
        if (GetComponent<Transform>().position.y >= -1)
            return;
        gameHolder.BroadcastMessage("onFinish", 2);
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if ((collision.gameObject.tag == "ball_replacement"))
        {
            Vector3 velocity = GetComponent<Rigidbody>().velocity;
            // Hitting a solid ball_replacement keeps only the y and z velocity and stops the spin.
            velocity.x = 0;
            GetComponent<Rigidbody>().velocity = velocity;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }
        else
        {
            handleWithTag(collision.gameObject.tag, collision.contacts[0].point);
        }
    }

    public virtual void OnTriggerEnter(Collider otherObj)
    {
        // Entering a ball_replacement trigger launches the ball at 1.85 times the player's
        // velocity.
        if ((otherObj.gameObject.tag == "ball_replacement"))
            GetComponent<Rigidbody>().velocity = player.velocity*1.85f;
        else
            handleWithTag(otherObj.gameObject.tag, transform.position);
    }

    public virtual void handleWithTag(object tag, Vector3 position)
    {
        float magnitude = GetComponent<Rigidbody>().velocity.magnitude;
        // Impacts at speed 1 or less produce no effects or events.
        if (!(magnitude <= 1))
        {
            if (RuntimeServices.EqualityOperator(tag, "poteau"))
            {
                ParticleSystem bimInstance = (ParticleSystem)UnityEngine.Object.Instantiate(postParticles, position, transform.rotation);
                // A post hit at speed 20 gives startSize 0.4, startSpeed 10 and maxParticles 21.
                bimInstance.startSize = magnitude / 50f;
                bimInstance.startSpeed = magnitude / 2f;
                bimInstance.maxParticles = (int)(magnitude + 1.0);
                // Pushed in a fixed order of prefab, position, rotation, size, speed and count;
                // this is the layout onParticles receives.
                UnityScript.Lang.Array handler = new UnityScript.Lang.Array();
                handler.push(postParticles);
                handler.push(position);
                handler.push(transform.rotation);
                handler.push(bimInstance.startSize);
                handler.push(bimInstance.startSpeed);
                handler.push(bimInstance.maxParticles);
                gameHolder.BroadcastMessage("onParticles", handler);
            }
            else if (RuntimeServices.EqualityOperator(tag, "box"))
            {
                ParticleSystem bamInstance = (ParticleSystem)UnityEngine.Object.Instantiate(boxParticles, position, transform.rotation);
                bamInstance.startSize = magnitude / 20f;
                // At speed 20 this gives startSize 1 and maxParticles 5; startSpeed keeps the
                // prefab's value but is still sent.
                bamInstance.maxParticles = (int)((double)magnitude / 5.0 + 1.0);
                UnityScript.Lang.Array handler = new UnityScript.Lang.Array();
                handler.push(boxParticles);
                handler.push(position);
                handler.push(transform.rotation);
                handler.push(bamInstance.startSize);
                handler.push(bamInstance.startSpeed);
                handler.push(bamInstance.maxParticles);
                gameHolder.BroadcastMessage("onParticles", handler);
            }
            else if (RuntimeServices.EqualityOperator(tag, "GoalKeeper"))
            {
                ParticleSystem bamInstance = (ParticleSystem)UnityEngine.Object.Instantiate(boxParticles, position, transform.rotation);
                bamInstance.startSize = magnitude / 20f;
                // Same burst as the box case with half as many particles: speed 20 gives 3.
                bamInstance.maxParticles = (int)((double)magnitude / 10.0 + 1.0);
                UnityScript.Lang.Array handler = new UnityScript.Lang.Array();
                handler.push(boxParticles);
                handler.push(position);
                handler.push(transform.rotation);
                handler.push(bamInstance.startSize);
                handler.push(bamInstance.startSpeed);
                handler.push(bamInstance.maxParticles);
                gameHolder.BroadcastMessage("onParticles", handler);
            }
            else if (RuntimeServices.EqualityOperator(tag, "goal_inside"))
            {
                // Outside a replay, a goal of a shooting round clears ignoreNext on replay before
                // the goal is reported, so that Game's reload replays it.
                if (!replay.isReplaying && RuntimeServices.EqualityOperator(Game.steps[Game.currentStep], 0))
                    replay.ignoreNext = false;
                // Exceptions from the goal effects are swallowed, so the finish below is still
                // scheduled.
                try
                {
                    goal1.Play();
                    goal2.Play();
                }
                catch (Exception)
                {
                }
                // Code 0 is sent two seconds later, after the goal effects begin.
                StartCoroutine_Auto(delay(new ActionCallable(BroadcastFinish), 2));
                try
                {
                    gameHolder.BroadcastMessage("onSmoke");
                }
                catch (Exception)
                {
                }
            }
            else if ((!inFireWow && RuntimeServices.EqualityOperator(tag, "fire")))
            {
                // The inFireWow check lets this happen only once per ball.
                inFireWow = true;
                player.BroadcastMessage("onFireWow");
            }
        }
    }

    public virtual IEnumerator delay(Boo.Lang.ICallable func, object time)
    {
        yield return new WaitForSeconds(RuntimeServices.UnboxSingle(time));
        func.Call(new object[0]);
    }

    internal void BroadcastFinish()
    {
        gameHolder.BroadcastMessage("onFinish", 0);
    }

}
