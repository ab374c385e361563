/*
 * Drives the weekly events screen, its week switch button, the countdown timer and the JDM banner
 * through the test host, and checks sprites, texts, locks and saved PlayerPrefs. Scene registers a
 * four-race RaceList prefab and builds a ProEvents with two day blocks, two completion markers and
 * two timers. It then runs one frame so that setup has run before any assert. Race completion is
 * faked by writing PlayerPrefs flags, so a test sets them before Scene or calls Start again
 * afterwards.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MelmeFen_CarShop;
using Xunit;

public class EventsTests : HostTest
{
    /// <summary>
    /// d and c are handed to ProEvents as Days and Caps, so the test reads the same objects the
    /// screen fills. outer holds a timer that sits outside the screen's hierarchy.
    /// </summary>
    ProEvents ev; RaceBlock[] d = new RaceBlock[2]; RaceComplete[] c = new RaceComplete[2]; GameObject outer;

    /// <summary>
    /// The four races are titled R0 to R3 with challenge IDs 10 to 13, so race index 1 has
    /// challenge ID 11. The JDM test relies on this when it calls Done("11").
    /// </summary>
    static void Races() => Host.Prefab("RaceList", () =>
    {
        var l = UI<RaceList>("RaceList");
        l.Race = Enumerable.Range(0, 4).Select(i => new RaceSetup { Title = "R" + i, ButtonPic = new Sprite(), Challenge_ID = 10 + i }).ToList();
        return l.gameObject;
    });

    static bool On(Component b) => b.GetComponent<Button>().interactable;
    static string Txt(Component b) => b.GetComponentInChildren<Text>().text;
    /// <summary>
    /// Example: Done("0_Hard") writes Challenge_0_Hard_Complete_state = 1.
    /// </summary>
    static void Done(string k) => PlayerPrefs.SetInt("Challenge_" + k + "_Complete_state", 1);

    void Scene(DateTime start, Action more = null)
    {
        Races();
        Host.Build(() =>
        {
            ev = UI<ProEvents>("Ev"); var r = ev.transform;
            ev.startEvents = start;
            ev.Pic = UI<Image>("Pic", r);
            ev.WeekPic = new[] { new Sprite(), new Sprite() };
            ev.ComingSoon = UI("Soon", r, false);
            outer = UI("Out");
            ev.Timer = new[] { UI<UI_Timer>("T", r), UI<UI_Timer>("T", outer.transform) };
            // Each string lists the race indexes for one event week. Week "0,1" fills the blocks
            // with R0 and R1, and week "2,3" fills them with R2 and R3, as the switch test shows.
            ev.Race = new[] { "0,1", "2,3" }; ev.Days = d; ev.Caps = c;
            for (int i = 0; i < 2; i++)
            {
                var b = d[i] = UI<RaceBlock>("D", r);
                b.gameObject.AddComponent<Image>(); b.gameObject.AddComponent<Button>();
                UI<Text>("L", b.transform);
                b.TimerLock = UI<UI_Timer>("TL", b.transform);
                (c[i] = UI<RaceComplete>("C", r)).gameObject.SetActive(false);
                c[i].CompleteObj = UI("Ok", c[i].transform, false);
            }
            // The extra setup runs inside the same build so its objects live in the scene under
            // test.
            more?.Invoke();
        });
        Host.Frame();
    }

    [Fact]
    public void EventWeekFillsDaysLocksAndResetsOnce()
    {
        Done("0");
        Scene(DateTime.Today);
        // Gives this week's Monday. Sunday (0) steps back (0+6)%7 = 6 days, and Wednesday (3)
        // steps back 2.
        var mon = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
        Assert.Same(ev.WeekPic[0], ev.Pic.sprite);
        Assert.False(ev.ComingSoon.activeSelf);
        Assert.Same(GameEnvironment.GetRaceByIdx(1).ButtonPic, d[1].GetComponent<Image>().sprite);
        Assert.Equal("R1", Txt(d[1]));
        // Day 1 is blocked by all three of race 0's completion keys: plain, Normal and Hard.
        Assert.Equal("0,0_Normal,0_Hard", d[1].StrBlokers);
        Assert.Equal(mon.AddDays(1).Ticks, d[1].TimerLock.EndTime);
        Assert.Equal(mon.AddDays(7).Ticks, ev.Timer[1].EndTime);
        Assert.True(c[1].gameObject.activeSelf);
        Assert.False(c[0].CompleteObj.activeSelf);
        Assert.Equal((true, false), (On(d[0]), On(d[1])));

        Done("0"); Done("0_Normal"); Done("0_Hard");
        // Calling Start again re-reads the completion flags.
        ev.Start();
        Assert.True(c[0].CompleteObj.activeSelf);
        // Sets the lock's end relative to now and re-runs the block's Start. An end one hour ahead
        // keeps the block locked, and one an hour past unlocks it.
        bool Timer(int h) { d[1].TimerLock.SetEndTime(DateTime.Now.AddHours(h)); d[1].Start(); return On(d[1]); }
        Assert.False(Timer(1));
        Assert.True(Timer(-1));

        // A non-numeric race index makes Start throw FormatException.
        ev.Race[0] = "0,x";
        Assert.Throws<FormatException>(ev.Start);
    }

    /// <summary>
    /// A start one day ahead, or one week back, both show Coming Soon, hide the timer outside the
    /// screen and leave the blocks empty. A start 14 days back shows the second week.
    /// </summary>
    [Theory, InlineData(1), InlineData(-7)]
    public void ComingSoonBeforeStartAndInRestWeeks(int days)
    {
        Scene(DateTime.Today.AddDays(days));
        Assert.True(ev.ComingSoon.activeSelf);
        Assert.False(outer.activeSelf);
        Assert.Equal("", Txt(d[0]));
    }

    [Fact]
    public void WeekSwitchMovesTwoWeeksBackAndReturns()
    {
        var today = DateTime.Today; GameObject sw = null;
        Scene(today, () => { sw = UI("Sw"); sw.AddComponent<Button>().onClick.AddPersistentListener(sw.AddComponent<ProWeekSwitch>(), "SwitchWeek"); });
        Host.Click(sw);
        // Each click stores startEvents as a tick string. The first click moves it 14 days back,
        // and the second restores today.
        Assert.Equal(today.AddDays(-14).Ticks.ToString(), PlayerPrefs.GetString("startEvents"));
        Assert.Equal("R2", Txt(d[0]));
        Assert.Same(ev.WeekPic[1], ev.Pic.sprite);
        Host.Click(sw);
        Assert.Equal(today.Ticks.ToString(), PlayerPrefs.GetString("startEvents"));
        Assert.Equal("R0", Txt(d[0]));
    }

    [Fact]
    public void TimerShowsBlinksRestartsAndEnds()
    {
        UI_Timer t = null; GameObject b = null, f = null;
        Host.Build(() =>
        {
            t = UI<UI_Timer>("T");
            // 25 h 5 s reads as 01 00 04 after the first frame, because the full day goes to the
            // "1 d" prefix that TimeString shows.
            t.Hours = 25; t.Seconds = 5;
            t.TimeH = UI<Text>("H"); t.TimeM = UI<Text>("M"); t.TimeS = UI<Text>("S");
            t.blink = new[] { b = UI("B", t.transform) };
            f = UI("F");
        });
        Host.Frame();
        Assert.Equal("01 00 04", t.TimeH.text + " " + t.TimeM.text + " " + t.TimeS.text);
        t.TimeString = t.TimeH;
        Host.Frame();
        Assert.Equal("1 d 01:00:04", t.TimeString.text);
        // With seconds hidden, the remaining 1 h 0 min 3 s shows as 01:01, and the blink object is
        // off at this moment.
        t.sec = false;
        Host.Run(0.6f);
        Assert.Equal("1 d 01:01", t.TimeString.text);
        Assert.False(b.activeSelf);

        // 3665 s is 1 h 1 min 5 s. Adding 59 min gives 60 min, which carries into the hour: 2 h 0
        // min 5 s.
        t.ReStart(0, 59, 3665);
        Assert.Equal((2, 0, 5), (t.Hours, t.Minutes, t.Seconds));
        int n = 0;
        t.EndCount.AddListener(() => n++);
        // This zero restart leaves n at 0. After a persistent listener is added and DelOnEnd is
        // set, the next zero restart calls both listeners once, re-enables the blink object and
        // destroys the timer.
        t.ReStart(0, 0, 0);
        Host.Frame();
        Assert.Equal(0, n);
        t.EndCount.AddPersistentListener(f, "SetActive", false);
        t.DelOnEnd = true;
        t.ReStart(0, 0, 0);
        Host.Frame();
        Assert.Equal("00:00:00", t.TimeString.text);
        Assert.True(b.activeSelf);
        Assert.False(f.activeSelf);
        Assert.Equal(1, n);
        Assert.False(t);
    }

    [Fact]
    public void JdmBannerCountsStartsAndShowsPerCompletedRace()
    {
        Races();
        // Each call builds a fresh banner and runs a frame. It returns "P" when the panel opened,
        // then "B" if the banner still exists or "-" if it was destroyed.
        string Menu()
        {
            JDMR_baner j = null; GameObject p = null;
            Host.Build(() => { j = UI<JDMR_baner>("J"); j.Pnl = p = UI("P", j.transform, false); j.raceid = new[] { 1, 2 }; });
            Host.Frame();
            return (p.activeSelf ? "P" : "") + (j ? "B" : "-");
        }
        var seen = Menu() + PlayerPrefs.HasKey("JDM_MM");
        Done("11");
        seen += Menu() + Menu();
        Done("12");
        seen += Menu() + Menu() + Menu();
        // Trace: no completions gives "-" and no JDM_MM key. After race 11 the calls give PB and
        // -. After race 12 they give PB, PB and -.
        Assert.Equal("-FalsePB-PBPB-", seen);
    }
}
