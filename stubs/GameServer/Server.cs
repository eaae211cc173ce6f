// Stand-in for the game's server: the HTTP endpoints (actions/global.php, user.php, game.php, terms.php,
// location.php) that the game's scripts post forms to. Users and games live in memory; the settings
// (jackpot, offline message, bonus, location state, payment method, terms, top scores) come from an
// optional JSON file or a Settings object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public class OfflineInfo { public string Title = ""; public string Message = ""; }

    public class TopScore { public string Username; public string Score; public string Date; }

    public class Settings
    {
        public string Jackpot = "$1,000";
        public OfflineInfo Offline;        // null: online
        // The bonus fields (multiplier, jackpot, original_jackpot, individual_bonus_share_*) as the server sends them;
        // null: no bonus.
        public Dictionary<string, string> Bonus;
        public string State = "Nevada";
        public bool Legal = true;
        public string PaymentMethod = "";  // "": none
        public string Terms = "These are the terms and conditions of play.";
        public List<TopScore> TopScores = new List<TopScore> {
            new TopScore { Username = "ace", Score = "27", Date = "3.14.2026" },
            new TopScore { Username = "bo", Score = "9", Date = "2.1.2026" } };

        /// <summary>Reads a settings JSON file; every field is optional.</summary>
        public static Settings Load(string file)
        {
            var s = new Settings();
            if (string.IsNullOrEmpty(file)) return s;
            using var doc = JsonDocument.Parse(File.ReadAllText(file));
            JsonElement root = doc.RootElement, e;
            if (root.TryGetProperty("jackpot", out e)) s.Jackpot = Text(e);
            if (root.TryGetProperty("offline", out e) && e.ValueKind == JsonValueKind.Object)
                s.Offline = new OfflineInfo { Title = Field(e, "title"), Message = Field(e, "message") };
            if (root.TryGetProperty("bonus", out e) && e.ValueKind == JsonValueKind.Object)
                s.Bonus = e.EnumerateObject().ToDictionary(p => p.Name, p => Text(p.Value));
            if (root.TryGetProperty("state", out e)) s.State = Text(e);
            if (root.TryGetProperty("legal", out e)) s.Legal = e.ValueKind == JsonValueKind.True || Text(e).ToLowerInvariant() == "true";
            if (root.TryGetProperty("payment_method", out e)) s.PaymentMethod = Text(e);
            if (root.TryGetProperty("terms", out e)) s.Terms = Text(e);
            if (root.TryGetProperty("top_scores", out e) && e.ValueKind == JsonValueKind.Array)
                s.TopScores = e.EnumerateArray().Select(t => new TopScore {
                    Username = Field(t, "username"), Score = Field(t, "score"), Date = Field(t, "date") }).ToList();
            return s;
        }

        static string Field(JsonElement obj, string name) => obj.TryGetProperty(name, out var v) ? Text(v) : "";
        static string Text(JsonElement v) => v.ValueKind == JsonValueKind.String ? v.GetString()
            : v.ValueKind == JsonValueKind.Null ? "" : v.GetRawText();
    }

    public class Server
    {
        class User { public string Name, Key, FacebookUid; public int Best = -1; public string BestDate; }
        class Game { public int Id; public string UserKey; public string[] Board = new string[34]; public int Waiting; public bool Finished; }

        public string Url;
        readonly Settings settings;
        readonly HttpListener listener = new HttpListener();
        readonly List<User> users = new List<User>();
        readonly Dictionary<int, Game> games = new Dictionary<int, Game>();
        readonly List<TopScore> topScores;
        readonly Random random = new Random();
        readonly object gate = new object();
        int nextGameId = 1;

        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        Server(string url, Settings s)
        {
            Url = url.EndsWith("/") ? url : url + "/";
            settings = s ?? new Settings();
            topScores = settings.TopScores.Select(t => new TopScore { Username = t.Username, Score = t.Score, Date = t.Date }).ToList();
        }

        public static Server Start(string url, string settingsFile = null) => Start(url, Settings.Load(settingsFile));

        public static Server Start(string url, Settings settings)
        {
            var server = new Server(url, settings);
            server.listener.Prefixes.Add(server.Url);
            server.listener.Start();
            new Thread(server.Loop) { IsBackground = true, Name = "GameServer" }.Start();
            return server;
        }

        public void Stop() => listener.Close();

        public static void Main(string[] args)
        {
            string url = "http://127.0.0.1:8033/", file = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--urls") url = args[++i].Split(';')[0];
                else if (args[i] == "--settings") file = args[++i];
            }
            var server = Start(url, file);
            Console.WriteLine("listening on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; } // listener stopped
                try
                {
                    string reply;
                    if (ctx.Request.HttpMethod != "POST") reply = "ok";
                    else
                    {
                        string body;
                        using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                        var form = ParseForm(body);
                        string endpoint = ctx.Request.Url.AbsolutePath.Split('/').Last();
                        lock (gate) reply = Handle(endpoint, Get(form, "action"), form);
                    }
                    byte[] bytes = Encoding.UTF8.GetBytes(reply);
                    ctx.Response.StatusCode = 200;
                    ctx.Response.ContentType = "text/plain; charset=utf-8";
                    ctx.Response.ContentLength64 = bytes.Length;
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
                catch (Exception ex) { Console.Error.WriteLine("GameServer: " + ex.Message); try { ctx.Response.Abort(); } catch (Exception) { } }
            }
        }

        static Dictionary<string, string> ParseForm(string body)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        static string Get(Dictionary<string, string> form, string key) => form.TryGetValue(key, out var v) ? v : "";
        static string Json(object value) => JsonSerializer.Serialize(value, JsonOptions);
        static string Today() => DateTime.Now.ToString("M.d.yyyy", CultureInfo.InvariantCulture);
        static int ToInt(string s) => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : 0;

        User ByKey(string key) => users.FirstOrDefault(u => key != "" && u.Key == key);
        User ByName(string name) => users.FirstOrDefault(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase));
        Game GameOf(string id) => games.TryGetValue(ToInt(id), out var g) ? g : null;

        User AddUser(string name, string uid)
        {
            var user = new User { Name = name, FacebookUid = uid,
                Key = RandomNumberGenerator.GetHexString(32, true) };
            users.Add(user);
            return user;
        }

        string Handle(string endpoint, string action, Dictionary<string, string> f)
        {
            switch (endpoint + " " + action)
            {
                case "global.php online":
                    return settings.Offline == null ? "true"
                        : Json(new { status = "offline", title = settings.Offline.Title, message = settings.Offline.Message });
                case "global.php jackpot": return settings.Jackpot;
                case "global.php score":
                    return Json(topScores.OrderByDescending(t => ToInt(t.Score))
                        .Select(t => new { username = t.Username, score = t.Score, date = t.Date }));
                case "terms.php getterms": return settings.Terms;
                case "location.php location":
                    bool ok = double.TryParse(Get(f, "latitude"), NumberStyles.Float, CultureInfo.InvariantCulture, out _)
                        && double.TryParse(Get(f, "longitude"), NumberStyles.Float, CultureInfo.InvariantCulture, out _);
                    return !ok ? "x" : Json(new { status = settings.Legal ? "success" : "bad_state", state = settings.State });
            }
            if (endpoint == "user.php") return HandleUser(action, f);
            if (endpoint == "game.php") return HandleGame(action, f);
            return "x";
        }

        string HandleUser(string action, Dictionary<string, string> f)
        {
            User user = ByKey(Get(f, "userkey"));
            switch (action)
            {
                case "signup":
                    if (ByName(Get(f, "username")) != null) return "Username already taken";
                    if (Get(f, "password") != Get(f, "password_confirm")) return "Passwords do not match";
                    return AddUser(Get(f, "username"), null).Key;
                case "userinfo": return user == null ? "--NO--USER--" : user.Name;
                case "highscore":
                    if (user == null) return "x";
                    return user.Best < 0 ? "0" : Json(new { score = user.Best.ToString(CultureInfo.InvariantCulture), high_score_date = user.BestDate });
                case "userpay": return string.IsNullOrEmpty(settings.PaymentMethod) ? "0" : settings.PaymentMethod;
                case "bonus":
                    if (user == null) return "x";
                    return settings.Bonus == null ? "" : Json(settings.Bonus);
                case "fblogin":
                    string uid = Get(f, "facebook_uid");
                    User known = users.FirstOrDefault(u => uid != "" && u.FacebookUid == uid);
                    return known == null ? Json(new { result = "signup" }) : Json(new { result = "login", user_key = known.Key });
                case "fbsignup":
                    string name = Get(f, "username");
                    if (name.Trim() == "" || ByName(name) != null) return "fail";
                    return Json(new { result = "login", user_key = AddUser(name, Get(f, "facebook_uid")).Key });
            }
            return "x";
        }

        string HandleGame(string action, Dictionary<string, string> f)
        {
            if (action == "new")
            {
                if (ByKey(Get(f, "user_key")) == null) return "x";
                var created = new Game { Id = nextGameId++, UserKey = Get(f, "user_key") };
                for (int i = 0; i < 34; i++) created.Board[i] = "";
                int first = random.Next(1, 1001);
                created.Board[17] = first.ToString(CultureInfo.InvariantCulture);
                games[created.Id] = created;
                return created.Id + ":" + first + ":17";
            }
            Game game = GameOf(Get(f, "game_id"));
            switch (action)
            {
                case "drop":
                    if (game == null) return "x";
                    string[] parts = Get(f, "drop_string").Split(',');
                    for (int i = 0; i < 34; i++) game.Board[i] = i < parts.Length ? parts[i].Trim() : "";
                    if (game.Board.Contains(game.Waiting.ToString(CultureInfo.InvariantCulture))) game.Waiting = 0;
                    string result = Judge(game.Board, out int filled);
                    if (result != "OK" && !game.Finished) Finish(game, filled);
                    return result;
                case "getnumber":
                    if (game == null || game.Finished) return "x";
                    int n;
                    do n = random.Next(1, 1001); while (game.Board.Contains(n.ToString(CultureInfo.InvariantCulture)));
                    game.Waiting = n;
                    return n.ToString(CultureInfo.InvariantCulture);
                case "getgamedata":
                    if (game == null || game.Finished) return "T";
                    return Json(new { id = game.Id.ToString(CultureInfo.InvariantCulture), numbers = game.Board,
                        at_random = game.Waiting.ToString(CultureInfo.InvariantCulture) });
            }
            return "x";
        }

        /// <summary>"W": boxes 1..33 all filled, each greater than the one before; "L": a filled box not
        /// greater than an earlier filled box; else "OK". Slot 0 is never a box.</summary>
        static string Judge(string[] board, out int filled)
        {
            filled = 0;
            int highest = int.MinValue;
            bool broken = false;
            for (int i = 1; i < 34; i++)
            {
                if (!int.TryParse(board[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out int v)) continue;
                filled++;
                if (v <= highest) broken = true;
                highest = Math.Max(highest, v);
            }
            return broken ? "L" : filled == 33 ? "W" : "OK";
        }

        void Finish(Game game, int score)
        {
            game.Finished = true;
            User user = ByKey(game.UserKey);
            if (user == null) return;
            string today = Today();
            if (score > user.Best) { user.Best = score; user.BestDate = today; }
            topScores.Add(new TopScore { Username = user.Name, Score = score.ToString(CultureInfo.InvariantCulture), Date = today });
        }
    }
}
