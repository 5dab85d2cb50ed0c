/*
 * Builds each test's world: the constructor starts WebService on a free loopback port, points the
 * game at it and at a temporary prefs file through environment variables, captures console output
 * and starts the game. The helpers wrap Program.Run command lines and read scenes, UI texts and
 * service records. Parallel tests are turned off because these variables, Console and Unity's
 * static state are shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh world: the web service stand-in on a free loopback port,
/// PlayerPrefs in a temporary file, and the start program's scene 0 loaded.
/// </summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// The failing listener exists from the start but is only started by ServiceFails, and Dispose
    /// closes it either way.
    /// </summary>
    readonly HttpListener service, failing = new HttpListener();
    readonly string address;
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        address = $"http://127.0.0.1:{FreePort()}";
        service = WebService.Start(address + "/");
        Environment.SetEnvironmentVariable("GAME_SERVICE", address);
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        // The writer is made synchronized because output may come from threads other than the
        // test's.
        Console.SetOut(TextWriter.Synchronized(output));
        Restart();
    }

    static int FreePort()
    {
        // Port 0 lets the system pick a free port, which is read and then released for the
        // listener to bind.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>
    /// Points the game at a service that answers every request with 500 and a JSON error, or back
    /// at the stand-in.
    /// </summary>
    protected void ServiceFails(bool fails = true)
    {
        // The failing listener starts at most once per test, and later calls only switch the
        // environment variable.
        if (fails && !failing.IsListening)
        {
            failing.Prefixes.Add($"http://127.0.0.1:{FreePort()}/");
            failing.Start();
            new Thread(() =>
            {
                while (failing.IsListening)
                {
                    // Errors are swallowed, including GetContext throwing once the listener
                    // closes, so the loop just checks IsListening again and ends.
                    try
                    {
                        HttpListenerResponse response = failing.GetContext().Response;
                        response.StatusCode = 500;
                        response.OutputStream.Write(Encoding.UTF8.GetBytes("{\"Message\":\"Internal Server Error\"}"));
                        response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }
        // The trailing slash is trimmed so both addresses have the same form as the one built in
        // the constructor.
        Environment.SetEnvironmentVariable("GAME_SERVICE", fails ? failing.Prefixes.Single().TrimEnd('/') : address);
    }

    public void Dispose()
    {
        service.Stop();
        failing.Close();
        File.Delete(prefs);
    }

    protected static void Restart()
    {
        UnityPlayer.Reset();
        Program.Start();
    }

    protected string Output => output.ToString();
    protected static int Scene => SceneManager.GetActiveScene().buildIndex;
    protected static DataLoader Loader => GameObject.Find("DataLoader").GetComponent<DataLoader>();
    /// <summary>
    /// Ids are 1-based, so player 1 is the first record.
    /// </summary>
    protected static JsonNode Player(int id) => WebService.Players[id - 1];
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static string Text(string name) => Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Single throws unless exactly one object of the type exists.
    /// </summary>
    protected static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().Single();

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    protected static void SignIn(string name = "alice", string password = "alice123")
    {
        // Two seconds covers the request plus the roughly one-second delay before the menu loads.
        Do("type Username " + name, "type Password " + password, "click Login LOGIN", "wait 2");
    }

    /// <summary>Signs in, opens the match and waits through the lobby and the countdown.</summary>
    protected static GameObject Race()
    {
        SignIn();
        // 9.4 seconds covers the lobby and the countdown, after which PlayerUI must report Istrue.
        Do("click Buttons LoadScenePlay", "wait 9.4");
        Assert.True(One<PlayerUI>().Istrue);
        return Find("alice");
    }
}
