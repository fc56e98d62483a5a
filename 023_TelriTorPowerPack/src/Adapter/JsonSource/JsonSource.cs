/*
 * Defines a JSON source adapter for the SSIS data flow; apart from construction, all its behavior
 * comes from JsonParserBase, and this class only fixes its class name, component type, capability
 * flags and output names.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack;
using System.ComponentModel;

namespace TelriTor.PowerPack.Adapter.JsonSource
{
    /// <summary>
    /// CurrentVersion is the component version that SSIS records in packages using it, and
    /// UITypeName points the designer at an editor type by assembly-qualified name.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS JSON Source (REST API or File)"
   , ComponentType = ComponentType.SourceAdapter
   , IconResource = "TelriTor.PowerPack.Resources.Adapter.JsonSource.ico"
   , Description = "The JSON source is used to read data from JSON files, RESTful Web Service or direct JSON String."
   , UITypeName = "TelriTor.PowerPack.Adapter.JsonSource.JsonSourceUI,TelriTor.PowerPack170.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
 , CurrentVersion = 38
 )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class JsonSource : JsonParserBase
    {
        /// <summary>
        /// Passes this type's own full name as the class name.
        /// </summary>
        public JsonSource() : base("TelriTor.PowerPack.Adapter.JsonSource.JsonSource", ComponentType.SourceAdapter, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata,Consts.IsAsyncTransform, "Source", "Data Source Output", "Data Source Error Output")
        {
        }
        /// <summary>
        /// Lets a caller supply another class name while keeping the same flags and output names.
        /// </summary>
        public JsonSource(string classname) : base(classname, ComponentType.SourceAdapter, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata,Consts.IsAsyncTransform, "Source", "Data Source Output", "Data Source Error Output")
        {
        }
    }
}
