/*
 * Runs WSClient end to end against an AgentServer hosted in the test process. The constructor
 * picks a free loopback port and starts the server on a settings object whose SQLite file sits in
 * a new temp folder. It then seeds that file through the client-side providers with one controller
 * and one online, occupied bay. Tests build clients through Connect or NewClient, which overwrite
 * the shared static Config.clientConfig first. They wait on ManualResetEvents set from client
 * callbacks, with a ten-second limit. Dispose stops whatever server the agent field holds, so
 * tests that restart the server must store the new one there.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using PGS325CL;
using PGS325CL.Biz;
using PGS325CL.Provider;
using PGSAgent;
using Xunit;

namespace PGS325Client.Tests
{
    /// <summary>
    /// WSClient against the agent stand-in, started in-process on a free loopback port.
    /// </summary>
    public class AgentTests : IDisposable
    {
        /// <summary>
        /// Seeds the controller and is matched against the MAC the server echoes back in the state
        /// line.
        /// </summary>
        const string Mac = "a1b2c3d4e5f6";
        /// <summary>
        /// Milliseconds each WaitOne allows for a reply before the test fails.
        /// </summary>
        const int Wait = 10000;
        readonly AgentSettings settings = new AgentSettings();
        /// <summary>
        /// Not readonly because two tests stop this server and start a new one on the same port;
        /// Dispose must reach the latest.
        /// </summary>
        AgentServer agent = new AgentServer();
        readonly int port;
        /// <summary>
        /// Written from the client's callback thread by Connect's OnStateChanged handler and read
        /// by the test after the wait returns.
        /// </summary>
        string state;

        public AgentTests()
        {
            var dir = Path.Combine(Path.GetTempPath(), "pgsagent-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            settings.database = Path.Combine(dir, "pgs.db");
            // Permission 8 is the value LoginThenStateReachesOnStateChanged expects back in
            // client.permission.
            settings.users.Add(new AgentUser { name = "op", password = "secret", permission = 8 });
            settings.screens.Add(new AgentScreen { deviceId = "C16-A0001", ip = "127.0.0.1", port = 10001, online = true });
            // Binding port 0 lets the OS pick a free port; the listener is stopped at once so the
            // server can bind that same number.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            agent.Start($"ws://127.0.0.1:{port}/pgs", settings);

            // One controller with bay 3 (line 1, code 3) online and occupied.
            var cs = "data source=" + settings.database;
            // The same name, password and permission as the configured agent user, passed as the
            // acting user to each provider call.
            var user = new UserNode("op", "secret", 8);
            new SQLiteControllerProvider(cs).AddOrUpdateDevice(new ControllerNode { ip = "10.0.0.5", mac = Mac }, user);
            var sensors = new SQLiteSensorProvider(cs);
            var sensor = new SensorNode { node_mac = Mac, line_no = 1, code = 3 };
            sensors.AddOrUpdateSensor(sensor, user);
            // The sensor is stored first; online and state are then set to 1 and written by
            // SetOnlineUltrasonic, making bay 3 online and occupied.
            sensor.online = 1;
            sensor.state = 1;
            sensors.SetOnlineUltrasonic(sensor, user);
        }

        public void Dispose() => agent.Stop();

        /// <summary>
        /// A client that has had its login reply and, when it got a token, its first state.
        /// </summary>
        WSClient Connect(string password)
        {
            // Handlers are attached before Init so a reply arriving during Init is not lost.
            var client = NewClient(password);
            var loggedIn = new ManualResetEvent(false);
            var stated = new ManualResetEvent(false);
            client.OnLoggedIn += (req, res) => loggedIn.Set();
            client.OnStateChanged += s => { state = s; stated.Set(); };
            client.Init();
            Assert.True(loggedIn.WaitOne(Wait), "no login reply");
            // A refused login carries no token and brings no state, so only the login reply is
            // awaited.
            if (client.IsAuthenticated)
                Assert.True(stated.WaitOne(Wait), "no state");
            return client;
        }

        WSClient NewClient(string password)
        {
            // Config.clientConfig is static, so each call overwrites what earlier clients were
            // built from.
            Config.clientConfig.TenetServerIP = "127.0.0.1";
            Config.clientConfig.PGS_Port = port;
            Config.clientConfig.PGS_SVC_PATH = "/pgs";
            Config.clientConfig.User = "op";
            Config.clientConfig.Password = password;
            return new WSClient();
        }

        [Fact]
        public void LoginThenStateReachesOnStateChanged()
        {
            var client = Connect("secret");
            // Bays count from the most significant bit, so bay 3 is 0x10 in byte 0; adding 19 zero
            // bytes gives 20 bytes. The line repeats this once for the online bits and once for
            // the occupied bits, then adds the MAC and IP.
            var bay = "10" + string.Concat(Enumerable.Repeat("00", 19));
            Assert.Equal($"state:{bay}{bay} {Mac} 10.0.0.5", state);
            Assert.True(client.IsAuthenticated);
            Assert.False(client.IsVerified);
            Assert.Equal(8, client.permission);
            client.Disconnect();
        }

        [Fact]
        public void WrongPasswordLeavesNoToken()
        {
            var client = Connect("wrong");
            Assert.False(client.IsAuthenticated);
            client.Disconnect();
        }

        [Fact]
        public void LicenseAndVerifyAreRefused()
        {
            var got = new ManualResetEvent(false);
            var client = Connect("secret");
            bool? verified = null;
            // Verify's answer arrives only through OnVerificationChanged; this server answers
            // false.
            client.OnVerificationChanged += v => { verified = v; got.Set(); };
            client.Verify();
            Assert.True(got.WaitOne(Wait));
            Assert.False(verified);
            // The event is reused for the license reply, so it must be cleared first or the next
            // wait would pass at once.
            got.Reset();
            client.OnLicenseReady += () => got.Set();
            // License is not public, so it is invoked through reflection.
            typeof(WSClient).GetMethod("License", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(client, null);
            Assert.True(got.WaitOne(Wait));
            Assert.Contains("Not licensed", client.LicenseStatement);
            Assert.Matches("^[0-9a-f]{32}$", client.LicenseRequest);
            client.Disconnect();
        }

        [Fact]
        public void ScreensReachTheCallback()
        {
            var got = new ManualResetEvent(false);
            string screens = null;
            var client = Connect("secret");
            client.GetScreens((req, res) => { screens = res.response; got.Set(); });
            Assert.True(got.WaitOne(Wait));
            // Screens come back joined by '|'; Single checks that exactly the one configured
            // screen is reported.
            var info = ScreenDeviceInfo.FromJson(screens.Split('|').Single());
            Assert.Equal("C16-A0001", info.deviceId);
            Assert.Equal(10001, info.port);
            Assert.True(info.isOnLine);
            client.Disconnect();
        }

        [Fact]
        public void ConnectWhileTheAgentIsDownLeavesTheHeartbeatToRetry()
        {
            agent.Stop();
            var client = NewClient("secret");
            client.Init();
            // Even with the server down, Init must leave the heartbeat timer running so later
            // ticks can reconnect.
            Assert.NotNull(client.heartBeatTimer);
            // the heartbeat's own retry opens a new socket
            client.Connect();
            // Counts the attempt made by Init and the one made just above.
            Assert.Equal(2, client.ConnectedCount);
            Assert.NotNull(client.heartBeatTimer);
            client.Disconnect();
        }

        [Fact]
        public void TokenOfARestartedAgentBringsRelogin()
        {
            var first = Connect("secret");
            var oldToken = first.authtoken;
            first.Disconnect();
            agent.Stop();
            // A new server instance has none of the tokens the previous one issued.
            agent = new AgentServer();
            agent.Start($"ws://127.0.0.1:{port}/pgs", settings);

            var relogin = new ManualResetEvent(false);
            var client = Connect("secret");
            client.OnRelogin += (req, res) => relogin.Set();
            // Putting back the old token makes Refresh send one this server does not know, which
            // must raise OnRelogin.
            client.authtoken = oldToken;
            client.Refresh();
            Assert.True(relogin.WaitOne(Wait));
            client.Disconnect();
        }

        [Fact]
        public void ARefusedReloginKeepsNoOldToken()
        {
            var client = Connect("secret");
            // The relogin handler retries with the stored credentials; after the password change
            // below, that login is refused.
            client.OnRelogin += (req, res) => client.Login(client.User, client.Password);
            client.Disconnect();
            agent.Stop();
            // Changed before the restart so the new server starts with the new password.
            settings.users[0].password = "changed";
            agent = new AgentServer();
            agent.Start($"ws://127.0.0.1:{port}/pgs", settings);

            var refused = new ManualResetEvent(false);
            client.OnLoggedIn += (req, res) => refused.Set();
            client.Connect();
            Assert.True(refused.WaitOne(Wait));
            Thread.Sleep(500);
            // DialCount is sampled half a second apart: equal counts show the refused relogin does
            // not keep redialling, and IsAuthenticated false shows the old token was dropped.
            long dials = client.DialCount;
            Thread.Sleep(500);
            Assert.False(client.IsAuthenticated);
            Assert.Equal(dials, client.DialCount);
            client.Disconnect();
        }
    }
}
