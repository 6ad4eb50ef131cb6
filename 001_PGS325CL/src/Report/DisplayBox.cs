namespace PGS325CL
{
    using Newtonsoft.Json;
    using PGS325CL.Screen;
    using System;

    /// <summary>
    /// One area of an LED screen showing a purpose, a direction and a free-space count.
    /// </summary>
    public class DisplayBox
    {
        public string displayCode;
        public string boxCode;
        /// <summary>New for every created box; kept in the report and used as the program guid.</summary>
        public string boxGuid = Guid.NewGuid().ToString();
        public string purpose;
        /// <summary>Straight, Right or Left.</summary>
        public string direction;
        public BoxFont purposeFont = new BoxFont("Arial", "0.20", "bold");
        public int width;
        public int height;

        /// <summary>Runtime state of the display session.</summary>
        [JsonIgnore]
        public ProgramInfo info;
    }

    /// <summary>
    /// Font of a box text: size is a fraction of the box height (e.g. "0.20"), style e.g. "bold".
    /// </summary>
    public class BoxFont
    {
        public string name;
        public string size;
        public string style;

        public BoxFont(string name, string size, string style)
        {
            this.name = name;
            this.size = size;
            this.style = style;
        }
    }
}
