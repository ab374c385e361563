/*
 * Toggles ProEvents.startEvents between its original value and 14 days earlier. The shift moves
 * the week index by 2, which swaps the race set. It then saves the ticks and rebuilds the events.
 */
using UnityEngine;
using System;

public class ProWeekSwitch : MonoBehaviour
{
    DateTime st;
    ProEvents ev;
    // Start is called before the first frame update
    void Start()
    {
        
        ev = FindObjectOfType<ProEvents>();
        // The original date is captured once, and each SwitchWeek compares against it.
        st = ev.startEvents;
    }

    public void SwitchWeek()
    {
        if (st == ev.startEvents)
        {
            ev.startEvents = ev.startEvents.AddDays(-14);
        }
        else
            ev.startEvents = st;
        PlayerPrefs.SetString("startEvents",ev.startEvents.Ticks.ToString());
        ev.Start();
    }
}
