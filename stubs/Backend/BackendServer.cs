// Stand-in for the game's backend server (the paths NetworkService calls): an in-memory HTTP server on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Backend
{
    /// <summary>A player as the server keeps it.</summary>
    public class BackendPlayer
    {
        public int Id;
        public string DeviceId;
        public string FacebookId;
        public int Level;
        public int Coins;
        public int Phizzwizards;
        public Dictionary<string, int> Boosters = new Dictionary<string, int>();
        public Dictionary<int, int> Scores = new Dictionary<int, int>();
    }

    /// <summary>A user of the social network; the Facebook stand-in reads them as the local user's friends.</summary>
    public class FacebookUser
    {
        public string Id;
        public string Name;
    }

    /// <summary>A seed on the admin server, with the statistics and state packs its generator run sent.</summary>
    public class AdminSeed
    {
        public int Id;
        public int LevelId;
        public int Type;
        public int GeneratorId;
        public string Seed;
        public string Statistic;
        public List<string> States = new List<string>();
    }

    /// <summary>
    /// Start() serves the backend on a free port of 127.0.0.1, sets GAME_BACKEND_URL for this process
    /// and returns the base URL. Tests may fill the Facebook users, players and level data directly.
    /// </summary>
    public static class BackendServer
    {
        public const string UrlSetting = "GAME_BACKEND_URL";
        private static readonly string[] BoosterNames = { "imelda_booster", "humpty_booster", "kitty_booster", "jack_and_jill_booster", "kittens_booster" };

        private class Gift
        {
            public int Id;
            public string Kind;
            public string From;
            public string To;
            public bool Answered;
            public DateTime CreatedAt;
        }

        private static readonly object Sync = new object();
        private static HttpListener _listener;
        private static readonly List<BackendPlayer> Players = new List<BackendPlayer>();
        private static readonly Dictionary<string, BackendPlayer> Tokens = new Dictionary<string, BackendPlayer>();
        private static readonly List<FacebookUser> FbUsers = new List<FacebookUser>();
        private static readonly List<Gift> Gifts = new List<Gift>();
        private static readonly SortedDictionary<int, string> LevelConfigs = new SortedDictionary<int, string>();
        private static readonly SortedDictionary<int, Dictionary<int, List<KeyValuePair<int, string>>>> Seeds = new SortedDictionary<int, Dictionary<int, List<KeyValuePair<int, string>>>>();
        private static readonly SortedDictionary<int, List<int[]>> Complexity = new SortedDictionary<int, List<int[]>>();
        private static readonly Dictionary<int, int> Karma = new Dictionary<int, int>();
        // The admin server (/api/): level records (record id, level id, config text), seeds, removed generator servers.
        private static readonly List<(int Id, int LevelId, string Config)> AdminLevels = new List<(int, int, string)>();
        private static readonly List<AdminSeed> AdminSeeds = new List<AdminSeed>();
        private static readonly List<int> RemovedServerIds = new List<int>();
        private static int _lastGiftId;

        public static string BaseUrl { get; private set; }

        public static string Start()
        {
            lock (Sync)
            {
                if (_listener != null)
                {
                    return BaseUrl;
                }
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                BaseUrl = "http://127.0.0.1:" + port;
                _listener = new HttpListener();
                _listener.Prefixes.Add(BaseUrl + "/");
                _listener.Start();
                new Thread(Serve) { IsBackground = true, Name = "BackendServer" }.Start(_listener);
                Environment.SetEnvironmentVariable(UrlSetting, BaseUrl);
                return BaseUrl;
            }
        }

        /// <summary>Stops serving, forgets every player, user, gift and level and clears GAME_BACKEND_URL.</summary>
        public static void Stop()
        {
            lock (Sync)
            {
                if (_listener != null)
                {
                    _listener.Close();
                    _listener = null;
                }
                BaseUrl = null;
                Environment.SetEnvironmentVariable(UrlSetting, null);
                Players.Clear();
                Tokens.Clear();
                FbUsers.Clear();
                Gifts.Clear();
                LevelConfigs.Clear();
                Seeds.Clear();
                Complexity.Clear();
                Karma.Clear();
                AdminLevels.Clear();
                AdminSeeds.Clear();
                RemovedServerIds.Clear();
            }
        }

        public static FacebookUser AddFacebookUser(string id, string name)
        {
            lock (Sync)
            {
                var user = new FacebookUser { Id = id, Name = name };
                FbUsers.Add(user);
                return user;
            }
        }

        public static List<FacebookUser> FacebookUsers
        {
            get { lock (Sync) { return new List<FacebookUser>(FbUsers); } }
        }

        /// <summary>A player who signed in with this Facebook id, as the game would have made it.</summary>
        public static BackendPlayer AddPlayer(string facebookId, int level)
        {
            lock (Sync)
            {
                var player = NewPlayer(null);
                player.FacebookId = facebookId;
                player.Level = level;
                return player;
            }
        }

        public static BackendPlayer FindPlayer(string facebookId)
        {
            lock (Sync) { return Players.FirstOrDefault(p => p.FacebookId == facebookId); }
        }

        public static int GetKarma(int seedId)
        {
            lock (Sync) { return Karma.TryGetValue(seedId, out var k) ? k : 0; }
        }

        /// <summary>A level config the admin server holds, as the editor uploads it; returns its record id.</summary>
        public static int AddAdminLevel(int levelId, string config)
        {
            lock (Sync)
            {
                AdminLevels.Add((AdminLevels.Count + 1, levelId, config));
                return AdminLevels.Count;
            }
        }

        /// <summary>The seeds of a level on the admin server, oldest first.</summary>
        public static List<AdminSeed> FindAdminSeeds(int levelId)
        {
            lock (Sync) { return AdminSeeds.Where(s => s.LevelId == levelId).ToList(); }
        }

        /// <summary>The generator servers whose entry was removed.</summary>
        public static List<int> RemovedServers
        {
            get { lock (Sync) { return new List<int>(RemovedServerIds); } }
        }

        /// <summary>A gift ("life-gift" or "key-gift") one Facebook user's game sent another; answered once the receiver's game sent it back.</summary>
        public static void AddGift(string kind, string fromFacebookId, string toFacebookId, bool answered = false)
        {
            lock (Sync)
            {
                Gifts.Add(new Gift { Id = ++_lastGiftId, Kind = kind, From = fromFacebookId, To = toFacebookId, Answered = answered, CreatedAt = DateTime.UtcNow });
            }
        }

        /// <summary>The gifts of a kind from one Facebook user to another still on the server: whether each is answered, oldest first.</summary>
        public static List<bool> FindGifts(string kind, string fromFacebookId, string toFacebookId)
        {
            lock (Sync)
            {
                return Gifts.Where(g => g.Kind == kind && g.From == fromFacebookId && g.To == toFacebookId).Select(g => g.Answered).ToList();
            }
        }

        private static BackendPlayer NewPlayer(string deviceId)
        {
            var player = new BackendPlayer { Id = Players.Count + 1, DeviceId = deviceId };
            foreach (var name in BoosterNames)
            {
                player.Boosters[name] = 0;
            }
            Players.Add(player);
            return player;
        }

        private static void Serve(object state)
        {
            var listener = (HttpListener)state;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                int status = 200;
                string body;
                try
                {
                    string text;
                    using (var reader = new System.IO.StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        text = reader.ReadToEnd();
                    }
                    lock (Sync)
                    {
                        body = Handle(context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.Headers["access-token"], text, ref status);
                    }
                }
                catch (Exception e)
                {
                    status = 400;
                    body = JsonSerializer.Serialize(new { error = e.Message });
                }
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static string Handle(string method, string path, string token, string text, ref int status)
        {
            var parts = path.Trim('/').Split('/');
            JsonElement json = string.IsNullOrEmpty(text) ? default : JsonDocument.Parse(text).RootElement;

            if (method == "POST" && path == "/auth/login")
            {
                string deviceId = json.GetProperty("deviceID").GetString();
                if (string.IsNullOrEmpty(deviceId))
                {
                    status = 400;
                    return JsonSerializer.Serialize(new { error = "deviceID is missing" });
                }
                var player = Players.FirstOrDefault(p => p.DeviceId == deviceId) ?? NewPlayer(deviceId);
                string newToken = Guid.NewGuid().ToString("N");
                Tokens[newToken] = player;
                return JsonSerializer.Serialize(new { id = player.Id, access_token = newToken });
            }

            if (parts[0] == "api")
            {
                return Admin(method, parts, text, json, ref status);
            }

            if (token == null || !Tokens.TryGetValue(token, out var me))
            {
                status = 401;
                return JsonSerializer.Serialize(new { error = "access-token is missing or unknown" });
            }

            switch (method + " " + parts[0] + (parts.Length > 1 && parts[0] == "player" ? "/" + parts[1] : ""))
            {
                case "POST player/set-level":
                    me.Level = json.GetProperty("id").GetInt32();
                    return "{}";
                case "POST player/set-score":
                    me.Scores[json.GetProperty("levelid").GetInt32()] = json.GetProperty("score").GetInt32();
                    return "{}";
                case "POST player/set-coins":
                    me.Coins = json.GetProperty("coins").GetInt32();
                    return "{}";
                case "POST player/set-phizzwizards":
                    me.Phizzwizards = json.GetProperty("phizzwizards").GetInt32();
                    return "{}";
                case "POST player/set-boosters":
                    foreach (var name in BoosterNames)
                    {
                        me.Boosters[name] = json.GetProperty(name).GetInt32();
                    }
                    return "{}";
                case "POST player/set-fb":
                    return SetFacebookId(token, me, json.GetProperty("fb_id").GetString());
                case "POST player/get-last-level-by-fb-ids":
                {
                    var levels = new Dictionary<string, string>();
                    foreach (var id in Strings(json.GetProperty("ids")))
                    {
                        var player = Players.FirstOrDefault(p => p.FacebookId == id);
                        if (player != null)
                        {
                            levels[id] = player.Level.ToString();
                        }
                    }
                    // An empty answer is a list holding an empty list, as the client expects.
                    return levels.Count == 0 ? "[[]]" : JsonSerializer.Serialize(new[] { levels });
                }
                case "POST player/get-score-by-lvl-id-and-fb-id":
                {
                    int level = json.GetProperty("levelid").GetInt32();
                    var ids = Strings(json.GetProperty("ids"));
                    return ScoreRows(Players.Where(p => ids.Contains(p.FacebookId)), level, level);
                }
                case "POST player/get-score-by-level":
                {
                    string fbId = json.GetProperty("player_id").GetInt64().ToString();
                    return ScoreRows(Players.Where(p => p.FacebookId == fbId), json.GetProperty("level_start").GetInt32(), json.GetProperty("level_end").GetInt32());
                }
                case "GET life-gift":
                case "GET key-gift":
                    return GiftRows(parts[0], g => g.To == me.FacebookId && !g.Answered);
                case "GET life-gift-response":
                    return GiftRows("life-gift", g => g.From == me.FacebookId && g.Answered);
                case "GET key-gift-response":
                    return GiftRows("key-gift", g => g.From == me.FacebookId && g.Answered);
                case "POST life-gift":
                    return AddGifts("life-gift", me, Strings(json.GetProperty("players_ids")), ref status);
                case "POST key-gift":
                    return AddGifts("key-gift", me, json.GetProperty("keysgifts").EnumerateArray().Select(k => k.GetProperty("to_player").GetString()).ToList(), ref status);
                case "OPTIONS life-gift":
                case "OPTIONS key-gift":
                    return JsonSerializer.Serialize(new { fb_ids = Gifts.Where(g => g.Kind == parts[0] && g.From == me.FacebookId && !g.Answered).Select(g => g.To).Distinct() });
                case "PUT life-gift":
                case "PUT key-gift":
                case "DELETE life-gift":
                case "DELETE key-gift":
                {
                    var gift = parts.Length > 1 ? Gifts.FirstOrDefault(g => g.Kind == parts[0] && g.Id.ToString() == parts[1]) : null;
                    if (gift == null || (method == "PUT" ? gift.To != me.FacebookId || gift.Answered : gift.To != me.FacebookId && gift.From != me.FacebookId))
                    {
                        status = 404;
                        return "{}";
                    }
                    if (method == "PUT")
                    {
                        gift.Answered = true;
                    }
                    else
                    {
                        Gifts.Remove(gift);
                    }
                    return "{}";
                }
                case "GET level-config":
                {
                    var (from, to) = Range(parts);
                    return JsonSerializer.Serialize(LevelConfigs.Where(l => l.Key >= from && l.Key <= to)
                        .Select(l => new Dictionary<string, object> { { "level_id", l.Key }, { "config", JsonDocument.Parse(l.Value).RootElement } }));
                }
                case "GET seed":
                {
                    var (from, to) = Range(parts);
                    return JsonSerializer.Serialize(Seeds.Where(s => s.Key >= from && s.Key <= to).ToDictionary(s => s.Key,
                        s => s.Value.ToDictionary(t => t.Key, t => t.Value.Select(x => new { seed_id = x.Key, seed = Convert.ToBase64String(Encoding.UTF8.GetBytes(x.Value)) }))));
                }
                case "GET complexity":
                {
                    var (from, to) = Range(parts);
                    return JsonSerializer.Serialize(Complexity.Where(c => c.Key >= from && c.Key <= to).ToDictionary(c => c.Key,
                        c => c.Value.Select(x => new { seed_type = x[0], complexity_id = x[1], level_id = c.Key })));
                }
                case "PUT carma":
                {
                    int seedId = int.Parse(parts[1]);
                    Karma[seedId] = GetKarma(seedId) + json.GetProperty("carmaDifference").GetInt32();
                    return "{}";
                }
            }
            status = 404;
            return JsonSerializer.Serialize(new { error = "no such path: " + method + " " + path });
        }

        /// <summary>
        /// The admin server's paths (the level designer's NetworkService). Its Authorization header is
        /// taken as sent. A level or seed it doesn't hold answers 404.
        /// </summary>
        private static string Admin(string method, string[] parts, string text, JsonElement json, ref int status)
        {
            int id = parts.Length > 2 ? int.Parse(parts[2]) : 0;
            if (method == "POST" && parts[1] == "seed-statistic")
            {
                id = json.GetProperty("seed_id").GetInt32();
            }
            var seed = AdminSeeds.FirstOrDefault(s => s.Id == id);
            switch (method + " " + parts[1])
            {
                case "POST level-config":
                    return JsonSerializer.Serialize(json.EnumerateArray().Select(l => AddAdminLevel(l.GetProperty("level_id").GetInt32(), l.GetProperty("config").GetString())).ToList());
                case "GET level-config":
                {
                    var level = AdminLevels.LastOrDefault(l => l.LevelId == id);
                    if (level.Config == null)
                    {
                        break;
                    }
                    return JsonSerializer.Serialize(new Dictionary<string, object> { { "id", level.Id }, { "level_id", level.LevelId }, { "config", JsonDocument.Parse(level.Config).RootElement } });
                }
                case "PUT level-config":
                {
                    int index = AdminLevels.FindIndex(l => l.Id == id);
                    if (index < 0)
                    {
                        break;
                    }
                    AdminLevels[index] = (id, json.GetProperty("level_id").GetInt32(), json.GetProperty("config").GetString());
                    return "{}";
                }
                case "POST load-seed":
                    return JsonSerializer.Serialize(json.EnumerateArray().Select(s =>
                    {
                        AdminSeeds.Add(new AdminSeed { Id = AdminSeeds.Count + 1, LevelId = s.GetProperty("level_id").GetInt32(), Type = s.GetProperty("type").GetInt32(), GeneratorId = s.GetProperty("seed_generator_id").GetInt32(), Seed = s.GetProperty("seed").GetString() });
                        return AdminSeeds.Count;
                    }).ToList());
                case "GET seed" when seed != null:
                    return JsonSerializer.Serialize(new Dictionary<string, object> { { "id", seed.Id }, { "type", seed.Type }, { "level_id", seed.LevelId }, { "seed", JsonDocument.Parse(seed.Seed).RootElement } });
                case "POST seed-statistic" when seed != null:
                    seed.Statistic = text;
                    return "{}";
                case "PUT seed-state" when seed != null:
                    seed.States.Add(text);
                    return "{}";
                case "DELETE server":
                    RemovedServerIds.Add(id);
                    return "{}";
            }
            status = 404;
            return JsonSerializer.Serialize(new { error = "not held: " + method + " " + string.Join("/", parts) });
        }

        /// <summary>
        /// Links the Facebook id to the signed-in player. When another player already holds the id,
        /// that account is the one the token acts for from now on, and its data is returned.
        /// </summary>
        private static string SetFacebookId(string token, BackendPlayer me, string fbId)
        {
            var owner = Players.FirstOrDefault(p => p.FacebookId == fbId);
            if (owner == null)
            {
                me.FacebookId = fbId;
                owner = me;
            }
            Tokens[token] = owner;
            var result = new Dictionary<string, object> { { "id", owner.Id }, { "access_token", token }, { "coins", owner.Coins }, { "phizzwizards", owner.Phizzwizards } };
            foreach (var booster in owner.Boosters)
            {
                result[booster.Key] = booster.Value;
            }
            return JsonSerializer.Serialize(result);
        }

        private static string ScoreRows(IEnumerable<BackendPlayer> players, int from, int to)
        {
            var rows = players.SelectMany(p => p.Scores.Where(s => s.Key >= from && s.Key <= to).OrderBy(s => s.Key)
                .Select(s => new { player_id = p.Id, level_id = s.Key, score = s.Value, fb_id = p.FacebookId })).ToList();
            return JsonSerializer.Serialize(rows);
        }

        private static string GiftRows(string kind, Func<Gift, bool> filter)
        {
            var rows = Gifts.Where(g => g.Kind == kind && filter(g)).Select(g => new
            {
                id = g.Id.ToString(),
                to_player = g.To,
                from_player = g.From,
                created_at = g.CreatedAt.ToString("yyyy-MM-dd HH:mm:ss"),
                from_player_fb_id = g.From
            }).ToList();
            return JsonSerializer.Serialize(rows);
        }

        private static string AddGifts(string kind, BackendPlayer me, List<string> to, ref int status)
        {
            if (me.FacebookId == null || to.Count == 0)
            {
                status = 400;
                return "{}";
            }
            foreach (var id in to)
            {
                Gifts.Add(new Gift { Id = ++_lastGiftId, Kind = kind, From = me.FacebookId, To = id, CreatedAt = DateTime.UtcNow });
            }
            return "{}";
        }

        private static List<string> Strings(JsonElement array)
        {
            return array.EnumerateArray().Select(e => e.GetString()).ToList();
        }

        private static (int, int) Range(string[] parts)
        {
            return (int.Parse(parts[1]), int.Parse(parts[2]));
        }
    }
}
