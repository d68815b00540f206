/*
 * Runs an action after a quiet period of the given milliseconds. Each Invoke stops any pending
 * timer and starts a new one that carries the newest action.
 */
using System;
using System.Timers;

namespace garriTra.Client.Helpers
{
    public class DebounceDispatcher
    {
        private Timer Timer = null;
        private readonly int _interval;

        public DebounceDispatcher(int interval)
        {
            _interval = interval;
        }

        public void Invoke(Action action)
        {
            if (Timer != null)
            {
                Timer?.Stop();
                Timer = null;
            }

            Timer = new Timer(_interval);
            Timer.Elapsed += (s, e) =>
            {
                if (Timer == null)
                {
                    return;
                }

                Timer?.Stop();
                Timer = null;

                // This runs on a thread-pool thread raised by System.Timers.Timer, not on the
                // thread that called Invoke.
                action();
            };
            Timer.Start();
        }
    }
}
