namespace PGS325CL
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Batches the Fire calls of one key: the first starts a wait of ms, later ones join the
    /// batch, and at the end OnBreath is raised once with the key and the batch.
    /// </summary>
    public static class Throttling
    {
        public static event Action<string, List<object>> OnBreath;
        private static readonly Dictionary<string, List<object>> batches = new Dictionary<string, List<object>>();

        public static void Fire(string what, object param, int ms = 500)
        {
            lock (batches)
            {
                if (batches.TryGetValue(what, out List<object> batch))
                {
                    batch.Add(param);
                    return;
                }
                batches[what] = new List<object> { param };
            }
            Timeout.Set(ms, p =>
            {
                List<object> batch;
                lock (batches)
                {
                    batch = batches[what];
                    batches.Remove(what);
                }
                OnBreath?.Invoke(what, batch);
                return 0;
            });
        }
    }
}
