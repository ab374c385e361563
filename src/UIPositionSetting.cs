using UnityEngine;

/// <summary>
/// An on-screen control the player can move; its position is saved as "<name>_PosX"/"<name>_PosY".
/// </summary>
public class UIPositionSetting : MonoBehaviour
{
    public static void SettingPos()
    {
        foreach (UIPositionSetting u in FindObjectsOfType<UIPositionSetting>())
        {
            Vector3 p = u.transform.localPosition;
            u.transform.localPosition = new Vector3(MyPlayerPrefs.GetFloat(u.name + "_PosX", p.x), MyPlayerPrefs.GetFloat(u.name + "_PosY", p.y), p.z);
        }
    }
}
