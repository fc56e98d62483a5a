/*
 * Runs a delegate in the background, on a thread-pool worker or a new background thread, and
 * returns an AsyncRes the caller can wait on or inspect. Every public Do overload ends in the
 * private Do. That method wraps the delegate in a closure that calls Enter before the work and
 * Invoke after it. Enter and Invoke share the couples dictionary, which maps the call's label to a
 * lock object. In non-Allow modes, calls with the same label are therefore either serialised or
 * skipped.
 */
using System;
using System.Threading;
using System.Reflection;
using System.Collections.Generic;

namespace TelriTor.Common.Threading
{
	public static class Async
	{
		/// <summary>
		/// Holds one lock object per label; entries are added here but never removed.
		/// </summary>
		private static Dictionary<string, object> couples = new Dictionary<string, object>();
		public static AsyncRes Do(DlgR d, bool getRetVal)
		{
			return Do(d, getRetVal, ReenteranceMode.Allow);
		}

		public static AsyncRes Do(Dlg d)
		{
			return Do(d, ReenteranceMode.Allow);
		}
		
		public static AsyncRes Do(DlgR d, bool getRetVal, ReenteranceMode rMode)
		{
			return Do(d, null, getRetVal, null, true,rMode);
		}
		
		public static AsyncRes Do(Dlg d, ReenteranceMode rMode)
		{
			return Do(null, d, false, null, true,rMode);
		}
		public static AsyncRes Do(DlgR d, bool getRetVal, object state, bool tryThreadPool, ReenteranceMode rMode)
		{
			return Do(d, null, getRetVal, state, tryThreadPool,rMode);
		}
		public static AsyncRes Do(Dlg d, object state, bool tryThreadPool, ReenteranceMode rMode)
		{
			return Do(null, d, false, state, tryThreadPool,rMode);
		}

		/// <summary>
		/// Where a is given it takes precedence and its result is stored; getRetVal only changes
		/// the label.
		/// </summary>
		private static AsyncRes Do(DlgR a, Dlg b, bool getRetVal, object state, bool tryThreadPool, ReenteranceMode rMode)
		{
			MethodInfo method = a != null ? a.Method : b.Method;
			string label = string.Format("{2} {0}.{1}{3}",
                getRetVal ? "function of " : ""
				, method.DeclaringType    // class
				, method.IsStatic ? "static" : "instance"
				, method.Name
				);
			AsyncRes res = new AsyncRes(state, a == null ? (Delegate)b : (Delegate)a, label, rMode);

			Dlg dlg = delegate()
				{
					// Enter returns false when the work was cancelled before it began, or in
					// Bypass mode when another call with the same label holds the gate. Invoke is
					// then skipped, so AsyncWaitHandle is not set.
					if (!Enter(res))
						return;
					try
					{
						if (a != null)
							res.returnValue = a();
						else
							b();
					}
					catch (Exception ex)
					{
						// On failure returnValue stays unset and result becomes Failed. The
						// finally block still completes the result and releases the gate.
						res.result = AsyncAction.Failed;
						Console.WriteLine("Async Do: " + label + " " + ex);
					}
					finally
					{
						Invoke(res);
					}
				};

			if (tryThreadPool) // if more than X threads then dont use th pool
			{
                try
                {
                    int minWTVal, minCPVal;
                    ThreadPool.GetMinThreads(out minWTVal, out minCPVal);
                    int availWTVal, availCPVal;
                    ThreadPool.GetAvailableThreads(out availWTVal, out availCPVal);

                    int maxWTVal, maxCPVal;
                    ThreadPool.GetMaxThreads(out maxWTVal, out maxCPVal);

                    // Uses the pool only while more workers are available than the configured
                    // minimum. For example, with a minimum of 4 and 3 available, a dedicated
                    // thread is created instead.
                    if (availWTVal > minWTVal)
                    {
                        // Set before queueing, so a delegate that fails at once keeps its Failed.
                        res.result = AsyncAction.ThreadPool;
                        if (ThreadPool.QueueUserWorkItem(new WaitCallback(o =>
                        {
                            dlg();
                        })))
                        {   //queued
                            return res;
                        }
                        else
                        {
                            Console.WriteLine("WARN: Thread Pool is full, Can't use Thread Pool; Create a new Thread. [{0}]", "-->" + label);
                        }

                    }
                    else
                    {
                        Console.WriteLine("WARN: Thread Pool limit reached (Worker[Cur={0} Max={1}]  IO[MinAvail={2}]), Can't use Thread Pool; Create a new Thread. [{3}]", availWTVal, maxWTVal, minWTVal, label);
                    } 
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Async - Thread Pool: " + ex.Message, "-->" + label);
                }
                
			}


			// Reached when the pool is not tried, is short of workers, refuses the item or throws.
			Thread thread = new Thread(new ThreadStart(dlg));
			thread.IsBackground = true;
            thread.Name = "CustomAsync -> " + label;
			// Set before Start for the same reason as in the pool branch.
			res.result = AsyncAction.Thread;
			thread.Start();
			return res;
		}

		static bool Enter(AsyncRes res)
		{
			if (res.IsCompleted)
				return false;

			if (res.reenteranceMode != ReenteranceMode.Allow)
			{
				// The dictionary lock makes adding and looking up the per-method lock object
				// atomic. In the waiting mode, Monitor.Enter is called after that lock is released.
				object gate;
				lock (couples)
				{
					if (!couples.ContainsKey(res.Method)) //if not already waiting
						couples.Add(res.Method, new object());
					gate = couples[res.Method];
					if (res.reenteranceMode == ReenteranceMode.Bypass)
					{
						if (!Monitor.TryEnter(gate)) //ping pong
						{
							res.result = AsyncAction.Reenterant;
							return false;
						}
					}
				}
				// Wait mode blocks here, outside the dictionary lock, so calls with other labels
				// can still register their gates in the meantime.
				if (res.reenteranceMode != ReenteranceMode.Bypass)
					Monitor.Enter(gate);

				// Start details are recorded only in gated modes. In Allow mode IsStarted stays
				// false.
				res.isStarted = true;
				res.timeStarted = DateTime.Now;
				res.thread = Thread.CurrentThread;
			}
			return true;
		}

		static void Invoke(AsyncRes res)
		{
			if (res == null)
				return;

			try
			{
				res.isCompleted = true;
				res.timeCompleted = DateTime.Now;

				res.evtSignal.Set();
			}
			catch (Exception e)
			{
				Console.WriteLine("Async Invoke:" + (res.Method ?? "null") + e);
			}
			// Exit runs on the thread that entered the gate, because Invoke is called from the
			// same closure that called Enter.
			if (res.reenteranceMode != ReenteranceMode.Allow)
			{

				try
				{

					if (couples.ContainsKey(res.Method))
						Monitor.Exit(couples[res.Method]);
				}
				catch (Exception e)
				{
					Console.WriteLine("Async Invoke Exit:" + (res.Method ?? "null") + e);
				}
			}
		}
	}
}
