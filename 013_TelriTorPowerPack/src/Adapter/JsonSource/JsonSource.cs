/*
 * Declares a JSON source component for the SSIS data flow pipeline, with all parsing behaviour
 * inherited from JsonParserBase. The class only supplies constructor arguments: a fixed component
 * type plus shared settings from Consts.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using TelriTor.PowerPack.Adapter.JsonSource;

namespace TelriTor.PowerPack.Adapter.JsonSource {
    /// <summary>
    /// The UI type is resolved from this assembly-qualified string, so renaming the UI class or its
    /// assembly means updating it here.
    /// </summary>
    [Microsoft.SqlServer.Dts.Pipeline.DtsPipelineComponent(DisplayName = "ZS JSON Source (REST API or File)",
        Description = "The JSON source is used to read data from JSON files, RESTful Web Service or direct JSON String.",
        IconResource = "TelriTor.PowerPack.Resources.Adapter.JsonSource.ico", ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter, CurrentVersion = 38,
        UITypeName = "TelriTor.PowerPack.Adapter.JsonSource.JsonSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
       )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class JsonSource : JsonParserBase
    {
        /// <summary>
        /// Both constructors pass this to the base, and it should stay equal to ComponentType in
        /// the attribute above.
        /// </summary>
        const Microsoft.SqlServer.Dts.Pipeline.ComponentType TComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter;

        public JsonSource()
            : base(A.a.dc(291858), TComponentType, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.Category, Consts.DocUrlExternal, Consts.DocUrlInternal)
        {
        }

        /// <summary>
        /// Same as the parameterless constructor, except the caller supplies the class name.
        /// </summary>
        public JsonSource(string classname) : base(classname, TComponentType, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.Category, Consts.DocUrlExternal, Consts.DocUrlInternal)
        {
        }
    }
}
