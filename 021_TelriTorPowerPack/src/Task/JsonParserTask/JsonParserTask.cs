/*
 * Defines an SSIS task that parses JSON, built on a parser base class. The constructor seeds every
 * new instance with a default direct source value and a sample list of path-to-target mappings,
 * and it stores that list only as XML text in TargetSettings. DeserializeParserSetting is the
 * reverse step: it turns such XML back into a JSON parser setting object, so the settings
 * round-trip through XmlHelper in both directions.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using TelriTor.Json;
using TelriTor.Common.Xml;
using TelriTor.Common.Web;
using TelriTor.Json.Parser;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Task.JsonParserTask
{
    [Guid("F1FC207D-4959-402C-B70D-4C19372F5D3C")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsTask(TaskContact = "JSON Parser Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
    DisplayName = "ZS JSON Parser Task",
    UITypeName = "TelriTor.PowerPack.Task.JsonParserTask.JsonParserTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
    TaskType = "DTS150",
    IconResource = "TelriTor.PowerPack.Resources.Task.JsonParserTask.ico")]
    public class JsonParserTask : ParserTaskBase, IParserTask
    {
        /// <summary>
        /// Also used as the name of the custom log entry added in InitializeTask.
        /// </summary>
        const string DisplayName = Consts.DISPLAY_NAME_BASE;

        /// <summary>
        /// The defaults are applied on every construction, before any other code can set
        /// SourceDirectValue or TargetSettings.
        /// </summary>
        public JsonParserTask() : base(DisplayName, Constants.ProductTitle) { SetDefaultHtmlParserConfig(); }

        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            // The base setup runs before the task-specific PreExecution log entry is added.
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            //Custom Log Entry
            logEntryInfos.Add(DisplayName, "JSON Parser Source Task Execution" /*Description*/, DTSLogEntryFrequency.PreExecution);
        }

        void SetDefaultHtmlParserConfig()
        {
            // The literal carries a token that Replace swaps out before the string is assigned to
            // SourceDirectValue.
            string _defDocSetting = "{{DirectValue{#3C39}"
                .Replace(@"{#3C39}", "<");

            JsonParserSetting _TargetSettings = new JsonParserSetting();

            // Five sample mappings follow, going from the root "/" down to nested nodes. All of
            // them use the same "{{VarName}}" target, and they stay in the order they are added.
            _TargetSettings.Mappings.Add(
                new JsonParserMapping()
                {
                    Path = "/",
                    Target = "{{VarName}}"
                });

            _TargetSettings.Mappings.Add(
                new JsonParserMapping()
                {
                    Path = "/nodes1/",
                    Target = "{{VarName}}"
                });

            _TargetSettings.Mappings.Add(
                new JsonParserMapping()
                {
                    Path = "/nodes2/item1",
                    Target = "{{VarName}}"
                });

            _TargetSettings.Mappings.Add(
                new JsonParserMapping()
                {
                    Path = "/nodes2/item2/nodes2item",
                    Target = "{{VarName}}"
                });

            _TargetSettings.Mappings.Add(
                new JsonParserMapping()
                {
                    Path = "/nodes2/item2/nodes2item/jsonitem",
                    Target = "{{VarName}}"
                });

            SourceDirectValue = _defDocSetting;
            // The mappings are not kept as objects; TargetSettings holds only their XML
            // serialization.
            TargetSettings = XmlHelper.Serialize(_TargetSettings);
        }

        public IParserSetting DeserializeParserSetting(string tgtSettings)
        {
            // The input must be XML in the form that XmlHelper.Serialize produced for
            // JsonParserSetting. The concrete JsonParserSetting is returned typed as
            // IParserSetting.
            return XmlHelper.DeserializeFromString<TelriTor.Json.Parser.JsonParserSetting>(tgtSettings);
        }
    }
}
