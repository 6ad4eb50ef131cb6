namespace PGS325CL.Biz
{
    using PGS325CL.Provider;

    /// <summary>
    /// A bay controller, a row of pgs_controlleres.
    /// </summary>
    public class ControllerNode : BizObject
    {
        public string ip { get; set; }
        public string mac { get; set; }
        public int device_id { get; set; }
        public int scan_ultrasonic { get; set; }
        public int scan_screen { get; set; }
    }
}
