using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Data.MapFile;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Transform.CsvGeneratorTransform;
using TelriTor.PowerPack.Transform.JsonGeneratorTransform;
using TelriTor.Tests.PowerPack.DataFlow;
using Xunit;

namespace TelriTor.Tests.PowerPack.Editors
{
    [Collection("WinForms")]
    public class ComponentEditorTests
    {
        const string Orders = "{ \"Orders\": [ { \"OrderID\": 1001, \"Total\": 120.5 }, { \"OrderID\": 1002, \"Total\": 99.25 } ] }";

        // The component downstream of a JSON Source (its input attached and its columns read), as
        // the designer's flow holds it.
        static T Downstream<T>() where T : PipelineComponent, new()
        {
            var flow = new FlowHarness();
            var source = flow.Add<JsonSource>("Source", "AccessMode", FileValueAccessMode.DirectValue, "DirectValue", Orders, "Filter", "$.Orders[*]");
            var c = flow.Add<T>("Edited");
            flow.Connect(source, c);
            return c;
        }

        // The generator page edits each generator's own properties, and the layout it saves is one
        // the generator reads back.
        [Theory]
        [InlineData(typeof(JsonGeneratorTransform), "ddlOutputMode", "Output Single JSON - Array Format (Batching Mode Allowed)", "Output Mode", JsonOutputMode.SingleFileArrayFormat)]
        [InlineData(typeof(CsvGeneratorTransform), "TxtColDelim", "|", "ColumnDelimiter", "|")]
        public void GeneratorEditor_OkSavesTheChangedSettingAndALayoutTheGeneratorReads(Type type, string control, string text, string property, object saved)
        {
            var gen = (PipelineComponent)typeof(ComponentEditorTests).GetMethod(nameof(Downstream), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).MakeGenericMethod(type).Invoke(null, null);

            bool ok = new EditorHost().EditComponent(gen, new Variables(), form =>
            {
                EditorHost.Set(form, control, text);
                EditorHost.Ok(form);
            });

            Assert.True(ok);
            Assert.Equal(saved, gen.ComponentMetaData.CustomPropertyCollection[property].Value);
            Assert.Contains("InputId=\"" + gen.ComponentMetaData.InputCollection[0].ID, (string)gen.ComponentMetaData.CustomPropertyCollection["Layout"].Value);
            Assert.Equal(DTSValidationStatus.VS_ISVALID, gen.Validate());
        }

        // OK writes back the layout the page loaded, nested maps included, in the form the
        // generator reads.
        [Fact]
        public void GeneratorEditor_KeepsTheLayoutItLoaded()
        {
            var gen = Downstream<JsonGeneratorTransform>();
            var layout = gen.ComponentMetaData.CustomPropertyCollection["Layout"];
            layout.Value = "<root Format='Json'><Dataset TableName='Orders' IsMain='True' ReadFromInput='True' InputId='" + gen.ComponentMetaData.InputCollection[0].ID
                + "' /><Mapping InputTo='OrderID' OutputAs='id' /><Mapping OutputAs='amount'><Column InputTo='Total' OutputAs='total' /></Mapping></root>";

            Assert.True(new EditorHost().EditComponent(gen, new Variables(), form => EditorHost.Ok(form)));

            var map = new MapFileLoader().LoadMap((string)layout.Value, true);
            Assert.Equal("Orders", map.MainDataset.Id);
            Assert.Equal(new[] { "id", "amount" }, map.ColumnMaps.Select(m => m.OutputAs));
            Assert.Equal("OrderID", map.ColumnMaps[0].SourceColumn);
            Assert.Equal("Total", map.ColumnMaps[1].ColumnMaps.Single().SourceColumn);
        }

        // The designer opens a component's own editor by the UITypeName its attribute names; each
        // destination names the editor its Consts declare.
        [Theory]
        [InlineData("AmazonQueueDestination")]
        [InlineData("AmazonDynamoDBDestination")]
        [InlineData("AmazonRedshiftDestination")]
        [InlineData("AzureQueueDestination")]
        [InlineData("DynamicsCrmDestination")]
        [InlineData("MongoDBDestination")]
        [InlineData("SalesforceDestination")]
        [InlineData("ExcelDestination")]
        [InlineData("PostgreSqlDestination")]
        [InlineData("AzureTableStorageDestination")]
        public void Destination_NamesTheEditorItsConstsDeclare(string name)
        {
            var type = typeof(JsonSource).Assembly.GetType("TelriTor.PowerPack.Adapter." + name + "." + name, true);
            var attr = (DtsPipelineComponentAttribute)Attribute.GetCustomAttribute(type, typeof(DtsPipelineComponentAttribute), false);
            var ui = type.Assembly.GetType(type.Namespace + ".Consts", true).GetField("UI_TYPE_NAME", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy);
            Assert.Equal(ui.GetValue(null), attr.UITypeName);
        }
    }
}
