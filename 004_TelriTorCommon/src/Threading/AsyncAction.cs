/*
 * Ways an async action ran or ended; every member after Unknown is a single bit: 1, 2, 4, 8 and
 * 16.
 */
using System.Threading;

namespace TelriTor.Common.Threading
{
    public enum AsyncAction
    {
        Unknown,
        ThreadPool,
        Thread,
        Failed = 4,
        Reenterant = 8,
        ControlInvoked = 16
    }
}
