// Stand-in for the game's score server: keeps, per device id, the highest stars per level.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class ScoreServer
{
    // Listens on http://127.0.0.1:port/ on a background thread until the listener is stopped;
    // each listener keeps its own stars.
    public static HttpListener Start(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        var store = new Dictionary<string, Dictionary<string, int>>();
        var thread = new Thread(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    Handle(listener.GetContext(), store);
                }
                catch (Exception e)
                {
                    if (listener.IsListening)
                    {
                        Console.WriteLine("error: " + e.Message);
                    }
                }
            }
        });
        thread.IsBackground = true;
        thread.Start();
        return listener;
    }

    // A POSTed form with did and stars ({"1":3,"2":0,...}) is merged, keeping the higher value
    // per level; the answer is that did's stars as the same JSON object.
    static void Handle(HttpListenerContext ctx, Dictionary<string, Dictionary<string, int>> store)
    {
        var req = ctx.Request;
        var form = HttpUtility.ParseQueryString(new StreamReader(req.InputStream).ReadToEnd());
        string did = form["did"];
        Dictionary<string, double> posted = null;
        try
        {
            posted = JsonSerializer.Deserialize<Dictionary<string, double>>(form["stars"]);
        }
        catch (Exception)
        {
        }
        int code = 400;
        string answer = "bad request";
        if (req.HttpMethod == "POST" && did != null && posted != null)
        {
            if (!store.TryGetValue(did, out var held))
            {
                store[did] = held = new Dictionary<string, int>();
            }
            foreach (var p in posted)
            {
                held[p.Key] = Math.Max(held.GetValueOrDefault(p.Key), (int)p.Value);
            }
            code = 200;
            answer = JsonSerializer.Serialize(held);
        }
        Console.WriteLine("{0} {1} did={2} -> {3} {4}", req.HttpMethod, req.Url.AbsolutePath, did, code, answer);
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        ctx.Response.StatusCode = code;
        ctx.Response.ContentType = code == 200 ? "application/json" : "text/plain";
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }
}

static class Program
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
        ScoreServer.Start(port);
        Console.WriteLine("Score server listening on http://127.0.0.1:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }
}
