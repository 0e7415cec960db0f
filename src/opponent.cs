/*
 * An opponent that runs at a target and slides into a tackle, then reports the contact to the
 * target. onTarget, onBall and onGame store references sent by message when the opponent is
 * spawned, and onTarget also turns it to yaw 180. Update acts on the z gap between opponent and
 * target: within 20 it looks at the target, runs with a constant force and steers sideways, and
 * within 2 it tackles with a stronger force. A collision with a "player"-tagged object arms
 * touched, and after a tackle the target then receives onTouchedByOppo.
 */
using UnityEngine;

[System.Serializable]
public class opponent : MonoBehaviour
{
    public Transform target;
    public Transform game;
    public Transform ball;
    private bool acc;
    private bool tacle;
    private bool touched;
    public virtual void Start()
    {
        // The tackle animation runs at three times normal speed.
        GetComponent<Animation>()["tiro"].speed = 3;
    }

    public virtual void onTarget(Transform newTarget)
    {
        target = newTarget;
        this.GetComponent<Transform>().rotation = Quaternion.Euler(this.GetComponent<Transform>().eulerAngles.x, 180, this.GetComponent<Transform>().eulerAngles.z);
    }

    public virtual void onGame(Transform newGame)
    {
        game = newGame;
    }

    public virtual void onBall(Transform newBall)
    {
        ball = newBall;
    }

    public virtual void Update()
    {
        if (target != null)
        {
            // The gap is own z minus target z; once the opponent is behind the target, no force is
            // changed.
            if (this.GetComponent<Transform>().position.z < target.position.z)
            {
            }
            else if (this.GetComponent<Transform>().position.z - target.position.z < 2)
            {
                // The flags make the animation and forward force start once. Later frames only
                // change the sideways part, which keeps its last sign when the x values match.
                if (!tacle)
                {
                    this.GetComponent<Animation>().Play("tiro");
                    this.GetComponent<ConstantForce>().relativeForce = new Vector3(0, 0, 200);
                    tacle = true;
                }
                if (this.GetComponent<Transform>().position.x < target.position.x)
                {
                    this.GetComponent<ConstantForce>().relativeForce = new Vector3(-10, this.GetComponent<ConstantForce>().relativeForce.y, this.GetComponent<ConstantForce>().relativeForce.z);
                }
                else if (this.GetComponent<Transform>().position.x > target.position.x)
                {
                    this.GetComponent<ConstantForce>().relativeForce = new Vector3(10, this.GetComponent<ConstantForce>().relativeForce.y, this.GetComponent<ConstantForce>().relativeForce.z);
                }
            }
            else if (!(this.GetComponent<Transform>().position.z - target.position.z >= 20))
            {
                this.GetComponent<Transform>().LookAt(target);
                if (!acc)
                {
                    this.GetComponent<Animation>().Play("corriendo");
                    this.GetComponent<ConstantForce>().relativeForce = new Vector3(0, 0, 150);
                    acc = true;
                }
                if (this.GetComponent<Transform>().position.x < target.position.x)
                {
                    this.GetComponent<ConstantForce>().relativeForce = new Vector3(-8, this.GetComponent<ConstantForce>().relativeForce.y, this.GetComponent<ConstantForce>().relativeForce.z);
                }
                else if (this.GetComponent<Transform>().position.x > target.position.x)
                {
                    this.GetComponent<ConstantForce>().relativeForce = new Vector3(8, this.GetComponent<ConstantForce>().relativeForce.y, this.GetComponent<ConstantForce>().relativeForce.z);
                }
            }
            // touched is cleared after one report. If the target still moves forward with under
            // 0.1 sideways speed, for example velocity (0.05, 0, 3), it stays armed for later
            // frames.
            if (tacle && touched)
            {
                if (Mathf.Abs(target.GetComponent<Rigidbody>().velocity.x) > 0.1f)
                {
                    target.BroadcastMessage("onTouchedByOppo");
                    touched = false;
                }
                else if (target.GetComponent<Rigidbody>().velocity.z <= 0)
                {
                    target.BroadcastMessage("onTouchedByOppo");
                    touched = false;
                }
            }
        }
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "player")
            touched = true;
    }

    public virtual void Main()
    {
    }
}
