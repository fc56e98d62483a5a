/*
 * Holds the state of one Async.Do call: how it was dispatched, its return value, its timestamps
 * and a manual-reset event that Async sets when the work finishes. Async writes the internal
 * fields, and callers read them through the IAsyncResult members and the properties.
 */
using System;
using System.Threading;

namespace TelriTor.Common.Threading
{
	public class AsyncRes : IAsyncResult
	{
		internal Thread thread;
		string method;
		Delegate asyncDelegate;
		internal AsyncAction result;
		internal object returnValue;
		internal bool isStarted;
		object asyncState;

		internal bool isCompletedSync;
		internal bool isCompleted;

		internal ReenteranceMode reenteranceMode = ReenteranceMode.Allow;

		internal DateTime timeCreated = DateTime.Now;
		internal DateTime timeCompleted = DateTime.MinValue;
		internal DateTime timeStarted = DateTime.Now;

		internal ManualResetEvent evtSignal = new ManualResetEvent(false);

		internal AsyncRes(Object state, Delegate del, string method, ReenteranceMode reenterance)
		{
			this.asyncState = state;
			this.asyncDelegate = del;
			this.method = method;
			this.reenteranceMode = reenterance;
		}
		public string Method { get { return method; } }

		public Delegate AsyncDelegate { get { return asyncDelegate; } }

		public AsyncAction Result { get { return result; } }
		public DateTime TimeCreated { get { return timeCreated; } }
		public DateTime TimeCompleted { get { return timeCompleted; } }

		public DateTime TimeStarted { get { return timeStarted; } }
		/// <summary>
		/// Measures up to completion if it has happened, otherwise up to now. A result created at
		/// 10:00:00 and completed at 10:00:05 gives five seconds.
		/// </summary>
		public TimeSpan TimeElapsed { get { return (timeCompleted > DateTime.MinValue ? timeCompleted : DateTime.Now) - timeCreated; } }
		public TimeSpan TimeRunning { get { return timeStarted == DateTime.MinValue ? TimeSpan.Zero : (timeCompleted > DateTime.MinValue ? timeCompleted : DateTime.Now) - timeStarted; } }

		public object ReturnValue { get { return returnValue; } }

		public bool IsStarted { get { return isStarted; } }

		public object AsyncState { get { return asyncState; } }

		/// <summary>
		/// Marking the result completed first makes Async.Enter skip work that has not begun. If
		/// the work has begun and its thread is alive, the thread is aborted. Returns true only
		/// when the work was cancelled before it started.
		/// </summary>
		public bool CancelOrAbort()
		{
			this.isCompleted = true;
			if (isStarted)
			{
				if (thread != null)
					if (thread.IsAlive)
					{
						thread.Abort();
					}
				return false; // already started
			}
			return true; // cancelled before start
		}



		public WaitHandle AsyncWaitHandle
		{
			get { return evtSignal; }
		}

		public bool CompletedSynchronously
		{
			get { return isCompletedSync; }
		}



		public bool IsCompleted
		{
			get { return isCompleted; }
		}
	}
}
