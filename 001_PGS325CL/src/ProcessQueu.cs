namespace PGS325CL
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Hands queued items to their actions one at a time. An action ends its turn by calling
    /// ProcessNext, which takes the next item or goes idle.
    /// </summary>
    public class ProcessQueu<T>
    {
        private readonly Queue<KeyValuePair<T, Action<T>>> queue = new Queue<KeyValuePair<T, Action<T>>>();
        private bool running;
        private bool busy;

        public void Start(bool start)
        {
            lock (queue)
            {
                running = start;
                if (!start || busy)
                {
                    return;
                }
            }
            ProcessNext();
        }

        public void Enqueue(T item, Action<T> action)
        {
            lock (queue)
            {
                queue.Enqueue(new KeyValuePair<T, Action<T>>(item, action));
                if (busy || !running)
                {
                    return;
                }
            }
            ProcessNext();
        }

        public void ProcessNext()
        {
            KeyValuePair<T, Action<T>> next;
            lock (queue)
            {
                busy = running && queue.Count > 0;
                if (!busy)
                {
                    return;
                }
                next = queue.Dequeue();
            }
            next.Value(next.Key);
        }
    }
}
