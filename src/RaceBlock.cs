using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An event day's race button: locked while its unlock timer runs or a blocker challenge is not
/// complete.
/// </summary>
public class RaceBlock : MonoBehaviour
{
    public UI_Timer TimerLock;
    public int Challenge_ID;
    public string StrBlokers;
    public GameObject Lock;

    public void Start()
    {
        bool locked = TimerLock && !TimerLock.Stop && TimerLock.EndTime > DateTime.Now.Ticks;
        if (!string.IsNullOrEmpty(StrBlokers))
            foreach (string key in StrBlokers.Split(','))
                if (key != "" && MyPlayerPrefs.GetInt("Challenge_" + key + "_Complete_state", 0) != 1)
                    locked = true;
        if (Lock) Lock.SetActive(locked);
        Button b = GetComponent<Button>();
        if (b) b.interactable = !locked;
    }
}
