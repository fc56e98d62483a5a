/*
 * Runs a loader function on a BackgroundWorker and passes its result or failure to a completion
 * callback. Start hands its argument, or InputData when that is null, to the worker. The worker
 * calls the loader with a progress reporter, a cancellation check and that argument. When the
 * worker finishes, the completion callback gets the result, an OperationCanceledException if
 * cancellation was requested, or the exception the loader threw. If waitForDone is set, Start
 * blocks on an AutoResetEvent that the worker signals in its finally block.
 */
using System;
using System.Threading;
using System.ComponentModel;

namespace TelriTor.Common
{
    public class AsyncLoader
    {
        public object InputData;
        private readonly BackgroundWorker _bw;
        private readonly LoaderPerformTaskHandler _loaderFunc;
        private readonly LoaderTaskCompletionHandler _completionFun;
        private AutoResetEvent _resentEvent;
        private bool _waitForDone;

        public AsyncLoader(LoaderPerformTaskHandler loaderFunc, LoaderTaskCompletionHandler completionFun)
        {

            _loaderFunc = loaderFunc;
            _completionFun = completionFun;
            _bw = new BackgroundWorker();
            _bw.DoWork += _bw_DoWork;
            _bw.RunWorkerCompleted += _bw_RunWorkerCompleted;
            _bw.ProgressChanged += _bw_ProgressChanged;
            _bw.WorkerReportsProgress = true;
            _bw.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// For work that needs only its input: the action gets it as WaitingArgument.Record.
        /// </summary>
        public AsyncLoader(Action<WaitingArgument> loaderAction, LoaderTaskCompletionHandler completionFun)
            : this((reportProgress, isCancelled, arg) => { loaderAction(new WaitingArgument { Record = arg }); return null; }, completionFun)
        {
        }

        /// <summary>
        /// With waitForDone, Start returns as soon as the loader returns or throws, which can be
        /// before the completion callback has run.
        /// </summary>
        public void Start(object args = null, bool waitForDone = false)
        {
            _waitForDone = waitForDone;
            if (args == null) args = InputData;

            if (waitForDone)
            {
                // The event is created before RunWorkerAsync, so the worker's finally block can
                // always find it when it signals.
                _resentEvent = new AutoResetEvent(false);
            }

            _bw.RunWorkerAsync(args);

            if (waitForDone)
            {
                _resentEvent.WaitOne();
            }
        }

        private void _bw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker bw = sender as BackgroundWorker;
                object argument = e.Argument;
                object res = null;
                if (bw != null)
                {
                    // A cancellation seen here only marks the result as cancelled; the loader
                    // below still runs.
                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                    }
                }

                // When there is no loader, the result stays null and the callback receives null
                // with no error.
                if (_loaderFunc != null)
                    res = _loaderFunc(ReportProgress, IsCancelled, argument);

                if (bw != null)
                {
                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                    }
                }

                e.Result = res;
            }
            finally
            {
                // Signalling in finally releases a blocked Start even when the loader throws.
                if (_waitForDone) //Make sure signal is always send
                {
                    _resentEvent.Set();
                }
            }
        }

        public void Cancel()
        {
            if (_bw.WorkerSupportsCancellation) _bw.CancelAsync();
        }
        /// <summary>
        /// The percentage is truncated to an int, so 45.9 is reported as 45.
        /// </summary>
        private void ReportProgress(double percent) { _bw.ReportProgress((int)percent); }
        private bool IsCancelled()
        {
            return _bw.CancellationPending;
        }
        /// <summary>
        /// The callback gets exactly one outcome. The cancelled case comes first, so it hides any
        /// result the loader returned.
        /// </summary>
        private void _bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                _completionFun(null, new OperationCanceledException());
            }
            else if (e.Error != null)
            {
                _completionFun(null, e.Error);
            }
            else
            {
                _completionFun(e.Result, null);
            }
        }

        private void _bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
    }
}
