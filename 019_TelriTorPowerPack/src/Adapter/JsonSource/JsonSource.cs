/*
 * Declares a data flow source component for SQL Server Integration Services (SSIS) that reads
 * JSON. All parsing and pipeline behavior comes from JsonParserBase, since the class adds no
 * members of its own. Its two constructors pass the base the same fixed settings and error message
 * templates, and differ only in the name they give.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using TelriTor.PowerPack.Adapter.Adapters.Xml;
using TelriTor.PowerPack.Adapter.Utility;
using TelriTor.PowerPack.Adapter.Utility.Json;
using TelriTor.PowerPack.Adapter.Utility.SSIS;
using IDTSComponentMetaData100 = Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100;
using IDTSInput100 = Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSInput100;
using IDTSInputColumn100 = Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSInputColumn100;
using IDTSOutput100 = Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSOutput100;
using IDTSOutputColumn100 = Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSOutputColumn100;
using TelriTor.PowerPack.Adapter.Utility.UI;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Adapter.Connections;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Nuts;

namespace TelriTor.PowerPack.Adapter.JsonSource
{
	/// <summary>
	/// Registers the class with the SSIS designer as a source adapter, naming the
	/// assembly-qualified editor UI type and the embedded icon. SSIS compares CurrentVersion 38
	/// with the version saved in a package when deciding whether an upgrade is needed.
	/// </summary>
	[DtsPipelineComponent(UITypeName = "TelriTor.PowerPack.Adapter.JsonSource.JsonSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502", DisplayName = "ZS JSON Source (REST API or File)", Description = "The JSON source is used to read data from JSON files, RESTful Web Service or direct JSON String.", ComponentType = ComponentType.SourceAdapter, CurrentVersion = 38, IconResource = "TelriTor.PowerPack.Resources.Adapter.JsonSource.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]

	public class JsonSource : JsonParserBase
	{

		/// <summary>
		/// SSIS needs this parameterless constructor to create the component. It passes the
		/// designer display name as the class name, plus two format templates with {0} and {1}
		/// placeholders and a final empty string.
		/// </summary>
		public JsonSource()
			: base(
			"ZS JSON Source (REST API or File)",
			ComponentType.SourceAdapter,
			Consts.SupportErrorOut,
			Consts.SupportConnection,
			Consts.SupportExternalMetadata,
			Consts.IsAsyncTransform,
			"Integration Services Error Code {0}. An error occurred with the following error message: {1}.",
			"The {0} failed with the following error message: {1}.",
			"")
		{
		}

		/// <summary>
		/// Uses the same settings as the parameterless constructor, but the caller chooses the
		/// class name handed to the base.
		/// </summary>
		public JsonSource(string classname)
			: base(classname,
			ComponentType.SourceAdapter,
			Consts.SupportErrorOut,
			Consts.SupportConnection,
			Consts.SupportExternalMetadata,
			Consts.IsAsyncTransform,
			"Integration Services Error Code {0}. An error occurred with the following error message: {1}.",
			"The {0} failed with the following error message: {1}.",
			"")
		{
		}

		
	}
}
