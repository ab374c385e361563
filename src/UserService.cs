/*
 * Each public request is sent through Send or directly through Call. The request is posted as JSON
 * to ServerUrl plus a path, and the answer is handed to a callback that raises the matching static
 * event. Call fills in the token, track, version and platform on every request, so Register and
 * Login, which store Token, must come before calls the server ties to an account. Failures go to
 * OnError as "AU.Err." plus a code. Only the first instance is kept and carried across scenes.
 */
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// The game's client of its online server: account, weekly top list, online setup and ghosts;
/// answers arrive on the main thread.
/// </summary>
public class UserService : MonoBehaviour
{
    internal static UserService Instance;
    /// <summary>
    /// Stays empty until a register or login answer sets it; it is static, so it lasts across
    /// scenes.
    /// </summary>
    public static string Token = "";
    public static string track = "";
    public string ServerUrl;
    // Not serialized, so it stays null until the server sends a setup.
    internal RaceSetup OnlineSetup;

    public static event Action<string> OnError;
    public static event Action<UserData> OnRegister, OnLogin, OnChange;
    public static event Action OnGetUserData, OnEMailRestore, OnGetOnlineSetup;
    public static event Action<TopListItem[]> OnGetTopList;
    public static event Action<string> OnGetGhost;

    /// <summary>
    /// One client is shared by every call.
    /// </summary>
    static readonly HttpClient Http = new HttpClient();

    [Serializable]
    public class UserData { public string name; }

    [Serializable]
    public class TopListItem
    {
        public int UserId;
        public string name;
        public int score;
        public int position;
        public bool I_am;
        public string Bonus;
        public PlayerTag Tag;
    }

    [Serializable]
    public class PlayerTag { public int Platform; }

    [Serializable]
    class Request { public string email, password, name, token, track, version; public int platform, id; }

    [Serializable]
    class Answer { public int code = -1; public string token, name, ghost; public TopListItem[] items; }

    void Awake()
    {
        // A later copy destroys its own object, so the first service and its ServerUrl stay in
        // use.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Register(string email, string password, string name)
    {
        Send("register", new Request { email = email, password = password, name = name }, a =>
        {
            // The answer's token replaces the old one and is sent with every later call.
            Token = a.token;
            OnRegister?.Invoke(new UserData { name = a.name });
        });
    }

    public void Login(string email, string password)
    {
        Send("login", new Request { email = email, password = password }, a =>
        {
            Token = a.token;
            OnLogin?.Invoke(new UserData { name = a.name });
        });
    }

    public void Restore(string email)
    {
        Send("restore", new Request { email = email }, a => OnEMailRestore?.Invoke());
    }

    public void Change(string name)
    {
        Send("change", new Request { name = name }, a => OnChange?.Invoke(new UserData { name = a.name }));
    }

    public void GetUserData()
    {
        Send("userdata", new Request(), a =>
        {
            // The name is saved under the key "CurentName", spelled as it is here.
            MyPlayerPrefs.SetString("CurentName", a.name);
            MyPlayerPrefs.Save();
            OnGetUserData?.Invoke();
        });
    }

    public void GetTopList()
    {
        Send("top", new Request(), a => OnGetTopList?.Invoke(a.items));
    }

    public void LoadOnLineSetup(int challengeId)
    {
        // This call skips Send because its body is a RaceSetup, not an Answer.
        StartCoroutine(Call("setup", new Request { id = challengeId }, body =>
        {
            OnlineSetup = JsonUtility.FromJson<RaceSetup>(body);
            OnGetOnlineSetup?.Invoke();
        }));
    }

    public void GetGhost(int userId)
    {
        Send("ghost", new Request { id = userId }, a => OnGetGhost?.Invoke(a.ghost));
    }

    void Send(string path, Request req, Action<Answer> done)
    {
        StartCoroutine(Call(path, req, body => done(JsonUtility.FromJson<Answer>(body))));
    }

    // Every call: POST of the request as JSON, polled each frame until the answer is in.
    IEnumerator Call(string path, Request req, Action<string> done)
    {
        // These fields are overwritten on the passed request each time, so a caller's values for
        // them are lost.
        req.token = Token;
        req.track = track;
        req.version = Application.version;
        req.platform = GameEnvironment.GetPlatform();
        Task<(bool ok, string body)> task = Post(ServerUrl.TrimEnd('/') + "/" + path, JsonUtility.ToJson(req));
        while (!task.IsCompleted) yield return null;
        // A faulted or cancelled task gives "AU.Err.-1". An unsuccessful status uses the body's
        // code, so {"code":3} gives "AU.Err.3".
        if (task.Status != TaskStatus.RanToCompletion)
            OnError?.Invoke("AU.Err.-1");
        else if (task.Result.ok)
            done(task.Result.body);
        else
            OnError?.Invoke("AU.Err." + JsonUtility.FromJson<Answer>(task.Result.body).code);
    }

    static async Task<(bool ok, string body)> Post(string url, string json)
    {
        // ConfigureAwait(false) keeps the continuations off Unity's thread; the Call coroutine
        // only polls the finished task.
        using (HttpResponseMessage r = await Http.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json")).ConfigureAwait(false))
            return (r.IsSuccessStatusCode, await r.Content.ReadAsStringAsync().ConfigureAwait(false));
    }
}
