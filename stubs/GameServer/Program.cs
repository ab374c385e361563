// Stand-in for the game's online server: accounts, the week's top list, online setups and ghosts, seeded from seed.json and kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

class Player { public int Id, Score, Platform; public string Name, Email, Password, Bonus = "", Token; public JsonObject Ghost; }
class Seed { public string MinVersion = "1.0"; public List<Player> Players = new List<Player>(); public Dictionary<string, JsonObject> Setups = new Dictionary<string, JsonObject>(); }
class Req { public string email, password, name, token, track, version; public int platform, id; }
class Fail : Exception { public int Code; public Fail(int code) { Code = code; } }

static class Program
{
    // Error codes sent as {"code": N} with HTTP 400.
    const int EmailTaken = 1, WrongLogin = 2, UnknownEmail = 3, UnknownToken = 4, UnknownChallenge = 5, BadRequest = 6, NoGhost = 400, OldVersion = -3;
    const int TopRows = 6; // the rows the online screen has
    static readonly JsonSerializerOptions Opt = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };
    static Seed Db;

    static void Main(string[] args)
    {
        Db = JsonSerializer.Deserialize<Seed>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), Opt);
        string url = "http://" + (args.Length > 0 ? args[0] : "127.0.0.1:5123").TrimEnd('/') + "/";
        HttpListener http = new HttpListener();
        http.Prefixes.Add(url);
        http.Start();
        Console.WriteLine("GameServer listening on " + url);
        while (true)
        {
            HttpListenerContext ctx = http.GetContext();
            object answer;
            ctx.Response.StatusCode = 200;
            try
            {
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                answer = Handle(ctx.Request.Url.AbsolutePath.Trim('/'), JsonSerializer.Deserialize<Req>(body, Opt));
            }
            catch (Exception e)
            {
                ctx.Response.StatusCode = 400;
                answer = new { code = e is Fail f ? f.Code : BadRequest };
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer as string ?? JsonSerializer.Serialize(answer));
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }

    static object Handle(string path, Req q)
    {
        if (Below(q.version, Db.MinVersion)) throw new Fail(OldVersion);
        Player me = string.IsNullOrEmpty(q.token) ? null : Db.Players.FirstOrDefault(p => p.Token == q.token);
        switch (path)
        {
            case "register":
                if (ByEmail(q.email) != null) throw new Fail(EmailTaken);
                me = new Player { Id = Db.Players.Select(p => p.Id).DefaultIfEmpty().Max() + 1, Name = q.name, Email = q.email, Password = q.password, Platform = q.platform };
                Db.Players.Add(me);
                return Session(me);
            case "login":
                me = ByEmail(q.email);
                if (me == null || me.Password != q.password) throw new Fail(WrongLogin);
                me.Platform = q.platform;
                return Session(me);
            case "restore":
                Player known = ByEmail(q.email) ?? throw new Fail(UnknownEmail);
                Console.WriteLine("Password reminder sent to " + known.Email);
                return new { };
            case "change":
                (me ?? throw new Fail(UnknownToken)).Name = q.name;
                return new { name = me.Name };
            case "userdata":
                return new { name = (me ?? throw new Fail(UnknownToken)).Name };
            case "top":
                var ranked = Db.Players.OrderByDescending(p => p.Score).Select((p, i) => (p, pos: i + 1)).Where(x => x.p.Score > 0 || x.p == me).ToList();
                var top = ranked.Take(TopRows).ToList();
                // The token's player always gets a row: the last one when he ranks below the rows.
                if (me != null && !top.Any(x => x.p == me)) top[top.Count - 1] = ranked.First(x => x.p == me);
                return new { items = top.Select(x => new { UserId = x.p.Id, name = x.p.Name, score = x.p.Score, position = x.pos, I_am = x.p == me, Bonus = x.p.Bonus ?? "", Tag = new { Platform = x.p.Platform } }) };
            case "setup":
                return Db.Setups.TryGetValue(q.id.ToString(), out JsonObject setup) ? setup.ToJsonString() : throw new Fail(UnknownChallenge);
            case "ghost":
                JsonObject ghost = Db.Players.FirstOrDefault(p => p.Id == q.id)?.Ghost ?? throw new Fail(NoGhost);
                return new { ghost = Convert.ToBase64String(Encoding.UTF8.GetBytes(ghost.ToJsonString())) };
            default:
                throw new Fail(BadRequest);
        }
    }

    static Player ByEmail(string email) => Db.Players.FirstOrDefault(p => string.Equals(p.Email, email, StringComparison.OrdinalIgnoreCase));

    static object Session(Player p)
    {
        p.Token ??= Guid.NewGuid().ToString("N");
        return new { token = p.Token, name = p.Name };
    }

    // Compares dotted versions part by part ("1.0.2" against "1.0"); a missing part counts as 0.
    static bool Below(string version, string min)
    {
        int[] a = Parts(version), b = Parts(min);
        for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
        {
            int x = i < a.Length ? a[i] : 0, y = i < b.Length ? b[i] : 0;
            if (x != y) return x < y;
        }
        return false;
    }

    static int[] Parts(string v) => (v ?? "").Split('.').Select(s => int.TryParse(s, out int n) ? n : 0).ToArray();
}
