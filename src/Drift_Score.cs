using UnityEngine;

/// <summary>
/// The race's drift score counter.
/// </summary>
public class Drift_Score : MonoBehaviour
{
    public static Drift_Score Instance;
    public float MinSpeed = 5, MinAngle = 5;
    internal float Score;

    void Awake()
    {
        Instance = this;
    }

    // Points by speed and time while the driven car slides: faster than MinSpeed, its velocity more
    // than MinAngle off its facing.
    void Update()
    {
        Rigidbody car = CarManager.Instance ? CarManager.Instance.GetComponent<Rigidbody>() : null;
        if (!car) return;
        Vector3 v = car.velocity;
        if (v.magnitude > MinSpeed && Vector3.Angle(car.transform.forward, v) > MinAngle)
            Score += v.magnitude * Time.deltaTime;
    }
}
