// Stand-in for the game's server: its settings. The real server reads the season calendar from its
// own tables; this stand-in cannot read the game's tables, so the calendar is a plain setting.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameServer
{
    public sealed class ServerOptions
    {
        /// <summary>Id of the first season; each later season is one more.</summary>
        public int FirstSeasonId { get; set; } = 1;

        /// <summary>
        /// Length of each stage of a season, in order. A season is their sum; the next season
        /// starts when one ends. Env GAME_SERVER_STAGE_DAYS ("7,7,7" by default).
        /// </summary>
        public List<TimeSpan> StageDurations { get; set; } = new List<TimeSpan>
        {
            TimeSpan.FromDays(7), TimeSpan.FromDays(7), TimeSpan.FromDays(7)
        };

        /// <summary>
        /// Start of the first season. Null: 00:00 UTC of the day the server starts.
        /// </summary>
        public DateTimeOffset? SeasonStart { get; set; }

        /// <summary>Tier (duan) a player gets on the first season open.</summary>
        public int InitialDuan { get; set; } = 1;

        /// <summary>
        /// Optional JSON file of mails (env GAME_SERVER_MAILS): an array of mails in the game's
        /// mail form (mailUid, title, content, sender, expireTs, attachReward [{rewardId,
        /// rewardNum}], conditions {}), each with an optional "userId" (absent: every player).
        /// </summary>
        public string MailsFile { get; set; }

        /// <summary>
        /// Accounts on the hot list (env GAME_SERVER_HOTLIST, comma-separated account ids; none
        /// by default): the game opens its debug tools for them.
        /// </summary>
        public List<string> HotList { get; set; } = new List<string>();

        /// <summary>The server's clock (UTC). Tests may replace it.</summary>
        public Func<DateTimeOffset> Clock { get; set; } = () => DateTimeOffset.UtcNow;

        public static ServerOptions FromEnvironment()
        {
            var o = new ServerOptions();
            string days = Environment.GetEnvironmentVariable("GAME_SERVER_STAGE_DAYS");
            if (!string.IsNullOrWhiteSpace(days))
            {
                var list = new List<TimeSpan>();
                foreach (string part in days.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (double.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) && d > 0)
                    {
                        list.Add(TimeSpan.FromDays(d));
                    }
                }
                if (list.Count > 0)
                {
                    o.StageDurations = list;
                }
            }
            string mails = Environment.GetEnvironmentVariable("GAME_SERVER_MAILS");
            if (!string.IsNullOrWhiteSpace(mails))
            {
                o.MailsFile = mails;
            }
            string hotList = Environment.GetEnvironmentVariable("GAME_SERVER_HOTLIST");
            if (!string.IsNullOrWhiteSpace(hotList))
            {
                o.HotList = new List<string>(hotList.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries));
            }
            return o;
        }
    }
}
