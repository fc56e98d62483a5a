using System;
using System.Runtime.InteropServices;

namespace TelriTor.Common.Native
{
    /// <summary>
    /// Win32 functions called through P/Invoke.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// kernel32 CreateSemaphore: a named or unnamed semaphore; the handle is invalid on failure.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr CreateSemaphore(IntPtr lpSemaphoreAttributes, int lInitialCount, int lMaximumCount, string lpName);
    }
}
