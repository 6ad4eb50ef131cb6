using System.Drawing;

namespace PGS325Client
{
    /// <summary>
    /// A drawn bay: its hit rectangle on the picture and its name (e.g. B20).
    /// </summary>
    public class SlotInfo
    {
        public Rectangle rect;
        public string name;

        public SlotInfo(Rectangle rect, string name)
        {
            this.rect = rect;
            this.name = name;
        }
    }
}
