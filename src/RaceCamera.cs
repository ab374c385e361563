using UnityEngine;

/// <summary>
/// A trackside camera that CameraManager switches to by the target's distance.
/// </summary>
public class RaceCamera : MonoBehaviour
{
    public float Distance = 50;
    public CameraType Type;

    void Start()
    {
        CameraManager.AddCamera(this);
    }
}
