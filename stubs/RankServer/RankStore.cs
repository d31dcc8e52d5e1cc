// Stand-in for the game's ranking server: the players, kept in memory, and the answer to each action.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace RankServer
{
    public class Player
    {
        public string Id;
        public string Name;
        public int SumDistance;      // this week's best sum distance
        public int Distance;         // this week's best distance
        public int LastSumDistRank;  // last week's rank by sum distance, 0 = none
        public int LastDistRank;     // last week's rank by distance, 0 = none
        public int Prize;            // 1 = a prize is waiting
        public int EventPrize;       // angry-mode items waiting
    }

    // The optional players file: { "remainingTime": 302400, "players": [ ... ] }
    public class PlayersFile
    {
        public long? RemainingTime;
        public List<Player> Players;
    }

    // An answer other than 200: the status and the message of {"error": ...}.
    public class RequestError : Exception
    {
        public readonly int Status;
        public RequestError(int status, string message) : base(message) { Status = status; }
    }

    public class RankStore
    {
        private readonly List<Player> _players = new List<Player>();
        private readonly Dictionary<string, Player> _byId = new Dictionary<string, Player>();
        private readonly long? _remainingTime; // from the file; null = the real time until next Monday

        public RankStore(PlayersFile file)
        {
            if (file == null) return;
            _remainingTime = file.RemainingTime;
            foreach (Player p in file.Players ?? new List<Player>())
            {
                if (p == null || string.IsNullOrEmpty(p.Id) || string.IsNullOrWhiteSpace(p.Name))
                    throw new InvalidDataException("every player needs an id and a name");
                if (_byId.ContainsKey(p.Id))
                    throw new InvalidDataException("duplicate player id: " + p.Id);
                if (_players.Any(o => o.Name == p.Name))
                    throw new InvalidDataException("duplicate player name: " + p.Name);
                _players.Add(p);
                _byId[p.Id] = p;
            }
        }

        public static PlayersFile Load(string path)
        {
            var options = new JsonSerializerOptions
            {
                IncludeFields = true,
                PropertyNameCaseInsensitive = true,
                ReadCommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true,
            };
            return JsonSerializer.Deserialize<PlayersFile>(File.ReadAllText(path), options);
        }

        public long RemainingTime
        {
            get
            {
                if (_remainingTime.HasValue) return _remainingTime.Value;
                DateTime now = DateTime.UtcNow;
                int days = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
                DateTime next = now.Date.AddDays(days == 0 ? 7 : days);
                return (long)(next - now).TotalSeconds;
            }
        }

        // --- ranking ---

        private static string CheckMode(string mode)
        {
            if (mode == "sumDistance" || mode == "distance") return mode;
            throw new RequestError(400, "unknown mode: " + mode);
        }

        private static int Score(Player p, string mode) => mode == "sumDistance" ? p.SumDistance : p.Distance;

        // Every player, best first; ties by name, then id.
        private List<Player> Ordered(string mode)
        {
            return _players.OrderByDescending(p => Score(p, mode))
                .ThenBy(p => p.Name, StringComparer.Ordinal)
                .ThenBy(p => p.Id, StringComparer.Ordinal)
                .ToList();
        }

        private int RankOf(Player p, string mode) => p == null ? 0 : Ordered(mode).IndexOf(p) + 1;

        private int WeeklyCount(string mode) => _players.Count(p => Score(p, mode) > 0);

        private static JsonObject Entry(Player p) =>
            new JsonObject { ["name"] = p.Name, ["sumDistance"] = p.SumDistance, ["distance"] = p.Distance };

        private JsonArray Page(string mode, int idx, int length)
        {
            var page = new JsonArray();
            foreach (Player p in Ordered(mode).Skip(Math.Max(idx, 0)).Take(length)) page.Add(Entry(p));
            return page;
        }

        private static JsonObject Result(bool result) => new JsonObject { ["result"] = result };

        // --- fields ---

        private static string Str(NameValueCollection f, string name) => f[name] ?? "";

        private static int Int(NameValueCollection f, string name)
        {
            string s = f[name];
            if (s == null) throw new RequestError(400, "missing field: " + name);
            int v;
            if (!int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                throw new RequestError(400, "malformed number: " + name + "=" + s);
            return v;
        }

        private static int Length(NameValueCollection f)
        {
            int length = Int(f, "length");
            if (length < 1) throw new RequestError(400, "length must be at least 1");
            return length;
        }

        private Player Find(NameValueCollection f)
        {
            Player p;
            return _byId.TryGetValue(Str(f, "id"), out p) ? p : null;
        }

        // --- actions ---

        public JsonNode Handle(string action, NameValueCollection f)
        {
            switch (action)
            {
                case "containsId":
                    return Result(Find(f) != null);

                case "containsName":
                {
                    string id = Str(f, "id"), name = Str(f, "name");
                    if (id == "" || name.Trim() == "") return Result(false);
                    if (_players.Any(o => o.Name == name && o.Id != id)) return Result(false);
                    Player p = Find(f);
                    if (p == null)
                    {
                        p = new Player { Id = id };
                        _players.Add(p);
                        _byId[id] = p;
                    }
                    p.Name = name;
                    return Result(true);
                }

                case "myRank":
                {
                    string mode = CheckMode(Str(f, "mode"));
                    Player p = Find(f);
                    JsonObject o = new JsonObject { ["rank"] = RankOf(p, mode) };
                    if (p != null)
                    {
                        o["name"] = p.Name;
                        o["sumDistance"] = p.SumDistance;
                        o["distance"] = p.Distance;
                    }
                    return new JsonArray(o);
                }

                case "rankList":
                {
                    string mode = CheckMode(Str(f, "mode"));
                    return Page(mode, Int(f, "idx"), Length(f));
                }

                case "rankTable":
                    return RankTable(f);

                case "weeklyCount":
                    return new JsonObject { ["count"] = WeeklyCount(CheckMode(Str(f, "mode"))) };

                case "totalCount":
                    return new JsonObject { ["count"] = _players.Count };

                case "prizeClear":
                {
                    Player p = Find(f);
                    if (p != null) p.Prize = 0;
                    return Result(p != null);
                }

                case "eventPrizeClear":
                {
                    Player p = Find(f);
                    if (p != null) p.EventPrize = 0;
                    return Result(p != null);
                }

                case "registerRecord":
                {
                    int sum = Int(f, "sumDistance"), dist = Int(f, "distance");
                    Player p = Find(f);
                    if (p == null) return Result(false);
                    p.SumDistance = Math.Max(p.SumDistance, sum);
                    p.Distance = Math.Max(p.Distance, dist);
                    return new JsonObject
                    {
                        ["result"] = true,
                        ["sumDistanceRank"] = RankOf(p, "sumDistance"),
                        ["distanceRank"] = RankOf(p, "distance"),
                    };
                }

                default:
                    throw new RequestError(404, "unknown action");
            }
        }

        private JsonObject RankTable(NameValueCollection f)
        {
            string mode = CheckMode(Str(f, "mode"));
            int idx = Int(f, "idx"), length = Length(f);
            Player p = Find(f);
            int sumRank = RankOf(p, "sumDistance"), distRank = RankOf(p, "distance");

            // idx -1: the page holding the player's rank; otherwise idx within [0, last page start].
            int curIdx;
            if (idx == -1)
            {
                int rank = mode == "sumDistance" ? sumRank : distRank;
                curIdx = rank > 0 ? (rank - 1) / length * length : 0;
            }
            else
            {
                int lastPageStart = _players.Count == 0 ? 0 : (_players.Count - 1) / length * length;
                curIdx = Math.Min(Math.Max(idx, 0), lastPageStart);
            }

            return new JsonObject
            {
                ["sumDistanceRank"] = sumRank,
                ["sumDistance"] = p == null ? 0 : p.SumDistance,
                ["sumDistanceWeeklyCount"] = WeeklyCount("sumDistance"),
                ["distanceRank"] = distRank,
                ["distance"] = p == null ? 0 : p.Distance,
                ["distanceWeeklyCount"] = WeeklyCount("distance"),
                ["curIdx"] = curIdx,
                ["totalUserCount"] = _players.Count,
                ["remainingTime"] = RemainingTime,
                ["rankData"] = Page(mode, curIdx, length),
                ["prize"] = p == null ? 0 : p.Prize,
                ["lastSumDistRank"] = p == null ? 0 : p.LastSumDistRank,
                ["lastDistRank"] = p == null ? 0 : p.LastDistRank,
                ["eventPrize"] = p == null ? 0 : p.EventPrize,
            };
        }
    }
}
