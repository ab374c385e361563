/*
 * Runs the PC pause menu. OnEnable fills the sliders, resolution list, window toggle and quality
 * toggles from GameEnvironment. Each handler applies its change and stores it with MyPlayerPrefs.
 * Leaving through any button restores normal time scale, destroys the menu and hides the cursor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePausePC : MonoBehaviour
{
    public Slider Sound;
    public Slider Music;
    public Dropdown Resolution;

    public Toggle WinMode;

    public Toggle Ultra;

    public Toggle Hi;

    public Toggle Medium;

    public Toggle Low;

    void OnEnable()
    {
        MouseCursor.Instance.isOn = true;
        Sound.value = GameEnvironment.SoundVolume;
        Music.value = GameEnvironment.MusicVolume;
        string curr = string.Format("{0}x{1}", GameEnvironment.PC_Resolution.width, GameEnvironment.PC_Resolution.height);
        List<string> seen = new List<string>();
        // Screen.resolutions can list one size several times at different refresh rates, so each
        // width-by-height string is added once. The dropdown selects the entry that matches the
        // stored resolution.
        foreach (Resolution r in Screen.resolutions)
        {
            string s = string.Format("{0}x{1}", r.width, r.height);
            if (!seen.Contains(s))
            {
                seen.Add(s);
                Resolution.options.Add(new Dropdown.OptionData(s));
                if (s == curr)
                    Resolution.value = Resolution.options.Count - 1;
            }
        }

        WinMode.isOn = GameEnvironment.WinMode;

        Ultra.isOn = GameEnvironment.PC_Setting == PCQSettings.Ultra;
        Hi.isOn = GameEnvironment.PC_Setting == PCQSettings.Hi;
        Medium.isOn = GameEnvironment.PC_Setting == PCQSettings.Medium;
        Low.isOn = GameEnvironment.PC_Setting == PCQSettings.Low;
    }

    /// <summary>
    /// Toggle events fire for the toggle switched off as well as for the one switched on, so only
    /// the newly checked one continues. The value of q is cast straight to PCQSettings, so the
    /// order 0 to 3 here must match that enum.
    /// </summary>
    public void SetQuality(int q)
    {
        switch (q)
        {
            case 0: if (!Ultra.isOn) return; break;
            case 1: if (!Hi.isOn) return; break;
            case 2: if (!Medium.isOn) return; break;
            case 3: if (!Low.isOn) return; break;
        }

        if ((int)GameEnvironment.PC_Setting != q)
        {
            GameEnvironment.SetPCSetting((PCQSettings)q);
            MyPlayerPrefs.SetInt("PCSettings", q);
        }
    }

    public void SetWinMode()
    {
        GameEnvironment.WinMode = WinMode.isOn;
        // WinMode true means windowed. When it equals Screen.fullScreen, the screen is in the
        // other mode and must switch. For example, WinMode turned on while full screen calls
        // SetResolution with fullscreen false.
        if (GameEnvironment.WinMode == Screen.fullScreen)
            Screen.SetResolution(GameEnvironment.PC_Resolution.width, GameEnvironment.PC_Resolution.height, !GameEnvironment.WinMode);
        MyPlayerPrefs.SetInt("PCWinMode", GameEnvironment.WinMode ? 1 : 0);
    }

    public void SetResolution()
    {
        // The caption is parsed from its "WxH" text: "1920x1080" gives width 1920 and height 1080.
        // PC_Resolution is updated even when the early return skips applying and saving.
        string a = Resolution.captionText.text;
        string[] s = a.Split('x');
        GameEnvironment.PC_Resolution.width = int.Parse(s[0]);
        GameEnvironment.PC_Resolution.height = int.Parse(s[1]);
        if (GameEnvironment.PC_Resolution.width == Screen.currentResolution.width && GameEnvironment.PC_Resolution.height == Screen.currentResolution.height)
            return;
        Screen.SetResolution(GameEnvironment.PC_Resolution.width, GameEnvironment.PC_Resolution.height, !GameEnvironment.WinMode);
        MyPlayerPrefs.SetString("PCResolution", a);
    }

    public void SetSoundVolume(string Type)
    {
        switch (Type)
        {
            // Music volume is applied to playback at once, while sound volume is only stored. Both
            // are saved.
            case @"Sound": GameEnvironment.SoundVolume = Sound.value; break;
            case @"Music":
                GameEnvironment.MusicVolume = Music.value;
                GameEnvironment.SetMusicVolume(GameEnvironment.MusicVolume);
                break;
        }
        GameEnvironment.SaveVolume();
    }

    public void ButtonResume()
    {
        GameGUI.Pause = false;
        RCC.Instance.CarControlUI.SetActive(true);
        Time.timeScale = 1;
        // The listener plays at half the stored sound volume while driving.
        AudioListener.volume = GameEnvironment.SoundVolume / 2;

        GameGUI.Instance.Top.SetActive(true);
        GameGUI.Instance.ShootCamBtn.SetActive(true);

        Close();
    }

    public void Close()
    {
        Time.timeScale = 1;
        Destroy(gameObject);
        MouseCursor.Instance.isOn = false;
    }

    public void ButtonToMainMenu()
    {
        GameGUI.Instance.ButtonToMainMenu();
        Close();
    }

    public void ButtonRestart()
    {
        GameGUI.Instance.ButtonRestart();
        Close();
    }
}
