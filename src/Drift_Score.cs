using UnityEngine;

/// <summary>
/// The race's drift score counter.
/// </summary>
public class Drift_Score : MonoBehaviour
{
    public static Drift_Score Instance;

    void Awake()
    {
        Instance = this;
    }
}
