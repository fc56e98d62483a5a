using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Adapter;
using TelriTor.PowerPack.Adapter.JsonSource;

namespace TelriTor.PowerPack.Transform.JsonParserTransform
{
    /// <summary>
    /// Parses the JSON text of an upstream column into rows: the JSON twin of XmlParserTransform.
    /// All parsing comes from the shared JSON parser base (JSON mode).
    /// </summary>
    public class JsonParserTransform : JsonParserBase, IParserTransform, ISupportErrorDocument
    {
        public JsonParserTransform() : base("JsonParserTransform", ComponentType.Transform, true, false, true, true, "JSON Parser Transform", "Parse incoming JSON String into columns.", "")
        {
        }
    }
}
