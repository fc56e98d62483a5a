// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.SqlServer.Dts.ManagedMsg, the error reporting of
// the engine's managed parts; only the members the project calls.
using System;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;

namespace Microsoft.SqlServer.Dts.ManagedMsg
{
    /// <summary>
    /// Fires an error event for an HRESULT: its message is the system's text for the code (with the
    /// arguments appended), from the given subcomponent.
    /// </summary>
    public class ErrorSupport
    {
        readonly IDTSComponentEvents100 _events;
        readonly string _subComponent;
        readonly string _helpFile;
        readonly int _helpContext;

        public ErrorSupport(IDTSComponentEvents100 events, string subComponent, string helpFile, int helpContext)
        {
            _events = events;
            _subComponent = subComponent;
            _helpFile = helpFile;
            _helpContext = helpContext;
        }

        public void FireError(int hResult, out bool cancel)
        {
            FireErrorWithArgs(hResult, out cancel, null);
        }

        public void FireErrorWithArgs(int hResult, out bool cancel, params object[] args)
        {
            var msg = string.Format("0x{0:X8}: {1}", hResult, Marshal.GetExceptionForHR(hResult)?.Message);
            if (args != null && args.Length > 0)
                msg += " (" + string.Join(", ", args) + ")";
            cancel = false;
            _events?.FireError(hResult, _subComponent, msg, _helpFile, _helpContext, out cancel);
        }
    }
}
