/*
 * The player's kicker: a swipe either changes lane or shoots, and the shot's curve, lift, aim and
 * power come from the swipe's shape and duration. Update records mouse positions between press and
 * release and hands the path to kickBallOrMoveIDontReallyKnow. It also caps the player's speed
 * near 3 and, while effect is on, pushes the ball sideways to curve it. The round ends on the game
 * object with 6 if the player passes z 172 unkicked, 7 once ball_pos is behind the player, and 10
 * on an opponent's touch before kicking. onFireWow makes a later shot flatter, straighter and
 * stronger.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class player : MonoBehaviour
{
    public Rigidbody ball;
    public Transform ballT;
    public Transform mainCamera;
    public Transform goal;
    public GameObject game;
    public GameObject goalKeeper;
    public GameObject ball_pos;
    public GameObject ball_replacer;
    private float curveMax;
    private float mTouchTimeBegin;
    private float mTouchTimeEnd;
    private UnityScript.Lang.Array mTouches;
    private float curveEffect;
    private bool kicked;
    private bool effect;
    private float moving;
    private int couloir;
    private bool fireWow;
    public player()
    {
        curveMax = 1f;
        mTouches = new UnityScript.Lang.Array();
    }

    public virtual void onFireWow()
    {
        fireWow = true;
    }

    public virtual void Start()
    {
        this.GetComponent<Animation>()["saque_esquina"].speed = 1.5f;
        this.GetComponent<Rigidbody>().AddForce(Vector3.forward * 750);
    }

    public virtual void Update()
    {
        if (PauseMenu.pausing)
            return;
        if (!kicked)
        {
            // Sent every frame while the player is past z 172 without kicking.
            if (this.transform.position.z > 172)
                game.BroadcastMessage("onFinish", 6);
        }
        if (ball_pos.GetComponent<Transform>().position.z < this.GetComponent<Transform>().position.z)
            game.BroadcastMessage("onFinish", 7);
        // The press-down and release frames add no point, since the else-if chain and
        // GetMouseButton skip them.
        if (isPressBegin())
        {
            mTouches = new UnityScript.Lang.Array();
            mTouchTimeBegin = Time.timeSinceLevelLoad;
        }
        else if (isPressing())
            mTouches.push(pressingPosition());
        else if (isPressEnd())
        {
            mTouchTimeEnd = Time.timeSinceLevelLoad;
            kickBallOrMoveIDontReallyKnow(mTouches, mTouchTimeBegin, mTouchTimeEnd);
            mTouches = new UnityScript.Lang.Array();
        }
        var currentSpeed = Vector3.Magnitude(this.GetComponent<Rigidbody>().velocity);
        // Brakes with a force equal to the excess over 3; for example, speed 5 gives a force of 2
        // against the motion.
        if (currentSpeed > 3)
        {
            var speedDiff = currentSpeed - 3;
            var v = this.GetComponent<Rigidbody>().velocity.normalized;
            var slowDown = v * speedDiff;
            this.GetComponent<Rigidbody>().AddForce(-slowDown);
        }
        // Each frame's impulse bends the shot, and a negative curveEffect pushes the ball right.
        if (effect)
            ball.AddForce(Vector3.left * curveEffect, ForceMode.Impulse);
    }

    public virtual void kickBallOrMoveIDontReallyKnow(UnityScript.Lang.Array touches, float touchTimeBegin, float touchTimeEnd)
    {
        if (touches == null || touches.length == 0 || kicked)
            return;
        // Integer division: with 10 points the middle is index 3, a third of the way along.
        var middle = touches.length / 3;
        Vector3 start = (Vector3)touches[0];
        Vector3 middlePoint = (Vector3)touches[middle];
        Vector3 end = (Vector3)touches[touches.length - 1];
        // Both are fractions of the screen; xChange is positive for a leftward swipe, and yChange
        // is negative for an upward one.
        var xChange = (start.x - end.x) / Screen.width;
        var yChange = (start.y - end.y) / Screen.height;
        var timeElapsed = touchTimeEnd - touchTimeBegin;
        // A shot needs an upward swipe over 10% of the screen height lasting under 3 s; anything
        // else may be a lane change.
        if (yChange < -0.1F && timeElapsed < 3)
        {
            kicked = true;
            effect = true;
            this.GetComponent<Animation>().Play("saque_esquina");
            StartCoroutine(delay(new CompilerGenerated.ActionCallable(() => {
                ball_replacer.SetActive(false);
                // Without its collider and with a kinematic body, the player is no longer moved by
                // physics.
                Destroy(this.GetComponent<Collider>());
                this.GetComponent<Rigidbody>().isKinematic = true;
                // start - middlePoint points back down the swipe, so a straight upward swipe gives
                // 180 and an aim of 0 before the goal offset.
                var startAngle = Angle(start - middlePoint);
                var curveAngle = Angle(middlePoint - end) - startAngle;
                var aim = (startAngle - 180) * Mathf.Deg2Rad + (goal.position.x - this.GetComponent<Transform>().position.x) / 100;
                // For example, a 90-degree bend gives -0.5 with curveMax 1.
                curveEffect = curveAngle * -curveMax / 180;
                var direction = goal.position - this.GetComponent<Transform>().position;
                direction.y = 0;
                direction.Normalize();
                // Lift scales with swipe length and with curve strength; yChange is negative for the
                // upward swipe of a shot.
                direction.y = Mathf.Sin(50 * (1 + Mathf.Abs(curveEffect) * 5) * -yChange * Mathf.Deg2Rad);
                var sideAngle = aim * (1 + Mathf.Abs(curveEffect)) / 2;
                if (fireWow)
                {
                    direction.y = direction.y / 1.5f;
                    sideAngle /= 2;
                }
                direction.x = direction.x + Mathf.Sin(sideAngle);
                ball.velocity = Vector3.zero;
                ball.angularVelocity = Vector3.zero;
                // Power falls with swipe time: with no fire and no curve, a 0.4 s swipe gives 1000
                // / 0.4 = 2500.
                ball.AddForce(direction.normalized * (!fireWow ? 1 : 1.5f) * (1 + Mathf.Abs(curveEffect) / 10) * 1000 / (0.2f + timeElapsed / 2));
                goalKeeper.BroadcastMessage("onTire");
                StartCoroutine(delay(new CompilerGenerated.ActionCallable(() => {
                    game.BroadcastMessage("onFinish", 9);
                }), 7));
                // Curving stops 0.75 s after the shot.
                StartCoroutine(delay(new CompilerGenerated.DelayedBoolCallback(() => effect = false), 0.75f));
            }), 0.75f));
        }
        else
        {
            if (Mathf.Abs(xChange) > 0.1F)
            {
                var moveX = xChange >= 0 ? 1 : -1;
                // couloir stays within -4 to 4, giving nine lanes. Player and ball shift 1.35
                // together, so the ball stays in front.
                if (Mathf.Abs(couloir + moveX) < 5)
                {
                    couloir += moveX;
                    this.GetComponent<Transform>().position = new Vector3(this.GetComponent<Transform>().position.x - moveX * 1.35f, this.GetComponent<Transform>().position.y, this.GetComponent<Transform>().position.z);
                    ball.position = new Vector3(ball.position.x - moveX * 1.35f, ball.position.y, ball.position.z);
                }
            }
        }
    }

    /// <summary>
    /// Clockwise heading from +y in degrees, from 0 to 360.
    /// </summary>
    public virtual float Angle(Vector2 p_vector2)
    {
        if (p_vector2.x < 0)
        {
            return 360 - Mathf.Atan2(p_vector2.x, p_vector2.y) * (180 / Mathf.PI) * -1;
        }
        else
        {
            return Mathf.Atan2(p_vector2.x, p_vector2.y) * (180 / Mathf.PI);
        }
    }

    /// <summary>
    /// Runs func after time seconds of scaled game time.
    /// </summary>
    public virtual System.Collections.IEnumerator delay(Boo.Lang.ICallable func, object time)
    {
        yield return new WaitForSeconds(System.Convert.ToSingle(time));
        func.Call(new object[0]);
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
    /// Rotates point about pivot by the Euler angles; for example, (1,0,0) around the origin by
    /// (0,90,0) gives (0,0,-1).
    /// </summary>
    public virtual Vector3 rotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        var dir = point - pivot;
        dir = Quaternion.Euler(angles) * dir;
        point = dir + pivot;
        return point;
    }

    /// <summary>
    /// After the kick, contact with an opponent no longer ends the round.
    /// </summary>
    public virtual void onTouchedByOppo()
    {
        if (!kicked)
            game.BroadcastMessage("onFinish", 10);
    }

    public virtual void Main()
    {
    }
}
