using System.IO;
using TelriTor.Common;
using TelriTor.Common.Ssis;

namespace TelriTor.Json
{
    public partial class JsonProcessor
    {
        /// <summary>
        /// Opens one source for ProcessPath: a path, URL or command for DirectPath, the text itself
        /// for DirectValue; variables and the HTTP request come from the request info.
        /// </summary>
        private TextReader GetTextStream(FileValueAccessMode accessMode, string pathOrValue)
        {
            bool isValue = accessMode == FileValueAccessMode.DirectValue;
            return FileHelper.GetTextStream(accessMode, isValue ? null : pathOrValue, isValue ? pathOrValue : null, "", "",
                Logger.FireInfo, _httpRequestInfo?.ReadVariableFunc, _httpRequestInfo);
        }
    }
}
