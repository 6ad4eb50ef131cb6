namespace PGS325CL.Biz
{
    using PGS325CL.Provider;

    /// <summary>
    /// An LED screen on a controller, a row of pgs_screens.
    /// </summary>
    public class ScreenNode : BizObject
    {
        public string node_mac { get; set; }
        public int code { get; set; }
        public int online { get; set; }
        public int lot_num { get; set; }
    }
}
