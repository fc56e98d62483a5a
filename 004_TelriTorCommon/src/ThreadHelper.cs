/*
 * Runs a set of actions in parallel and blocks until all finish. SpawnAndWait starts one new
 * Thread per action, joins them all through the WaitAll extension, then rethrows an exception
 * caught on a worker, if any. The three numbered private variants do the same wait with tasks,
 * with thread-pool items signalling ManualResetEvents, or with threads signalling
 * EventWaitHandles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TelriTor.Common
{
    public static class ThreadHelper
    {
        public static void SpawnAndWait(IEnumerable<Action> actions)
        {
            Exception ex;
            Spawn_and_Wait_Threads(actions, out ex);
            // Only one exception survives. Each failing action overwrites the shared variable, so
            // with several failures the one rethrown comes from whichever thread wrote last.
            if (ex != null) throw ex;
        }
        private static void Spawn_and_Wait_Threads_1(IEnumerable<Action> action) //Using Task  (Parallel)
        {
            var _actions = action.ToArray();
            int count = _actions.Length;
            var tasks = new Task[count];
            for (int i = 0; i < count; i++)
            {
                // Copying i gives each lambda its own index; capturing the loop variable would let
                // tasks read a later value of i.
                var i1 = i;
                tasks[i] = Task.Factory.StartNew(() => _actions[i1]());

            }
            // Task.WaitAll throws an AggregateException that wraps any task failures.
            Task.WaitAll(tasks);
        }

        private static void Spawn_and_Wait_Threads_2(IEnumerable<Action> arrayAction)//Using ThreadPoool
        {

            var actions = arrayAction.ToList();
            var handles = new ManualResetEvent[arrayAction.Count()];
            for (int i = 0; i < actions.Count; i++)
            {
                handles[i] = new ManualResetEvent(false);
                int i1 = i;
                var currentHandle = handles[i];
                // The handle is set only after the action returns, so the WaitAll below waits for
                // completion, not just for the start.
                var action = (Action)(() => { actions[i1](); currentHandle.Set(); });
                var ok = ThreadPool.QueueUserWorkItem(x => action());
            }
            var whs = (WaitHandle[])handles;
            var reuslt = WaitHandle.WaitAll(whs);
        }

        private static void Spawn_and_Wait_Threads_3(IEnumerable<Action> arrayAction)//Using ThreadPoool
        {

            var actions = arrayAction.ToList();

            int size = actions.Count;
            WaitHandle[] whs = new WaitHandle[size];

            int bookMark = 0;
            while (bookMark < size)
            {
                EventWaitHandle handle = new EventWaitHandle(false, EventResetMode.ManualReset);
                int index = bookMark;

                // finally sets the handle even when the action throws, so WaitAll is not left
                // waiting on it.
                Thread thread = new Thread(() =>
                {
                    try
                    {
                        actions[index]();
                    }
                    finally
                    {
                        handle.Set();
                    }
                });

                whs[index] = handle;
                thread.Start();
                bookMark++;

            }

            // WaitHandle.WaitAll accepts at most 64 handles, which limits this form to 64 actions.
            WaitHandle.WaitAll(whs);

        }

        private static void Spawn_and_Wait_Threads(IEnumerable<Action> actions, out Exception exception)
        {
            exception = null;
            var _actions = actions.ToList();

            Exception sharedException = null;
            int size = _actions.Count;
            var whs = new List<Thread>();
            using (IEnumerator<Action> enumerator = actions.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Action action = enumerator.Current;
                    // action is declared inside the loop, so each thread captures its own
                    // delegate.
                    var thread = new Thread(
                        () =>
                        {
                            try
                            {
                                action();
                            }
                            catch (Exception ex)
                            {
                                sharedException = ex;
                            }
                        });
                    thread.Start();
                    whs.Add(thread);
                }
            }
            // sharedException is read only after every thread has been joined, so no action is
            // still running that could change it.
            whs.WaitAll();
            exception = sharedException;
        }
        public static void WaitAll(this IEnumerable<Thread> threads)
        {
            // A null sequence returns at once. Otherwise threads are joined in order, so the call
            // returns when the slowest one ends.
            if (threads != null)
            {
                using (IEnumerator<Thread> enumerator = threads.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        Thread thread = enumerator.Current;
                        thread.Join();
                    }
                }
            }
        }
    }
}
