using TelriTor.Common.Util;

namespace TelriTor.Common.NoSql
{
    public static class JsonColumnOutputModeExtensions
    {
        /// <summary>
        /// True for the modes that output whole raw documents instead of columns.
        /// </summary>
        public static bool IsRawDocMode(this JsonColumnOutputMode mode)
        {
            return mode == JsonColumnOutputMode.RawDocuments || mode == JsonColumnOutputMode.RawDocumentsShellMode;
        }
    }
}
