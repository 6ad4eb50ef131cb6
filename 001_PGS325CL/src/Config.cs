namespace PGS325CL
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.IO;

    /// <summary>
    /// Settings of the agent and the client, read from settings.json in appDirectory and written
    /// back by Save.
    /// </summary>
    public class Config
    {
        public static string appDirectory = AppDomain.CurrentDomain.BaseDirectory;
        public static AgentConfig agentConfig = new AgentConfig();
        public static ClientConfig clientConfig = new ClientConfig();

        public static string ConfigFilePath
        {
            get { return Path.Combine(appDirectory, "settings.json"); }
        }

        static Config()
        {
            try
            {
                if (File.Exists(ConfigFilePath))
                {
                    JObject json = JObject.Parse(File.ReadAllText(ConfigFilePath));
                    agentConfig = json["agentConfig"]?.ToObject<AgentConfig>() ?? agentConfig;
                    clientConfig = json["clientConfig"]?.ToObject<ClientConfig>() ?? clientConfig;
                }
            }
            catch (Exception ex)
            {
                SimpleLog.Log(ex);
            }
        }

        public static void Save()
        {
            var json = new { agentConfig, clientConfig };
            File.WriteAllText(ConfigFilePath, JsonConvert.SerializeObject(json, Formatting.Indented));
        }
    }

    public class AgentConfig
    {
        private string databaseDir;

        /// <summary>
        /// The folder of the database file; appDirectory when not set.
        /// </summary>
        public string DatabaseDir
        {
            get { return string.IsNullOrEmpty(databaseDir) ? Config.appDirectory : databaseDir; }
            set { databaseDir = value; }
        }
    }

    public class ClientConfig
    {
        public string User = "";
        public string Password = "";
        public string TenetServerIP = "127.0.0.1";
        public int PGS_Port = 8624;
        public string PGS_SVC_PATH = "/pgs";
        public float MapZoom = 1;
        public string MapFilePath = "";
    }
}
