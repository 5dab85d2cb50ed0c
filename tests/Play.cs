using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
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
    readonly HttpListener service;
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        service = WebService.Start($"http://127.0.0.1:{port}/");
        Environment.SetEnvironmentVariable("GAME_SERVICE", $"http://127.0.0.1:{port}");
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        Console.SetOut(TextWriter.Synchronized(output));
        Restart();
    }

    public void Dispose()
    {
        service.Stop();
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
    protected static JsonNode Player(int id) => WebService.Players[id - 1];
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static string Text(string name) => Find(name).GetComponent<Text>().text;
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
        Do("type Username " + name, "type Password " + password, "click Login LOGIN", "wait 2");
    }

    /// <summary>Signs in, opens the match and waits through the lobby and the countdown.</summary>
    protected static GameObject Race()
    {
        SignIn();
        Do("click Buttons LoadScenePlay", "wait 9.4");
        Assert.True(One<PlayerUI>().Istrue);
        return Find("alice");
    }
}
