using System;
using System.Threading;

namespace SOLNOTEC.Support
{
    /// <summary>
    /// Calls back after interval seconds, once or every interval until disposed.
    /// </summary>
    public class SOLNOTECTimer : IDisposable
    {
        private readonly Timer eeeTimer;

        public SOLNOTECTimer(Action callback, long interval, bool repeat, bool flag)
        {
            TimeSpan period = TimeSpan.FromSeconds(interval);
            eeeTimer = new Timer(delegate { callback(); }, null, period, repeat ? period : Timeout.InfiniteTimeSpan);
        }

        public void Dispose()
        {
            eeeTimer.Dispose();
        }
    }
}
