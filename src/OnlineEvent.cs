using UnityEngine;

/// <summary>
/// The menu's online event entry; its button shows only with a connection.
/// </summary>
public class OnlineEvent : MonoBehaviour
{
    public static OnlineEvent Instance;
    public GameObject Online;

    void Awake()
    {
        Instance = this;
    }

    public void Start()
    {
        if (Online) Online.SetActive(GameEnvironment.InternetConnected());
    }
}
