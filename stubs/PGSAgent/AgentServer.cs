// Stand-in for the PGS agent: the server that commands other machines and holds the licence.
// It answers login, verify, license, state, screens and refresh in PGSProtocol; as a licence
// server it always refuses (verify false, ticket false, no key made or accepted).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using WebSocketSharp;
using WebSocketSharp.Server;
using PGS325CL;
using PGS325CL.Provider;

namespace PGSAgent
{
    /// <summary>
    /// Runs the WebSocket server; tokens live in memory only, so a restarted agent asks for relogin.
    /// </summary>
    public class AgentServer
    {
        private WebSocketServer server;
        private AgentSettings settings;
        private string connectionString;
        private readonly Dictionary<string, AgentUser> tokens = new Dictionary<string, AgentUser>();

        public void Start(string url, AgentSettings settings)
        {
            this.settings = settings;
            var file = Path.GetFullPath(settings.database);
            Config.agentConfig.DatabaseDir = Path.GetDirectoryName(file);
            // The full path keeps the agent on its own file even if DatabaseDir changes later.
            connectionString = "data source=" + file;
            new SQLiteControllerProvider(connectionString).MigrateDB();

            var uri = new Uri(url);
            server = new WebSocketServer($"ws://{uri.Host}:{uri.Port}");
            server.AddWebSocketService<AgentSession>(uri.AbsolutePath, s => s.Agent = this);
            server.Start();
            SimpleLog.Log("PGSAgent listening on " + url);
        }

        public void Stop()
        {
            server?.Stop();
            server = null;
        }

        /// <summary>
        /// Answers one request; the reply goes to the request's session, verify's to the agent's permanent one.
        /// </summary>
        internal string Answer(string text)
        {
            var req = PGSProtocol.Analyze(text);
            var words = (req.command ?? "").Split(' ');
            var verb = words[0].Trim();
            var res = new PGSProtocol(req.session_id) { command = verb };
            AgentUser user;

            if (verb == "login")
            {
                user = settings.users.FirstOrDefault(u => words.Length > 2 && u.name == words[1] && u.password == words[2]);
                if (user != null)
                {
                    var token = Guid.NewGuid().ToString("N");
                    lock (tokens) tokens[token] = user;
                    res.authtoken = $"{token} false {user.permission}";
                }
                return res.Message;
            }

            var reqToken = (req.authtoken ?? "").Replace("authtoken:", "").Trim();
            lock (tokens)
            {
                if (!tokens.TryGetValue(reqToken, out user))
                {
                    res.command = "relogin";
                    return res.Message;
                }
            }

            switch (verb)
            {
                case "verify":
                    res.session_id = PGSProtocol.PERMINANTE_SESSION_OF_AGENT;
                    res.response = "false";
                    break;
                case "license":
                    var code = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + user.name));
                    res.response = "license:Not licensed - this agent makes and accepts no key:" + Utils.byte2HexString(code);
                    break;
                case "state":
                case "refresh":
                    res.response = State();
                    break;
                case "screens":
                    res.response = string.Join("|", settings.screens.Select(s => new ScreenDeviceInfo { deviceId = s.deviceId, ip = s.ip, port = s.port, isOnLine = s.online }.ToJson()));
                    break;
                default:
                    res.command = "missing";
                    break;
            }
            return res.Message;
        }

        /// <summary>
        /// `state:<80 hex> <mac> <ip>` for every controller of the database, joined by '|'.
        /// </summary>
        private string State()
        {
            try
            {
                var sensors = new SQLiteSensorProvider(connectionString);
                var lines = new List<string>();
                foreach (var c in new SQLiteControllerProvider(connectionString).GetAllDevices())
                {
                    var bytes = sensors.GetRecentStatesByControllerMac(c.mac);
                    if (bytes == null)
                        throw new Exception("no database");
                    lines.Add($"state:{Utils.byte2HexString(bytes)} {c.mac} {c.ip}");
                }
                return string.Join("|", lines);
            }
            catch (Exception ex)
            {
                SimpleLog.Log(ex);
                return "state:error:Server " + ex.Message;
            }
        }
    }

    /// <summary>
    /// One client connection.
    /// </summary>
    public class AgentSession : WebSocketBehavior
    {
        internal AgentServer Agent;

        protected override void OnMessage(MessageEventArgs e)
        {
            Send(Agent.Answer(e.Data));
        }
    }
}
