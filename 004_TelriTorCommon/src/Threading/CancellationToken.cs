/*
 * A cancellation flag that can also pause its callers. After SendWaitSignal, ThrowIfSet blocks
 * until Reset or Set runs, and once Set has been called ThrowIfSet throws. Each waiting caller
 * registers an event handle in a shared list, which Signal sets and then clears, all under one
 * lock.
 */
using System;
using System.Collections.Generic;
using Z = TelriTor.Common;
using System.Threading;

namespace TelriTor.Common.Threading
{
    public class CancellationToken
    {
        bool _cancelled;
        object _cancelledLock = new object();
        DateTime _cancelOn;

        readonly List<EventWaitHandle> _waitHandles = new List<EventWaitHandle>();

        public CancellationToken()
        {
        }
        public DateTime CancelOn { get { return _cancelOn; } }
        public bool IsCancelled
        {
            get
            {
                return _cancelled;
            }
            // The assigned value is ignored: any assignment marks the token cancelled and stamps
            // CancelOn.
            private set
            {
                lock (_cancelledLock)
                {
                    _cancelled = true;
                    _cancelOn = DateTime.Now;
                }
            }
        }
        public void Set()
        {
            // Waiters released by Signal then see the cancelled flag and throw.
            IsCancelled = true;
            this.Signal();
        }
        bool _handlingCancelKeyPress = false;
        bool HandlingCancelKeyPress
        {
            get
            {
                return _handlingCancelKeyPress;
            }
            set
            {
                _handlingCancelKeyPress = value;
            }
        }
        public void ThrowIfSet(Action cleanUpAction = null)
        {
            if (HandlingCancelKeyPress)
            {
                EventWaitHandle ewh = new EventWaitHandle(false, EventResetMode.ManualReset);
                bool wait;

                lock (_cancelledLock)
                {
                    // The flag is checked again under the lock, so a Reset or Set that ran after
                    // the first check is not missed. A token that is already cancelled does not
                    // wait.
                    wait = this.HandlingCancelKeyPress && !_cancelled;
                    if (wait)
                    {
                        _waitHandles.Add(ewh);
                    }
                }
                if (wait)
                {
                    ewh.WaitOne();
                }
            }

            // The cleanup action runs while the lock is held, before the exception is thrown.
            lock (_cancelledLock)
            {
                if (this.IsCancelled)
                {
                    if (cleanUpAction != null)
                    {
                        cleanUpAction();
                    }

                    throw new Exception("The operation has been cancelled.");
                }
            }
        }

        public void SendWaitSignal()
        {
            lock (_cancelledLock)
            {
                this.HandlingCancelKeyPress = true;
            }
        }
        /// <summary>
        /// Clears the flag and releases the waiting threads under the same lock, so no caller can
        /// register a new handle after this Signal has run.
        /// </summary>
        public void Reset()
        {
            lock (_cancelledLock)
            {
                this.HandlingCancelKeyPress = false;
                // Signal takes the same lock again, which Monitor allows on the thread that
                // already owns it.
                this.Signal();
            }
        }
        void Signal()
        {
            lock (_cancelledLock)
            {
                foreach (var ewh in _waitHandles)
                {
                    ewh.Set();
                }
                // Clearing the list means each handle is set only once and the list does not keep
                // growing.
                _waitHandles.Clear();
            }
        }
    }
}
