// Stand-in for the game's server: operator mail (get_user_mail_info, draw_user_mail_reward).
// Holds mails per player in memory (none unless added or loaded from a file) and which were drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>A mail held by the server, in the fields the game reads.</summary>
    public sealed class Mail
    {
        public int MailUid { get; set; }
        public string Title { get; set; } = string.Empty;
        public string Content { get; set; } = string.Empty;
        public string Sender { get; set; } = string.Empty;
        /// <summary>Seconds the mail stays in the player's box once received.</summary>
        public int ExpireTs { get; set; } = 7 * 24 * 3600;
        /// <summary>(item id, count) pairs.</summary>
        public List<KeyValuePair<string, double>> Rewards { get; set; } = new List<KeyValuePair<string, double>>();
        /// <summary>Conditions the game matches (nation, version, target, localized texts).</summary>
        public Dictionary<string, string> Conditions { get; set; } = new Dictionary<string, string>();

        internal JsonObject ToJson()
        {
            var rewards = new JsonArray();
            foreach (var r in Rewards)
            {
                rewards.Add(new JsonObject { ["rewardId"] = r.Key, ["rewardNum"] = r.Value });
            }
            var cond = new JsonObject();
            foreach (var c in Conditions)
            {
                cond[c.Key] = c.Value;
            }
            return new JsonObject
            {
                ["attachReward"] = rewards,
                ["conditions"] = cond,
                ["content"] = Content,
                ["expireTs"] = ExpireTs,
                ["mailUid"] = MailUid,
                ["sender"] = Sender,
                ["title"] = Title,
            };
        }

        internal static Mail FromJson(JsonNode n)
        {
            var m = new Mail
            {
                MailUid = (int)(n["mailUid"] ?? 0),
                Title = (string)n["title"] ?? string.Empty,
                Content = (string)n["content"] ?? string.Empty,
                Sender = (string)n["sender"] ?? string.Empty,
            };
            if (n["expireTs"] != null)
            {
                m.ExpireTs = (int)n["expireTs"];
            }
            if (n["attachReward"] is JsonArray arr)
            {
                foreach (JsonNode r in arr)
                {
                    string id = r?["rewardId"]?.ToString() ?? string.Empty;
                    double num = r?["rewardNum"] != null ? (double)r["rewardNum"] : 0;
                    m.Rewards.Add(new KeyValuePair<string, double>(id, num));
                }
            }
            if (n["conditions"] is JsonObject cond)
            {
                foreach (var c in cond)
                {
                    m.Conditions[c.Key] = c.Value?.ToString() ?? string.Empty;
                }
            }
            return m;
        }
    }

    internal sealed class MailService
    {
        /// <summary>Key "" holds mails for every player.</summary>
        private readonly Dictionary<string, List<Mail>> m_Mails = new Dictionary<string, List<Mail>>();
        private readonly HashSet<(string uid, int mailUid)> m_Drawn = new HashSet<(string, int)>();

        public void Add(string userId, Mail mail)
        {
            string key = userId ?? string.Empty;
            if (!m_Mails.TryGetValue(key, out var list))
            {
                list = new List<Mail>();
                m_Mails.Add(key, list);
            }
            list.Add(mail);
        }

        public void LoadFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }
            if (JsonNode.Parse(File.ReadAllText(path)) is JsonArray arr)
            {
                foreach (JsonNode n in arr)
                {
                    if (n == null) continue;
                    string uid = (string)n["userId"];
                    Add(uid == "*" ? null : uid, Mail.FromJson(n));
                }
            }
        }

        public bool IsDrawn(string userId, int mailUid)
        {
            return m_Drawn.Contains((userId ?? string.Empty, mailUid));
        }

        /// <summary>get_user_mail_info: the mails held for the player that were not drawn yet.</summary>
        public JsonObject List(JsonNode req)
        {
            string uid = (string)req?["userId"] ?? string.Empty;
            var mails = new JsonArray();
            IEnumerable<Mail> all = Enumerable.Empty<Mail>();
            if (m_Mails.TryGetValue(string.Empty, out var everyone)) all = all.Concat(everyone);
            if (uid.Length > 0 && m_Mails.TryGetValue(uid, out var own)) all = all.Concat(own);
            foreach (Mail m in all)
            {
                if (!m_Drawn.Contains((uid, m.MailUid)))
                {
                    mails.Add(m.ToJson());
                }
            }
            return new JsonObject
            {
                ["code"] = 0,
                ["msg"] = string.Empty,
                ["payload"] = string.Empty,
                ["data"] = new JsonObject
                {
                    ["gameId"] = ReadGameId(req),
                    ["secondId"] = (string)req?["secondId"] ?? string.Empty,
                    ["userId"] = uid,
                    ["mails"] = mails,
                },
            };
        }

        /// <summary>draw_user_mail_reward: marks the listed mails of the player as drawn.</summary>
        public JsonObject Draw(JsonNode req)
        {
            string uid = (string)req?["userId"] ?? string.Empty;
            int count = 0;
            if (req?["mailUids"] is JsonArray ids)
            {
                foreach (JsonNode id in ids)
                {
                    if (id != null && m_Drawn.Add((uid, (int)id)))
                    {
                        count++;
                    }
                }
            }
            return new JsonObject
            {
                ["code"] = 0,
                ["msg"] = string.Empty,
                ["payload"] = string.Empty,
                ["data"] = new JsonObject { ["userId"] = uid, ["drawn"] = count },
            };
        }

        private static int ReadGameId(JsonNode req)
        {
            try
            {
                return req?["gameId"] != null ? (int)req["gameId"] : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
