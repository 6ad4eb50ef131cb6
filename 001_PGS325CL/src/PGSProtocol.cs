namespace PGS325CL
{
    using System;

    public delegate void PGSProtocolEvent(PGSProtocol req, PGSProtocol res);

    /// <summary>
    /// One message between the client and the agent: a field a line, `name:value`, in the order
    /// session_id, authtoken, command, request, response.
    /// </summary>
    public class PGSProtocol
    {
        /// <summary>
        /// The fixed session on which the agent pushes its own events.
        /// </summary>
        public const string PERMINANTE_SESSION_OF_AGENT = "00000000-0000-0000-0000-000000000000";

        public string session_id = "";
        public string authtoken = "";
        public string command = "";
        public string request = "";
        public string response = "";

        public PGSProtocolEvent dial_method;
        public PGSProtocolEvent form_method;

        public PGSProtocol()
        {
        }

        public PGSProtocol(string session_id)
        {
            this.session_id = session_id;
        }

        public string Message
        {
            get
            {
                return $"session_id:{session_id}\nauthtoken:{authtoken}\ncommand:{command}\nrequest:{request}\nresponse:{response}\n";
            }
        }

        /// <summary>
        /// Fills the fields from the lines of a message. The authtoken field keeps its whole line,
        /// name included, which is the form the client's ticket pattern matches.
        /// </summary>
        public static PGSProtocol Analyze(string text)
        {
            PGSProtocol proto = new PGSProtocol();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    continue;
                }
                string value = line.Substring(colon + 1);
                switch (line.Substring(0, colon))
                {
                    case "session_id":
                        proto.session_id = value;
                        break;
                    case "authtoken":
                        proto.authtoken = line;
                        break;
                    case "command":
                        proto.command = value;
                        break;
                    case "request":
                        proto.request = value;
                        break;
                    case "response":
                        proto.response = value;
                        break;
                }
            }
            return proto;
        }

        public void Reply(PGSProtocol req, PGSProtocol res)
        {
            req.dial_method?.Invoke(req, res);
            req.form_method?.Invoke(req, res);
        }
    }
}
