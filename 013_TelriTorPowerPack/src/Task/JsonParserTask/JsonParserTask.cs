/*
 * Defines an SSIS task that parses JSON and maps values, selected by JSON path, to named targets,
 * leaving execution to its parser base. The constructor seeds a sample source document and a
 * JsonParserSetting with sample mappings. That setting is serialized to an XML string in
 * TargetSettings. DeserializeParserSetting is the reverse step and turns such a string back into a
 * JsonParserSetting.
 */
#region

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;
using TelriTor.Json.Parser;

#endregion

namespace TelriTor.PowerPack.Task.JsonParserTask
{
    [Guid("F1FC207D-4959-402C-B70D-4C19372F5D3C")]
    [DtsTask(
        TaskContact = "JSON Parser Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
        DisplayName = "ZS JSON Parser Task",
        UITypeName = "TelriTor.PowerPack.Task.JsonParserTask.JsonParserTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS110",
        IconResource = "TelriTor.PowerPack.Resources.Task.JsonParserTask.ico")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class JsonParserTask : ParserTaskBase,IParserTask
    {

        /// <summary>
        /// Passes a Base64-encoded name and description, decoded at construction time, to the
        /// parser base.
        /// </summary>
        public JsonParserTask()
            :base(MiscHelper.Base64Decode("SlNPTiBQYXJzZXIgVGFzaw=="), MiscHelper.Base64Decode("UGFyc2UgSlNPTiBjb250ZW50IHN0b3JlZCBpbiBhbnkgY29sdW1uIGFuZCBNYXAgZWxlbWVudHMgdG8gY29sdW1ucyB1c2luZyBKc29uIFBhdGguIEFsbG93cyB1c2VyIHRvIGNhbGwgYSBXZWIgU2VydmljZSBSZXN0IEFQSSBWaWEgSFRUUCBhbmQgdGhlbiBwYXJzZSBpdCB1c2luZyBKU09OIFBhdGggdG8gbG9hZCBpbiB0byBhbnkgV3JpdGFibGUgZGF0YWJhc2UgKGUuZy4gU3FsIFNlcnZlciwgT1JBQ0xFLCBNU0FjY2VzcywgTVlTUUwsIERCMiwgRWxhc3RpYyBldGMpLg=="))
        {
            SetDefaults();
        }
        

        public override void InitializeTask(Connections connections, VariableDispenser varDispenser, IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
        {
            base.InitializeTask(connections, varDispenser, events, log, eventInfos, logEntryInfos, refTracker);
            logEntryInfos.Add(MiscHelper.Base64Decode("SlNPTiBQYXJzZXIgVGFzaw=="), "JSON Parser Task", DTSLogEntryFrequency.Occasional);
        }

        /// <summary>
        /// A private method rather than an override, so these defaults are applied only from this
        /// class's constructor.
        /// </summary>
        void SetDefaults()
        {
            // The sample document holds one order object inside an Orders array, which the paths
            // below address.
            SourceDirectValue = @"{""Orders"":[{""OrderID"":1,""CustomerID"":""ZYSYS"",""Freight"":65.83,""Shipped"":true}]}";

            // Turns any CR LF pair in the value into the four literal characters \r\n, so the
            // stored default stays on one line.
            SourceDirectValue = SourceDirectValue.Replace(StringHelper.CrLf,"\\r\\n");
            //-----------Configure Parser for this Task----------------
            var ps = new JsonParserSetting();
            
            // Each mapping pairs a JSON path, here one property of the first order, with a target
            // column name.
            ps.Mappings.Add(new JsonParserMapping { Path = "$.Orders[0].OrderID", Target = "Order Id" });
            ps.Mappings.Add(new JsonParserMapping { Path = "$.Orders[0].CustomerID", Target = "Order Id" });
            ps.Mappings.Add(new JsonParserMapping { Path = "$.Orders[0].Freight", Target = "Order Id" });
            ps.Mappings.Add(new JsonParserMapping { Path = "$.Orders[0].Shipped", Target = "Order Id" });
            ps.Mappings.Add(new JsonParserMapping { Path = "$.Missing", Target = "Order Id" });

            // Stores the settings as an XML string, the same form that DeserializeParserSetting
            // reads back.
            TargetSettings = XmlHelper.Serialize<JsonParserSetting>(ps);

        }

        /// <summary>
        /// Expects XML produced by serializing a JsonParserSetting and returns it through the
        /// IParserSetting interface.
        /// </summary>
        public IParserSetting DeserializeParserSetting(string tgtSettings)
        {

            return XmlHelper.DeserializeFromString<JsonParserSetting>(tgtSettings);
        }

        
    }
}
