namespace PGS325CL
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// Runs a function on a worker thread after a delay (Set) or every period (Forever) until
    /// Clear. Pending timeouts are kept referenced so that they fire even when the caller drops
    /// the returned object.
    /// </summary>
    public class Timeout
    {
        private static readonly HashSet<Timeout> pending = new HashSet<Timeout>();
        private readonly Timer timer;

        private Timeout(int ms, Func<object, int> fn, object param, bool repeat)
        {
            lock (pending)
            {
                pending.Add(this);
            }
            timer = new Timer(state =>
            {
                if (!repeat)
                {
                    Clear();
                }
                try
                {
                    fn(param);
                }
                catch (Exception e)
                {
                    SimpleLog.Log(e);
                }
            }, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            timer.Change(ms, repeat ? ms : System.Threading.Timeout.Infinite);
        }

        public static Timeout Set(int ms, Func<object, int> fn, object param = null)
        {
            return new Timeout(ms, fn, param, false);
        }

        public static Timeout Forever(int ms, Func<object, int> fn, object param = null)
        {
            return new Timeout(ms, fn, param, true);
        }

        public void Clear()
        {
            lock (pending)
            {
                pending.Remove(this);
            }
            timer.Dispose();
        }
    }
}
