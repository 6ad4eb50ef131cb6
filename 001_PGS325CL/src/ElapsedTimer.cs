namespace PGS325CL
{
    using System;

    /// <summary>
    /// TimeElapsed is true when ms have passed since it was last true.
    /// </summary>
    public class ElapsedTimer
    {
        private readonly int ms;
        private DateTime last = DateTime.MinValue;

        public ElapsedTimer(int ms)
        {
            this.ms = ms;
        }

        public bool TimeElapsed()
        {
            DateTime now = DateTime.Now;
            if ((now - last).TotalMilliseconds < ms)
            {
                return false;
            }
            last = now;
            return true;
        }
    }
}
