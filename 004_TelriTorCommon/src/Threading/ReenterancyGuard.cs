using System;
using System.Collections.Generic;
using System.Collections;

namespace TelriTor.Common.Threading
{
    /// <summary>
    /// Delegate of a void member function
    /// </summary>
    public delegate void Dlg();

    /// <summary>
    /// Delegate the returns a result value.
    /// </summary>
    public delegate object DlgR();

    /// <summary>
    /// Enumeration of reenterant (recursive) action modes
    /// </summary>
    public enum ReenteranceMode
    {
        /// <summary>
        /// Allows action to proceed recursively.
        /// </summary>
        Allow = 1,

        /// <summary>
        /// Bypasses reenterant action.  Only
        /// the first action is executed.
        /// </summary>
        Bypass = 2,

        /// <summary>
        /// Executes all actions to the reenterant Q.
        /// FIFO
        /// </summary>
        Stack = 4
    }
}
