// Stand-in for the game's ranking server: the players, kept in memory, and the answer to each action (only what the game reads of it).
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
		readonly List<Player> players = new List<Player>();
		readonly Dictionary<string, Player> byId = new Dictionary<string, Player>();
		readonly long? remainingTime; // from the file; null = the real time until next Monday

		public RankStore(PlayersFile file)
		{
			if (file == null)
				return;
			remainingTime = file.RemainingTime;
			foreach (Player p in file.Players ?? new List<Player>())
			{
				if (p == null || string.IsNullOrEmpty(p.Id) || string.IsNullOrWhiteSpace(p.Name))
					throw new InvalidDataException("every player needs an id and a name");
				players.Add(p);
				byId[p.Id] = p;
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

		long RemainingTime()
		{
			if (remainingTime.HasValue)
				return remainingTime.Value;
			DateTime now = DateTime.UtcNow;
			int days = ((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7;
			DateTime next = now.Date.AddDays(days == 0 ? 7 : days);
			return (long)(next - now).TotalSeconds;
		}

		// --- ranking ---

		static string Mode(NameValueCollection f)
		{
			string mode = f["mode"];
			if (mode == "sumDistance" || mode == "distance")
				return mode;
			throw new RequestError(400, "unknown mode: " + mode);
		}

		static int Score(Player p, string mode) => mode == "sumDistance" ? p.SumDistance : p.Distance;

		// Every player, best first; ties by name, then id.
		List<Player> Ordered(string mode) =>
			players.OrderByDescending(p => Score(p, mode))
				.ThenBy(p => p.Name, StringComparer.Ordinal)
				.ThenBy(p => p.Id, StringComparer.Ordinal)
				.ToList();

		int RankOf(Player p, string mode) => p == null ? 0 : Ordered(mode).IndexOf(p) + 1;

		int WeeklyCount(string mode) => players.Count(p => Score(p, mode) > 0);

		// A page of the list: each row's name and its score in the mode asked for.
		JsonArray Page(string mode, int idx, int length)
		{
			var page = new JsonArray();
			foreach (Player p in Ordered(mode).Skip(Math.Max(idx, 0)).Take(length))
				page.Add(new JsonObject { ["name"] = p.Name, [mode] = Score(p, mode) });
			return page;
		}

		static JsonObject Result(bool result) => new JsonObject { ["result"] = result };

		// --- fields ---

		static int Int(NameValueCollection f, string name)
		{
			int v;
			if (!int.TryParse(f[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
				throw new RequestError(400, "missing or malformed number: " + name + "=" + f[name]);
			return v;
		}

		static int Length(NameValueCollection f)
		{
			int length = Int(f, "length");
			if (length < 1)
				throw new RequestError(400, "length must be at least 1");
			return length;
		}

		Player Find(NameValueCollection f)
		{
			Player p;
			return byId.TryGetValue(f["id"] ?? "", out p) ? p : null;
		}

		// --- actions: the game reads "result" of any answer (false: no such id, name taken) ---

		public JsonNode Handle(string action, NameValueCollection f)
		{
			switch (action)
			{
				case "containsId":
					return Result(Find(f) != null);

				case "containsName":
				{
					string id = f["id"] ?? "", name = f["name"] ?? "";
					if (id == "" || name.Trim() == "" || players.Any(o => o.Name == name && o.Id != id))
						return Result(false);
					Player p = Find(f);
					if (p == null)
					{
						p = new Player { Id = id };
						players.Add(p);
						byId[id] = p;
					}
					p.Name = name;
					return Result(true);
				}

				case "myRank":
					return new JsonArray(new JsonObject { ["rank"] = RankOf(Find(f), Mode(f)) });

				case "rankList":
					return Page(Mode(f), Int(f, "idx"), Length(f));

				case "rankTable":
					return RankTable(f);

				case "weeklyCount":
					return new JsonObject { ["count"] = WeeklyCount(Mode(f)) };

				case "totalCount":
					return new JsonObject { ["count"] = players.Count };

				case "prizeClear":
				{
					Player p = Find(f);
					if (p != null)
						p.Prize = 0;
					return Result(p != null);
				}

				case "eventPrizeClear":
				{
					Player p = Find(f);
					if (p != null)
						p.EventPrize = 0;
					return Result(p != null);
				}

				case "registerRecord":
				{
					int sum = Int(f, "sumDistance"), dist = Int(f, "distance");
					Player p = Find(f);
					if (p != null)
					{
						p.SumDistance = Math.Max(p.SumDistance, sum);
						p.Distance = Math.Max(p.Distance, dist);
					}
					return Result(p != null);
				}

				default:
					throw new RequestError(404, "unknown action");
			}
		}

		JsonObject RankTable(NameValueCollection f)
		{
			string mode = Mode(f);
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
				int lastPageStart = players.Count == 0 ? 0 : (players.Count - 1) / length * length;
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
				["totalUserCount"] = players.Count,
				["remainingTime"] = RemainingTime(),
				["rankData"] = Page(mode, curIdx, length),
				["prize"] = p == null ? 0 : p.Prize,
				["lastSumDistRank"] = p == null ? 0 : p.LastSumDistRank,
				["lastDistRank"] = p == null ? 0 : p.LastDistRank,
				["eventPrize"] = p == null ? 0 : p.EventPrize,
			};
		}
	}
}
