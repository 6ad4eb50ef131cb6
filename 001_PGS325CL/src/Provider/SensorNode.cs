namespace PGS325CL.Provider
{
    /// <summary>
    /// A bay sensor of a controller, a row of pgs_sensores.
    /// </summary>
    public class SensorNode : BizObject
    {
        public string node_mac { get; set; }
        public int line_no { get; set; }
        public int code { get; set; }
        public int online { get; set; }
        public int state { get; set; }
        public int is_private { get; set; }

        /// <summary>
        /// The bay's name as the canonical map labels it: 0 is A0, 20 is B20, 40 is C8.
        /// </summary>
        public static string EncodeSlotName(int i)
        {
            char level = (char)('A' + (i % 32) / 16 + (i / 32) * 2);
            return $"{level}{i % 32}";
        }
    }
}
