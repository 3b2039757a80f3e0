/*
 * Each LateUpdate, this measures how far the target moved and turned since the last frame, pushes
 * a position spring and a rotation spring against that motion, steps both springs by the frame
 * time, clamps them and writes them as this object's local position and rotation. The stored
 * previous pose must match the target before the first frame, which Start does through Reset.
 * Calling Reset after the target jumps keeps that jump from kicking the springs.
 */
using UnityEngine;

public class WeaponSway : MonoBehaviour
{
    public Transform target;

    Vector3 position;
    Vector3 euler;

    public float positionFactor = 0.1f;
    public float rotationFactor = 0.2f;
    public float maxDistance = 0.03f;
    public float maxAngle = 20;

    public float positionPercent = 0.1f;
    public float positionPeriod = 0.1f;
    Spring positionSpring = new Spring();

    public float rotationPercent = 0.1f;
    public float rotationPeriod = 0.5f;
    Spring rotationSpring = new Spring();

    void Start()
    {
        Reset();
    }

    void LateUpdate()
    {
        UpdatePosition();
        UpdateRotation();
    }

    public void Reset()
    {
        position = target.position;
        euler = target.rotation.eulerAngles;
    }

    void UpdatePosition()
    {
        // The settings are copied into the springs every frame, so changes made in the inspector
        // take effect while running.
        positionSpring.percent = positionPercent;
        positionSpring.period = positionPeriod;

        // Draw a spring towards the direction of motion
        Vector3 velocity = transform.InverseTransformDirection(target.position - position);
        // The delta is per-frame displacement, not divided by time, so the kick grows with how far
        // the target moved this frame.
        position = target.position;

        positionSpring.position -= velocity * positionFactor;

        positionSpring.Update(Time.deltaTime);

        // With maxDistance 0.03, a spring offset of (0.04, 0, 0) becomes (0.03, 0, 0).
        positionSpring.position = Vector3.ClampMagnitude(positionSpring.position, maxDistance);

        transform.localPosition = positionSpring.position;
    }

    void UpdateRotation()
    {
        rotationSpring.percent = rotationPercent;
        rotationSpring.period = rotationPeriod;

        // Change in euler angles over a time step
        Vector3 angularVelocity;
        // DeltaAngle gives the shortest signed turn, so a move from 359 to 1 degrees counts as 2,
        // not -358.
        angularVelocity.x = Mathf.DeltaAngle(euler.x, target.rotation.eulerAngles.x);
        angularVelocity.y = Mathf.DeltaAngle(euler.y, target.rotation.eulerAngles.y);
        angularVelocity.z = Mathf.DeltaAngle(euler.z, target.rotation.eulerAngles.z);

        euler = target.rotation.eulerAngles;

        rotationSpring.position -= angularVelocity * rotationFactor;

        rotationSpring.Update(Time.deltaTime);

        // Only pitch and yaw are limited; roll is left unclamped.
        rotationSpring.position.x = Mathf.Clamp(rotationSpring.position.x, -maxAngle, maxAngle);
        rotationSpring.position.y = Mathf.Clamp(rotationSpring.position.y, -maxAngle, maxAngle);

        transform.localRotation = Quaternion.Euler(rotationSpring.position);
    }
}
