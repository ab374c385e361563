// The host's part for the main menu: starts the game's server stand-in on 127.0.0.1, builds the menu scene as the
// editor would hold it, runs its frames for a few seconds and ends. The scripts' log goes to the console.
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        string port = args.Length > 0 ? args[0] : "5123";
        var server = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + " 127.0.0.1:" + port) { RedirectStandardOutput = true });
        try
        {
            // This blocks until the server writes its first line and echoes it, so the menu is
            // built only after the server has printed.
            Console.WriteLine(server.StandardOutput.ReadLine());
            // The builder is registered under the scene's name, and the LoadScene below asks for
            // that name.
            Host.Scene("MainMenu", () => BuildMenu("http://127.0.0.1:" + port + "/"));
            UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
            Host.Run(1f);
            Console.WriteLine("A pad connects.");
            // The joystick list changes between the two runs, so the scripts see no pad for the
            // first second and then one.
            Input.joystickNames = new[] { "Wireless Controller PS4" };
            Host.Run(4f);
            return 0;
        }
        finally { server.Kill(); }
    }

    /// <summary>
    /// A null parent leaves the object at the root. SetParent with false keeps the local values
    /// instead of the world position.
    /// </summary>
    static GameObject UI(string name, Transform parent = null)
    {
        var g = new GameObject(name, typeof(RectTransform));
        if (parent) g.transform.SetParent(parent, false);
        return g;
    }

    /// <summary>
    /// Returns the added component; its object is reached through .gameObject or .transform.
    /// </summary>
    static T UI<T>(string name, Transform parent) where T : Component => UI(name, parent).AddComponent<T>();

    static void BuildMenu(string serverUrl)
    {
        var events = new GameObject("EventSystem");
        events.AddComponent<EventSystem>();
        events.AddComponent<StandaloneInputModule>();
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("UserService").AddComponent<UserService>().ServerUrl = serverUrl;
        new GameObject("RaceRecorder").AddComponent<RaceRecorder>();

        var canvas = UI("Canvas").AddComponent<Canvas>();
        var focus = UI<PointFocus>("PointFocus", canvas.transform);
        focus.Pointer = (RectTransform)UI("Pointer", focus.transform).transform;
        // The setup prefab comes from a builder and has no pads in its list.
        new GameObject("GamePadService").AddComponent<GamePadService>().GamePadSetupPref = Host.Prefab(null, () =>
        {
            var setup = UI<GamePadSetup>("GamePadSetup", null);
            setup.DeviceTxt = UI<Text>("Device", setup.transform);
            setup.CommentTxt = UI<Text>("Comment", setup.transform);
            setup.List = new GamePadInput[0];
            return setup.gameObject;
        });

        var menu = UI<Main_Menu_Controller_New>("MainMenuController", canvas.transform);
        menu.Main_Menu = UI("Main_Menu", canvas.transform);
        var top = UI<UI_Pnl_Top>("Pnl_Top", canvas.transform);
        top.PilotName = UI<Text>("PilotName", top.transform);
        top.LoginBtn = UI("Login", top.transform);
        // With an empty array there are no objects to show for a lost connection.
        top.NoInternetObj = new GameObject[0];
        // Host.Prefab gives a GameObject, so the UI_Pnl_Register component is taken from it for
        // LoginPref.
        top.LoginPref = Host.Prefab(null, () =>
        {
            var reg = UI<UI_Pnl_Register>("Pnl_Register", null);
            reg.ObjLogin = UI("Login", reg.transform);
            reg.ObjRegister = UI("Register", reg.transform);
            reg.ObjRestore = UI("Restore", reg.transform);
            reg.Name = UI<InputField>("Name", reg.ObjRegister.transform);
            reg.ObjError = new Text[3];
            reg.EMail = new InputField[3];
            reg.Pass = new InputField[3];
            // Index 0 is register, 1 is login and 2 is restore. Each tab gets its error text,
            // e-mail and password at the same index, while the name field exists only under
            // register.
            foreach (var (tab, i) in new[] { (reg.ObjRegister, 0), (reg.ObjLogin, 1), (reg.ObjRestore, 2) })
            {
                // The error text sits two levels down: tab, ErrorPanel, Frame, Error.
                reg.ObjError[i] = UI<Text>("Error", UI("Frame", UI("ErrorPanel", tab.transform).transform).transform);
                reg.EMail[i] = UI<InputField>("EMail", tab.transform);
                reg.Pass[i] = UI<InputField>("Password", tab.transform);
            }
            return reg.gameObject;
        }).GetComponent<UI_Pnl_Register>();
    }
}
