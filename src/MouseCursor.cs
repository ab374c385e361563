// Shows or hides the mouse cursor.
using UnityEngine;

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
