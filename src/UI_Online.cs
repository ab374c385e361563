/*
 * Drives the weekly online challenge screen: it shows the top list and loads a ghost either to
 * watch as a replay or to race against. UserService answers through static events, so each step
 * subscribes its handlers, sends a request and then unsubscribes once the answer or an error
 * arrives. StartView and StartEvent wait on the TrackIsLoading flag between requests: first the
 * challenge setup, then the ghost track, then the record load. The static MeTopIdx, RaceTopIdx and
 * LastTop keep the list results for UI_OnlinePlayer after the scene changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_Online : MonoBehaviour
{
   

    /// <summary>
    /// Set in Start and cleared in OnDestroy; UI_Online_Line rows call back into the screen through
    /// it.
    /// </summary>
    static internal UI_Online Instance;
    public GameObject TopList, TopListLoading, PlayBtn, Error, VerError, Loading, StartUI;
    public UI_Online_Line[] TopListItems;
    public GameObject LoadingPref;
    /// <summary>
    /// Sent with every LoadOnLineSetup request and handed to the ChallengeSetup that StartEvent
    /// spawns.
    /// </summary>
    public int Challenge_ID = 39;
    public Text WeekNom;
    public Image PrizeImage;
    /// <summary>
    /// The local player's row index in TopListItems, or -1 when the player is not listed.
    /// </summary>
    static internal int MeTopIdx = -1;
    /// <summary>
    /// The index in LastTop, the full unfiltered list, of the ghost chosen by StartRace.
    /// </summary>
    static internal int RaceTopIdx = -1;

    static internal UserService.TopListItem[] LastTop;
    /// <summary>
    /// Filled by GetTrack and cleared again after RaceRecorder.LoadRecord has run.
    /// </summary>
    static public byte[] TrackData;
    /// <summary>
    /// Set true before each request; the success callbacks GetSetup and GetTrack clear it and so
    /// release the wait loops.
    /// </summary>
    bool TrackIsLoading;
    /// <summary>
    /// When true, an "AU.Err.400" ghost error is handled as an empty ghost instead of a failure.
    /// </summary>
    bool LoadingSoloRace;

    /// <summary>
    /// Because the UserService events are static, every handler this class may have added is
    /// removed here. Removing one that was never added does nothing.
    /// </summary>
    void OnDestroy()
    {
        Instance = null;
        if (UI_Pnl_Top.Instance) UI_Pnl_Top.Instance.Show();
        UserService.OnError -= OnTopError;
        UserService.OnGetTopList -= GetTopList;
        UserService.OnError -= SetupError;
        UserService.OnGetOnlineSetup -= GetSetup;
        UserService.OnError -= InetError;
        UserService.OnGetGhost -= GetTrack;
        UserService.OnGetOnlineSetup -= GetCurrentBonus;
        if (Main_Menu_Controller_New.Instance && Main_Menu_Controller_New.Instance.Main_Menu != null)
        {
            Main_Menu_Controller_New.Instance.Main_Menu.SetActive(true);
        }
    }

    void Start()
    {
        RaceEnvironment.OpenOnline = false;
        Main_Menu_Controller_New.Instance.Main_Menu.SetActive(false);
        UI_Pnl_Top.Instance.UpdatePilot();
        UI_Pnl_Top.Instance.Hide();
        Instance = this;
        TopList.SetActive(true);
        TopListLoading.SetActive(true);
        PlayBtn.SetActive(false);
        Loading.SetActive(false);
        Error.SetActive(false);
        // The text is localized before formatting, so the localized string must contain the {0}
        // slot for the week number.
        WeekNom.text = GameEnvironment.LocalText(WeekNom.text);
        System.DateTime start = new System.DateTime(2017, 12, 11); // Moment of Online Start
        // Counts whole days since the fixed start and divides by 7, plus one: 0–6 days gives week
        // 1, 7 days gives week 2, and 20 days gives 20/7 = 2, so week 3.
        int week = (System.TimeSpan.FromTicks(System.DateTime.Today.Ticks - start.Ticks).Days) / 7 + 1;
        WeekNom.text = string.Format(WeekNom.text, week);
        // Until the second fixed day, UserService.track keeps the value it already had.
        if (System.DateTime.Today >= new System.DateTime(2018, 1, 1)) UserService.track = week.ToString();
        UserService.OnError += OnTopError;
        UserService.OnGetTopList += GetTopList;
        UserService.Instance.GetTopList();
    }

    /// <summary>
    /// Removes itself first, so the later setup loads in StartView and StartEvent do not run it
    /// again.
    /// </summary>
    void GetCurrentBonus()
    {
        UserService.OnGetOnlineSetup -= GetCurrentBonus;
        if (UserService.Instance.OnlineSetup == null || PrizeImage == null) return;
        string Bonus = UserService.Instance.OnlineSetup.OnlineBonus;
        if (string.IsNullOrEmpty(Bonus))
        {
            return;
        }
        if(Bonus.StartsWith("CarID"))
        {
            // Substring(6) skips the five letters of "CarID" and one more character, so "CarID_12"
            // gives car 12. A non-numeric rest makes int.Parse throw.
            CarManager car = GameEnvironment.GetCarByIdx(int.Parse(Bonus.Substring(6)));
            PrizeImage.sprite = car.CarPic;
            PrizeImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Handles a failure while the top list is loading. The "AU.Err.-3" code shows VerError and any
    /// other code shows Error; both list handlers are then removed, so a late answer is ignored.
    /// </summary>
    void OnTopError(string err)
    {
        StopAllCoroutines();
        if (Error == null) return;
        if (err == "AU.Err.-3")
            VerError.SetActive(true);
        else
            Error.SetActive(true);
        Loading.SetActive(false);
        UI_Pnl_Top.Instance.UpdatePilot();
        UserService.OnError -= OnTopError;
        UserService.OnGetTopList -= GetTopList;
    }

    /// <summary>
    /// Also called directly with "" when the setup request returned no data. It returns the screen
    /// to the list with the play button hidden.
    /// </summary>
    public void SetupError(string err)
    {
        Debug.LogFormat("Setup Online error = {0}", err);
        if (err == "AU.Err.-3")
            VerError.SetActive(true);
        else
            Error.SetActive(true);
        TopList.SetActive(true);
        PlayBtn.SetActive(false);
        Loading.SetActive(false);
        UI_Pnl_Top.Instance.UpdatePilot();
        UserService.OnError -= SetupError;
        UserService.OnGetOnlineSetup -= GetSetup;
        StopAllCoroutines();
    }
    void GetSetup()
    {
        UserService.OnError -= SetupError;
        UserService.OnGetOnlineSetup -= GetSetup;
        TrackIsLoading = false;
        Debug.LogFormat("Setup Online = {0}", "ok");
    }

    /// <summary>
    /// Plays a ghost as a replay. The steps are: load the challenge setup, wait one real second,
    /// fetch the ghost, load the record, keep RaceRecorder across the scene load and load the
    /// challenge scene. After that, the player's car and race UI are replaced by the replay prefab,
    /// seen through a new drone camera.
    /// </summary>
    internal IEnumerator StartView(int userId)
    {
        TopList.SetActive(false);
        TrackIsLoading = true;
        Loading.SetActive(true);
        UserService.OnError += SetupError;
        UserService.OnGetOnlineSetup += GetSetup;
        UserService.Instance.LoadOnLineSetup(Challenge_ID);
        while (TrackIsLoading) yield return null;
        // Reached only when the setup request returned no data, shown as a setup error.
        if (UserService.Instance.OnlineSetup == null) { SetupError(""); yield break; }
        // WaitForSecondsRealtime runs out even while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(1);
        UserService.OnError += InetError;
        UserService.OnGetGhost += GetTrack;
        TrackIsLoading = true;
        UserService.Instance.GetGhost(userId);
        while (TrackIsLoading) yield return null;
        if (TrackData == null)
        {
            InetError(""); yield break;
        }

        yield return RaceRecorder.Instance.LoadRecord();
        TrackData = null;
        // Without this call, RaceRecorder would be destroyed by the LoadLevel call below together
        // with the menu scene.
        DontDestroyOnLoad(RaceRecorder.Instance.gameObject);
        Loading.SetActive(false);
        RaceSetup setup = UserService.Instance.OnlineSetup;
        // Only the first Complicacy entry's scene is used for replays.
        GameEnvironment.LoadLevel(setup.SceneName, setup.Complicacy[0].SceneName, LoadingPref);
        while (RaceEnvironment.isLoading) yield return null;
        Destroy(CarManager.Instance.gameObject);
        GameGUI.Instance.gameObject.SetActive(false);
        RCC.Instance.CarControlUI.SetActive(false);
        Instantiate(RaceRecorder.Instance.RePlayPref);
        yield return null;
        DroneCamera cam = Instantiate(Resources.Load<GameObject>("DroneCamera")).GetComponent<DroneCamera>();
        cam.Target = RaceRecorder.Instance.PlayRacer.transform;
        // The RCC camera pivot is moved under the drone's CameraPos and given a zero local offset
        // and rotation, so the view sits exactly at the drone.
        RCC_Camera.Instance.pivot.transform.SetParent(cam.CameraPos);
        RCC_Camera.Instance.pivot.transform.localPosition = Vector3.zero;
        RCC_Camera.Instance.pivot.transform.localRotation = Quaternion.identity;
        RCC_Camera.Instance.enabled = false;
        Drift_Score.Instance.enabled = false;
        BlockActivator.DeActivate();
        RaceEnvironment.OpenOnline = true;
        yield return null;
        // Mutes every AudioSource in the scene, then sets only the drone's PlaySound source back
        // to full volume.
        foreach (AudioSource au in GameObject.FindObjectsOfType<AudioSource>())
        {
            au.volume = 0;
        }
        DroneCamera.Instance.PlaySound.pAS.volume = 1f;
    }
    /// <summary>
    /// Fills rows in order and skips entries whose score is 0 unless they are the player's own; j
    /// counts filled rows separately from i. For example, scores [500, 0 (me), 0, 300] fill row 0
    /// with 500, row 1 with me and row 2 with 300.
    /// </summary>
    void GetTopList(UserService.TopListItem[] Top)
    {
        TopListLoading.SetActive(false);
        // A null list has no ghost to race, so the play button is hidden; the challenge setup below
        // is still requested.
        PlayBtn.SetActive(Top != null);
        if (Top != null)
        {
            LastTop = Top;
            // Rows are collected fresh from the children. There must be at least as many rows as
            // shown entries, and at least six for the clean-up loop below.
            TopListItems = GetComponentsInChildren<UI_Online_Line>();
            int j = 0;
            for (int i = 0; i < Top.Length; i++)
            {
                if (Top[i].score != 0 || Top[i].I_am)
                {
                    TopListItems[j].UserId = Top[i].UserId;
                    TopListItems[j].Nom.text = Top[i].position.ToString();
                    TopListItems[j].Name.text = Top[i].name.ToString();
                    TopListItems[j].Score.text = Top[i].score.ToString();
                    TopListItems[j].Me.SetActive(Top[i].I_am);
                    // Only the player's own row with no score hides View and Race, since there is
                    // no run to watch or race.
                    TopListItems[j].View.gameObject.SetActive(!Top[i].I_am || Top[i].score != 0);
                    TopListItems[j].Race.gameObject.SetActive(!Top[i].I_am || Top[i].score != 0);
                    if (Top[i].Tag != null)
                    {
                        // The platform code lights at most one of four icons, and codes 8 and 1
                        // share the first icon.
                        int pl = Top[i].Tag.Platform;
                        TopListItems[j].Platform[0].SetActive((pl == 8 || pl == 1));
                        TopListItems[j].Platform[1].SetActive(pl == 11);
                        TopListItems[j].Platform[2].SetActive(pl == 1000);
                        TopListItems[j].Platform[3].SetActive(pl == 32);
                    }
                    else
                    {
                        TopListItems[j].Platform[0].SetActive(false);
                        TopListItems[j].Platform[1].SetActive(false);
                        TopListItems[j].Platform[2].SetActive(false);
                        TopListItems[j].Platform[3].SetActive(false);
                    }
                    if (Top[i].I_am)
                    {
                        MeTopIdx = j;
                        if (Top[i].score == 0) TopListItems[j].Nom.text = "N/A";

                        // The player's own row takes its icon from the local GetPlatform() instead
                        // of the tag; here only code 8 lights the first icon.
                        TopListItems[j].Platform[0].SetActive(GameEnvironment.GetPlatform() == 8);
                        TopListItems[j].Platform[1].SetActive(GameEnvironment.GetPlatform() == 11);
                        TopListItems[j].Platform[2].SetActive(GameEnvironment.GetPlatform() == 1000);
                        TopListItems[j].Platform[3].SetActive(GameEnvironment.GetPlatform() == 32);
                        Debug.LogFormat("Bonus!!!! : {0}", Top[i].Bonus);
                        if (!string.IsNullOrEmpty(Top[i].Bonus))
                        {
                            // The Bonus uses the same six-character prefix as the setup bonus
                            // before the car number.
                            int carId = int.Parse(Top[i].Bonus.Substring(6));
                            ShowCar(carId);
                        }
                    }
                    j++;
                }
            }
            // Rows whose UserId is still 0 were never filled, so their buttons and icons are
            // hidden; only the first six rows are checked.
            for (int i = 0; i < 6; i++)
            {
                if (TopListItems[i].UserId == 0)
                {
                    TopListItems[i].View.gameObject.SetActive(false);
                    TopListItems[i].Race.gameObject.SetActive(false);
                    foreach(var pls in TopListItems[i].Platform)
                    {
                        pls.SetActive(false);
                    }
                }
            }
        }
        UserService.OnError -= OnTopError;
        UserService.OnGetTopList -= GetTopList;
        // This step runs even when Top is null: the list handlers are removed and the setup is
        // requested to show the prize image.
        UserService.OnGetOnlineSetup += GetCurrentBonus;
        UserService.Instance.LoadOnLineSetup(Challenge_ID);
    }

    /// <summary>
    /// Only acts the first time a bonus car is seen, when its "_Owned_State" key is 0. It then
    /// schedules the new-item popup one real second later and sets the owned, show and main-menu
    /// flags, so later calls with "Car_ID_7" keys already set to 1 do nothing.
    /// </summary>
    void ShowCar(int id)
    {
        var car = GameEnvironment.GetCarByIdx(id);
        if (!car) return;
        string key = "Car_ID_" + id.ToString();
        if (MyPlayerPrefs.GetInt(key + "_Owned_State", 0) == 0)
        {
            StartCoroutine(Show(1, () => { NewItemShow.ShowCar("", car.CarPic); }));
            MyPlayerPrefs.SetInt(key + "_Owned_State", 1);
            MyPlayerPrefs.SetInt(key + "_Show_State", 1);
            MyPlayerPrefs.SetInt("MainMenu_Show_State", 1);
        }
    }

    IEnumerator Show(float t, System.Action proc)
    {
        yield return new WaitForSecondsRealtime(t);
        proc();
    }

    /// <summary>
    /// The list handler is removed only while the list is still loading; OnDestroy removes the
    /// rest.
    /// </summary>
    public void BtnClose()
    {
        if (TopListLoading.activeSelf) UserService.OnGetTopList -= GetTopList;
        Main_Menu_Controller_New.Instance.Main_Menu.SetActive(true);
        Destroy(gameObject);
    }

    /// <summary>
    /// Races the row just above the player's own: MeTopIdx 3 picks row 2, and MeTopIdx 0 clamps to
    /// row 0, the player's own ghost. A player who is not listed races the last row.
    /// </summary>
    public void BtnStart()
    {
        if (MeTopIdx == -1)
        {
            StartRace(TopListItems[TopListItems.Length - 1].UserId); return;
        }
        StartRace(TopListItems[Mathf.Max(0, MeTopIdx - 1)].UserId);
    }

    /// <summary>
    /// Convert.FromBase64String throws on text that is not valid base64. An empty answer leaves
    /// TrackData null, and both paths clear the loading flag.
    /// </summary>
    void GetTrack(string base64)
    {
        Debug.LogFormat("Ghost data = {0}", "Ok");
        if (!string.IsNullOrEmpty(base64))
        {
            TrackData = System.Convert.FromBase64String(base64);
        }
        else
        {
            TrackData = null;
            UI_Pnl_Top.Instance.UpdatePilot();
        }
        UserService.OnGetGhost -= GetTrack;
        UserService.OnError -= InetError;
        TrackIsLoading = false;
    }
    /// <summary>
    /// In a solo race an "AU.Err.400" is passed to GetTrack(""), which clears the flag with no
    /// ghost data, so StartEvent goes on without a ghost.
    /// </summary>
    void InetError(string err)
    {
        if (!LoadingSoloRace || err != "AU.Err.400")
        {
            Debug.LogFormat("Ghost error = {0}", err);
            TopList.SetActive(true);
            Error.SetActive(true);
            PlayBtn.SetActive(false);
            Loading.SetActive(false);
            UI_Pnl_Top.Instance.UpdatePilot();
            UserService.OnGetGhost -= GetTrack;
            UserService.OnError -= InetError;
            StopAllCoroutines();
        }
        else GetTrack("");
    }

    /// <summary>
    /// If no entry in LastTop matches GhostId, RaceTopIdx keeps its previous value.
    /// </summary>
    public void StartRace(int GhostId)
    {
        for (int i = 0; i < LastTop.Length; i++)
            if (LastTop[i].UserId == GhostId)
            {
                RaceTopIdx = i;
                break;
            }
        StartCoroutine(StartEvent(GhostId));
    }


    /// <summary>
    /// Uses the same setup-then-ghost handshake as StartView, but missing ghost data is not an
    /// error here: the start UI opens in either case.
    /// </summary>
    internal IEnumerator StartEvent(int GhostID)
    {
        // A player missing from the list (MeTopIdx -1) is not racing his own ghost.
        LoadingSoloRace = MeTopIdx >= 0 && GhostID == LastTop[MeTopIdx].UserId;
        TopList.SetActive(false);
        Loading.SetActive(true);
        RaceEnvironment.isRace = true;
        UserService.OnError += SetupError;
        UserService.OnGetOnlineSetup += GetSetup;
        TrackIsLoading = true;
        UserService.Instance.LoadOnLineSetup(Challenge_ID);
        while (TrackIsLoading) yield return null;
        if (UserService.Instance.OnlineSetup == null) { SetupError(""); yield break; }
        yield return new WaitForSecondsRealtime(1);
        TrackIsLoading = true;
        UserService.OnGetGhost += GetTrack;
        UserService.OnError += InetError;
        UserService.Instance.GetGhost(GhostID);
        while (TrackIsLoading) yield return null;
        if (TrackData != null)
        {
            yield return RaceRecorder.Instance.LoadRecord();
            DontDestroyOnLoad(RaceRecorder.Instance.gameObject);
            TrackData = null;
        }
        Loading.SetActive(false);
        Instantiate(StartUI, transform).GetComponent<ChallengeSetup>().Challenge_ID = Challenge_ID;
    }
}
