// Stands in for the Realistic Car Controller package: its components as plain fields, no vehicle physics.
using UnityEngine;

public class RCC : MonoBehaviour
{
    public static RCC Instance;
    public GameObject CarControlUI;
    void Awake() { Instance = this; }
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
    public float gasInput, brakeInput, steerInput, handbrakeInput;
    public float steerAngle = 40, highspeedsteerAngle = 15, highspeedsteerAngleAtspeed = 100;
    public bool ABS, TCS, ESP;
}

public class RCC_UIController : MonoBehaviour
{
    public bool pressing;
}

public class RCC_Camera : MonoBehaviour
{
    public static RCC_Camera Instance;
    public GameObject pivot;
    void Awake() { Instance = this; }
}

public class RCC_Settings : ScriptableObject
{
    static RCC_Settings instance;
    /// <summary>
    /// This stub makes a fresh settings object with default values, while the package loads its
    /// settings asset from Resources.
    /// </summary>
    public static RCC_Settings Instance { get { if (!instance) instance = (RCC_Settings)CreateInstance(typeof(RCC_Settings)); return instance; } }
    public float gyroSensitivity = 1;
}
