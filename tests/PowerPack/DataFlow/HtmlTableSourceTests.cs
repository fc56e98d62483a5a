using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Adapter.HtmlTableSource;
using TelriTor.PowerPack.Common;
using TelriTor.Tests.Common;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow
{
    /// <summary>
    /// The HTML Table Source reading a table of a page that a small HTTP server on 127.0.0.1
    /// serves, behind its licence check.
    /// </summary>
    public class HtmlTableSourceTests : IDisposable
    {
        /// <summary>
        /// The first table has no header row and comes before the orders table, so TableNumber 2
        /// reaches the orders table. With only two tables here, TableNumber 3 finds nothing.
        /// </summary>
        const string Page = "<html><body><table><tr><td>Home</td><td>Orders</td></tr></table>"
            + "<table class=\"orders\"><tr><th>Order ID</th><th>Customer</th><th>Total</th></tr>"
            + "<tr><td>1001</td><td>Ada Byron</td><td>120.5</td></tr><tr><td>1002</td><td>Alan Kay &amp; Co</td><td>99.25</td></tr></table></body></html>";
        // The same orders table with its columns in another order.
        const string Moved = "<html><body><table><tr><td>Home</td></tr></table>"
            + "<table><tr><th>Customer</th><th>Order ID</th><th>Total</th></tr><tr><td>Grace Hopper</td><td>1003</td><td>10</td></tr></table></body></html>";
        /// <summary>
        /// Every path gets status 200. Only "/moved.html" gets Moved; "orders.html" and the bare
        /// address both get Page.
        /// </summary>
        readonly LocalHttpServer _server = new LocalHttpServer(request => Tuple.Create(200, request.Url.AbsolutePath == "/moved.html" ? Moved : Page));
        readonly string _url;

        public HtmlTableSourceTests()
        {
            // Tests append a file name straight after this address, so it must end with the path
            // separator.
            _url = _server.Url;
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        // The source's design-time steps, then what its PreExecute does after the licence check,
        // and PrimeOutput; gives the output's column names and rows.
        static System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> Read(HtmlTableSource source, FlowHarness flow)
        {
            source.ReinitializeMetaData();
            var bm = flow.Start();
            // Runs the named PipelineComponentBase steps in the order given, standing in for
            // PreExecute past its licence check.
            FlowHarness.PreExecuteBehindCheck(source, typeof(PipelineComponentBase), "ResetData", "LoadRuntimeProperties", "LoadOutputCols");
            // PrimeOutput reads the rows through this private field. If the field is renamed,
            // GetField returns null and SetValue throws.
            typeof(HtmlTableSource).GetField("_dataFetcher", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(source, new HtmlDataExtractor());
            // Rows come back with the output's columns in order, so tests can compare Values
            // positionally.
            return FlowHarness.Rows(source.ComponentMetaData.OutputCollection[0], FlowHarness.PrimeOutput(source, bm), bm);
        }

        [Fact]
        public void ReadsTheTableOfAPageWithItsHeader()
        {
            var flow = new FlowHarness();
            // TableNumber starts at 1; the page's second table is the orders table.
            var source = flow.Add<HtmlTableSource>("Source", "DirectValue", _url + "orders.html", "TableNumber", 2);

            var rows = Read(source, flow);

            var cols = source.ComponentMetaData.OutputCollection[0].OutputColumnCollection.Cast<IDTSOutputColumn100>();
            // Two generated columns come before the table's own: _rowNumber and _groupName. The
            // header "Order ID" loses its space in the column name.
            Assert.Equal("_rowNumber:DT_I4,_groupName:DT_WSTR,OrderID:DT_I4,Customer:DT_WSTR,Total:DT_R8", string.Join(",", cols.Select(c => c.Name + ":" + c.DataType)));
            // Row numbers start at 1, and the group name is empty for a plain table.
            Assert.Equal(new object[] { 1, "", 1001, "Ada Byron", 120.5 }, rows[0].Values.ToArray());
            // The cell's "&amp;" is decoded to "&".
            Assert.Equal(new object[] { 2, "", 1002, "Alan Kay & Co", 99.25 }, rows[1].Values.ToArray());
        }

        // Types are guessed from the cells' text (a number with a leading zero stays text); without
        // a header row the columns are Col1.. and every row is data.
        [Theory]
        [InlineData(true, "<tr><th>Id</th><th>Code</th><th>Day</th></tr><tr><td>1</td><td>007</td><td>2024-03-01</td></tr>", "Id:DT_I4,Code:DT_WSTR,Day:DT_DBTIMESTAMP", 1)]
        [InlineData(false, "<tr><td>1</td><td>007</td><td>2024-03-01</td></tr><tr><td>2</td><td>010</td><td>2024-03-02</td></tr>", "Col1:DT_I4,Col2:DT_WSTR,Col3:DT_DBTIMESTAMP", 2)]
        public void HtmlString_HeaderRowAndCellTextGiveTheColumns(bool hasHeader, string rows, string columns, int rowCount)
        {
            var flow = new FlowHarness();
            // With TreatInputAsHtmlString, DirectValue is read as the markup itself rather than as
            // an address.
            var source = flow.Add<HtmlTableSource>("Source", "DirectValue", "<table>" + rows + "</table>", "TreatInputAsHtmlString", true, "HasHeaderRow", hasHeader);

            var read = Read(source, flow);

            // Skips _rowNumber and _groupName.
            var cols = source.ComponentMetaData.OutputCollection[0].OutputColumnCollection.Cast<IDTSOutputColumn100>().Skip(2);
            Assert.Equal(columns, string.Join(",", cols.Select(c => c.Name + ":" + c.DataType)));
            Assert.Equal(rowCount, read.Count);
            // "007" keeps its leading zeros as a string, while "2024-03-01" becomes a DateTime at
            // midnight.
            Assert.Equal(new object[] { 1, "007", new DateTime(2024, 3, 1) }, read[0].Values.Skip(2).ToArray());
        }

        // Each address's cells go to the output columns of their names.
        [Fact]
        public void SeveralAddresses_EachTablesCellsGoToTheirColumns()
        {
            var flow = new FlowHarness();
            // Addresses are separated by ';'. Rows 0 and 1 come from orders.html and row 2 from
            // moved.html.
            var source = flow.Add<HtmlTableSource>("Source", "DirectValue", _url + "orders.html;" + _url + "moved.html", "TableNumber", 2);

            var rows = Read(source, flow);

            Assert.Equal(new object[] { 1002, "Alan Kay & Co", 99.25 }, rows[1].Values.Skip(2).ToArray());
            // Moved lists Customer before Order ID, yet 1003 lands in OrderID, so cells follow
            // header names, not positions. Its "10" comes out as the double 10.0 of the Total
            // column set by the first page.
            Assert.Equal(new object[] { 1003, "Grace Hopper", 10.0 }, rows[2].Values.Skip(2).ToArray());
        }

        [Fact]
        public void TableNotFound_FailsUnlessAskedToGoOn()
        {
            var flow = new FlowHarness();
            var source = flow.Add<HtmlTableSource>("Source", "DirectValue", _url, "TableNumber", 3);

            // The missing table already fails in ReinitializeMetaData, before any row is read.
            Assert.Equal("Specified table not found!", Assert.Throws<Exception>(() => source.ReinitializeMetaData()).Message);

            // With this flag a missing table gives zero rows instead of the exception.
            source.ComponentMetaData.CustomPropertyCollection["DoNotFailWhenExprYieldsNoResult"].Value = true;
            Assert.Empty(Read(source, flow));
        }
    }
}
