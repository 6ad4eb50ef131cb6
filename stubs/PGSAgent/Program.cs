// Stand-in for the PGS agent: the server that commands other machines and holds the licence.
// This console program only answers the client's requests on loopback, from its settings file
// and the library's SQLite database; as a licence server it always refuses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Newtonsoft.Json;
using PGS325CL;

namespace PGSAgent
{
    /// <summary>
    /// The settings file (agent.json): the address, the database file and the agent's users and screens.
    /// </summary>
    public class AgentSettings
    {
        public string url = "ws://127.0.0.1:8624/pgs";
        public string database = "pgs.db";
        public List<AgentUser> users = new List<AgentUser>();
        public List<AgentScreen> screens = new List<AgentScreen>();

        /// <summary>
        /// Reads the file; a relative database path is taken from the file's folder.
        /// </summary>
        public static AgentSettings Load(string path)
        {
            var settings = JsonConvert.DeserializeObject<AgentSettings>(File.ReadAllText(path));
            settings.database = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), settings.database);
            return settings;
        }
    }

    public class AgentUser
    {
        public string name;
        public string password;
        public long permission;
    }

    public class AgentScreen
    {
        public string deviceId;
        public string ip;
        public int port;
        public bool online;
    }

    class Program
    {
        static void Main(string[] args)
        {
            var path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "agent.json");
            var settings = AgentSettings.Load(path);
            var agent = new AgentServer();
            agent.Start(settings.url, settings);
            Console.WriteLine($"PGS agent stand-in listening on {settings.url} (database {settings.database}). Enter or Ctrl+C stops it.");

            // With no standard input ReadLine gives null at once: then only Ctrl+C (or a kill) ends it.
            var quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            new Thread(() => { if (Console.ReadLine() != null) quit.Set(); }) { IsBackground = true }.Start();
            quit.WaitOne();
            agent.Stop();
        }
    }
}
