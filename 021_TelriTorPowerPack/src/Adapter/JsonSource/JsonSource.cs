/*
 * Defines a data-flow source component for the SQL Server Integration Services pipeline. The class
 * supplies only its registration and the fixed settings passed to JsonParserBase.
 */
using System;
using System.IO;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Serialization;
using TelriTor.Json;

namespace TelriTor.PowerPack.Adapter.JsonSource
{
    /// <summary>
    /// The attribute sets how the designer lists the component, which UI type it loads for editing,
    /// and that the component is a source adapter.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS JSON Source (REST API or File)",
        Description = "The JSON source is used to read data from JSON files, RESTful Web Service or direct JSON String.",
        UITypeName = "TelriTor.PowerPack.Adapter.JsonSource.JsonSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 38,
        IconResource = "TelriTor.PowerPack.Resources.Adapter.JsonSource.ico",
        ComponentType = ComponentType.SourceAdapter
        )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class JsonSource : JsonParserBase
    {
        /// <summary>
        /// Passes "JsonSource" as the class name along with the shared Consts flags and texts.
        /// </summary>
        public JsonSource() : base("JsonSource", ComponentType.SourceAdapter, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO) { }

        /// <summary>
        /// Lets a caller supply another class name. Every other argument matches the parameterless
        /// constructor.
        /// </summary>
        public JsonSource(String classname) : base(classname, ComponentType.SourceAdapter, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO) { }
    }
}
