/*
 * Abstract base joining CsvParserBase with the ICloudStorageSource interface; it adds no members
 * of its own and passes all nine constructor arguments, in the same order, to CsvParserBase.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Adapter.CsvSource;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter
{
    public abstract class CloudStorageCsvSource: CsvParserBase,ICloudStorageSource
    {
        
        protected CloudStorageCsvSource(string className, ComponentType type, bool supportErrorOut, bool supportConnection, bool supportMeta, bool asyncTrans, string displayName, string desc, string contactInfo)
            : base(className, type, supportErrorOut, supportConnection,supportMeta, asyncTrans, displayName, desc, contactInfo)
        {
        }
    }
}
