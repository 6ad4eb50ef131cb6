namespace PGS325CL
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// The report file's content: the slides and the simulator's dummy controller lines.
    /// </summary>
    public class Report
    {
        public List<Slide> slides = new List<Slide>();
        /// <summary>Controller lines 'state:&lt;80 hex&gt; &lt;mac&gt; &lt;ip&gt;'.</summary>
        public List<string> dummyControllers = new List<string>();
    }

    /// <summary>
    /// A group of sensors whose free spaces are shown on its display boxes.
    /// </summary>
    public class Slide
    {
        public string name;
        public List<string> sensors = new List<string>();
        public List<DisplayBox> boxes = new List<DisplayBox>();

        /// <summary>Last count from Reporter.GetFreeSpacesForSlide.</summary>
        [JsonIgnore]
        public int freeSpaces;
    }
}
