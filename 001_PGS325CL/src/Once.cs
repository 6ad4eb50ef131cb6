namespace PGS325CL
{
    using System;
    using System.Threading;

    /// <summary>
    /// Runs the action once, ms after the last Invoke, on the caller's synchronization context
    /// when it has one (the UI thread of a form).
    /// </summary>
    public class Once
    {
        private Timeout pending;

        public void Invoke(int ms, Action action)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            lock (this)
            {
                pending?.Clear();
                pending = Timeout.Set(ms, p =>
                {
                    if (context != null)
                    {
                        context.Post(s => action(), null);
                    }
                    else
                    {
                        action();
                    }
                    return 0;
                });
            }
        }
    }
}
