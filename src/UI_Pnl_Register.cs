/*
 * Drives a panel with register, login and restore tabs that share one email and password, mirrored
 * into each tab's input fields. Buttons validate the input and call UserService; replies come back
 * through UserService events, which Start subscribes and OnDestroy unsubscribes. StartRequest
 * blocks repeat submissions until an error, registration or user-data callback clears it.
 * Registration saves the credentials and closes the panel. Login saves them, waits one real
 * second, requests user data, and onGet then refreshes the top bar, settings, menu car and race
 * blocks before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Pnl_Register : MonoBehaviour
{
    public GameObject ObjLogin;
    public GameObject ObjRegister;
    public GameObject ObjRestore;
    public Text[] ObjError;
    public InputField[] EMail;
    public InputField[] Pass;
    public InputField Name;
    /// <summary>
    /// OnError, OnPasswordChange and OnEmailChange index ObjError, Pass and EMail with this value,
    /// so each array needs an entry for every tab those calls can run on, including index 2 set by
    /// BtnRestoreTab.
    /// </summary>
    byte currentTab; // 0-Reg,1-Log

    string currentEmail;

    public string CurrentEmail
    {
        get => currentEmail;
        // Writing the value copies it into every tab's email field, so switching tabs keeps the
        // typed address.
        set {
            currentEmail = value;
            foreach (var item in EMail)
            {
                item.text = currentEmail;
            }
        }
    }

    string currentPassword;
    public string CurrentPassword
    {
        get => currentPassword;
        set
        {
            currentPassword = value;
            foreach (var item in Pass)
            {
                item.text = currentPassword;
            }
        }
    }

    string currentName;
    public string CurrentName
    {
        get => currentName;
        set
        {
            currentName = value;
            Name.text = currentName;
        }
    }

    public void OnNameChange()
    {
        CurrentName = Name.text;
    }

    /// <summary>
    /// Handles UserService.OnChange: stores the returned name under the same key that
    /// UI_Pnl_Top.UpdatePilot reads, then refreshes that label.
    /// </summary>
    void onChng(UserService.UserData Dat)
    {
        MyPlayerPrefs.SetString("CurentName", Dat.name);
        CurrentName = Dat.name;
        UI_Pnl_Top.Instance.UpdatePilot();
    }

    public void OnPasswordChange()
    {
        // Reads the active tab's field; the setter then copies the value to the other tabs.
        CurrentPassword = Pass[currentTab].text;
    }

    public void OnEmailChange()
    {
        CurrentEmail = EMail[currentTab].text;
    }

    // Use this for initialization
    void Start()
    {
        // The register tab is shown first; the stored values read below then fill every tab's
        // fields.
        BtnRegisterTab();

        UserService.OnError += OnError;
        UserService.OnRegister += onReg;
        UserService.OnLogin += onLog;
        UserService.OnChange += onChng;
        UserService.OnGetUserData += onGet;
        UserService.OnEMailRestore += onEMail;

        CurrentEmail = MyPlayerPrefs.GetString("CurentEmail", "");
        CurrentName = MyPlayerPrefs.GetString("CurentName", "");
        CurrentPassword = MyPlayerPrefs.GetString("CurentPassword", "");
    }

    private void OnDestroy()
    {
        UserService.OnError -= OnError;
        UserService.OnRegister -= onReg;
        UserService.OnLogin -= onLog;
        UserService.OnChange -= onChng;
        UserService.OnGetUserData -= onGet;
        UserService.OnEMailRestore -= onEMail;
    }

    void onEMail()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Hides every error box (the grandparent of each error Text), then shows only the active tab's
    /// box if a message is given, so "" just clears errors. Clearing StartRequest here lets any
    /// reported error re-enable submission.
    /// </summary>
    void OnError(string TextErr = "")
    {
        foreach (var item in ObjError)
            item.transform.parent.parent.gameObject.SetActive(false);

        if (TextErr != "")
        {
            ObjError[currentTab].text = TextErr;
            ObjError[currentTab].transform.parent.parent.gameObject.SetActive(true);
        }
        StartRequest = false;
    }

    public void BtnLoginTab()
    {
        currentTab = 1;
        ObjRegister.SetActive(false);
        ObjRestore.SetActive(false);
        ObjLogin.SetActive(true);
    }

    public void BtnRegisterTab()
    {
        currentTab = 0;
        ObjRegister.SetActive(true);
        ObjRestore.SetActive(false);
        ObjLogin.SetActive(false);
    }

    public void BtnRestoreTab()
    {
        currentTab = 2;
        ObjRegister.SetActive(false);
        ObjRestore.SetActive(true);
        ObjLogin.SetActive(false);
    }

    public void BtnClose()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Set before each register or login request and cleared by OnError, onReg or onGet, so double
    /// taps do not send duplicate requests.
    /// </summary>
    bool StartRequest;

    public void BtnRegister()
    {
        if (StartRequest) return;

        OnError("");

        // Checks run in order and stop at the first failure: the name must be 1 to 16 characters
        // and the password 1 to 30.
        if (CurrentName == "")
        {
            OnError("Enter pilot name!");
            return;
        }
        if (CurrentName.Length > 16)
        {
            OnError(GameEnvironment.LocalText("AU.Err.Name"));
            return;
        }
        if (CurrentPassword.Length > 30 || CurrentPassword == "")
        {
            OnError(GameEnvironment.LocalText("AU.Err.Password"));
            return;
        }

        StartRequest = true;
        UserService.Instance.Register(CurrentEmail, CurrentPassword, CurrentName);
    }

    void onReg(UserService.UserData Dat)
    {
        MyPlayerPrefs.SetString("Token", UserService.Token);
        MyPlayerPrefs.SetString("CurentEmail", CurrentEmail);
        MyPlayerPrefs.SetString("CurentName", CurrentName);
        MyPlayerPrefs.SetString("CurentPassword", CurrentPassword);
        MyPlayerPrefs.Save();
        UI_Pnl_Top.Instance.UpdatePilot();
        // Destroy takes effect at the end of the frame, so SaveData and the flag reset below still
        // run.
        Destroy(gameObject);
        UI_Pnl_Top.Instance.SaveData();
        StartRequest = false;
    }

    public void BtnLogin()
    {
        // Same password rule as registration; no name is needed because onLog takes it from the
        // server reply.
        if (CurrentPassword.Length > 30 || CurrentPassword == "")
        {
            OnError(GameEnvironment.LocalText("AU.Err.Password"));
            return;
        }
        if (StartRequest) return;

        OnError("");
        StartRequest = true;
        UserService.Instance.Login(CurrentEmail, CurrentPassword);
    }

    void onLog(UserService.UserData Dat)
    {
        MyPlayerPrefs.SetString("Token", UserService.Token);
        // The server's name replaces whatever was typed, and is saved below under the key the top
        // bar reads.
        CurrentName = Dat.name;
        MyPlayerPrefs.SetString("CurentEmail", CurrentEmail);
        MyPlayerPrefs.SetString("CurentName", CurrentName);
        MyPlayerPrefs.SetString("CurentPassword", CurrentPassword);
        MyPlayerPrefs.Save();

        // StartRequest stays set until onGet, so login cannot be pressed again while user data is
        // pending.
        StartCoroutine(LoadData());
    }

    System.Collections.IEnumerator LoadData()
    {
        // Real-time wait, so a paused or slowed Time.timeScale does not delay the request.
        yield return new WaitForSecondsRealtime(1f);
        UserService.Instance.GetUserData();
    }


    void onGet()
    {
        UI_Pnl_Top.Instance.UpdatePilot();
        GameEnvironment.LoadSettings();
        GameManager.Instance.Start();
        GameManager.Instance.Main_Menu_Car_Spawn();
        Menu_Buttons.Instance.Start();

        // Start and OnEnable are called by hand on existing scene objects so they set themselves
        // up again after the new user data.
        foreach (RaceBlock item in FindObjectsOfType<RaceBlock>())
            item.Start();
        foreach (UI_Pnl_NewCar item in FindObjectsOfType<UI_Pnl_NewCar>())
            item.OnEnable();


        Destroy(gameObject);
        StartRequest = false;
    }

    /// <summary>
    /// Unlike register and login, this request is not guarded by StartRequest; onEMail closes the
    /// panel when it succeeds.
    /// </summary>
    public void BtnRestore()
    {
        OnError("");
        UserService.Instance.Restore(CurrentEmail);
    }

    public void BtnPrivacy()
    {
        Application.OpenURL("http://www.gamestudio.example/privacy_policy/");
    }

}
