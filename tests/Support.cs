// What the tests share: a clean engine for each test, the host's way of making UI objects, and the game's server stand-in.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest
{
    protected HostTest() => Host.Reset();

    protected static GameObject UI(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name, typeof(RectTransform));
        g.SetActive(active);
        if (parent) g.transform.SetParent(parent, false);
        return g;
    }

    protected static T UI<T>(string name, Transform parent = null) where T : Component => UI(name, parent).AddComponent<T>();

    /// Runs frames, giving the server time to answer, until the condition holds.
    protected static void RunUntil(Func<bool> done, int ms = 10000)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.ElapsedMilliseconds < ms, "timed out");
            Host.Frame();
            Thread.Sleep(2);
        }
    }
}

/// The game's server stand-in on 127.0.0.1, one fresh process for each test that asks for it.
public sealed class Server : IDisposable
{
    static int next = 5200 + Environment.ProcessId % 500;
    readonly Process process;
    public readonly string Url;

    public Server()
    {
        int port = Interlocked.Increment(ref next);
        Url = "http://127.0.0.1:" + port + "/";
        process = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + " 127.0.0.1:" + port) { RedirectStandardOutput = true });
        process.StandardOutput.ReadLine();
    }

    public void Dispose() => process.Kill();
}
