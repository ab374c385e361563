/*
 * Sets up a two-week cycle of pro challenge races counted from startEvents. Start works out the
 * week index since that date. Odd weeks, and any time before the start, show a "coming soon"
 * picture and hide the timers. Even weeks pick one of two comma-separated race lists. Each day
 * block then gets its race, its unlock time and the keys of the previous race, and the week's
 * completion states are reset once. WeekEnd supplies the next Monday, which is used for both the
 * end timers and the daily unlocks.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using MelmeFen_CarShop;
using UnityEngine.UI;

public class ProEvents : MonoBehaviour
{

    public UI_Timer[] Timer;
    public RaceBlock[] Days;
    public RaceComplete[] Caps;
    public string[] Race;
    public Image Pic;
    public Sprite[] WeekPic;
    public GameObject ComingSoon;
    /// <summary>
    /// Start is also called again by ProWeekSwitch after it moves this date.
    /// </summary>
    internal DateTime startEvents = new DateTime(2019, 1, 28);
    // Start is called before the first frame update
    internal void Start()
    {
        if (startEvents >= DateTime.Now)
        {

            Pic.sprite = WeekPic[0];
            ComingSoon.SetActive(true);
            foreach(UI_Timer t in Timer){ if (t.transform.parent.gameObject != gameObject) t.transform.parent.gameObject.SetActive(false);}
            return;
        }
        DateTime Now = DateTime.Now;
        // The week index is the number of whole weeks since the start, so 15 days after it gives w
        // = 2.
        TimeSpan t0= Now.Date - startEvents;
        int w=t0.Days/7;
        if (w % 2 != 0)
        {
            // w/2f%2 alternates the two race sets every event week: w=0 uses set 0, w=2 set 1, w=4
            // set 0. A rest week shows the coming week's picture: after set 0 (w=1) it shows set 1.
            if(w/2%2==0)
                Pic.sprite = WeekPic[1];
            else
                Pic.sprite = WeekPic[0];
            ComingSoon.SetActive(true);
            foreach (UI_Timer t in Timer) { if (t.transform.parent.gameObject != gameObject) t.transform.parent.gameObject.SetActive(false); }
            return;
        }
 
        bool initState = false;

        // ProWeek stores the last week index that was set up, so completion states reset only on
        // the first visit of a new week.
        if(PlayerPrefs.GetInt("ProWeek",-1)!=w)
        {
            PlayerPrefs.SetInt("ProWeek", w);
            initState = true;
        }

        foreach (UI_Timer t in Timer) {t.SetEndTime(WeekEnd()); }


        string[] pr=null;
 
        // Only even w reaches this point, so w/2f is always a whole number.
        if (w/2f % 2==0)
        {
            pr = Race[0].Split(',');
            Pic.sprite = WeekPic[0];
        }
        else
        {
            pr = Race[1].Split(',');
            Pic.sprite = WeekPic[1];
        }

        // Each Race string must hold numeric ids, at least as many as Days and Caps have entries.
        int[] prInt = new int[pr.Length];
        for(int i=0;i<pr.Length;i++)
            prInt[i] = int.Parse(pr[i]);
        // Day blocks unlock one day apart from this Monday: the first at Monday 00:00, the second
        // at Tuesday 00:00, and so on.
        DateTime unlock = WeekEnd().AddDays(-7);

        for (int i=0;i<Days.Length;i++)
        {
            RaceBlock td = Days[i];

            td.TimerLock.SetEndTime(unlock);
            unlock = unlock.AddDays(1);
            td.Challenge_ID = prInt[i];
            RaceSetup race = GameEnvironment.GetRaceByIdx(prInt[i]);
            td.GetComponent<Image>().sprite = race.ButtonPic;
            td.GetComponentInChildren<Text>().text = race.Title;
            if (i > 0)
                td.StrBlokers = (prInt[i-1]) + "," + (prInt[i-1]) + "_Normal"+","+ (prInt[i - 1]) + "_Hard";


            if (initState)
            {
                PlayerPrefs.SetInt("Challenge_" + prInt[i] + "_Complete_state", 0);
                PlayerPrefs.SetInt("Challenge_" + prInt[i] + "_Normal_Complete_state", 0);
                PlayerPrefs.SetInt("Challenge_" + prInt[i] + "_Hard_Complete_state", 0);
            }
            Caps[i].Challenge_ID = prInt[i];
            Caps[i].gameObject.SetActive(true);
            Caps[i].Check();
          }
    }

    /// <summary>
    /// Returns midnight of the next Monday. On a Wednesday, DayOfWeek 3 becomes 2, and 7 − 2 gives
    /// 5 days ahead. On a Monday it is 7 days ahead, and on a Sunday 1 day ahead.
    /// </summary>
    DateTime  WeekEnd()
    {
        int week = (int) DateTime.Now.DayOfWeek;
        week--;
        if (week < 0)
            week = 6;
        week = 7-week;
        return DateTime.Today.AddDays(week);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
