/*
 * Settings are read from MyPlayerPrefs and applied at once by LoadSettings. The same static fields
 * are then read by other screens and written back by SaveVolume. Text look-ups come from a
 * Resources text asset that is parsed once and cached. Cars and races are found as Resources
 * prefabs by index. LoadLevel runs its scene change as a coroutine on GameManager and holds
 * RaceEnvironment.isLoading true while it runs, so it needs GameManager.Instance to exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's settings, data look-ups and scene loading.
/// </summary>
public static class GameEnvironment
{
    public static float SoundVolume = 1, MusicVolume = 1, GyroSens = 1, WheelSens = 1, ParticleSettings = 1;
    public static bool FPSHi = true, QualityHi = true, WinMode;
    public static PCQSettings PC_Setting = PCQSettings.Hi;
    internal static Resolution PC_Resolution;

    /// <summary>
    /// Stays null until the first LocalText call and is then built once for the rest of the run.
    /// </summary>
    static Dictionary<string, string> texts;

    public static void LoadSettings()
    {
        SoundVolume = MyPlayerPrefs.GetFloat("SoundVolume", 1);
        MusicVolume = MyPlayerPrefs.GetFloat("MusicVolume", 1);
        GyroSens = MyPlayerPrefs.GetFloat("GyroSens", 1);
        WheelSens = MyPlayerPrefs.GetFloat("WheelSens", 1);
        ParticleSettings = MyPlayerPrefs.GetFloat("ParticleSetting", 1);
        FPSHi = MyPlayerPrefs.GetInt("FPSHi", 1) == 1;
        QualityHi = MyPlayerPrefs.GetInt("QualityHi", 1) == 1;
        PC_Setting = (PCQSettings)MyPlayerPrefs.GetInt("PCSettings", (int)PCQSettings.Hi);
        WinMode = MyPlayerPrefs.GetInt("PCWinMode", 0) == 1;
        PC_Resolution = Screen.currentResolution;
        // The stored form is "WxH": "1920x1080" gives width 1920 and height 1080. The empty
        // default splits into one part, which keeps the current resolution. A part that is not a
        // number makes int.Parse throw.
        string[] r = MyPlayerPrefs.GetString("PCResolution", "").Split('x');
        if (r.Length == 2)
        {
            PC_Resolution.width = int.Parse(r[0]);
            PC_Resolution.height = int.Parse(r[1]);
        }
        // The listener gets half the saved volume, so 1 gives 0.5.
        AudioListener.volume = SoundVolume / 2;
        SetMusicVolume(MusicVolume);
        // Mobile uses the two-step QualityHi choice, and every other platform uses the four PC
        // levels.
        if (Application.isMobilePlatform) SetQuality();
        else SetPCSetting(PC_Setting);
    }

    /// <summary>
    /// Only these four values are written here; the sensitivities, particle and PC settings are not
    /// saved by this method.
    /// </summary>
    public static void SaveVolume()
    {
        MyPlayerPrefs.SetFloat("SoundVolume", SoundVolume);
        MyPlayerPrefs.SetFloat("MusicVolume", MusicVolume);
        MyPlayerPrefs.SetInt("FPSHi", FPSHi ? 1 : 0);
        MyPlayerPrefs.SetInt("QualityHi", QualityHi ? 1 : 0);
        MyPlayerPrefs.Save();
    }

    // Quality levels run 0 (lowest) to 3 (highest): Ultra is 3, Low is 0.
    public static void SetPCSetting(PCQSettings q)
    {
        PC_Setting = q;
        // Hi (1) gives level 2, and Low (3) gives level 0.
        QualitySettings.SetQualityLevel(3 - (int)q);
    }

    public static void SetQuality()
    {
        // Two levels only: 2 when QualityHi is set, otherwise 0.
        QualitySettings.SetQualityLevel(QualityHi ? 2 : 0);
    }

    public static void SetMusicVolume(float v)
    {
        // Nothing happens without a GameManager and its Music source, and the MusicVolume field
        // itself is not changed here.
        if (GameManager.Instance && GameManager.Instance.Music) GameManager.Instance.Music.volume = v;
    }

    public static string LocalText(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            TextAsset t = Resources.Load<TextAsset>("Localization");
            if (t)
                foreach (string line in t.text.Split('\n'))
                {
                    // Each line is "key=value". The key is trimmed, and only a trailing '\r' is
                    // cut from the value, so "Play = Start\r" maps "Play" to " Start". Lines with
                    // no '=' or starting with '=' are skipped, and a repeated key keeps its last
                    // value.
                    int i = line.IndexOf('=');
                    if (i > 0) texts[line.Substring(0, i).Trim()] = line.Substring(i + 1).TrimEnd('\r');
                }
        }
        string s;
        // An unknown key, or a missing asset, gives back the key itself; a null key gives null.
        return key != null && texts.TryGetValue(key, out s) ? s : key;
    }

    public static CarManager GetCarByIdx(int i)
    {
        GameObject car = Resources.Load<GameObject>("Cars/" + i);
        return car ? car.GetComponent<CarManager>() : null;
    }

    public static RaceSetup GetRaceByIdx(int i)
    {
        // This has no checks: a missing RaceList or an index out of range throws.
        return Resources.Load<GameObject>("RaceList").GetComponent<RaceList>().Race[i];
    }

    // Desktop players and the editor share one code (1000); others give their RuntimePlatform number.
    public static int GetPlatform()
    {
        RuntimePlatform p = Application.platform;
        if (Application.isEditor || p == RuntimePlatform.WindowsPlayer || p == RuntimePlatform.OSXPlayer || p == RuntimePlatform.LinuxPlayer)
            return 1000;
        return (int)p;
    }

    public static bool InternetConnected()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static void LoadLevel(string scene, string subScene, GameObject loadingPref)
    {
        GameManager.Instance.StartCoroutine(Loading(scene, subScene, loadingPref));
    }

    static IEnumerator Loading(string scene, string subScene, GameObject loadingPref)
    {
        RaceEnvironment.isLoading = true;
        // The loading screen is kept through the scene change and is destroyed only after the
        // sub-scene has been requested.
        GameObject screen = loadingPref ? Object.Instantiate(loadingPref) : null;
        if (screen) Object.DontDestroyOnLoad(screen);
        // One frame passes between steps: the first lets the loading screen show, and the next,
        // since LoadScene takes effect a frame later, lets the main scene replace the old one
        // before the sub-scene is added to it.
        yield return null;
        SceneManager.LoadScene(scene);
        yield return null;
        if (!string.IsNullOrEmpty(subScene)) SceneManager.LoadScene(subScene, LoadSceneMode.Additive);
        yield return null;
        if (screen) Object.Destroy(screen);
        RaceEnvironment.isLoading = false;
    }
}
