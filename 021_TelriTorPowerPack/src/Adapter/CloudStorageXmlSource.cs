/*
 * Abstract base joining XmlParserBase with the ICloudStorageSource interface; it adds no members
 * of its own and passes all nine constructor arguments, in the same order, to XmlParserBase.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Adapter.XmlSource;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter
{
    public abstract class CloudStorageXmlSource: XmlParserBase, ICloudStorageSource
    {
        protected CloudStorageXmlSource(string className, ComponentType type, bool supportErrorOut, bool supportConnection, bool supportMeta, bool asyncTrans, string displayName, string desc, string contactInfo)
            : base(className, type, supportErrorOut, supportConnection,supportMeta, asyncTrans, displayName, desc, contactInfo)
        {
        }
    }
}
