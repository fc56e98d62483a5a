/*
 * Adds the SkipConversionOnError setting to GlobalConsts as a name, help text and false default;
 * as constants, they are copied into code that reads them, and any class deriving from
 * GlobalConsts can expose them under its own name.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Json;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Common
{
    public partial class GlobalConsts
    {
        public const string PROP_SKIP_CONVERSION_ON_ERROR = "SkipConversionOnError";
        public const string PROP_SKIP_CONVERSION_ON_ERROR_DESC = "If you want to ignore rows when a conversion error occurs, only check this option if you do not want to send error rows to the error output. Skipping conversion errors can significantly improve performance.";
        public const bool PROP_SKIP_CONVERSION_ON_ERROR_DEFAULT = false;
    }
}
