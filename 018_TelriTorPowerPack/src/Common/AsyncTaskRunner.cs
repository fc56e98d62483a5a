/*
 * Runs a function on a thread of its own and hands its result to a completion handler. The
 * constructor only creates the thread, and Start launches it. A thread can start only once, so
 * each runner serves one run. The handler runs on the worker thread, and Abort hands it null
 * instead of a result.
 */
using System.Threading;

namespace TelriTor.PowerPack.Common
{
    internal class AsyncTaskRunner<T> where T : class
    {
        public delegate void TaskCompletedHandler(T returnValue);
        public delegate T TaskFunction();

        private TaskCompletedHandler _onCompleted;
        private TaskFunction _taskFunction;
        private Thread _thread;

        public AsyncTaskRunner(TaskFunction taskFunction, TaskCompletedHandler onCompleted)
        {
            _taskFunction = taskFunction;
            _onCompleted = onCompleted;
            _thread = new Thread(new ThreadStart(Run));
        }

        public void Start()
        {
            _thread.Start();
        }

        public void Abort()
        {
            _thread.Abort();
            _onCompleted(default(T));
        }

        private void Run()
        {
            T result = _taskFunction();
            _onCompleted(result);
        }
    }
}
