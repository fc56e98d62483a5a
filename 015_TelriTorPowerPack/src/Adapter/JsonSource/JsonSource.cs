/*
 * Declares a pipeline source adapter that reads JSON, with all parsing logic inherited from
 * JsonParserBase. Both constructors differ only in the class name they pass to the base; the
 * remaining settings come from Consts.
 */
using System.ComponentModel;
using System.Reflection;
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.JsonSource;

/// <summary>
/// The attribute registers the component with the pipeline designer as a source adapter and binds
/// it to an editor type loaded from a separate UI assembly.
/// </summary>
[DtsPipelineComponent(
    DisplayName = "ZS JSON Source (REST API or File)",
    Description = "The JSON source is used to read data from JSON files, RESTful Web Service or direct JSON String.",
    CurrentVersion = 38, // Actual version is 38
    IconResource = "TelriTor.PowerPack.Resources.Adapter.JsonSource.ico",
    UITypeName = "TelriTor.PowerPack.Adapter.JsonSource.JsonSourceUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
    ComponentType = ComponentType.SourceAdapter)]
[EditorBrowsable(EditorBrowsableState.Never)]
public class JsonSource : JsonParserBase
{
    /// <summary>
    /// The executing assembly's name is passed twice, once as the class name and again in the later
    /// position.
    /// </summary>
    public JsonSource() : base(Assembly.GetExecutingAssembly().GetName().Name, ComponentType.SourceAdapter,
        Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform,
        Assembly.GetExecutingAssembly().GetName().Name, Consts.SettingVariableName, Consts.SettingGroupName)
    {
    }

    /// <summary>
    /// Lets a caller supply its own class name while keeping every other base argument identical to
    /// the default constructor.
    /// </summary>
    public JsonSource(string classname) : base(classname, ComponentType.SourceAdapter, Consts.SupportErrorOut,
        Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform,
        Assembly.GetExecutingAssembly().GetName().Name, Consts.SettingVariableName, Consts.SettingGroupName)
    {
    }
}
