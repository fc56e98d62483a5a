/*
 * Declares a JSON-reading source adapter for the SSIS data flow by deriving from JsonParserBase,
 * which holds all the parsing and pipeline logic. Both constructors forward the same fixed
 * capability flags and product values from Consts, differing only in the class name passed.
 */
using System;
using System.ComponentModel;
using System.Linq;
using TelriTor.PowerPack.Adapter.JsonSource;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using System.Windows.Forms;
using System.IO;
using Microsoft.SqlServer.Dts.Design;
using TelriTor.Common.CustomDataFlowAttribute;

namespace TelriTor.PowerPack.Adapter.JsonSource
{
    /// <summary>
    /// SSIS loads the custom editor named by UITypeName from a separate strong-named assembly, and
    /// compares a saved package's component version against CurrentVersion when deciding whether to
    /// upgrade it.
    /// </summary>
    [DtsPipelineComponent(
        DisplayName = "ZS JSON Source (REST API or File)",
        Description = "The JSON source is used to read data from JSON files, RESTful Web Service or direct JSON String.",
        ComponentType = ComponentType.SourceAdapter,
        IconResource = "TelriTor.PowerPack.Resources.Adapter.JsonSource.ico",
        UITypeName = "TelriTor.PowerPack.Adapter.JsonSource.JsonSourceUI,TelriTor.PowerPack130.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        CurrentVersion = 38)]

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class JsonSource : JsonParserBase
    {
        /// <summary>
        /// The parameterless constructor lets the pipeline create the component, passing "json" as
        /// the class name.
        /// </summary>
        public JsonSource() : base("json", ComponentType.SourceAdapter,
            Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata,
            Consts.IsAsyncTransform,
            Consts.TRIAL_VERSION, Consts.PRODUCT_NAME, Consts.URL_PURCHASE)
        {
        }

        /// <summary>
        /// Keeps every other base argument identical, so only the class name given here changes.
        /// </summary>
        public JsonSource(string classname) : base(classname, ComponentType.SourceAdapter,
            Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata,
            Consts.IsAsyncTransform,
            Consts.TRIAL_VERSION, Consts.PRODUCT_NAME, Consts.URL_PURCHASE)
        {
        }
    }
}
