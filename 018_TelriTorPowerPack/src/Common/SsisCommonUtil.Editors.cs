using System;
using System.Runtime.InteropServices;
using TelriTor.PowerPack.Common;

namespace TelriTor.Common.Ssis
{
    public static partial class SsisCommonUtil
    {
        /// <summary>
        /// A COM error of a component carries only a code; when the editor has the component's
        /// metadata, the code's text becomes the error shown.
        /// </summary>
        public static Exception UpdateWithSsisException(Exception ex, UIBase ui)
        {
            var com = ex as COMException;
            if (com != null && ui != null && ui.Metadata != null)
                return new Exception(ui.Metadata.GetErrorDescription(com.ErrorCode), ex);
            return ex;
        }
    }
}
