namespace PGS325CL
{
    /// <summary>
    /// One bay's live state. The key is '&lt;controller mac&gt;.&lt;slot name&gt;'.
    /// </summary>
    public class Sensor
    {
        public string key;
        public bool isOnline;
        public bool isOccupied;
    }
}
