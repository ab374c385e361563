/*
 * Animates a car model from its transform's movement, with no physics. Wheels spin by the forward
 * distance moved each frame, and the front wheel pivots steer by how far the yaw changed.
 */
using UnityEngine;

public class GhostRacer : MonoBehaviour
{
    public float AngleSpeed = 50;
    public float YAngleSpeed = 25;

    public Transform FLWheel;
    public Transform FRWheel;
    public Transform RLWheel;
    public Transform RRWheel;

    public Transform FL;
    public Transform FR;

    public ParticleSystem PSSmoke;

    public GameObject BreakLight;

    private Vector3 last;
    private Quaternion lastRot;

    void Start()
    {
        last = transform.position;
        lastRot = transform.rotation;
    }

    void Update()
    {
        // A frame with no elapsed time, such as while paused, is skipped, and last and lastRot
        // keep their old values.
        if (Time.deltaTime == 0)
            return;
        Vector3 v = transform.InverseTransformDirection(transform.position - last);
        // The yaw change times YAngleSpeed gives the steer angle, with the sign flipped when
        // reversing and the result clamped to ±45°. The pivots move 30% of the way toward it each
        // frame. Spin is local forward distance times AngleSpeed: moving 0.1 forward at 50 turns
        // each wheel 5°.
        float g = Mathf.Clamp(Mathf.DeltaAngle(lastRot.eulerAngles.y, transform.rotation.eulerAngles.y) * YAngleSpeed * Mathf.Sign(v.z), -45, 45);
        Quaternion YRot = Quaternion.Lerp(FL.localRotation, Quaternion.Euler(0, g, 0), 0.3f);
        float s = v.z * AngleSpeed;
        FLWheel.Rotate(Vector3.left, s);
        RLWheel.Rotate(Vector3.left, s);
        FRWheel.Rotate(Vector3.right, s);
        RRWheel.Rotate(Vector3.right, s);
        FL.localRotation = YRot;
        FR.localRotation = YRot;
        last = transform.position;
        lastRot = transform.rotation;
    }

    internal void Smoke(bool smoke)
    {
        if (PSSmoke)
            PSSmoke.enableEmission = smoke;
    }

    internal void ClearSmoke()
    {
        if (PSSmoke)
            PSSmoke.Clear();
    }
}
