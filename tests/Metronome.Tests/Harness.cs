using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty engine with a data folder of its own; the version check is pointed
// at the version server's stand-in on 127.0.0.1, which answers the same version unless a test says,
// and the language is English.
public abstract class Harness : IDisposable
{
    static readonly int s_port;
    static HttpListener s_server;
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "metronome-test-" + Guid.NewGuid().ToString("N"));

    static Harness()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        s_port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        s_server = VersionServer.start(s_port);
        Environment.SetEnvironmentVariable("METRONOME_API_URL", "http://127.0.0.1:" + s_port + "/metronome/");
    }

    protected Harness()
    {
        Engine.reset(DataFolder);
        VersionServer.Reply = "1.0.0";
        // English, whatever this machine's locale.
        Environment.SetEnvironmentVariable("LC_ALL", "en_US.UTF-8");
    }

    public void Dispose()
    {
        Engine.reset(DataFolder);
        if (!s_server.IsListening) s_server = VersionServer.start(s_port);
        if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
    }

    protected static void serverDown()
    {
        s_server.Close();
    }

    protected static ResidentPrefabs Resident { get { return ResidentPrefabs.getInstance(); } }

    // From scene 0 through the main menu and the loading screen to the metronome, tempo and meter loaded.
    protected static void toPlay()
    {
        Driver.start();
        Driver.wait(4.5f);
    }

    protected static void restart(string dataFolder)
    {
        Engine.reset(dataFolder);
        Driver.start();
    }

    protected static string text(string name)
    {
        GameObject go = Driver.find(name);
        return go == null ? null : go.GetComponent<UILabel>().text;
    }

    protected static bool shown(string name)
    {
        return Driver.find(name) != null;
    }

    protected static int printed(string line)
    {
        return Engine.printed.Count(l => l.EndsWith("] " + line));
    }

    // Runs frames in real time, for what waits on the network.
    protected static void runFor(float seconds, Func<bool> until = null)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds && (until == null || !until()))
        {
            Driver.frame();
            Thread.Sleep(5);
        }
    }
}
