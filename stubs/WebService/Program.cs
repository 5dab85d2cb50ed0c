// Stand-in for the game's web service: a small HTTP server on the loopback address it is given,
// answering the addresses the game calls from players.json and countries.json. Changes are kept
// in memory while it runs. It serves no payment page.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

public static class WebService
{
    static readonly string[] profileFields = { "gold_count", "gas_count", "points_count", "games_count", "win_count", "gold_collected" };
    public static JsonArray Players { get; private set; }
    static JsonNode countries;

    static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
        Start(prefix);
        Console.WriteLine("Game web service stand-in listening on " + prefix);
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(string prefix)
    {
        Players = Read("players.json").AsArray();
        countries = Read("countries.json");
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    Serve(listener.GetContext());
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static JsonNode Read(string file) => JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, file)));

    static void Serve(HttpListenerContext context)
    {
        NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        string path = context.Request.Url.AbsolutePath;
        JsonNode answer = Answer(path.Substring(path.IndexOf("/api/") + 5), form);
        byte[] body = Encoding.UTF8.GetBytes(answer?.ToJsonString() ?? "Not Found");
        context.Response.StatusCode = answer == null ? 404 : 200;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(body);
        context.Response.Close();
        Console.WriteLine($"{context.Request.HttpMethod} {path} -> {answer?["Response"]}");
    }

    static JsonNode Answer(string route, NameValueCollection form)
    {
        lock (Players)
        {
            JsonNode player = Players.FirstOrDefault(p => p["id"].ToString() == form["user_id"]);
            switch (route)
            {
                case "countriesget":
                    return countries.DeepClone();
                case "login":
                    return Reply(Players.FirstOrDefault(p => (string)p["username"] == form["username"] && (string)p["password"] == form["password"]), "Wrong username or password.");
                case "user/forgotpasword":
                    return Reply(Players.FirstOrDefault(p => (string)p["email"] == form["email"]), "No player has this email.");
                case "user/update/token":
                    if (player != null)
                    {
                        player["device_type"] = form["device_type"];
                        player["device_token"] = form["device_token"];
                    }
                    return Reply(player, "Unknown user.");
                case "user/update/profile":
                    foreach (string field in profileFields.Where(f => player != null && form[f] != null))
                    {
                        player[field] = int.Parse(form[field]);
                    }
                    return Reply(player, "Unknown user.");
                case "user/update/gadgets":
                    string[] ids = (form["gadget_ids"] ?? "").Split(','), quantities = (form["quantities"] ?? "").Split(',');
                    for (int i = 0; player != null && i < Math.Min(ids.Length, quantities.Length); i++)
                    {
                        JsonNode gadget = player["gadgets"].AsArray().FirstOrDefault(g => g["gadget_id"].ToString() == ids[i]);
                        if (gadget != null)
                        {
                            gadget["quantity"] = int.Parse(quantities[i]);
                        }
                    }
                    return Reply(player, "Unknown user.");
                default:
                    return null;
            }
        }
    }

    /// <summary>The player's record without the password, or the refusal and why.</summary>
    static JsonNode Reply(JsonNode player, string why)
    {
        if (player == null)
        {
            return new JsonObject { ["Message"] = why, ["Response"] = "Error", ["Result"] = new JsonObject() };
        }
        JsonObject result = player.DeepClone().AsObject();
        result.Remove("password");
        return new JsonObject { ["Message"] = "Success", ["Response"] = "Success", ["Result"] = result };
    }
}
