/*
 * Keeps a camera behind its target at a fixed horizontal distance, eases its height toward the
 * target's height plus an offset, and always faces the target.
 */
using System;
using UnityEngine;

/// <summary>
/// Follows the target from behind at a set distance and height
/// </summary>
[AddComponentMenu("Camera-Control/Smooth Follow")]
[Serializable]
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance;
    public float height;
    public float heightDamping;
    public float rotationDamping;
    public float lookAtAngle;

    public SmoothFollow()
    {
        distance = 2.75f;
        height = 2.5f;
        heightDamping = 2f;
    }

    public virtual void LateUpdate()
    {
        if (!target)
            return;
        float eulerAngleY = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;
        float currentAngle = lookAtAngle;
        float currentHeight = transform.position.y;
        // lookAtAngle is never changed, so each frame the yaw is only rotationDamping × deltaTime
        // of the way from it toward the target's yaw; with rotationDamping at 0 it stays at
        // lookAtAngle.
        currentAngle = Mathf.LerpAngle(currentAngle, eulerAngleY, (rotationDamping * Time.deltaTime));
        // Height eases from the camera's own y: at damping 2 and deltaTime 0.02 it covers 4% of
        // the gap.
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, (heightDamping * Time.deltaTime));
        Quaternion quaternion = Quaternion.Euler(0.0f, currentAngle, 0.0f);
        transform.position = target.position;
        transform.position = transform.position - (quaternion * Vector3.forward * distance);
        Vector3 look = transform.position;
        look.y = currentHeight;
        transform.position = look;
        transform.LookAt(target);
    }
}
