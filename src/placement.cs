/*
 * Sets up a shooting round and moves the camera. When not replaying, Start sends the difficulty to
 * the goalkeeper and spawns a random number of opponents ahead of this object. It hands each
 * opponent its target, ball and stadium by message and registers it with the stadium. The fire
 * object is then either moved randomly or disabled. LateUpdate keeps the camera behind the player
 * on the goal–player line, facing the goal.
 */
using UnityEngine;

[System.Serializable]
public class placement : MonoBehaviour
{
    public Transform goal;
    public Transform player;
    public Transform cameraTransform;
    public Transform goalKeeper;
    public Transform stadium;
    public Transform ball;
    public GameObject cubePrefab;
    public GameObject opponentPrefab;
    public GameObject fire;
    public virtual void Start()
    {
        if (!replay.isReplaying)
        {
            goalKeeper.BroadcastMessage("onDifficulty", Game.difficulty);
            // Integer Range excludes the top: 0 to 4 opponents below difficulty 0, otherwise 3 to
            // 5.
            var minp = 0;
            var maxp = 5;
            if (Game.difficulty >= 0)
            {
                minp = 3;
                maxp = 6;
            }
            var count = UnityEngine.Random.Range(minp, maxp);
            for (var i = 0; i < count; i++)
            {
                // Lanes are 1.35 apart, the step the player moves per swipe. Offsets are -3 to 2
                // lanes sideways and 15 to 39 units ahead.
                var pos = this.GetComponent<Transform>().position + new Vector3(UnityEngine.Random.Range(-3, 3) * 1.35f, 0.1f, UnityEngine.Random.Range(15, 40));
                var opp = (GameObject)UnityEngine.Object.Instantiate(opponentPrefab, pos, this.transform.rotation);
                opp.BroadcastMessage("onTarget", this.player);
                opp.BroadcastMessage("onBall", ball);
                opp.BroadcastMessage("onGame", stadium);
                // The prefab and the new instance's transform travel together as one message
                // argument.
                var arr = new UnityScript.Lang.Array();
                arr.push(opponentPrefab);
                arr.push(opp.GetComponent<Transform>());
                stadium.BroadcastMessage("onPrefab", arr);
            }
            // Range gives 0 to 9, so the fire stays on with a 2 in 10 chance.
            if (UnityEngine.Random.Range(0, 10) >= 8)
            {
                var newZ = fire.GetComponent<Transform>().position.z + UnityEngine.Random.Range(-5, 5);
                fire.GetComponent<Transform>().position = new Vector3(fire.GetComponent<Transform>().position.x, fire.GetComponent<Transform>().position.y, newZ);
                var newX = fire.GetComponent<Transform>().position.x + UnityEngine.Random.Range(-3, 3) * 1.35f;
                fire.GetComponent<Transform>().position = new Vector3(newX, fire.GetComponent<Transform>().position.y, fire.GetComponent<Transform>().position.z);
            }
            else
                fire.SetActive(false);
        }
        else
            fire.SetActive(false);
    }

    public virtual void LateUpdate()
    {
        // The camera sits on the goal–player line at 1.1 times the player's distance from the
        // goal; for example, goal x 0 and player x 2 give camera x 2.2.
        var newX = goal.position.x - (goal.position.x - this.player.position.x) * 1.1f;
        cameraTransform.position = new Vector3(newX, cameraTransform.position.y, cameraTransform.position.z);
        var newZ = goal.position.z - (goal.position.z - this.player.position.z) * 1.1f;
        cameraTransform.position = new Vector3(cameraTransform.position.x, cameraTransform.position.y, newZ);
        cameraTransform.LookAt(goal);
    }

    /// <summary>
    /// Clockwise heading from +y in degrees, 0 to 360: (0,1) gives 0 and (1,0) gives 90. For
    /// (-1,0), Atan2 is -90, so the result is 360 - 90 = 270.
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

    public virtual void Main()
    {
    }
}
