/*
 * Helpers every test uses. Fresh resets the engine and the static state the game keeps between
 * tests. Build adds the game scene, and Menu and Level go on from it with simulated key presses.
 * Key and Send let 0.4 s of engine time pass after each input, so screen changes finish before the
 * next assert. Serve starts a ScoreServer for tests that need a reachable host.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Shared setup: a clean engine world, own PlayerPrefs file, the player's scene and the remote.
static class H
{
    /// <summary>
    /// A port that was free when checked, with nothing started on it, so requests to this host
    /// fail; it is used where uploads must not reach a server.
    /// </summary>
    public static readonly string Closed = "http://127.0.0.1:" + FreePort() + "/";

    public static void Fresh()
    {
        Engine.Reset();
        // Each test gets its own empty PlayerPrefs file, so stars and levels do not carry over
        // between tests.
        PlayerPrefs.path = Path.GetTempFileName();
        AnimationTool.isPaused = false;
        AnimationTool.timeScale = 1;
        // The tests show JALG.isTV() answering true for 4 and false for 1.
        AndroidJavaObject.uiModeType = 4;
        // Puts JALG's private cached uiModeType back to -2 so the next isTV() asks the device
        // again; otherwise the first answer would be kept across tests.
        typeof(JALG).GetField("uiModeType", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -2);
        JModel.kind = JYDTZLevel.LV1;
    }

    public static void Build()
    {
        Fresh();
        Scene.Build();
        HTTPMng.instance.host = Closed;
        // Runs one frame so the scene's components are set up before the first key press.
        Engine.Frame();
    }

    // Splash skipped with Enter: the main menu shows.
    public static void Menu()
    {
        Build();
        Key(KeyCode.Return);
    }

    // Play -> controller screen -> level select -> level 1.
    public static GAShap[] Level()
    {
        Menu();
        Key(KeyCode.Return, 3);
        return GameObject.Find("Game").GetComponentsInChildren<GAShap>();
    }

    public static void Key(KeyCode k, int n = 1)
    {
        for (; n > 0; n--)
        {
            Engine.Press(k);
            Engine.Run(0.4f);
        }
    }

    public static void Send(string msg, string arg = "")
    {
        GameObject.Find("BlueToothManager").SendMessage(msg, arg);
        Engine.Run(0.4f);
    }

    /// <summary>
    /// Paths are relative to the Canvas; Transform.Find gives null for a missing one, which some
    /// asserts compare against and which makes On throw.
    /// </summary>
    public static Transform Ui(string path) => GameObject.Find("Canvas").transform.Find(path);
    /// <summary>
    /// Uses activeInHierarchy, so a child of a hidden panel counts as off.
    /// </summary>
    public static bool On(string path) => Ui(path).gameObject.activeInHierarchy;
    public static string Sel => EventSystem.current.currentSelectedGameObject?.name;
    public static AudioSource Audio => GameObject.Find("Managers").GetComponent<AudioSource>();

    /// <summary>
    /// Reads the stub Material's private property dictionary; a key that was never set throws
    /// KeyNotFoundException.
    /// </summary>
    public static object Prop(Material m, string key) =>
        ((Dictionary<string, object>)typeof(Material).GetField("properties", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m))[key];

    public static void Near(Vector3 a, Vector3 b) => Assert.True((a - b).magnitude < 1e-3f, a + " != " + b);

    public static string Serve(out HttpListener server)
    {
        var p = FreePort();
        server = ScoreServer.Start(p);
        return "http://127.0.0.1:" + p + "/";
    }

    public static int FreePort()
    {
        // Port 0 lets the system pick a free port, which is read and released at once.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        var p = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return p;
    }
}
