using UnityEngine;

/// <summary>
/// The replay drone: follows Target at a varying distance with random drifting offsets, turning and
/// rolling smoothly.
/// </summary>
public class DroneCamera : MonoBehaviour
{
    internal static DroneCamera Instance;
    public Transform Target, CameraPos;
    public PlaySound PlaySound;
    public float dAngle = 3, minSpeed = 5, maxSpeed = 60, minDistance = 6, maxDistance = 20;
    public float UpDistance = 4, DownDistance = 1, UpDownPauseMin = 1, UpDownPauseMax = 3;
    public float LeftRightDistance = 3, ForwardBackDistance = 3, MinMoveTime = 2, MaxMoveTime = 5, RollAngle = 15, RollSmoosh = 2;
    Vector3 offset, goal;
    float moveTimer, upDownTimer, roll;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (PlaySound) PlaySound.Play();
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (!Target || dt == 0) return;
        // New sideways and along offsets every MinMoveTime..MaxMoveTime s, a new height after each up/down pause.
        if ((moveTimer -= dt) <= 0)
        {
            moveTimer = Random.Range(MinMoveTime, MaxMoveTime);
            goal.x = Random.Range(-LeftRightDistance, LeftRightDistance);
            goal.z = Random.Range(-ForwardBackDistance, ForwardBackDistance);
        }
        if ((upDownTimer -= dt) <= 0)
        {
            upDownTimer = Random.Range(UpDownPauseMin, UpDownPauseMax);
            goal.y = Random.Range(-DownDistance, UpDistance);
        }
        offset = Vector3.Lerp(offset, goal, dt);
        // Behind and above the target, kept between minDistance and maxDistance from it.
        Vector3 d = Target.rotation * new Vector3(offset.x, 0, offset.z - (minDistance + maxDistance) / 2) + Vector3.up * (UpDistance + offset.y);
        Vector3 want = Target.position + d.normalized * Mathf.Clamp(d.magnitude, minDistance, maxDistance);
        Vector3 was = transform.position;
        transform.position = Vector3.MoveTowards(was, want, Mathf.Clamp(Vector3.Distance(was, want), minSpeed, maxSpeed) * dt);
        // Banks against its sideways motion.
        float side = transform.InverseTransformDirection(transform.position - was).x / (maxSpeed * dt);
        roll = Mathf.Lerp(roll, -RollAngle * Mathf.Clamp(side, -1, 1), Mathf.Clamp01(RollSmoosh * dt));
        Vector3 look = Target.position - transform.position;
        if (look == Vector3.zero) return;
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(look) * Quaternion.Euler(0, 0, roll), Mathf.Clamp01(dAngle * dt));
    }
}
