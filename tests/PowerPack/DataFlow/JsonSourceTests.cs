using System;
using System.IO;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Adapter.TrashDestination;
using TelriTor.PowerPack.Adapter.XmlSource;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow
{
    public class JsonSourceTests
    {
        const string Orders = "{ \"Store\": \"North\", \"Orders\": [ { \"OrderID\": 1001, \"Customer\": { \"Name\": \"Ada Byron\" }, \"Total\": 120.5 }, { \"OrderID\": 1002, \"Customer\": { \"Name\": \"Alan Kay\" }, \"Total\": 99.25 } ] }";

        [Fact]
        public void RowsOfAJsonFile_PassThroughTheBufferIntoTheTrashDestinationsFile()
        {
            string json = Path.Combine(Path.GetTempPath(), "orders-" + Guid.NewGuid().ToString("N") + ".json");
            string csv = Path.GetTempFileName();
            File.WriteAllText(json, Orders);
            try
            {
                var flow = new FlowHarness();
                var source = flow.Add<JsonSource>("Source", "AccessMode", FileValueAccessMode.DirectPath, "DirectPath", json, "Filter", "$.Orders[*]");
                var trash = flow.Add<TrashDestination>("Trash", "Save Data To File", true, "Destination File Path", csv);
                flow.Connect(source, trash);

                var buffer = flow.Prime(source);
                flow.Consume(trash, buffer, csv);

                var output = source.ComponentMetaData.OutputCollection[0];
                var cols = output.OutputColumnCollection.Cast<IDTSOutputColumn100>().Select(c => c.Name).ToArray();
                Assert.Equal(new[] { ".Store", "OrderID", "Customer.Name", "Total", "File Name" }, cols);
                Assert.Equal(new[] { ".Store,OrderID,Customer.Name,Total,File Name", "\"North\",1001,\"Ada Byron\",120.5,\"" + Path.GetFileName(json) + "\"", "\"North\",1002,\"Alan Kay\",99.25,\"" + Path.GetFileName(json) + "\"" },
                    File.ReadAllLines(csv));
            }
            finally
            {
                File.Delete(json);
                File.Delete(csv);
            }
        }

        [Theory]
        [InlineData("$.Orders[*]", 0, new[] { 1001L, 1002L })]
        [InlineData("$.Orders[?(@.Total > 100)]", 0, new[] { 1001L })]
        [InlineData("$.Orders[*]", 1, new[] { 1001L })]
        public void DirectValue_FilterAndMaxRowsSelectTheRows(string filter, int maxRows, long[] orderIds)
        {
            var flow = new FlowHarness();
            var source = flow.Add<JsonSource>("Source", "AccessMode", FileValueAccessMode.DirectValue, "DirectValue", Orders, "Filter", filter, "MaxRows", maxRows);
            source.ReinitializeMetaData();

            var buffer = flow.Prime(source);

            var rows = FlowHarness.Rows(source.ComponentMetaData.OutputCollection[0], buffer, (DtsBufferManager)source.BufferManager);
            Assert.Equal(orderIds, rows.Select(r => Convert.ToInt64(r["OrderID"])).ToArray());
            Assert.True(buffer.EndOfRowset);
        }

        // IncludeParentColumns is on by default: the parents' non-array values (named with the
        // ParentColumnPrefix ".") come out beside each item of a nested filter.
        [Fact]
        public void NestedFilter_GivesTheParentColumnsOfEachItem()
        {
            var flow = new FlowHarness();
            var source = flow.Add<JsonSource>("Source", "AccessMode", FileValueAccessMode.DirectValue, "Filter", "$.Orders[*].Lines[*]",
                "DirectValue", "{ \"Store\": \"North\", \"Orders\": [ { \"OrderID\": 1001, \"Lines\": [ { \"Sku\": \"A\" }, { \"Sku\": \"B\" } ] }, { \"OrderID\": 1002, \"Lines\": [ { \"Sku\": \"C\" } ] } ] }");
            source.ReinitializeMetaData();

            var rows = FlowHarness.Rows(source.ComponentMetaData.OutputCollection[0], flow.Prime(source), (DtsBufferManager)source.BufferManager);

            Assert.Equal(new[] { "North|1001|A", "North|1001|B", "North|1002|C" }, rows.Select(r => r[".Store"] + "|" + r[".Orders.OrderID"] + "|" + r["Sku"]).ToArray());
        }

        [Fact]
        public void XmlSource_ElementsToTreatAsArray_GiveASingleElementItsRow()
        {
            var flow = new FlowHarness();
            var source = flow.Add<XmlSource>("Source", "AccessMode", FileValueAccessMode.DirectValue, "DirectValue", "<Orders><Order><Id>7</Id><Note>one</Note></Order></Orders>",
                "Filter", "$.Orders.Order[*]", "ElementsToTreatAsArray", "Order");
            source.ReinitializeMetaData();

            var rows = FlowHarness.Rows(source.ComponentMetaData.OutputCollection[0], flow.Prime(source), (DtsBufferManager)source.BufferManager);

            Assert.Equal(new[] { "7|one" }, rows.Select(r => r["Id"] + "|" + r["Note"]).ToArray());
        }

        [Theory]
        [InlineData(true, DTSValidationStatus.VS_ISVALID)]
        [InlineData(false, DTSValidationStatus.VS_ISBROKEN)]
        public void Validate_DirectValuePlaceholdersMustNameAVariable(bool variableExists, DTSValidationStatus expected)
        {
            var flow = new FlowHarness();
            if (variableExists)
                flow.Variables.Add("OrderId", false, "User", 1001);
            var source = flow.Add<JsonSource>("Source", "AccessMode", FileValueAccessMode.DirectValue, "DirectValue", "{ \"Id\": <#=User::OrderId#> }");
            flow.Start();

            Assert.Equal(expected, source.Validate());
            Assert.Equal(variableExists, !flow.Events.Errors.Any(e => e.StartsWith("Parameter User::OrderId")));
        }

        [Theory]
        [InlineData(typeof(JsonSource))]
        [InlineData(typeof(TrashDestination))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.SalesforceSource.SalesforceSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.SalesforceDestination.SalesforceDestination))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.DynamicsCrmSource.DynamicsCrmSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.DynamicsCrmDestination.DynamicsCrmDestination))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.GoogleAnalyticsSource.GoogleAnalyticsSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.ExcelSource.ExcelSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.ExcelDestination.ExcelDestination))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.HtmlTableSource.HtmlTableSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AmazonCsvSource.AmazonCsvSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AmazonJsonSource.AmazonJsonSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AmazonXmlSource.AmazonXmlSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AzureCsvSource.AzureCsvSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AzureJsonSource.AzureJsonSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AzureXmlSource.AzureXmlSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.SecureFtpCsvSource.SecureFtpCsvSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.SecureFtpJsonSource.SecureFtpJsonSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.SecureFtpXmlSource.SecureFtpXmlSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AmazonCsvDestination.AmazonCsvDestination))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AzureCsvDestination.AzureCsvDestination))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.SecureFtpCsvDestination.SecureFtpCsvDestination))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.CsvDestination.CsvDestination))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.JsonFileDestination.JsonFileDestination))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.XmlFileDestination.XmlFileDestination))]
        [InlineData(typeof(TelriTor.PowerPack.Transform.CsvGeneratorTransform.CsvGeneratorTransform))]
        [InlineData(typeof(TelriTor.PowerPack.Transform.JsonGeneratorTransform.JsonGeneratorTransform))]
        [InlineData(typeof(TelriTor.PowerPack.Transform.XmlGeneratorTransform.XmlGeneratorTransform))]
        [InlineData(typeof(TelriTor.PowerPack.Transform.TemplateTransform.TemplateTransform))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.MongoDBSource.MongoDBSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.MongoDBDestination.MongoDBDestination))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AzureTableStorageSource.AzureTableStorageSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AzureTableStorageDestination.AzureTableStorageDestination))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AzureQueueSource.AzureQueueSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AzureQueueDestination.AzureQueueDestination))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AmazonQueueSource.AmazonQueueSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AmazonQueueDestination.AmazonQueueDestination))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AmazonDynamoDBSource.AmazonDynamoDBSource))]
        [InlineData(typeof(TelriTor.PowerPack.Adapter.AmazonDynamoDBDestination.AmazonDynamoDBDestination))]
        public void PreExecute_WithoutLicence_RefusesWithTheChecksMessage(Type componentType)
        {
            var flow = new FlowHarness();
            var component = (Microsoft.SqlServer.Dts.Pipeline.PipelineComponent)typeof(FlowHarness).GetMethod("Add").MakeGenericMethod(componentType).Invoke(flow, new object[] { "Component", new object[0] });
            flow.Start();

            var ex = Assert.Throws<LicenseException>(() => component.PreExecute());
            Assert.NotEmpty(ex.Message);
        }
    }
}
