/*
 * Defines an SSIS source adapter that reads JSON and adds nothing but constructors, so all
 * behaviour comes from JsonParserBase. Both constructors hand the base the same fixed settings and
 * differ only in the class name.
 */
using System;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.JsonSource
{
	/// <summary>
	/// Hidden from IntelliSense and registered with the SSIS designer as a source adapter, with its
	/// editor UI loaded from a separate assembly.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DtsPipelineComponent(DisplayName = "ZS JSON Source (REST API or File)", ComponentType = ComponentType.SourceAdapter, Description = "The JSON source is used to read data from JSON files, RESTful Web Service or direct JSON String.", CurrentVersion = 38, IconResource = "TelriTor.PowerPack.Resources.Adapter.JsonSource.ico", UITypeName = "TelriTor.PowerPack.Adapter.JsonSource.JsonSourceUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502")]
	public class JsonSource : JsonParserBase
	{
		/// <summary>
		/// Default constructor; uses the fixed class name "PWR.JSONSOURCE".
		/// </summary>
		public JsonSource() : base("PWR.JSONSOURCE", ComponentType.SourceAdapter, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, "USETASKINPUTONLY", "UseTaskInputOnly", "TelriTor.PowerPack.Tasks") { }
		/// <summary>
		/// Takes a caller-supplied class name but keeps every other base argument identical.
		/// </summary>
		public JsonSource(string classname) : base(classname, ComponentType.SourceAdapter, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, "USETASKINPUTONLY", "UseTaskInputOnly", "TelriTor.PowerPack.Tasks") { }
	}
}
