using System;
using System.Collections.Generic;
using TelriTor.Common;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// The component side's console echo, log-level filter and licence check; the echo and the
    /// check hand on to A.d, as the task side's do.
    /// </summary>
    internal static class InteractiveConsoleLogUtil
    {
        internal static void DisplayMessage(string msg)
        {
            A.d.aba(msg);
        }

        internal static void DisplayMessage(string msg, ConsoleColor color)
        {
            A.d.aba(msg, color);
        }

        /// <summary>
        /// Logs the message (built only then) when the component's logging mode reaches the minimum.
        /// </summary>
        internal static void HandleMessageLogging(Action<string> fireInformation, Func<string> getMessage, LoggingMode minimumLogMode, LoggingMode currentLogMode)
        {
            if (currentLogMode >= minimumLogMode)
                fireInformation(getMessage());
        }

        internal static void CheckLicenseDts(object owner, List<LicenseType> supportedLic, LicenseType singleLicTypeToChk, bool freeTaskOrComp, bool isTask, bool forceValidate)
        {
            A.d.aba(owner, supportedLic, singleLicTypeToChk, freeTaskOrComp, isTask, forceValidate);
        }
    }
}
