/*
 * Holds one flag that Beat flips on each call and IsUp reads.
 */
namespace PGS325Client
{
    public class Heart
    {
        bool state;
        public void Beat()
        {
            state = !state;
        }
        public bool IsUp { get { return state; } }
    }
}
