/*
 * A top bar, reachable through the static Instance, that shows the pilot name stored under
 * "CurentName" (or "Anonymous") and opens the register panel only when online. Start loads the
 * saved token into UserService before refreshing and saving. SaveData sends the shown name through
 * UserService.Change only when there is a token, a connection and a UserService instance. It runs
 * at start, after registration and whenever the app is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Pnl_Top : MonoBehaviour
{
    internal static UI_Pnl_Top Instance;
    public UI_Pnl_Register LoginPref;
    public Text PilotName;
    public GameObject LoginBtn;
    public GameObject[] NoInternetObj;

    private void OnDestroy()
    {
        // Clears the static reference so callers holding Instance see null after this object is
        // destroyed.
        Instance = null;
    }

    // Use this for initialization
    void Start()
    {
        Instance = this;
        UserService.Token = MyPlayerPrefs.GetString("Token", "");
        UpdatePilot();
        SaveData();

    }

    internal void UpdatePilot()
    {
        if (OnlineEvent.Instance)
            OnlineEvent.Instance.Start();

        PilotName.text = MyPlayerPrefs.GetString("CurentName", "Anonymous");
        GameEnvironment.InternetConnected();
    }

    internal void SaveData()
    {
        if (!string.IsNullOrEmpty(UserService.Token) && GameEnvironment.InternetConnected() && UserService.Instance)
            UserService.Instance.Change(PilotName.text);
    }

    public void Login()
    {
        if(GameEnvironment.InternetConnected())
            Instantiate(LoginPref.gameObject);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }

    private void OnApplicationPause(bool pause)
    {
        if(pause)
            SaveData();
    }
}
