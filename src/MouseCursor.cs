using UnityEngine;

/// <summary>
/// Shows or hides the mouse cursor.
/// </summary>
public class MouseCursor : MonoBehaviour
{
    public static MouseCursor Instance;

    public bool isOn
    {
        get { return Cursor.visible; }
        set { Cursor.visible = value; }
    }

    void Awake()
    {
        Instance = this;
    }
}
