namespace PGS325CL
{
    using Newtonsoft.Json;

    /// <summary>
    /// An LED screen as the agent reports it.
    /// </summary>
    public class ScreenDeviceInfo
    {
        public string deviceId;
        public string ip;
        public int port;
        public bool isOnLine;

        [JsonIgnore]
        public string Online
        {
            get { return isOnLine ? "online" : "offline"; }
        }

        [JsonIgnore]
        public string Text
        {
            get { return $"{deviceId} {ip}:{port} {Online}"; }
        }

        public static ScreenDeviceInfo FromJson(string json)
        {
            return JsonConvert.DeserializeObject<ScreenDeviceInfo>(json);
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
