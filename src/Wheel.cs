/*
 * Serializable shop wheel whose hidden flag persists per Id through MyPlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class Wheel
{
    public string Id;
    public GameObject Model;
    public Sprite ShopPic;
    public int Price;
    public bool Hide = true;
    public bool GetHide ()
    {
        // The Hide field supplies the default when nothing is stored yet.
        return MyPlayerPrefs.GetInt ("Wheel_" + Id + "Hide", Hide ? 1 : 0) == 1;
    }

    public void SetHide (bool val)
    {
        Hide = val;
        MyPlayerPrefs.SetInt ("Wheel_" + Id + "Hide", Hide ? 1 : 0);
    }
}
