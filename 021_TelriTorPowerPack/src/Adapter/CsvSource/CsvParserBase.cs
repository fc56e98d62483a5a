using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Adapter.JsonSource;

namespace TelriTor.PowerPack.Adapter.CsvSource
{
    /// <summary>
    /// Reuses the JSON parser pipeline for CSV (JsonParserBase reads CSV options when it is one of
    /// these) and adds no behavior of its own.
    /// </summary>
    public class CsvParserBase : JsonParserBase
    {
        public CsvParserBase(string className, ComponentType type, bool supportErrorOut, bool supportConnection,
            bool supportMeta, bool asyncTrans, string displayName, string desc, string contactInfo)
            : base(className, type, supportErrorOut, supportConnection, supportMeta, asyncTrans, displayName, desc, contactInfo)
        {
        }
    }
}
