/*
 * Base for XML parsing components. It forwards every constructor argument unchanged to
 * JsonParserBase and adds nothing of its own.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Adapter.JsonSource;

namespace TelriTor.PowerPack.Adapter.XmlSource
{
    public class XmlParserBase : JsonParserBase
    {
        public XmlParserBase(string className, ComponentType type, bool supportErrorOut, bool supportConnection,
            bool supportMeta, bool asyncTrans, string displayName, string desc, string contactInfo)
            : base(className, type, supportErrorOut, supportConnection, supportMeta, asyncTrans, displayName, desc, contactInfo)
        {
        }
    }
}
