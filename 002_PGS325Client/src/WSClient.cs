/*
 * Keeps a WebSocket connection to the PGS service and runs its request–reply commands. Each
 * outgoing request is a PGSProtocol registered in sessionsDic under a new GUID session id before
 * it is sent. Each incoming message is parsed by PGSProtocol.Analyze and passed to the Reply of
 * the entry with that session id. A fixed agent session routes server-initiated commands to
 * OnAgentHandler. Opening the socket starts a 3-second heartbeat and sends login; the returned
 * token gates later commands, and the heartbeat reconnects or polls state when the link or state
 * replies stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;
using PGS325CL;
using PGS325CL.Provider;
using System.Timers;

namespace PGS325Client
{
    public class WSClient
    {
        #region session
        /// <summary>
        /// Concurrent because entries are added by callers and timer ticks, and are looked up or
        /// removed from the socket's message callback.
        /// </summary>
        IDictionary<string, PGSProtocol> sessionsDic = new System.Collections.Concurrent.ConcurrentDictionary<string, PGSProtocol>();
        #endregion
        /// <summary>
        /// Empty means not logged in; Dial and FormDial refuse every command except login while it
        /// is empty.
        /// </summary>
        public string authtoken = "";
        public long permission = 0x00;
        public string state = "";
        private string svcUrl = "ws://127.0.0.1:8624/pgs";
        private string user;
        private string password;

        private long messagesCount = 0;
        private long messagesSize = 0;
        private long disconnected = 0;
        private long connected = 0;
        private long dialCount = 0;
        private long dialSize = 0;
        private WebSocketSharp.WebSocket ws = null;

        public System.Timers.Timer heartBeatTimer = null;
        /// <summary>
        /// Seconds added by heartbeat ticks since the last reconnect-or-poll check, compared
        /// against timeout.
        /// </summary>
        private long beatElapsed = 0; //sec
        private long timeout = 30; //sec
        /// <summary>
        /// Unix seconds of the last accepted state reply; set at construction so IsTimeout starts
        /// false.
        /// </summary>
        private long lastStateAt;
        public static DateTime startTime = DateTime.Now;
        private bool isVerified;


        public PGSProtocolEvent OnAgentEvent;
        public PGSProtocolEvent OnLoggedIn;
        public PGSProtocolEvent OnRelogin;
        public PGSProtocolEvent OnTicketRetrieved;
        public PGSProtocolEvent OnScreensReported;
        public Action<string> OnStateChanged;
        public Action<bool> OnVerificationChanged;
        public Action OnConnected;
        public Action OnDisconnected;
        public Action OnHeartBeat;
        public Action OnLicenseReady;
        public Action OnServerError;

        public bool ServerError { get; private set; }

        public bool IsAuthenticated { get { return !string.IsNullOrEmpty(authtoken); } }
        /// <summary>
        /// True once more than 30 seconds have passed since lastStateAt: stamped at 1000, a check
        /// at 1031 gives 31 &gt; 30.
        /// </summary>
        public bool IsTimeout { get { return DateTimeOffset.Now.ToUnixTimeSeconds() - lastStateAt > timeout; } }
        public bool IsConnected { get { return ws != null && ws.ReadyState == WebSocketState.Open; } }
        public long MessagesCount { get { return messagesCount; } }
        public long MessagesSize { get { return messagesSize; } }
        public long DialCount { get { return dialCount; } }
        public long DialSize { get { return dialSize; } }
        public long ConnectedCount { get { return connected; } }
        public long DisconnectedCount { get { return disconnected; } }

        public string User { get => user; set => user = value; }
        public string Password { get => password; set => password = value; }

        /// <summary>
        /// The setter raises OnVerificationChanged on every assignment, even when the value does
        /// not change.
        /// </summary>
        public bool IsVerified
        {
            get { return isVerified; }
            set
            {
                isVerified = value;
                OnVerificationChanged?.Invoke(value);
            }
        }

        public string LicenseStatement { get; private set; }
        public string LicenseRequest { get; private set; }

        private void RelayAgentEvent(PGSProtocol req, PGSProtocol res) => OnAgentEvent?.Invoke(req, res);


        public WSClient()
        {
            user = Config.clientConfig.User;
            password = Config.clientConfig.Password;
            lastStateAt = DateTimeOffset.Now.ToUnixTimeSeconds();

            var ip = Config.clientConfig.TenetServerIP;
            var port = Config.clientConfig.PGS_Port;
            var path = Config.clientConfig.PGS_SVC_PATH.Replace("/", "");
            svcUrl = string.Format("ws://{0}:{1}/{2}", ip, port, path);

            // Subscribed first, so OnAgentHandler runs before any handlers that callers add later.
            OnAgentEvent += OnAgentHandler;

            // Registered once here; server messages carrying this fixed session id reach
            // OnAgentEvent while the entry stays in sessionsDic.
            PGSProtocol agent = new PGSProtocol(PGSProtocol.PERMINANTE_SESSION_OF_AGENT);
            sessionsDic.Add(agent.session_id, agent);
            agent.dial_method = (req, res) => OnAgentEvent?.Invoke(req, res);
        }

        public void logSvcUrl()
        {
            SimpleLog.Log("construct WS URL: " + svcUrl, SimpleLog.Severity.Info, true, 0);
        }
        public void Init()
        {
            SimpleLog.Log("Init", SimpleLog.Severity.Info, true, 0);
            Connect();
        }

        /// <summary>
        /// Handles replies for the login session, whose dial_method is this method, and commands
        /// arriving on the agent session. "missing" and unknown commands are ignored.
        /// </summary>
        void OnAgentHandler(PGSProtocol req, PGSProtocol res)
        {
            var cmd = res.command;
            switch (cmd)
            {
                case "login":
                    // A refused login leaves no token, so no state is asked with the old one.
                    authtoken = "";
                    // If the reply text does not match the expected pattern, the token stays empty
                    // and the Dial("state") below only logs "No authtoken".
                    KeepAuthtokenAndVerification(res.authtoken);
                    BizObject.CurrentUser = new UserNode(user, password, permission);
                    sessionsDic.Remove(res.session_id);
                    OnLoggedIn?.Invoke(req, res);
                    Dial("state");
                    break;
                case "relogin":
                    // Logs in again with the stored User and Password.
                    Dial("login");
                    break;
                case "missing":
                    break;
                case "verify":
                    // Compared case-insensitively: "True" and "TRUE" count as verified, and any
                    // other text counts as not verified.
                    IsVerified = res.response.ToLower().Equals("true");
                    break;
                case "state":
                    // Refreshing lastStateAt resets IsTimeout, so the heartbeat skips its next
                    // state poll.
                    lastStateAt = DateTimeOffset.Now.ToUnixTimeSeconds();
                    this.state = res.response;
                    OnStateChanged?.Invoke(res.response);
                    break;
                case "screens":
                    OnScreensReported?.Invoke(req, res);
                    break;
            }
        }

        /// <summary>
        /// Every command except login needs a token. The entry is registered before sending so that
        /// a reply arriving at once can find it.
        /// </summary>
        void Dial(string cmd, string param = "", PGSProtocolEvent form_method = null, string body = "")
        {
            if (!cmd.Equals("login") && string.IsNullOrEmpty(authtoken))
            {
                SimpleLog.Log(cmd + " No authtoken", SimpleLog.Severity.Info, true, 0);
                return;
            }

            Func<string, int> dial = (msg) =>
            {
                dialCount++;
                // Adds the message's character count, not its encoded byte count.
                dialSize += msg.Length;
                ws.Send(msg);
                return 0;
            };

            PGSProtocol proto = new PGSProtocol();
            proto.session_id = Guid.NewGuid().ToString();
            proto.authtoken = authtoken;

            sessionsDic.Add(proto.session_id, proto);

            switch (cmd)
            {
                default:
                    // Unknown commands are unregistered and nothing is sent.
                    sessionsDic.Remove(proto.session_id);
                    return;
                case "login":
                    proto.command = $"login {User} {Password}";
                    proto.dial_method = OnAgentHandler;
                    dial(proto.Message);
                    break;
                case "verify":
                    proto.command = "verify";
                    // Removed before sending, so a reply with this session id finds no entry and
                    // is dropped by the message handler.
                    sessionsDic.Remove(proto.session_id);
                    dial(proto.Message);
                    break;
                case "license":
                    proto.command = "license";
                    proto.dial_method = (req, res) =>
                    {
                        sessionsDic.Remove(res.session_id);
                        if (res.command.Equals("license"))
                        {
                            try
                            {
                                // For "license:ABC:XYZ", si is 8 and the last colon is at 11,
                                // giving statement "ABC" and request "XYZ"; any earlier colons
                                // stay in the statement. With no second colon the length is
                                // negative and Substring throws. The old values are then kept, but
                                // OnLicenseReady still fires.
                                var si = "license:".Length;
                                var len = res.response.Substring(si, res.response.LastIndexOf(":") - si);
                                var request = res.response.Substring(res.response.LastIndexOf(":") + 1);

                                this.LicenseStatement = len;
                                this.LicenseRequest = request;
                            }
                            catch (Exception ex) { SimpleLog.Log(ex, true, 0); }
                            OnLicenseReady?.Invoke();
                        }
                        IsRelogin(req, res);
                    };
                    dial(proto.Message);
                    break;
                case "state":
                    proto.command = "state";
                    proto.dial_method = (req, res) =>
                    {
                        // Reset on every reply, so the flag reflects only the latest state answer.
                        ServerError = false;
                        if (res.command.Equals("state"))
                        {
                            // A server error does not refresh lastStateAt, so IsTimeout keeps
                            // aging and the heartbeat keeps polling.
                            if (res.response.StartsWith("state:error:Server"))
                            {
                                ServerError = true;
                                OnServerError?.Invoke();
                            }
                            else
                            {
                                lastStateAt = DateTimeOffset.Now.ToUnixTimeSeconds();
                                this.state = res.response;
                                OnStateChanged?.Invoke(res.response);
                            }
                        }

                        sessionsDic.Remove(res.session_id);
                        IsRelogin(req, res);
                    };
                    dial(proto.Message);
                    break;
                case "logloud":
                case "reconfig":
                    dial(proto.Message);
                    break;
                case "refresh":
                    proto.command = "refresh";
                    proto.dial_method = (req, res) =>
                    {
                        // Only a "refresh" reply removes the entry; a "relogin" reply leaves it
                        // and raises OnRelogin.
                        if (res.command.Equals("refresh"))
                        {
                            sessionsDic.Remove(res.session_id);
                        }
                        IsRelogin(req, res);
                    };
                    dial(proto.Message);
                    break;
                case "help":
                    dial(proto.Message);
                    break;
            }

        }

        /// <summary>
        /// Only FormDial acts on the result, skipping its token refresh and entry removal when this
        /// returns true.
        /// </summary>
        public bool IsRelogin(PGSProtocol req, PGSProtocol res)
        {
            if (res.command.Equals("relogin"))
            {
                OnRelogin?.Invoke(req, res);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Does nothing while a socket object exists, open or not, so Disconnect or WSDisconnect
        /// must clear it first. connected counts socket creations, not successful opens.
        /// </summary>
        public void Connect()
        {
            SimpleLog.Log("Connect", SimpleLog.Severity.Info, true, 0);

            if (ws == null)
            {
                connected++;
                StopHeartBeat();

                ws = NewWebSocket(svcUrl);
                ws.OnMessage += (ws_sender, ws_e) =>
                {
                    messagesCount++;
                    messagesSize += ws_e.Data.Length;
                    // Logs at most the first 1024 characters, with hex authtoken values masked.
                    var logData = System.Text.RegularExpressions.Regex.Replace(ws_e.Data.Substring(0, Math.Min(1024, ws_e.Data.Length)), @"authtoken:[0-9a-fA-F]+", "authtoken:***");
                    SimpleLog.Log($"WSClient.OnMessage: \n------ PGS Protocol --------\n{logData}------ ------------ --------", SimpleLog.Severity.Info, true, 0);

                    var msg = PGSProtocol.Analyze(ws_e.Data);
                    // Replies are matched only by session id; a message with an unknown id is
                    // logged and then dropped.
                    if (sessionsDic.TryGetValue(msg.session_id, out PGSProtocol req))
                        req.Reply(req, msg);
                };

                // Set the WebSocket events.
                ws.OnOpen += (ws_s, ws_e) =>
                {
                    SimpleLog.Log("WSClient.OnOpen.Send.state", SimpleLog.Severity.Info, true, 0);
                    StartHeartBeat();

                    // Every successful open sends login with the stored credentials, so a
                    // reconnect logs in again.
                    Dial("login");
                    OnConnected?.Invoke();
                };

                ws.OnClose += (ws_s, ws_e) =>
                {
                    SimpleLog.Log("WSClient.OnClose: " + ws_e.Reason, SimpleLog.Severity.Info, true, 0);
                    // WSDisconnect leaves the heartbeat running, so its next check can call
                    // Connect again.
                    WSDisconnect();
                };

                ws.OnError += (ws_s, ws_e) =>
                {
                    SimpleLog.Log("WSClient.OnError: " + ws_e.Message, SimpleLog.Severity.Info, true, 0);
                    if (!IsConnected) WSDisconnect();
                };

                ws.Connect();
                // A connect that fails never opens, so the heartbeat starts again to retry it.
                if (!IsConnected)
                    StartHeartBeat();
            }
        }

        /// <summary>
        /// Unlike WSDisconnect, this stops the heartbeat, so nothing reconnects until Connect or
        /// Refresh is called.
        /// </summary>
        public void Disconnect()
        {
            disconnected++;
            StopHeartBeat();
            ClearWS();
            OnDisconnected?.Invoke();
        }
        public void WSDisconnect()
        {
            disconnected++;
            ClearWS();
            OnDisconnected?.Invoke();
        }

        void ClearWS()
        {
            if (ws != null)
            {
                ws.Close();
                ws = null;
            }
        }

        /// <summary>
        /// Creates a socket if none exists, rebuilds one that exists but is not open, and otherwise
        /// asks for state.
        /// </summary>
        public void Refresh()
        {
            SimpleLog.Log("ws refresh", SimpleLog.Severity.Info, true, 0);
            if (ws == null)
            {
                Connect();
                return;
            }

            if (!IsConnected)
            {
                Disconnect();
                Connect();
            }
            else
            {
                Dial("state");
            }
        }

        /// <summary>
        /// Deflate asks the server for per-message compression during the handshake.
        /// </summary>
        public WebSocket NewWebSocket(string url)
        {
            return new WebSocket(url)
            {
                Compression = CompressionMethod.Deflate,
            };
        }

        /// <summary>
        /// Example: "authtoken:1a2F true 15" sets token "1a2F", IsVerified true and permission 15.
        /// The permission digits may be empty; Convert then throws after the token and verification
        /// are already set, and permission keeps its old value. No match leaves all three
        /// unchanged.
        /// </summary>
        private void KeepAuthtokenAndVerification(String data)
        {
            var re = new System.Text.RegularExpressions.Regex(@"authtoken:([0-9abcdefABCDEF]+) ([a-zA-Z]{4,5}) ([0-9]*)");
            var matches = re.Match(data);
            if (matches != null && matches.Success)
            {
                try
                {
                    authtoken = matches.Groups[1].Value;
                    IsVerified = matches.Groups[2].Value.ToLower().Equals("true") ? true : false;
                    permission = Convert.ToInt64(matches.Groups[3].Value);
                }
                catch (Exception ex)
                {
                    SimpleLog.Log(ex, true, 0);
                }
            }
        }
        /// <summary>
        /// Does nothing if a timer exists. Elapsed fires every 3 seconds on a thread-pool thread.
        /// beatElapsed first exceeds 30 on the 11th tick (33), so reconnects or state polls come
        /// about every 33 seconds, while OnDisconnected fires on each tick the socket is not open.
        /// </summary>
        void StartHeartBeat()
        {
            if (heartBeatTimer != null) return;

            long beatStep = 3; //sec
            heartBeatTimer = new System.Timers.Timer(beatStep * 1000);
            heartBeatTimer.Elapsed += (source, arg) =>
            {
                if (!IsConnected)
                    OnDisconnected?.Invoke();
                beatElapsed += beatStep;
                OnHeartBeat?.Invoke();
                if (beatElapsed > timeout)
                {
                    beatElapsed = 0;
                    if (!IsConnected)
                        Connect();
                     else if (IsTimeout)
                        Dial("state");
                }
            };
            heartBeatTimer.Start();
        }
        /// <summary>
        /// beatElapsed is not reset, so a restarted timer continues from the count left here.
        /// </summary>
        void StopHeartBeat()
        {
            if (heartBeatTimer != null)
            {
                heartBeatTimer.Stop();
                heartBeatTimer.Close();
                heartBeatTimer = null;
            }
        }

        /// <summary>
        /// Verify, License and Login send nothing when the socket is not open.
        /// </summary>
        public void Verify()
        {
            if (IsConnected)
            {
                Dial("verify");
            }
        }

        internal void License()
        {
            if (IsConnected)
            {
                Dial("license");
            }
        }

        public void Login(string user, string password)
        {
            if (IsConnected)
            {
                User = user;
                Password = password;
                Dial("login");
            }
        }

        /// <summary>
        /// Sends a login with "*" as both user and password and stores them, so a later relogin
        /// uses them too.
        /// </summary>
        public void Logout()
        {
            Login("*", "*");
        }


        /// <summary>
        /// The command is cmd and param joined by a space, so GetScreens sends "screens " with a
        /// trailing space; body goes into request and form_method is stored on the entry. A
        /// non-relogin reply refreshes the token and verification and removes the entry, while a
        /// relogin reply leaves the entry in place.
        /// </summary>
        void FormDial(string cmd, string param, string body, PGSProtocolEvent form_method)
        {
            if (String.IsNullOrEmpty(authtoken))
            {
                SimpleLog.Log(cmd + " No authtoken", SimpleLog.Severity.Info, true, 0);
                return;
            }

            Func<string, int> dial = (msg) =>
            {
                dialCount++;
                dialSize += msg.Length;
                ws.Send(msg);
                return 0;
            };

            PGSProtocol proto = new PGSProtocol();
            proto.session_id = Guid.NewGuid().ToString();
            proto.authtoken = authtoken;

            sessionsDic.Add(proto.session_id, proto);

            proto.command = cmd + " " + param;
            proto.request = body;
            proto.form_method = form_method;
            proto.dial_method = (PGSProtocol req, PGSProtocol res) =>
            {
                if (!IsRelogin(req, res))
                {
                    KeepAuthtokenAndVerification(res.authtoken);
                    sessionsDic.Remove(res.session_id);
                }
            };

            dial(proto.Message);
        }

        /// <summary>
        /// Sends nothing when the socket is not open.
        /// </summary>
        public void GetScreens(PGSProtocolEvent form_method)
        {
            if (IsConnected)
            {
                FormDial("screens", "", "", form_method);
            }
        }
    }
}
