/*
 * Tests the menu's account flow through the test host. Menu builds a scene whose UserService
 * targets a fresh Server's Url, then presses the top panel's Login and keeps the spawned
 * UI_Pnl_Register in r. Press reaches handlers only through a Button whose persistent listener
 * names the method, as a scene click would. Tests fill the register, login and restore tabs, then
 * wait with RunUntil for server replies. Each Server is disposed by using.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountTests : HostTest
{
    /// <summary>
    /// Sp is the account that logs in with "speedy1" under the name Speedy. Pw is the error shown
    /// both for an empty password and for one of 31 characters.
    /// </summary>
    const string Sp = "speedy@example.com", Pw = "Enter a password of at most 30 characters";
    UI_Pnl_Top top; RaceBlock rb; UI_Pnl_NewCar nc; UI_Pnl_Register r;
    static UI_Pnl_Register Reg => Object.FindObjectOfType<UI_Pnl_Register>();
    /// <summary>
    /// Index i picks the tab: 0 register, 1 login, 2 restore.
    /// </summary>
    string E(int i) => r.ObjError[i].text;

    /// <summary>
    /// Each call adds a new Button under c named after the method, so the click reaches c.m only
    /// through that listener. Host.Frame follows so the next check sees the frame after the click.
    /// </summary>
    static void Press(Component c, string m) { var b = UI<Button>(m, c.transform); b.onClick.AddPersistentListener(c, m); Host.Click(b.gameObject); Host.Frame(); }

    // The login prefab
    static GameObject Panel()
    {
        var p = UI<UI_Pnl_Register>("Reg");
        // Edits reach OnNameChange, OnEmailChange or OnPasswordChange on the panel by name, as the
        // prefab's wiring would.
        InputField F(GameObject t, string m) { var f = UI<InputField>(m, t.transform); f.onValueChanged.AddPersistentListener(p, m); return f; }
        // The tab order register, login, restore fixes the indices used by ObjError, EMail and
        // Pass. Name exists only on the register tab.
        var t = new[] { p.ObjRegister = UI("R", p.transform), p.ObjLogin = UI("L", p.transform), p.ObjRestore = UI("S", p.transform) };
        p.Name = F(t[0], "OnNameChange");
        p.ObjError = t.Select(x => UI<Text>("E", UI("F", UI("P", x.transform).transform).transform)).ToArray();
        p.EMail = t.Select(x => F(x, "OnEmailChange")).ToArray();
        p.Pass = t.Select(x => F(x, "OnPasswordChange")).ToArray();
        return p.gameObject;
    }

    // Menu scene; opens the login panel
    Server Menu()
    {
        var s = new Server();
        Host.Prefab("Cars/0", () => new GameObject().AddComponent<CarManager>().gameObject);
        Host.Prefab("New_car", () => new GameObject());
        Host.Build(() =>
        {
            new GameObject().AddComponent<UserService>().ServerUrl = s.Url;
            new GameObject().AddComponent<GameManager>();
            UI<Menu_Buttons>("MB").Money = UI<Text>("M");
            rb = UI<RaceBlock>("RB"); rb.StrBlokers = "7"; rb.Lock = UI("L");
            nc = UI<Button>("NC").gameObject.AddComponent<UI_Pnl_NewCar>(); nc.Id = "C";
            top = UI<UI_Pnl_Top>("Top"); top.PilotName = UI<Text>("P");
            top.LoginPref = Host.Prefab(null, Panel).GetComponent<UI_Pnl_Register>();
        });
        // The first frame runs before Login is pressed, and Reg then finds the panel that Login
        // created.
        Host.Frame();
        Press(top, "Login");
        r = Reg;
        return s;
    }

    [Fact]
    public void RegisterStoresShowsAndSendsName()
    {
        string sent = null;
        // OnChange is static, so the handler is removed after the wait to keep it from firing in
        // later tests.
        System.Action<UserService.UserData> h = d => sent = d.name;
        UserService.OnChange += h;
        using var s = Menu();
        r.Name.text = "Newbie"; r.EMail[0].text = "a@b.c"; r.Pass[0].text = "pw";
        Press(r, "BtnRegister");
        RunUntil(() => sent != null);
        UserService.OnChange -= h;
        // The panel is expected to be gone once registration succeeds.
        Assert.False(r);
        Assert.Equal("Newbie", sent);
        Assert.Equal("Newbie", top.PilotName.text);
        // Pairs in order: Token holds the service token, and the other three keys hold the e-mail,
        // name and password just entered.
        Assert.Equal(new[] { UserService.Token, "a@b.c", "Newbie", "pw" }, new[] { "Token", "CurentEmail", "CurentName", "CurentPassword" }.Select(k => PlayerPrefs.GetString(k)));
    }

    [Fact]
    public void BadLoginErrs_LoginRefreshesMenu()
    {
        using var s = Menu();
        Press(r, "BtnLoginTab");
        r.EMail[1].text = Sp; r.Pass[1].text = "speedy";
        Press(r, "BtnLogin");
        RunUntil(() => E(1) != "");
        Assert.Equal("AU.Err.2", E(1));

        // Set before the good login. The asserts at the end expect the refreshed menu to reflect
        // them: win mode on, money "1", block 7 unlocked and car C's object shown.
        foreach (var k in new[] { "Player_Money", "Challenge_7_Complete_state", "C_Show_State", "PCWinMode" }) PlayerPrefs.SetInt(k, 1);
        r.Pass[1].text = "speedy1";
        Press(r, "BtnLogin");
        RunUntil(() => PlayerPrefs.HasKey("Token"));
        Assert.Equal("Speedy", PlayerPrefs.GetString("CurentName"));
        // After these steps the panel still exists, and it only closes later, which RunUntil waits
        // for.
        Host.Run(.9f); Thread.Sleep(300); Host.Frame();
        Assert.True(r);
        RunUntil(() => !r);
        Assert.Equal("Speedy", top.PilotName.text);
        Assert.True(GameEnvironment.WinMode);
        Assert.Equal("1", Menu_Buttons.Instance.Money.text);
        Assert.True(GameManager.Instance.Current_Shown_Car);
        Assert.False(rb.Lock.activeSelf);
        Assert.True(nc.ActivateObj.activeSelf);
    }

    [Fact]
    public void ChecksSendNothing_RestoreErrsOrCloses()
    {
        using var s = Menu();
        // These checks need no RunUntil, since the errors are already set after the press. A
        // 17-character name and a 31-character password are each one over the limit.
        Press(r, "BtnRegister");
        Assert.Equal("Enter pilot name!", E(0));
        r.Name.text = new string('n', 17); Press(r, "BtnRegister");
        Assert.Equal("The pilot name must be at most 16 characters long", E(0));
        r.Name.text = "Newbie"; r.Pass[0].text = new string('p', 31); Press(r, "BtnRegister");
        Assert.Equal(Pw, E(0));
        Press(r, "BtnLoginTab");
        r.Pass[1].text = ""; Press(r, "BtnLogin");
        Assert.Equal(Pw, E(1));
        Press(r, "BtnRestoreTab");
        // An unknown address gives AU.Err.3. A known one closes the panel and stores no token.
        r.EMail[2].text = "x@y.z"; Press(r, "BtnRestore");
        RunUntil(() => E(2) != "");
        Assert.Equal("AU.Err.3", E(2));
        r.EMail[2].text = Sp; Press(r, "BtnRestore");
        RunUntil(() => !r);
        Assert.False(PlayerPrefs.HasKey("Token"));
    }

    [Fact]
    public void TopShowsPilot_LoginOnline_PauseSaves()
    {
        using var s = Menu();
        r.BtnClose();
        Assert.Equal("Anonymous", top.PilotName.text);
        // 0 is NotReachable, so pressing Login opens no panel. 1 is
        // ReachableViaCarrierDataNetwork, which still lets a login through.
        Application.internetReachability = 0;
        Press(top, "Login");
        Assert.Null(Reg);
        Application.internetReachability = (NetworkReachability)1;
        UserService.Instance.Login(Sp, "speedy1");
        RunUntil(() => UserService.Token != "");
        Press(top, "Login");
        // After logging in and pressing Login again, pausing is expected to save "Anonymous" as
        // the name.
        Host.Send("OnApplicationPause", true);
        RunUntil(() => PlayerPrefs.HasKey("CurentName"));
        Assert.Equal("Anonymous", PlayerPrefs.GetString("CurentName"));
    }

    [Fact]
    public void CheckInternetShowsPanelsOnlyOnline()
    {
        var c = UI("C", null, false).AddComponent<UI_Pnl_CheckInternet>();
        var p = c.NeedInternet = new[] { UI("P") };
        Application.internetReachability = 0;
        // The panel's visibility follows the reachability at the moment the object is activated
        // and again when the component is re-enabled. The value 2 is ReachableViaLocalAreaNetwork.
        c.gameObject.SetActive(true);
        Assert.False(p[0].activeSelf);
        Application.internetReachability = (NetworkReachability)2;
        c.enabled = false; c.enabled = true;
        Assert.True(p[0].activeSelf);
    }
}
