using System;
using System.Threading;

namespace TelriTor.Common
{
    /// <summary>
    /// Scope that holds a lock for its lifetime, as LoggerBase uses it around each log file
    /// write. A null lock object means one lock shared by the process. Waiting longer than the
    /// timeout (milliseconds) throws TimeoutException.
    /// </summary>
    internal class TimedLock : IDisposable
    {
        static readonly object SharedLock = new object();
        readonly object _lock;

        internal TimedLock(int timeoutMs, object lockObj)
        {
            _lock = lockObj ?? SharedLock;
            if (!Monitor.TryEnter(_lock, timeoutMs))
                throw new TimeoutException("Timed out after " + timeoutMs + " ms waiting for the lock.");
        }

        public void Dispose()
        {
            Monitor.Exit(_lock);
        }
    }
}
