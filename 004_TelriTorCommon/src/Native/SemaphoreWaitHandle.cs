/*
 * Wraps a semaphore created through NativeMethods.CreateSemaphore, so it can be waited on like any
 * WaitHandle.
 */
using System.Threading;
using System;

namespace TelriTor.Common.Native
{
	internal class SemaphoreWaitHandle : WaitHandle
	{
        internal SemaphoreWaitHandle(int initialCount, int maximumCount, string name)
        {
            var handle = NativeMethods.CreateSemaphore(IntPtr.Zero, initialCount, maximumCount, name);
            this.Handle = handle;
		}
	}
}
