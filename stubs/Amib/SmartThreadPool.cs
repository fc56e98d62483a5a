// Stand-in for the SmartThreadPool part of the Amib.Threading library (SmartThreadPool,
// STPStartInfo, IWorkItemResult and the work item delegates) that FileHelper and
// CloudStorageHelper call. The project holds the library's exception classes only
// (004_TelriTorCommon/src/Amib). This pool really runs the queued work items, on at most
// MaxThreads threads of its own.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Amib.Threading
{
    /// <summary>
    /// Runs one work item; state is the object given to QueueWorkItem.
    /// </summary>
    public delegate object WorkItemCallback(object state);

    /// <summary>
    /// Called after a work item has run or been cancelled.
    /// </summary>
    public delegate void PostExecuteWorkItemCallback(IWorkItemResult wir);

    public enum CallToPostExecute
    {
        /// <summary>
        /// The post-execute callback runs whether the work item ran or was cancelled.
        /// </summary>
        Always
    }

    public interface IWorkItemResult
    {
        /// <summary>
        /// What the work item threw; for a cancelled item an OperationCanceledException.
        /// </summary>
        Exception Exception { get; }
    }

    public class STPStartInfo
    {
        /// <summary>
        /// When true no work item runs before SmartThreadPool.Start is called.
        /// </summary>
        public bool StartSuspended { get; set; }
    }

    public class SmartThreadPool : IDisposable
    {
        private readonly object _lock = new object();
        private readonly Queue<WorkItem> _queue = new Queue<WorkItem>();
        private readonly List<Thread> _threads = new List<Thread>();
        private bool _started;
        private bool _shutdown;
        private int _workers;

        public SmartThreadPool() : this(new STPStartInfo())
        {
        }

        public SmartThreadPool(STPStartInfo startInfo)
        {
            MaxThreads = Environment.ProcessorCount * 8;
            _started = !startInfo.StartSuspended;
        }

        public int MaxThreads { get; set; }

        public IWorkItemResult QueueWorkItem(WorkItemCallback callback, object state,
            PostExecuteWorkItemCallback postExecute, CallToPostExecute callToPostExecute)
        {
            var item = new WorkItem(callback, state, postExecute);
            lock (_lock)
            {
                if (_shutdown) throw new InvalidOperationException("The pool has been shut down.");
                _queue.Enqueue(item);
                Pump();
            }
            return item;
        }

        public void Start()
        {
            lock (_lock)
            {
                _started = true;
                Pump();
            }
        }

        /// <summary>
        /// Cancels the work items that are queued and not yet running; they are not run, and
        /// their post-execute callbacks get an OperationCanceledException.
        /// </summary>
        public void Cancel()
        {
            lock (_lock)
            {
                foreach (var item in _queue)
                    item.Canceled = true;
            }
        }

        /// <summary>
        /// Drops the work items still queued and waits for the running ones.
        /// </summary>
        public void Shutdown()
        {
            Thread[] threads;
            lock (_lock)
            {
                _shutdown = true;
                _queue.Clear();
                threads = _threads.ToArray();
            }
            foreach (var t in threads)
            {
                if (t != Thread.CurrentThread)
                    t.Join();
            }
        }

        public void Dispose()
        {
            Shutdown();
        }

        // Called under _lock: starts worker threads up to MaxThreads while work is waiting.
        private void Pump()
        {
            if (!_started || _shutdown) return;
            int max = MaxThreads > 0 ? MaxThreads : 1;
            while (_workers < max && _workers < _queue.Count)
            {
                _workers++;
                var t = new Thread(Work) { IsBackground = true, Name = "SmartThreadPool" };
                _threads.Add(t);
                t.Start();
            }
        }

        private void Work()
        {
            while (true)
            {
                WorkItem item;
                lock (_lock)
                {
                    if (_queue.Count == 0 || _shutdown)
                    {
                        _workers--;
                        _threads.Remove(Thread.CurrentThread);
                        return;
                    }
                    item = _queue.Dequeue();
                }
                item.Execute();
            }
        }

        private class WorkItem : IWorkItemResult
        {
            private readonly WorkItemCallback _callback;
            private readonly object _state;
            private readonly PostExecuteWorkItemCallback _postExecute;

            public WorkItem(WorkItemCallback callback, object state, PostExecuteWorkItemCallback postExecute)
            {
                _callback = callback;
                _state = state;
                _postExecute = postExecute;
            }

            public volatile bool Canceled;

            public Exception Exception { get; private set; }

            public void Execute()
            {
                if (Canceled)
                {
                    Exception = new OperationCanceledException("The work item was cancelled.");
                }
                else
                {
                    try
                    {
                        _callback(_state);
                    }
                    catch (Exception ex)
                    {
                        Exception = ex;
                    }
                }
                if (_postExecute != null)
                    _postExecute(this);
            }
        }
    }
}
