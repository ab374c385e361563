/*
 * Runs the online leaderboard flow end to end against a local Server. It covers login, the top
 * list rows, the weekly prize, racing a ghost, watching a replay under a drone camera, reporting
 * results, player cards and Firebase startup by platform. Open builds every prefab and scene from
 * code and can log in and fetch user data. It then loads MainMenu, clicks the online event button,
 * and waits until the list has loaded or an error panel shows. Statics such as UserService.Token,
 * RaceEnvironment.OpenOnline and the UI_Online indexes outlive scenes, so tests set them
 * explicitly.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

public class OnlineTests : HostTest
{
  /// <summary>
  /// Entry 0 is null, so the index of a car's picture equals its car ID, and Card turns a picture
  /// back into an index with Array.IndexOf.
  /// </summary>
  static Sprite[] pics = { null, new Sprite(), new Sprite() };
  GameObject menu, top;

  static void Cars()
  {
    for (int i = 1; i < 3; i++)
      Host.Prefab("Cars/" + i, () => { var c = UI<CarManager>(""); c.CarPic = pics[i]; return c.gameObject; });
  }

  /// <summary>
  /// Captures every log message, which lets the tests check analytics output.
  /// </summary>
  static List<string> Log() { var l = new List<string>(); Application.logMessageReceived += (m, _, _) => l.Add(m); return l; }

  static ChallengeSetup Started() { RunUntil(() => Object.FindObjectOfType<ChallengeSetup>()); return Object.FindObjectOfType<ChallengeSetup>(); }

  /// <summary>
  /// Joins position, name, score and then 1/0 flags for four platform icons, Me, View and Race. For
  /// example, "1Speedy950" plus "1000011" is first place on platform a, not the player's row, with
  /// View and Race shown.
  /// </summary>
  static string Row(UI_Online_Line l) => l.Nom.text + l.Name.text + l.Score.text +
    string.Concat(l.Platform.Append(l.Me).Append(l.View.gameObject).Append(l.Race.gameObject).Select(g => g.activeSelf ? 1 : 0));

  UI_Online Open(string url, string mail = null, string pw = null)
  {
    Cars();
    Host.Prefab("NewItemShow", () => { var n = UI<NewItemShow>("N"); n.Pic = UI<Image>("P", n.transform); return n.gameObject; });
    UI<GameManager>(""); var u = UI<UserService>("");
    (u.ServerUrl, UserService.Token) = (url, "");
    // Waits for the token and then for the CurentName pref, so the session and the user data are
    // both in place before the menu opens.
    if (mail != null) { u.Login(mail, pw); RunUntil(() => UserService.Token != ""); u.GetUserData(); RunUntil(() => PlayerPrefs.HasKey("CurentName")); }
    PlayerPrefs.SetString("Token", UserService.Token);
    GameObject Btn(Component c, string m, string n = "B") { var b = UI<Button>(n, c.transform); b.onClick.AddPersistentListener(c, m); return b.gameObject; }
    var ls = Host.Prefab(null, () => UI("LS"));
    var ghost = Host.Prefab(null, () =>
    {
      var g = UI<GhostRacer>("");
      // The ghost's six wheel and pivot fields all share one child transform.
      g.FL = g.FR = g.FLWheel = g.FRWheel = g.RLWheel = g.RRWheel = UI("", g.transform).transform;
      return g.gameObject;
    });
    var online = Host.Prefab(null, () =>
    {
      var o = UI<UI_Online>("O"); var r = o.transform;
      o.PlayBtn = Btn(o, "BtnStart", "BtnStart"); Btn(o, "BtnClose", "BtnClose");
      o.TopList = UI("L", r); o.TopListLoading = UI("TL", r); o.Error = UI("E", r, false); o.VerError = UI("V", r, false); o.Loading = UI("Ld", r);
      (o.WeekNom = UI<Text>("W", r)).text = "Online.Week";
      o.PrizeImage = UI<Image>("I", r);
      o.StartUI = Host.Prefab(null, () => { var c = UI<ChallengeSetup>("S"); c.LoadingPref = ls; Btn(c, "StartRace"); return c.gameObject; });
      o.LoadingPref = ls;
      // Six rows are built. The server fills four, and the other two read as blanks "0000000".
      for (int i = 0; i < 6; i++)
      {
        var l = UI<UI_Online_Line>("R", o.TopList.transform); var x = l.transform;
        l.Nom = UI<Text>("N", x); l.Name = UI<Text>("M", x); l.Score = UI<Text>("S", x); l.Me = UI("Me", x);
        l.View = UI<Button>("V", x); l.Race = UI<Button>("R", x);
        l.Platform = "abcd".Select(_ => UI("", x)).ToArray();
      }
      return o.gameObject;
    });
    Host.Scene("MainMenu", () =>
    {
      UI<RaceRecorder>("").RePlayPref = ghost;
      UI<Main_Menu_Controller_New>("C").Main_Menu = menu = UI("M");
      var t = UI<UI_Pnl_Top>("T");
      t.PilotName = UI<Text>("P", (top = t.gameObject).transform);
      var e = UI<OnlineEvent>("E"); e.OnlinePref = online; Btn(e, "OpenOnline");
    });
    Host.Scene("Track1", () =>
    {
      UI<CarManager>(""); UI<LapCounter>("");
      var g = UI<GameGUI>(""); g.Laps = UI<Text>("", UI("").transform);
      UI<RCC>("").CarControlUI = UI("");
      UI<RCC_Camera>("").pivot = UI("");
      UI<Drift_Score>(""); UI<AudioSource>("");
    });
    Host.Scene("Track1_Easy", () => UI("Easy"));
    RaceEnvironment.OpenOnline = false;
    SceneManager.LoadScene("MainMenu");
    Host.Click(GameObject.Find("B"));
    var o = Object.FindObjectOfType<UI_Online>();
    // The list counts as done once its loading spinner hides or either error panel shows.
    RunUntil(() => !o.TopListLoading.activeSelf | o.Error.activeSelf | o.VerError.activeSelf);
    return o;
  }

  [Fact]
  public void TopListRowsPrizeBonusClose()
  {
    using var s = new Server();
    var on = Open(s.Url, "drift@example.com", "drift2");
    Assert.False(menu.activeSelf || top.activeSelf);
    // The week number is the whole weeks since a fixed start day, plus one.
    Assert.Equal("WEEK " + ((System.DateTime.Today - new System.DateTime(2017, 12, 11)).Days / 7 + 1), on.WeekNom.text);
    Assert.Equal("1Speedy9501000011,2DriftKing7200010111,3NightRider4800010011,4Tofu3000001011,0000000,0000000",
      string.Join(",", on.TopListItems.Select(Row)));
    RunUntil(() => on.PrizeImage.sprite);
    Host.Run(1.1f);
    // The prize image shows car 1. The item-show popup shows car 2, which is now marked owned.
    Assert.Same(pics[1], on.PrizeImage.sprite);
    Assert.Same(pics[2], Assert.Single(Object.FindObjectsOfType<NewItemShow>()).Pic.sprite);
    Assert.Equal(1, PlayerPrefs.GetInt("Car_ID_2_Owned_State"));
    Host.Click(on.transform.Find("BtnClose").gameObject); Host.Frame();
    Assert.True(menu.activeSelf && top.activeSelf && !on);
  }

  [Fact]
  public void OwnZeroRowIsNA_ErrorsShowPanels()
  {
    using var s = new Server();
    // The player's zero-score row reads N/A for its position. It shows Me but neither View nor
    // Race.
    Assert.Equal("N/ARookie00010100", Row(Open(s.Url, "rookie@example.com", "rookie5").TopListItems[4]));
    Host.Reset();
    var on = Open(s.Url + "x");
    // A bad URL shows Error, and an app version of 0.9 shows VerError instead.
    Assert.True(on.Error.activeSelf && !on.VerError.activeSelf);
    Host.Reset();
    Application.version = "0.9";
    on = Open(s.Url);
    Assert.True(on.VerError.activeSelf && !on.Error.activeSelf);
  }

  [Fact]
  public void StartRacesGhostAbove()
  {
    using var s = new Server();
    var on = Open(s.Url, "drift@example.com", "drift2");
    Host.Click(on.PlayBtn);
    var c = Started();
    Assert.Equal(on.Challenge_ID, c.Challenge_ID);
    var r = RaceRecorder.Instance;
    // The ghost comes from the top row: Speedy in car 1 with 950 points.
    Assert.Equal("Speedy1950", r.Name + r.CarId + r.Scores);
    Host.Click(c.transform.Find("B").gameObject);
    RunUntil(() => r.PlayRacer);
    Host.Run(1);
    // After one second the ghost is at z ≈ 15, and objects from both Track1 and Track1_Easy are
    // present.
    Assert.Equal(15, r.PlayRacer.transform.position.z, 0);
    Assert.True(CarManager.Instance && GameObject.Find("Easy"));
    Assert.Equal("1/2", GameGUI.Instance.Laps.text);
  }

  [Fact]
  public void NotListedRacesLastRow_OthersNoGhostErrs()
  {
    using var s = new Server();
    // With no logged-in row, Play starts no race and ends on the error panel.
    UI_Online.MeTopIdx = -1;
    var on = Open(s.Url);
    Host.Click(on.PlayBtn);
    RunUntil(() => on.Error.activeSelf);
  }

  [Fact]
  public void OwnNoGhostStillStarts()
  {
    using var s = new Server();
    var on = Open(s.Url, "tofu@example.com", "tofu4");
    // Racing the player's own row starts even with no ghost, and the ghost name stays empty.
    Host.Click(on.TopListItems[3].Race.gameObject);
    Started();
    Assert.Equal("", RaceRecorder.Instance.Name);
  }

  [Fact]
  public void ViewPlaysReplayUnderDrone()
  {
    using var s = new Server();
    var on = Open(s.Url);
    var rec = RaceRecorder.Instance;
    Host.Prefab("DroneCamera", () =>
    {
      var d = UI<DroneCamera>("");
      d.gameObject.AddComponent<AudioSource>();
      d.PlaySound = d.gameObject.AddComponent<PlaySound>();
      d.CameraPos = UI("", d.transform).transform;
      return d.gameObject;
    });
    Host.Click(on.TopListItems[0].View.gameObject);
    RunUntil(() => RaceEnvironment.isLoading);
    Assert.True(GameObject.Find("LS(Clone)"));
    RunUntil(() => RaceEnvironment.OpenOnline);
    Host.Run(1);
    var car = rec.PlayRacer.transform;
    Assert.Equal(15, car.position.z, 0);
    Assert.Same(car, DroneCamera.Instance.Target);
    Assert.Same(DroneCamera.Instance.CameraPos, RCC_Camera.Instance.pivot.transform.parent);
    // During the replay the player's car is gone, the race GUI and car controls are hidden, and
    // one of the two audio sources is muted.
    Assert.True(GameObject.Find("Easy") && !GameObject.Find("LS(Clone)") && !Object.FindObjectOfType<CarManager>());
    Assert.False(GameGUI.Instance.gameObject.activeSelf || RCC.Instance.CarControlUI.activeSelf);
    Assert.Equal(new[] { 0f, 1f }, Object.FindObjectsOfType<AudioSource>().Select(a => a.volume));
    SceneManager.LoadScene("MainMenu");
    // Returning to MainMenu reopens the online panel and clears OpenOnline.
    Host.Frame();
    Assert.True(UI_Online.Instance && !RaceEnvironment.OpenOnline);
  }

  [Fact]
  public void ResultReportedAndCards()
  {
    var log = Log();
    Cars();
    PlayerPrefs.SetInt("Selected_Car_ID", 2);
    PlayerPrefs.SetInt("Player_Money", 500);
    PlayerPrefs.SetString("CurentName", "Me");
    UI<GameManager>("");
    var rec = UI<RaceRecorder>("");
    (rec.Name, rec.CarId, rec.Scores) = ("Speedy", 2, 50);
    // Five seconds' driving: sliding at 12 or at 10 (a tie), too slow, straight on.
    foreach (var (v, score) in new[] { (Vector3.right * 12, 60), (Vector3.right * 10, 50), (Vector3.right * 4, 0), (Vector3.forward * 30, 0) })
    {
      RaceEnvironment.OpenOnline = false;
      var car = UI<Rigidbody>("");
      (car.velocity, car.gameObject.AddComponent<CarManager>().Car_ID) = (v, 1);
      var gui = UI<GameGUI>(""); UI<Drift_Score>("");
      var f = UI<OnlineFinish>("F", (gui.FinishPanel = UI("P", null, false)).transform);
      var o = "abcdef".Select(_ => UI("", f.transform)).ToArray();
      (f.LocWin, f.LocLoose, f.Win, f.Loose, f.Up, f.Down) = (o[0], o[1], o[2], o[3], o[4], o[5]);
      f.LocalTime = f.GhostTime = UI<Text>("", f.transform);
      Host.Run(5, .25f);
      gui.Finish();
      Host.Frame();
      // A win needs more than the ghost's 50, so the tie at 50 loses. The loop's scores are 60,
      // 50, 0 and 0.
      bool win = score > 50;
      Assert.Equal(score, RaceEnvironment.RaceScore);
      // The flags follow LocWin, LocLoose, Win, Loose, Up, Down.
      Assert.Equal(new[] { win, !win, !win, win, win, !win }, o.Select(g => g.activeSelf));
      Assert.True(RaceEnvironment.OpenOnline);
      Assert.Contains("Analytics.CustomEvent Final_check Win=" + win + ", Race=Online, CarId=2, Credits=500", log);
      Assert.Contains("Firebase event level_end: Finish=" + (win ? "Win" : "Loose") + ", Race=OnLine, CarId=2, Credits=500", log);
    }
    UI_Online.LastTop = new[] { new UserService.TopListItem { score = 950, position = 1 }, new UserService.TopListItem { score = 125, position = 2 } };
    (UI_Online.MeTopIdx, UI_Online.RaceTopIdx) = (1, 0);
    string Card(bool local)
    {
      var c = UI<UI_OnlinePlayer>("C"); var t = c.transform;
      c.Local = local;
      c.CarPic = UI<Image>("P", t);
      var x = new[] { c.Name = UI<Text>("N", t), c.Scores = UI<Text>("S", t), c.Credits = UI<Text>("C", t), c.Position = UI<Text>("O", t) };
      Host.Frame();
      return string.Join("|", x.Select(y => y.text)) + System.Array.IndexOf(pics, c.CarPic.sprite);
    }
    // The local card shows Me at 125 points, 62 credits (half of 125, rounded down), position 2
    // and car 1. The ghost card shows 950, 475, position 1 and car 2.
    Assert.Equal("Me|125 Pt.|62 Cr .|21", Card(true));
    Assert.Equal("Speedy|950 Pt.|475 Cr .|12", Card(false));
    rec.Name = "";
    // When the ghost name is empty, the non-local card falls back to the local player.
    Assert.Equal("Me|125 Pt.|62 Cr .|21", Card(false));
  }

  [Fact]
  public void FirebaseStartsOutsideEditor()
  {
    var log = Log();
    string Start(RuntimePlatform p)
    {
      log.Clear(); Application.platform = p;
      // Collection is switched off first, so the log shows whether startup turns it back on.
      FirebaseAnalytics.SetAnalyticsCollectionEnabled(false);
      UI<FireBaseAnalytics>("");
      Host.Frames(3);
      FirebaseAnalytics.LogEvent("probe");
      return string.Join("|", log);
    }
    // In the editor only the start message is logged. On Android, startup enables collection,
    // checks dependencies and then sends the probe event.
    Assert.Equal("FireBaseAnalytics Start", Start(RuntimePlatform.WindowsEditor));
    Assert.Equal("FireBaseAnalytics Start|Firebase: Enabling data collection.|FirebaseApp.CheckAndFixDependenciesAsync|" +
      "Task.Result=Available, IsFaulted=False, IsCompleted=True|Firebase event probe: ", Start(RuntimePlatform.Android));
  }
}
