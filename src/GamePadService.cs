/*
 * Keeps one persistent instance that checks for a controller every two seconds of real time and
 * applies its mapping to UI navigation. On a new connection it raises OnGamePadConnect and loads
 * the GamePad for the last non-empty joystick name. It then opens the remapping prefab when no
 * saved mapping exists, or applies the mapping directly. SetInput runs again after every scene
 * load, because each scene can bring its own EventSystem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GamePadService : MonoBehaviour
{
    internal static GamePadService Instance;

    public GameObject GamePadSetupPref;

    internal static System.Action OnGamePadConnect;
    internal static System.Action OnGamePadDisconnect;

    internal static bool GamePadConnected;

    GamePad CurentGP;

    string LastGamePad;

    internal static void ChangeControl()
    {
        Instance.StartCoroutine(Instance.SetInput());
    }

    private void Start()
    {
        // A later copy is destroyed at once, so the static Instance that CurrentGamePad and
        // ChangeControl rely on stays the first one.
        if (Instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;

        DontDestroyOnLoad(gameObject);

        StartCoroutine(WaitGamePad());
        SceneManager.sceneLoaded += OnScenLoaded;
        // sceneLoaded does not fire for the scene already open, so it is handled by hand here.
        OnScenLoaded(new Scene(), LoadSceneMode.Single);
    }

    private void OnScenLoaded(Scene arg0, LoadSceneMode arg1)
    {
        StartCoroutine(SetInput());
    }

    IEnumerator WaitGamePad()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(2);
            if (!HasGamepad())
            {
                // On disconnect, CurentGP is kept, so the last mapping remains in the input module
                // until another scene load or reconnect.
                if (GamePadConnected)
                {
                    if (OnGamePadDisconnect != null)
                        OnGamePadDisconnect();
                    GamePadConnected = false;
                }
            }
            else if (!GamePadConnected)
            {
                if (OnGamePadConnect != null)
                    OnGamePadConnect();
                GamePadConnected = true;

                CurentGP = GamePad.GetGamePad(LastGamePad);
                if (CurentGP.NeedRemap)
                {
                    Instantiate(GamePadSetupPref);
                }
                else
                    StartCoroutine(SetInput());
            }
        }
    }

    /// <summary>
    /// Does nothing before a gamepad was loaded. It waits frame by frame for an EventSystem, then
    /// writes the axis and button names into its StandaloneInputModule. An empty Horizontal or
    /// Vertical keeps the module's existing axis, but Submit and Cancel are written even when
    /// empty.
    /// </summary>
    IEnumerator SetInput()
    {
        if (!CurentGP) yield break;
        while (!EventSystem.current)
            yield return null;

        StandaloneInputModule inputModule = EventSystem.current.GetComponent<StandaloneInputModule>();

        if (CurentGP.Horizontal != "")
        {
            inputModule.horizontalAxis = CurentGP.Horizontal;
        }
        if (CurentGP.Vertical != "")
            inputModule.verticalAxis = CurentGP.Vertical;

        inputModule.submitButton = CurentGP.Submit;
        inputModule.cancelButton = CurentGP.Cancel;
    }

    /// <summary>
    /// Scans from the last joystick name backwards and records the first non-empty one in
    /// LastGamePad. Empty names can remain in the list for unplugged controllers.
    /// </summary>
    bool HasGamepad()
    {
        LastGamePad = "";
        string[] a = Input.GetJoystickNames();
        if (a == null || a.Length == 0)
            return false;
        for (int i = a.Length - 1; i >= 0; i--)
        {
            if (!string.IsNullOrEmpty(a[i]))
            {
                LastGamePad = a[i];
                return true;
            }
        }
        return false;
    }

    internal static GamePad CurrentGamePad
    {
        get { return Instance.CurentGP; }
    }
}
