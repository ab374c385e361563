using UnityEngine;

/// <summary>
/// The menu's online event entry; its button shows only with a connection.
/// </summary>
public class OnlineEvent : MonoBehaviour
{
    public static OnlineEvent Instance;
    public GameObject Online;
    public GameObject OnlinePref;

    // Back from an online race or a replay, the menu opens the online screen again.
    void Awake()
    {
        Instance = this;
        if (RaceEnvironment.OpenOnline) OpenOnline();
    }

    public void OpenOnline()
    {
        Instantiate(OnlinePref);
    }

    public void Start()
    {
        if (Online) Online.SetActive(GameEnvironment.InternetConnected());
    }
}
