/*
 * Stores, for one controller, the input axis name used by each game action, and persists that
 * mapping per device. GetGamePad picks a default asset from Resources by device name and platform,
 * then Load overrides its fields with any saved mapping. Load modifies the loaded asset object
 * itself. NeedRemap stays true when nothing was saved, which the caller uses to open the remapping
 * screen. SetAxis changes one binding and saves at once, so the stored string always follows the
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

[CreateAssetMenu]
public class GamePad : ScriptableObject
{
    [System.Serializable]
    public enum Axes { Submit, Cancel, Accel, Brake, HandBrake, Nitro, Pause, Photo, ChangeView, Vertical, Horizontal }

    internal string DeviceName;

    public string Horizontal;
    public string Vertical;

    public string Submit;
    public string Cancel;

    [Space]
    public string Accel;
    public string Brake;
    public string HandBrake;
    public string Nitro;
    public string Pause;
    public string Photo;
    public string ChangeView;

    internal bool NeedRemap;

    /// <summary>
    /// On the editor path the name keeps its case, so its saved key can differ from the upper-cased
    /// key used on devices. For example, on a Windows player a name containing "PS4" loads
    /// "GamePads/WINDOWSPLAYER/PS4", while an unrecognised name loads "GamePads/CUSTOM" for every
    /// platform.
    /// </summary>
    internal static GamePad GetGamePad(string GPname)
    {
        Debug.LogFormat("GamePad = {0}", GPname);
        if (Application.isEditor)
        {
            GamePad k = Resources.Load<GamePad>(@"GamePads/EDITOR");
            k.Load(GPname);
            return k;
        }
        string[] path = { @"GamePads/", Application.platform.ToString().ToUpper() };

        GPname = GPname.ToUpper();

        if (GPname.Contains("PS4"))
        {
            path[1] += @"/PS4";
        }
        else if (GPname.Contains("NIMBUS"))
        {
            path[1] += @"/NIMBUS";
        }
        else
        {
            path[1] = @"GamePads/CUSTOM";
            path[0] = "";
        }

        GamePad K = Resources.Load<GamePad>(string.Concat(path));
        K.Load(GPname);
        return K;
    }

    /// <summary>
    /// A saved string is split on '|' and must have eleven parts in the exact order Save writes
    /// them. An empty or missing entry leaves the asset defaults and NeedRemap true.
    /// </summary>
    internal void Load(string nm)
    {
        DeviceName = nm;
        NeedRemap = true;
        string s = MyPlayerPrefs.GetString(DeviceName + "_GamePad", "");
        if (s == "")
            return;
        string[] A = s.Split('|');
        Submit = A[0];
        Cancel = A[1];
        Accel = A[2];
        Brake = A[3];
        HandBrake = A[4];
        Nitro = A[5];
        Pause = A[6];
        Photo = A[7];
        ChangeView = A[8];
        Vertical = A[9];
        Horizontal = A[10];

        NeedRemap = false;
    }
    /// <summary>
    /// The field order here must match the indexes read in Load, or bindings would swap places
    /// after a reload.
    /// </summary>
    internal void Save()
    {
        string s = "";
        s += Submit + "|";
        s += Cancel + "|";
        s += Accel + "|";
        s += Brake + "|";
        s += HandBrake + "|";
        s += Nitro + "|";
        s += Pause + "|";
        s += Photo + "|";
        s += ChangeView + "|";
        s += Vertical + "|";
        s += Horizontal;

        MyPlayerPrefs.SetString(DeviceName + "_GamePad", s);
    }

    /// <summary>
    /// Any action other than Submit and Cancel that already used k is cleared first, so one input
    /// drives at most one of those actions. Submit and Cancel may still share k with another
    /// action. For example, binding Nitro to "Key3" while Brake is "Key3" leaves Brake empty.
    /// </summary>
    internal void SetAxis(Axes key, string k)
    {
        if (Horizontal == k) Horizontal = "";
        if (Vertical == k) Vertical = "";
        if (Accel == k) Accel = "";
        if (Brake == k) Brake = "";
        if (HandBrake == k) HandBrake = "";
        if (Nitro == k) Nitro = "";
        if (Pause == k) Pause = "";
        if (Photo == k) Photo = "";
        if (ChangeView == k) ChangeView = "";

        switch (key)
        {
            case Axes.Submit: Submit = k; break;
            case Axes.Cancel: Cancel = k; break;
            case Axes.Accel: Accel = k; break;
            case Axes.Brake: Brake = k; break;
            case Axes.HandBrake: HandBrake = k; break;
            case Axes.Nitro: Nitro = k; break;
            case Axes.Pause: Pause = k; break;
            case Axes.Photo: Photo = k; break;
            case Axes.ChangeView: ChangeView = k; break;
            case Axes.Vertical: Vertical = k; break;
            case Axes.Horizontal: Horizontal = k; break;
        }

        Save();
    }

}
