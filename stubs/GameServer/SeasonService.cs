// Stand-in for the game's server: the tower PvP season (season/open, season/updateScore,
// season/receiveRewards). State lives in memory; every answer is computed from what players sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal sealed class SeasonService
    {
        private sealed class Player
        {
            public string Uid;
            public string Name = string.Empty;
            public int RegTime;
            public long Power;
            public int RoleId;
            public int WeaponId;
            public int Duan;
        }

        /// <summary>One player's standing in one stage of one season.</summary>
        private sealed class StageEntry
        {
            public Player Player;
            public int SeasonId;
            public int Stage;
            public int Duan;
            public long Score;
            public long ScoreAt;
            /// <summary>Rank the game reported (its local ranking); 0: ranked by the server.</summary>
            public int ReportedRank;
            public bool RewardTaken;
            public long StageStart;
            public long StageEnd;
        }

        private readonly ServerOptions m_Options;
        private readonly DateTimeOffset m_FirstSeasonStart;
        private readonly Dictionary<string, Player> m_Players = new Dictionary<string, Player>();
        private readonly List<StageEntry> m_Entries = new List<StageEntry>();
        private long m_ScoreCounter;

        public SeasonService(ServerOptions options)
        {
            m_Options = options;
            if (options.SeasonStart.HasValue)
            {
                m_FirstSeasonStart = options.SeasonStart.Value;
            }
            else
            {
                DateTimeOffset now = options.Clock();
                m_FirstSeasonStart = new DateTimeOffset(now.UtcDateTime.Date, TimeSpan.Zero);
            }
        }

        /// <summary>The season and stage running at the server's current time, or false.</summary>
        private bool CurrentStage(out int seasonId, out int stage, out long startSec, out long endSec)
        {
            seasonId = 0;
            stage = 0;
            startSec = 0;
            endSec = 0;
            DateTimeOffset now = m_Options.Clock();
            List<TimeSpan> stages = m_Options.StageDurations;
            if (stages == null || stages.Count == 0 || now < m_FirstSeasonStart)
            {
                return false;
            }
            long seasonTicks = stages.Sum(s => s.Ticks);
            if (seasonTicks <= 0)
            {
                return false;
            }
            long elapsed = (now - m_FirstSeasonStart).Ticks;
            long seasonNo = elapsed / seasonTicks;
            DateTimeOffset start = m_FirstSeasonStart.AddTicks(seasonNo * seasonTicks);
            long inSeason = elapsed - seasonNo * seasonTicks;
            for (int i = 0; i < stages.Count; i++)
            {
                if (inSeason < stages[i].Ticks)
                {
                    seasonId = m_Options.FirstSeasonId + (int)seasonNo;
                    stage = i + 1;
                    startSec = start.ToUnixTimeSeconds();
                    endSec = start.Add(stages[i]).ToUnixTimeSeconds();
                    return true;
                }
                inSeason -= stages[i].Ticks;
                start = start.Add(stages[i]);
            }
            return false;
        }

        private Player GetOrAddPlayer(string uid)
        {
            if (!m_Players.TryGetValue(uid, out Player p))
            {
                p = new Player { Uid = uid, Duan = m_Options.InitialDuan };
                m_Players.Add(uid, p);
            }
            return p;
        }

        private StageEntry FindEntry(string uid, int seasonId, int stage)
        {
            return m_Entries.FirstOrDefault(e => e.Player.Uid == uid && e.SeasonId == seasonId && e.Stage == stage);
        }

        /// <summary>Players of one group (season, stage, tier), best first.</summary>
        private List<StageEntry> Group(StageEntry of)
        {
            return m_Entries
                .Where(e => e.SeasonId == of.SeasonId && e.Stage == of.Stage && e.Duan == of.Duan)
                .OrderByDescending(e => e.Score)
                .ThenBy(e => e.ScoreAt)
                .ThenBy(e => e.Player.Uid, StringComparer.Ordinal)
                .ToList();
        }

        private int RankOf(StageEntry entry)
        {
            if (entry.ReportedRank > 0)
            {
                return entry.ReportedRank;
            }
            return Group(entry).IndexOf(entry) + 1;
        }

        private JsonObject UserSeasonJson(StageEntry e)
        {
            JsonObject json = StageRowJson(e);
            json["stageStartTime"] = e.StageStart;
            json["stageEndTime"] = e.StageEnd;
            return json;
        }

        private JsonObject StageRowJson(StageEntry e)
        {
            return new JsonObject
            {
                ["seasonId"] = e.SeasonId,
                ["stage"] = e.Stage,
                ["duan"] = e.Duan,
                ["rank"] = RankOf(e),
                ["score"] = e.Score,
            };
        }

        private List<StageEntry> FinishedUnclaimed(string uid, int curSeason, int curStage)
        {
            long now = m_Options.Clock().ToUnixTimeSeconds();
            return m_Entries
                .Where(e => e.Player.Uid == uid && !e.RewardTaken && e.StageEnd <= now
                            && !(e.SeasonId == curSeason && e.Stage == curStage))
                .OrderBy(e => e.SeasonId).ThenBy(e => e.Stage)
                .ToList();
        }

        /// <summary>season/open: the player's current stage record (created on first open), the
        /// finished stages whose rewards are not taken yet, and the ranking of the player's group.</summary>
        public (int code, string msg, JsonObject data) Open(JsonNode req)
        {
            string uid = (string)req?["uid"];
            if (string.IsNullOrEmpty(uid))
            {
                return (1, "uid missing", new JsonObject());
            }
            Player p = GetOrAddPlayer(uid);
            p.Name = (string)req["name"] ?? p.Name;
            p.RegTime = ReadInt(req["regTime"], p.RegTime);
            p.Power = ReadLong(req["power"], p.Power);
            p.RoleId = ReadInt(req["roleId"], p.RoleId);
            p.WeaponId = ReadInt(req["weaponId"], p.WeaponId);

            var data = new JsonObject();
            bool running = CurrentStage(out int seasonId, out int stage, out long start, out long end);
            var stageList = new JsonArray();
            foreach (StageEntry done in FinishedUnclaimed(uid, seasonId, stage))
            {
                stageList.Add(StageRowJson(done));
            }
            data["stageList"] = stageList;
            if (!running)
            {
                data["userSeason"] = null;
                data["rankList"] = new JsonArray();
                return (0, string.Empty, data);
            }
            StageEntry cur = FindEntry(uid, seasonId, stage);
            if (cur == null)
            {
                cur = new StageEntry
                {
                    Player = p,
                    SeasonId = seasonId,
                    Stage = stage,
                    Duan = p.Duan,
                    StageStart = start,
                    StageEnd = end,
                    ScoreAt = ++m_ScoreCounter,
                };
                m_Entries.Add(cur);
            }
            data["userSeason"] = UserSeasonJson(cur);
            var rankList = new JsonArray();
            List<StageEntry> group = Group(cur);
            foreach (StageEntry e in group)
            {
                rankList.Add(new JsonObject
                {
                    ["uid"] = e.Player.Uid,
                    ["name"] = e.Player.Name,
                    ["rank"] = RankOf(e),
                    ["score"] = (int)Math.Min(e.Score, int.MaxValue),
                    ["power"] = e.Player.Power,
                    ["roleId"] = e.Player.RoleId,
                    ["weaponId"] = e.Player.WeaponId,
                    ["PlayerType"] = 0,
                });
            }
            data["rankList"] = rankList;
            return (0, string.Empty, data);
        }

        /// <summary>season/updateScore: the game sends its stage score (its best so far) and, in
        /// tiers it ranks itself, its rank there. The stored score never goes down.</summary>
        public (int code, string msg, JsonObject data) UpdateScore(JsonNode req)
        {
            string uid = (string)req?["uid"];
            if (string.IsNullOrEmpty(uid))
            {
                return (1, "uid missing", new JsonObject());
            }
            if (!CurrentStage(out int seasonId, out int stage, out _, out _))
            {
                return (2, "no season running", new JsonObject());
            }
            StageEntry cur = FindEntry(uid, seasonId, stage);
            if (cur == null)
            {
                return (3, "no season record for uid, open the season first", new JsonObject());
            }
            long score = ReadLong(req["score"], 0);
            int rank = ReadInt(req["rank"], 0);
            if (score > cur.Score)
            {
                cur.Score = score;
                cur.ScoreAt = ++m_ScoreCounter;
            }
            cur.ReportedRank = rank > 0 ? rank : 0;
            return (0, string.Empty, new JsonObject { ["userSeason"] = UserSeasonJson(cur) });
        }

        /// <summary>season/receiveRewards: marks every finished stage of the player as rewarded and
        /// answers those rows.</summary>
        public (int code, string msg, JsonObject data) ReceiveRewards(JsonNode req)
        {
            string uid = (string)req?["uid"];
            if (string.IsNullOrEmpty(uid))
            {
                return (1, "uid missing", new JsonObject());
            }
            CurrentStage(out int seasonId, out int stage, out _, out _);
            var rows = new JsonArray();
            foreach (StageEntry e in FinishedUnclaimed(uid, seasonId, stage))
            {
                rows.Add(StageRowJson(e));
                e.RewardTaken = true;
            }
            return (0, string.Empty, new JsonObject { ["stageList"] = rows });
        }

        private static int ReadInt(JsonNode n, int fallback)
        {
            long v = ReadLong(n, fallback);
            return (int)Math.Clamp(v, int.MinValue, int.MaxValue);
        }

        private static long ReadLong(JsonNode n, long fallback)
        {
            if (n is JsonValue v)
            {
                if (v.TryGetValue(out long l)) return l;
                if (v.TryGetValue(out double d)) return (long)d;
                if (v.TryGetValue(out string s) && long.TryParse(s, out long ls)) return ls;
            }
            return fallback;
        }
    }
}
