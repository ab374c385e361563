/*
 * Counts down to a wall-clock end time. It shows the time left either in one Text as hh:mm or
 * hh:mm:ss, with a day prefix, or in separate hour, minute and second Texts. Start works out the
 * end time from Hours, Minutes and Seconds unless SetEndTime set noStart. Update recomputes the
 * remaining span each frame until it reaches zero, and then Done fires EndCount, shows the zero
 * text, and may destroy the object. While the timer runs, a coroutine toggles the blink objects
 * every half second of unscaled time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class UI_Timer : MonoBehaviour
{
    public string TimerName;
    public Text TimeString;
    public GameObject Art;
    public bool sec = true;
    public int Hours;
    public int Minutes;
    public int Seconds;
    public bool DelOnEnd;
    public Text TimeH, TimeM, TimeS;

    public GameObject[] blink;
    public string ZeroTime;
    public UnityEvent EndCount;

    /// <summary>
    /// Set by SetEndTime so that a later Start returns at once and keeps the given end time.
    /// </summary>
    [HideInInspector]
    public bool noStart;

    DateTime _endTime;

    TimeSpan _time;

    public bool Stop;

    public int TotalMinutes { get { return (int) _time.TotalMinutes; } }

    /// <summary>
    /// Exposes the end time as ticks; setting it does not clear Stop, so a stopped timer stays
    /// frozen.
    /// </summary>
    public long EndTime
    {
        get { return _endTime.Ticks; }
        set { _endTime = new DateTime(value); }
    }

    /// <summary>
    /// start from current time
    /// </summary>
    /// <param name="st">end time</param>
    internal void SetEndTime(DateTime st)
    {
        noStart = true;
        _endTime = st;
        Stop = false;
    }

    void Start()
    {
        if (noStart) return;
        if (ZeroTime == "")
            ZeroTime = sec ? "00:00:00" : "00:00";
        if (TimeString)
            TimeString.text = ZeroTime;

        _endTime = DateTime.Now;
        _endTime = _endTime.AddHours(Hours);
        _endTime = _endTime.AddMinutes(Minutes);
        _endTime = _endTime.AddSeconds(Seconds);

        _time = _endTime - DateTime.Now;
        ShowTime();
        StopAllCoroutines();
        if (blink.Length != 0)
            StartCoroutine(blinkTimer());
    }

    IEnumerator blinkTimer()
    {
        while (true)
        {
            float t = 0;
            while (t < 0.5f)
            {
                t += Time.unscaledDeltaTime;
                yield return null;
            }
            foreach (var item in blink)
                item.SetActive(!item.activeSelf || Stop);
        }
    }

    void Update()
    {
        if (Stop) return;
        _time = _endTime - DateTime.Now;
        ShowTime();
        // Done sets Stop, so Update returns early from then on and EndCount fires once per
        // countdown.
        if (_time.TotalSeconds <= 0)
            Done();
    }

    void ShowTime()
    {
        int hh = _time.Hours;
        int mm = _time.Minutes;
        int ss = _time.Seconds;
        // Without seconds, leftover seconds round the minute up: 1:04:30 shows 01:05 and 0:59:10
        // carries over to 01:00.
        if (!sec && _time.Seconds != 0)
        {
            if (mm == 59)
            {
                hh++;
                mm = 0;
            }
            else
                mm++;
        }

        if (TimeString)
        {
            if (sec)
                TimeString.text = hh.ToString("00") + ":" + mm.ToString("00") + ":" + ss.ToString("00");
            else
                TimeString.text = hh.ToString("00") + ":" + mm.ToString("00");
            // TimeSpan.Hours wraps at 24, so whole days are shown as a prefix, e.g. 26 h gives "1
            // d 02:00:00".
            if (_time.Days > 0)
                TimeString.text = _time.Days.ToString() + " d " + TimeString.text;
        }
        else
        {
            if (TimeH) TimeH.text = hh.ToString("00");
            if (TimeM) TimeM.text = mm.ToString("00");
            if (TimeS) TimeS.text = ss.ToString("00");
        }
    }

    public void ReStart(TimeSpan st)
    {
        // Days are folded into hours, because the three-part overload only keeps hours, minutes
        // and seconds.
        ReStart((st.Days * 24 + st.Hours), st.Minutes, st.Seconds);
    }

    public void ReStart(int hh, int mm, int ss)
    {
        // Normalizes overflowing parts through total seconds: (0, 90, 75) becomes 5475 s, then 91
        // min and 15 s, then 1 h 31 min 15 s.
        ss += mm * 60 + hh * 3600;
        mm = ss / 60;
        ss -= mm * 60;
        hh = mm / 60;
        mm -= hh * 60;
        Hours = hh;
        Minutes = mm;
        Seconds = ss;
        Stop = false;
        Start();
    }

    void Done()
    {
        Stop = true;

        // GetPersistentEventCount counts only listeners set in the Inspector, so listeners added
        // only by AddListener do not fire.
        if (EndCount.GetPersistentEventCount() > 0)
            EndCount.Invoke();
        if (TimeString)
            TimeString.text = ZeroTime;
        else
        {
            if (TimeH) TimeH.text = "00";
            if (TimeM) TimeM.text = "00";
            if (TimeS) TimeS.text = "00";
        }

        if (blink.Length != 0)
        {
            // Stops the blink coroutine and leaves every blink object visible on the final zero
            // display.
            StopAllCoroutines();
            foreach (var item in blink)
                item.SetActive(true);
        }

        if (DelOnEnd)
            Destroy(gameObject);
    }

    internal void ReStart()
    {
        Start();
    }

    /// <summary>
    /// Disabling a GameObject stops its coroutines, so blinking is restarted here each time the
    /// timer is enabled again.
    /// </summary>
    public void OnEnable()
    {
        StopAllCoroutines();
        if (blink.Length != 0) StartCoroutine(blinkTimer());
    }
}
