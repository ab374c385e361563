// The race's drift score counter.
using UnityEngine;

public class Drift_Score : MonoBehaviour
{
    public static Drift_Score Instance;

    void Awake()
    {
        Instance = this;
    }
}
