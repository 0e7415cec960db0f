/*
 * A computer kicker that runs up and shoots at a randomly shifted goal point, then tells the game
 * object when the round ends. Start moves the kicker sideways, lines the ball up with it, shifts
 * goal_center and picks the z at which to kick. Update fires the kick once past that z: the kick
 * animation plays, and 0.75 s later the run force stops and the ball is launched in slow motion,
 * which Update eases back to normal. onFinish is broadcast with 5 seven seconds after the kick.
 * The small helpers wrap transform, rigidbody and mouse lookups.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class opponent_kicker : MonoBehaviour
{
    public GameObject ball;
    public GameObject game;
    public GameObject goal_center;
    private bool kicked;
    private bool stopped;
    private float kickZ;
    private float xDelta;
    public virtual void Start()
    {
        this.GetComponent<Animation>()["saque_esquina"].speed = 1.5f;
        // Integer Range gives -5 to 4. The ball is then put on the kicker's new x, so the two stay
        // in one line.
        xDelta = UnityEngine.Random.Range(-5, 5);
        tf().position = pos() - new Vector3(xDelta, 0, 0);
        tfOf(goal_center).position = tfOf(goal_center).position + new Vector3(UnityEngine.Random.Range(-5, 5), 0, 0);
        tfOf(ball).position = new Vector3(pos().x, tfOf(ball).position.y, tfOf(ball).position.z);
        // The kick happens once the run-up passes a z of 25 to 34.
        kickZ = UnityEngine.Random.Range(25, 35);
    }

    public virtual void Update()
    {
        // A ball moving back toward -z faster than 1 means the shot has been stopped, and the
        // round ends 4 s later, once.
        if (!stopped && rbOf(ball).velocity.z < -1)
        {
            stopped = true;
            StartCoroutine(delay(new CompilerGenerated.ActionCallable(() => {
                game.BroadcastMessage("onFinish", 4);
            }),4));
        }
        if (Time.timeScale != 1)
        {
            // Eases back from the 0.1 slow motion. Time.deltaTime is scaled, so recovery starts
            // slowly, and the clamp stops it going past 1.
            Time.timeScale = Mathf.Lerp(Time.timeScale, 1, Time.deltaTime * 2);
            if (Time.timeScale > 1)
                Time.timeScale = 1;
        }
        if (!kicked)
        {
            if (pos().z > kickZ)
            {
                kicked = true;
                this.GetComponent<Animation>().Play("saque_esquina");
                StartCoroutine(delay(new CompilerGenerated.ActionCallable(() => {
                    this.GetComponent<ConstantForce>().relativeForce = new Vector3(0, 0, 0);
                    var direction = posOf(goal_center) - posOf(ball);
                    // Lift is a random 1 to 7, set before normalizing, so higher values steepen
                    // the shot.
                    direction.y = UnityEngine.Random.Range(1, 8);
                    // Shot force is a random 2000 to 2499 along the normalized direction.
                    rbOf(ball).AddForce(direction.normalized * UnityEngine.Random.Range(2000, 2500));
                    Time.timeScale = 0.1f;
                }),0.75f));
                StartCoroutine(delay(new CompilerGenerated.ActionCallable(() => {
                    game.BroadcastMessage("onFinish", 5);
                }),7));
            }
        }
    }

    public virtual Transform tf()
    {
        return this.GetComponent<Transform>();
    }

    public virtual Vector3 pos()
    {
        return this.GetComponent<Transform>().position;
    }

    public virtual Vector3 posOf(GameObject obj)
    {
        return obj.GetComponent<Transform>().position;
    }

    public virtual Transform tfOf(GameObject obj)
    {
        return obj.GetComponent<Transform>();
    }

    public virtual Rigidbody rbOf(GameObject obj)
    {
        return obj.GetComponent<Rigidbody>();
    }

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

    /// <summary>
    /// WaitForSeconds counts scaled time, so waits started during slow motion last longer in real
    /// time.
    /// </summary>
    public virtual System.Collections.IEnumerator delay(Boo.Lang.ICallable func, object time)
    {
        yield return new WaitForSeconds(System.Convert.ToSingle(time));
        func.Call(new object[0]);
    }

    public virtual void Main()
    {
    }
}
