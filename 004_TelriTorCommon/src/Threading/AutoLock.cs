using System;
using System.Collections.Generic;
using System.Threading;

namespace TelriTor.Common
{
    /// <summary>
    /// A lock taken for a using block: callers with the same name wait for each other, up to the
    /// timeout, after which a TimeoutException naming the lock is thrown.
    /// </summary>
    public class AutoLock : IDisposable
    {
        private static readonly Dictionary<string, object> Locks = new Dictionary<string, object>();

        private readonly object _lockObj;
        private bool _taken;

        public AutoLock(int timeoutMs, string name)
        {
            name = name ?? "";
            lock (Locks)
            {
                if (!Locks.TryGetValue(name, out _lockObj))
                {
                    _lockObj = new object();
                    Locks[name] = _lockObj;
                }
            }

            Monitor.TryEnter(_lockObj, timeoutMs, ref _taken);
            if (!_taken)
                throw new TimeoutException("Timeout after " + timeoutMs + " ms: " + name);
        }

        public void Dispose()
        {
            if (_taken)
            {
                _taken = false;
                Monitor.Exit(_lockObj);
            }
        }
    }
}
