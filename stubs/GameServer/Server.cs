// Stand-in for the game's server: the HTTP front. Listens on 127.0.0.1 only and answers the paths
// of src/DYServerUrl.cs and the DY*Server*.cs files (whatever host the game named):
//   /storage/api/v1/get_st                 web time: {"code":0,"msg":"","data":{"st":<unix seconds>}}
//   /zw2/season/open | updateScore | receiveRewards
//                                          body: DES text of the request JSON; answer
//                                          {"code":n,"msg":"...","data":"<DES text of the JSON>"}
//   /global/mail/v1/get_user_mail_info     plain JSON both ways (PostMailRespond)
//   /global/mail/v1/draw_user_mail_reward  plain JSON both ways
//   /global/hotlist/v1/get_hot_list        plain JSON: {"code":0,"msg":"","data":{"accounts":[...]}}
// State is kept in memory for the life of the server.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        private readonly HttpListener m_Listener;
        private readonly ServerOptions m_Options;
        private readonly SeasonService m_Season;
        private readonly MailService m_Mail;
        private readonly object m_Lock = new object();
        private readonly Task m_Loop;
        private volatile bool m_Stopped;

        /// <summary>"http://127.0.0.1:PORT" (no trailing slash).</summary>
        public string BaseUrl { get; }

        public int Port { get; }

        private Server(int port, ServerOptions options)
        {
            m_Options = options;
            m_Season = new SeasonService(options);
            m_Mail = new MailService();
            m_Mail.LoadFile(options.MailsFile);
            Port = port;
            BaseUrl = "http://127.0.0.1:" + port;
            m_Listener = new HttpListener();
            m_Listener.Prefixes.Add(BaseUrl + "/");
            m_Listener.Start();
            m_Loop = Task.Run(Loop);
        }

        /// <summary>Starts a server on 127.0.0.1:port (0: a free port), settings from the
        /// environment (GAME_SERVER_STAGE_DAYS, GAME_SERVER_MAILS,
        /// GAME_SERVER_HOTLIST).</summary>
        public static Server Start(int port)
        {
            return Start(port, ServerOptions.FromEnvironment());
        }

        public static Server Start(int port, ServerOptions options)
        {
            if (port == 0)
            {
                port = FreePort();
            }
            return new Server(port, options ?? new ServerOptions());
        }

        /// <summary>Holds a mail for a player (userId null: for every player).</summary>
        public void AddMail(string userId, Mail mail)
        {
            lock (m_Lock)
            {
                m_Mail.Add(userId, mail);
            }
        }

        /// <summary>True once the player sent draw_user_mail_reward for that mail.</summary>
        public bool IsMailDrawn(string userId, int mailUid)
        {
            lock (m_Lock)
            {
                return m_Mail.IsDrawn(userId, mailUid);
            }
        }

        public void Stop()
        {
            if (m_Stopped)
            {
                return;
            }
            m_Stopped = true;
            try
            {
                m_Listener.Stop();
                m_Listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
            try
            {
                m_Loop.Wait(TimeSpan.FromSeconds(2));
            }
            catch (AggregateException)
            {
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private async Task Loop()
        {
            while (!m_Stopped)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await m_Listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (m_Stopped)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    if (m_Stopped) return;
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            int status = 200;
            string answer;
            try
            {
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                string path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
                lock (m_Lock)
                {
                    answer = Route(path, body, out status);
                }
            }
            catch (Exception e)
            {
                status = 400;
                answer = new JsonObject { ["code"] = 400, ["msg"] = e.Message }.ToJsonString(Json);
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception)
            {
                // The client went away; nothing to answer.
            }
        }

        private string Route(string path, string body, out int status)
        {
            status = 200;
            if (path.EndsWith("/get_st", StringComparison.Ordinal))
            {
                return new JsonObject
                {
                    ["code"] = 0,
                    ["msg"] = string.Empty,
                    ["data"] = new JsonObject { ["st"] = m_Options.Clock().ToUnixTimeSeconds() },
                }.ToJsonString(Json);
            }
            if (path.EndsWith("/season/open", StringComparison.Ordinal))
            {
                return SeasonAnswer(m_Season.Open(SeasonRequest(body)));
            }
            if (path.EndsWith("/season/updateScore", StringComparison.Ordinal))
            {
                return SeasonAnswer(m_Season.UpdateScore(SeasonRequest(body)));
            }
            if (path.EndsWith("/season/receiveRewards", StringComparison.Ordinal))
            {
                return SeasonAnswer(m_Season.ReceiveRewards(SeasonRequest(body)));
            }
            if (path.EndsWith("/mail/v1/get_user_mail_info", StringComparison.Ordinal))
            {
                return m_Mail.List(PlainRequest(body)).ToJsonString(Json);
            }
            if (path.EndsWith("/mail/v1/draw_user_mail_reward", StringComparison.Ordinal))
            {
                return m_Mail.Draw(PlainRequest(body)).ToJsonString(Json);
            }
            if (path.EndsWith("/hotlist/v1/get_hot_list", StringComparison.Ordinal))
            {
                var accounts = new JsonArray();
                foreach (string account in m_Options.HotList)
                {
                    accounts.Add(account);
                }
                return new JsonObject
                {
                    ["code"] = 0,
                    ["msg"] = string.Empty,
                    ["data"] = new JsonObject { ["accounts"] = accounts },
                }.ToJsonString(Json);
            }
            status = 404;
            return new JsonObject { ["code"] = 404, ["msg"] = "unknown path " + path }.ToJsonString(Json);
        }

        /// <summary>Season requests carry the DES text of their JSON.</summary>
        private static JsonNode SeasonRequest(string body)
        {
            return JsonNode.Parse(DesCodec.Decrypt(body));
        }

        private static JsonNode PlainRequest(string body)
        {
            return string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body);
        }

        /// <summary>The game decodes <c>data</c> even when code is not 0, so it is always DES text.</summary>
        private static string SeasonAnswer((int code, string msg, JsonObject data) r)
        {
            return new JsonObject
            {
                ["code"] = r.code,
                ["msg"] = r.msg ?? string.Empty,
                ["data"] = DesCodec.Encrypt(r.data.ToJsonString(Json)),
            }.ToJsonString(Json);
        }
    }
}
