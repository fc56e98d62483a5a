using System;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Adapter;
using TelriTor.PowerPack.Adapter.ExcelDestination;
using TelriTor.PowerPack.Adapter.ExcelSource;
using TelriTor.PowerPack.ConnectionManager.ExcelConnectionManager;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow
{
    /// <summary>
    /// The Excel Source and Destination in a data flow, through the Excel connection manager, each
    /// run behind its licence check.
    /// </summary>
    public class ExcelComponentTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "xlflow-" + Guid.NewGuid().ToString("N"));

        public ExcelComponentTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        string Workbook(string name, params object[][] rows)
        {
            string path = Path.Combine(_dir, name);
            using (var wb = new XLWorkbook())
            {
                var ws = wb.AddWorksheet("Orders");
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        ws.Cell(r + 1, c + 1).Value = XLCellValue.FromObject(rows[r][c]);
                wb.SaveAs(path);
            }
            return path;
        }

        static T Add<T>(FlowHarness flow, string path, params object[] props) where T : Microsoft.SqlServer.Dts.Pipeline.PipelineComponent, new()
        {
            var c = flow.Add<T>(typeof(T).Name, props);
            c.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = FlowHarness.Connection("ZS-EXCEL", new ExcelConnectionManager(), "Path=" + path + ";CreateFileIfMissing=True");
            return c;
        }

        [Fact]
        public void Source_ReadsTheSheetsRowsWithTheirTypes()
        {
            string path = Workbook("orders.xlsx", new object[] { "OrderID", "Customer", "Total" }, new object[] { 1001, "Ada Byron", 120.5 }, new object[] { 1002, "Alan Kay", 99.25 });
            var flow = new FlowHarness();
            var source = Add<ExcelSource>(flow, path, "TableName", "Orders");
            source.ReinitializeMetaData();
            var bm = flow.Start();
            source.AcquireConnections(null);
            FlowHarness.PreExecuteBehindCheck(source, typeof(SqlDataComponentBase), "SetCompProps");

            var buffer = FlowHarness.PrimeOutput(source, bm);

            var output = source.ComponentMetaData.OutputCollection[0];
            Assert.Equal(new[] { "OrderID:DT_I4", "Customer:DT_WSTR", "Total:DT_R8" }, output.OutputColumnCollection.Cast<IDTSOutputColumn100>().Select(c => c.Name + ":" + c.DataType));
            var rows = FlowHarness.Rows(output, buffer, bm);
            Assert.Equal(new object[] { 1001, "Ada Byron", 120.5 }, rows[0].Values.ToArray());
            Assert.Equal(new object[] { 1002, "Alan Kay", 99.25 }, rows[1].Values.ToArray());
        }

        // Without a header row the names are Column1.. and the header's text joins the data, so
        // the number column is guessed as text.
        [Theory]
        [InlineData(false, "OrderID:DT_I4,Customer:DT_WSTR", 2)]
        [InlineData(true, "Column1:DT_WSTR,Column2:DT_WSTR", 3)]
        public void Source_HeaderlessNamesTheColumnsAndGuessesTheirTypesFromAllRows(bool headerless, string columns, int rowCount)
        {
            string path = Workbook("orders.xlsx", new object[] { "OrderID", "Customer" }, new object[] { 1001, "Ada Byron" }, new object[] { 1002, "Alan Kay" });
            var flow = new FlowHarness();
            var source = Add<ExcelSource>(flow, path, "TableName", "Orders", "Headerless", headerless);
            source.ReinitializeMetaData();
            var bm = flow.Start();
            source.AcquireConnections(null);
            FlowHarness.PreExecuteBehindCheck(source, typeof(SqlDataComponentBase), "SetCompProps");

            var output = source.ComponentMetaData.OutputCollection[0];
            Assert.Equal(columns, string.Join(",", output.OutputColumnCollection.Cast<IDTSOutputColumn100>().Select(c => c.Name + ":" + c.DataType)));
            Assert.Equal(rowCount, FlowHarness.Rows(output, FlowHarness.PrimeOutput(source, bm), bm).Count);
        }

        [Fact]
        public void Source_SheetNotFoundIsReportedWhenTheMetadataIsRead()
        {
            string path = Workbook("orders.xlsx", new object[] { "OrderID" }, new object[] { 1001 });
            var flow = new FlowHarness();
            var source = Add<ExcelSource>(flow, path, "TableName", "Missing");

            var ex = Assert.Throws<Exception>(() => source.ReinitializeMetaData());
            Assert.Contains("Sheet Missing not found", ex.Message);
        }

        [Fact]
        public void ConnectionManager_KeepsThePasswordsOutOfTheConnectionStringAndRestoresThem()
        {
            var cm = new ExcelConnectionManager { ConnectionString = "Path=a.xlsx;OpenPassword=op;EditPassword=ed" };
            var doc = new System.Xml.XmlDocument();
            cm.SaveToXML(doc, null);

            var loaded = new ExcelConnectionManager();
            loaded.LoadFromXML(doc.DocumentElement, null);

            Assert.DoesNotContain("op", cm.ConnectionString);
            Assert.Equal(new[] { "a.xlsx", "op", "ed" }, new[] { loaded.Path, loaded.InnerConnection.OpenPassword, loaded.InnerConnection.EditPassword });
        }

        [Fact]
        public void ConnectionManager_MarksThePasswordsSensitiveForPackageProtection()
        {
            var doc = new System.Xml.XmlDocument();
            new ExcelConnectionManager { ConnectionString = "Path=a.xlsx;OpenPassword=op;EditPassword=ed" }.SaveToXML(doc, null);

            Assert.Equal("1", ((System.Xml.XmlElement)doc.DocumentElement.SelectSingleNode("EditPassword")).GetAttribute("Sensitive"));
        }

        [Fact]
        public void Destination_WritesTheRowsToANewSheetWithTheirHeader()
        {
            string path = Workbook("orders.xlsx", new object[] { "OrderID", "Customer" }, new object[] { 1001, "Ada Byron" }, new object[] { 1002, "Alan Kay" });
            string target = Path.Combine(_dir, "copy.xlsx");
            var flow = new FlowHarness();
            var source = Add<ExcelSource>(flow, path, "TableName", "Orders");
            var dest = Add<ExcelDestination>(flow, target, "TableName", "Copy");
            flow.Connect(source, dest);
            Assert.Equal(DTSValidationStatus.VS_ISVALID, dest.Validate());
            var bm = flow.Start();
            source.AcquireConnections(null);
            dest.AcquireConnections(null);
            FlowHarness.PreExecuteBehindCheck(source, typeof(SqlDataComponentBase), "SetCompProps");
            FlowHarness.PreExecuteBehindCheck(dest, typeof(SqlDataComponentBase), "SetCompProps");

            var buffer = FlowHarness.PrimeOutput(source, bm);
            buffer.CurrentRow = -1;
            dest.ProcessInput(dest.ComponentMetaData.InputCollection[0].ID, buffer);
            dest.PostExecute();

            using (var wb = new XLWorkbook(target))
            {
                var ws = wb.Worksheet("Copy");
                Assert.Equal(new[] { "OrderID|Customer", "1001|Ada Byron", "1002|Alan Kay" },
                    ws.RangeUsed().Rows().Select(r => r.Cell(1).GetFormattedString() + "|" + r.Cell(2).GetFormattedString()));
            }
        }
    }
}
