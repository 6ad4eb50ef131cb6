namespace PGS325CL
{
    /// <summary>
    /// A box to display together with the slide that gives its free-space count.
    /// </summary>
    public class QData
    {
        public Slide slide;
        public DisplayBox box;

        public QData(Slide slide, DisplayBox box)
        {
            this.slide = slide;
            this.box = box;
        }
    }
}
