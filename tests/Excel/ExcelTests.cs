using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.UI.Controls;
using TelriTor.Office.Excel;
using TelriTor.Office.UI;
using TelriTor.Tests.UI;
using Xunit;
using Record = TelriTor.Common.Data.Record;

namespace TelriTor.Tests.Excel
{
    /// <summary>
    /// The Excel connection, writer and reader over the FlexCel stand-in, which stores real .xlsx
    /// files.
    /// </summary>
    public class ExcelTests : IDisposable
    {
        /// <summary>
        /// Header order for Write. Row reads columns 1 to 3 in this same order.
        /// </summary>
        static readonly string[] Columns = { "Id", "Name", "Born" };
        /// <summary>
        /// Each test instance gets its own folder, and Dispose removes it recursively.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "xl-" + Guid.NewGuid().ToString("N"));

        public ExcelTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        string PathOf(string name)
        {
            return Path.Combine(_dir, name);
        }

        static void Write(string path, CsvGenArgs args, params object[][] rows)
        {
            using (var writer = new ExcelDataWriter(path, args))
            {
                writer.WriteHeader(Columns);
                foreach (object[] row in rows)
                    writer.WriteRow(Columns, null, row);
            }
        }

        /// <summary>
        /// Rows and columns are 1-based: GetCellValue(1, 1) is the top-left cell.
        /// </summary>
        static List<object> Row(ExcelReader reader, int row, int sheet = 1)
        {
            var values = new List<object>();
            for (int col = 1; col <= 3; col++)
                values.Add(reader.GetCellValue(row, col, sheet));
            return values;
        }

        /// <summary>
        /// Writes rows to a sheet through the connection, as the Excel destination does.
        /// </summary>
        static void Save(ExcelConnection conn, ExcelDataRequest req, params object[][] rows)
        {
            // These types become the sheet's metadata; the round-trip test expects DT_I4, DT_WSTR
            // and DT_DBTIMESTAMP back.
            var cols = new List<IColumnInfo>
            {
                new DbColumnInfo("Id", SsisDataType.DT_I4, 0, true),
                new DbColumnInfo("Name", SsisDataType.DT_WSTR, 50, true),
                new DbColumnInfo("Born", SsisDataType.DT_DBTIMESTAMP, 0, true)
            };
            req.IsWrite = true;
            // The transaction is opened before the records are set and ended after SaveRecords.
            // The tests read the file only after TransactionEnd.
            req.Transaction = conn.TransactionStart(req);
            req.SetRecords(rows.Select(r => new Record(cols, r.ToList())).ToList());
            conn.SaveRecords(req, true);
            conn.TransactionEnd(req.Transaction);
        }

        [Fact]
        public void ConnectionWritesRowsToSheetAndReadsThemBack()
        {
            var conn = new ExcelConnection { Path = PathOf("people.xlsx"), CreateFileIfMissing = true };
            // One Id is a long and the other an int. Both read back as doubles (1.0, 2.0) because
            // Excel stores numbers as doubles.
            Save(conn, new ExcelDataRequest { TableName = "People" },
                new object[] { 1L, "ann", new DateTime(1990, 5, 1) },
                new object[] { 2, null, new DateTime(1985, 1, 2, 10, 30, 0) });

            var req = new ExcelDataRequest { TableName = "People" };
            var meta = conn.GetMetaData(req);
            Assert.Equal(new[] { "Id", "Name", "Born" }, meta.Select(c => c.Name));
            Assert.Equal(new[] { SsisDataType.DT_I4, SsisDataType.DT_WSTR, SsisDataType.DT_DBTIMESTAMP }.Select(t => (int)t), meta.Select(c => (int)c.DataTypeBase));

            var rows = conn.GetRows(req).ToList();
            Assert.Equal(2, rows.Count);
            Assert.Equal(new object[] { 1.0, "ann", new DateTime(1990, 5, 1) }, rows[0].GetOrderedValues());
            Assert.Equal(new object[] { 2.0, null, new DateTime(1985, 1, 2, 10, 30, 0) }, rows[1].GetOrderedValues());
            // Only "People" is listed, so writing to a named sheet leaves no default sheet behind.
            Assert.Equal(new[] { "People" }, conn.GetTables());
        }

        /// <summary>
        /// Sheets are created in the order Sales-1, Sales-2, Other. [$n$] picks the nth sheet
        /// counting from 1, and first_sheet/last_sheet pick the ends. A --regex suffix matches
        /// sheet names, and the search string narrows the match to the sheet holding "c".
        /// </summary>
        [Theory]
        [InlineData("[$first_sheet$]", "", "a")]
        [InlineData("[$2$]", "", "b")]
        [InlineData("[$last_sheet$]", "", "c")]
        [InlineData("select * from [Sales-2$]", "", "b")]
        [InlineData("Sales-\\d+--regex", "", "a,b")]
        [InlineData("(.*)--regex", "^c$--regex", "c")]
        public void TableNameSelectsSheets(string table, string search, string expected)
        {
            var conn = new ExcelConnection { Path = PathOf("sales.xlsx"), CreateFileIfMissing = true };
            Save(conn, new ExcelDataRequest { TableName = "Sales-1" }, new object[] { 1, "a", null });
            Save(conn, new ExcelDataRequest { TableName = "Sales-2" }, new object[] { 2, "b", null });
            Save(conn, new ExcelDataRequest { TableName = "Other" }, new object[] { 3, "c", null });

            var req = new ExcelDataRequest { SearchStringForTabSelect = search };
            if (table.StartsWith("select"))
                req.Query = table;
            else
                req.TableName = table;
            // A query needs IsQuery set as well as Query.
            req.IsQuery = table.StartsWith("select");

            Assert.Equal(expected, string.Join(",", conn.GetRows(req).Select(r => r["Name"])));
        }

        [Fact]
        public void RangeHeaderlessAndSkipRowsShapeTheTable()
        {
            var conn = new ExcelConnection { Path = PathOf("range.xlsx"), CreateFileIfMissing = true };
            // Starting at B2, the header fills B2:D2 and the data fills rows 3 to 5. That puts the
            // Name values (ann, bob, cid) in C3:C5.
            Save(conn, new ExcelDataRequest { RangeStartCell = "B2" },
                new object[] { 1, "ann", null }, new object[] { 2, "bob", null }, new object[] { 3, "cid", null });

            // Reading C3:C5 headerless, the column is named Column1. SkipRows = 1 drops "ann",
            // leaving bob and cid.
            var req = new ExcelDataRequest { RangeStartCell = "C3", RangeEndCell = "C5", HeaderLess = true, SkipRows = 1 };
            Assert.Equal(new object[] { "bob", "cid" }, conn.GetRows(req).Select(r => r["Column1"]));
        }

        [Fact]
        public void DateColumnValueThatIsNoDateIsNullOnlyWhenAsked()
        {
            var conn = new ExcelConnection { Path = PathOf("dates.xlsx"), CreateFileIfMissing = true };
            // META_SCAN_ROWS real dates make Born infer as a date column. The bad value sits on
            // the row just past the scanned rows.
            var rows = Enumerable.Range(1, ExcelConnection.META_SCAN_ROWS).Select(i => new object[] { i, "x", new DateTime(2020, 1, 1) }).ToList();
            rows.Add(new object[] { 0, "x", "not a date" });
            Save(conn, new ExcelDataRequest(), rows.ToArray());

            Assert.Equal("not a date", conn.GetRows(new ExcelDataRequest()).Last()["Born"]);
            conn.OutputBadDateAsNull = true;
            Assert.Null(conn.GetRows(new ExcelDataRequest()).Last()["Born"]);
        }

        [Fact]
        public void MissingFileIsCreatedOnlyWhenAsked()
        {
            var conn = new ExcelConnection { Path = PathOf("new.xlsx") };
            // Without CreateFileIfMissing, both connecting and saving throw FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => conn.Connect());
            Assert.Throws<FileNotFoundException>(() => Save(conn, new ExcelDataRequest(), new object[] { 1, "ann", null }));

            conn.CreateFileIfMissing = true;
            Assert.True(conn.TestConnection(new TestConnectionArgs()).IsSuccessful);
            // A newly created workbook holds a single sheet named Sheet1.
            Assert.Equal(new[] { "Sheet1" }, conn.GetTables());
        }

        [Theory]
        [InlineData("Missing", "Sheet Missing not found")]
        [InlineData("[$3$]", "The workbook has 1 sheet(s)")]
        [InlineData("Nope-\\d--regex", "No sheet found")]
        public void UnknownSheetIsNamedInTheError(string table, string message)
        {
            // No TableName is given, so the file has only the default Sheet1. Each bad name below
            // must be quoted in the error.
            var conn = new ExcelConnection { Path = PathOf("one.xlsx"), CreateFileIfMissing = true };
            Save(conn, new ExcelDataRequest(), new object[] { 1, "ann", null });

            var ex = Assert.Throws<Exception>(() => conn.GetRows(new ExcelDataRequest { TableName = table }).ToList());
            Assert.Contains(message, ex.Message);
        }

        [Fact]
        public void ConnectionStringKeepsPasswordsOutUnlessFull()
        {
            // The ';' in the path checks that the value survives the connection string's own
            // separator. ConnectionString leaves the passwords out, while ConnectionStringFull
            // round-trips all five values.
            var conn = new ExcelConnection { Path = "/data/a;b.xlsx", CreateFileIfMissing = true, ExcelVersion = ExcelVersion.Excel2010, OpenPassword = "op", EditPassword = "ep" };

            Assert.DoesNotContain("op", conn.ConnectionString);
            var copy = new ExcelConnection { ConnectionString = conn.ConnectionStringFull };
            Assert.Equal(new object[] { "/data/a;b.xlsx", true, ExcelVersion.Excel2010, "op", "ep" },
                new object[] { copy.Path, copy.CreateFileIfMissing, copy.ExcelVersion, copy.OpenPassword, copy.EditPassword });
        }

        [Fact]
        public void AppendWritesBelowLastRowWithoutSecondHeader()
        {
            string path = PathOf("append.xlsx");
            Write(path, new CsvGenArgs { Overwrite = true, ExcelSheetName = "People" }, new object[] { 1, "ann", null });
            // Append writes below the last used row with no second header: row 1 is the header,
            // row 2 ann, row 3 bob, and row 4 stays empty.
            Write(path, new CsvGenArgs { Append = true, ExcelSheetName = "People" }, new object[] { 2, "bob", null });

            var reader = new ExcelReader(path);
            Assert.Equal(new object[] { 2.0, "bob", null }, Row(reader, 3));
            Assert.Null(reader.GetCellValue(4, 1));
        }

        [Fact]
        public void StartLocationOffsetsTheTable()
        {
            string path = PathOf("offset.xlsx");
            // With C3 as the start, the header begins at row 3, column 3. The first data row is
            // row 4, with Name in column 4.
            Write(path, new CsvGenArgs { Overwrite = true, ExcelStartLocation = "C3" }, new object[] { 7, "ann", null });

            var reader = new ExcelReader(path);
            Assert.Null(reader.GetCellValue(1, 1));
            Assert.Equal("Id", reader.GetCellValue(3, 3));
            Assert.Equal("ann", reader.GetCellValue(4, 4));
        }

        [Theory]
        [InlineData(true, 14.0)]
        [InlineData(false, "=A2*2")]
        public void TextStartingWithEqualsIsFormulaOnlyWhenAsked(bool asFormula, object expected)
        {
            string path = PathOf("formula.xlsx");
            using (var writer = ExcelDataWriter.GetWriter(path, new CsvGenArgs { Overwrite = true }, new ExcelDataRequest { TreatValueAsFormula = asFormula }, SaveFormat.Excel))
            {
                writer.WriteHeader(Columns);
                writer.WriteRow(Columns, null, new object[] { 7, "=A2*2", null });
            }

            Assert.Equal(expected, new ExcelReader(path).GetCellValue(2, 2));
        }

        [Fact]
        public void ExistingFileIsNotReplacedWithoutOverwrite()
        {
            string path = PathOf("keep.xlsx");
            Write(path, new CsvGenArgs { Overwrite = true }, new object[] { 1, "ann", null });

            // With Overwrite off, the constructor already fails when the file exists.
            var ex = Assert.Throws<Exception>(() => new ExcelDataWriter(path, new CsvGenArgs { Overwrite = false }));
            Assert.Contains("File already exist", ex.Message);
        }

        [Theory]
        [InlineData(SaveFormat.Html, "<td>ann</td>")]
        [InlineData(SaveFormat.Pdf, "%PDF")]
        public void SheetIsExportedAsHtmlOrPdf(SaveFormat format, string expected)
        {
            string path = PathOf("people." + format.ToString().ToLowerInvariant());
            using (var writer = ExcelDataWriter.GetWriter(path, new CsvGenArgs { Overwrite = true }, new ExcelDataRequest(), format))
            {
                writer.WriteHeader(Columns);
                writer.WriteRow(Columns, null, new object[] { 1, "ann", null });
            }

            Assert.Contains(expected, File.ReadAllText(path));
        }

        [Fact]
        public void ReportTemplateIsFilledFromDataset()
        {
            string template = PathOf("template.xlsx");
            // Row 2 of the template holds the tags. Two dataset rows expand it into rows 2 and 3,
            // and the header row is kept.
            Write(template, new CsvGenArgs { Overwrite = true }, new object[] { "<#Orders.Id>", "<#Orders.Name>", null });
            var orders = new DataTable();
            orders.Columns.Add("Id", typeof(int));
            orders.Columns.Add("Name");
            orders.Rows.Add(10, "ann");
            orders.Rows.Add(11, "bob");
            var args = new CsvGenArgs { Overwrite = true, ExcelUseReportTemplate = true, ExcelReportTemplatePath = template, DestinationFile = PathOf("report.xlsx") };
            args.Datasets.Add("Orders", orders);

            // The report goes to DestinationFile, not to the writer's own path. Its data comes
            // from args.Datasets, so Write gets null.
            using (var writer = new ExcelDataWriter(PathOf("scratch.xlsx"), args))
                writer.Write(null);

            var reader = new ExcelReader(PathOf("report.xlsx"));
            Assert.Equal(new object[] { "Id", "Name", "Born" }, Row(reader, 1));
            Assert.Equal(new object[] { 10.0, "ann", null }, Row(reader, 2));
            Assert.Equal(new object[] { 11.0, "bob", null }, Row(reader, 3));
        }
    }

    /// <summary>
    /// The connection editor of 012 on the Excel connection.
    /// </summary>
    [Collection("WinForms")]
    public class ExcelConnectionControlTests
    {
        /// <summary>
        /// Run in the WinForms collection, so these tests never run in parallel with other tests in
        /// that collection.
        /// </summary>
        [Fact]
        public void EditorSavesUserEditsIntoTheLoadedConnection()
        {
            var ctl = new ExcelConnectionControl();
            using (DialogDriver.Host(ctl))
            {
                var conn = new ExcelConnection { Path = "/tmp/a.xlsx", ExcelVersion = ExcelVersion.Excel2010, OpenPassword = "op" };
                int changes = 0;
                ctl.ValueChanged += (s, e) => changes++;
                ctl.LoadUI(conn);
                // Loading a connection must not raise ValueChanged.
                Assert.Equal(0, changes);

                DialogDriver.Find<PathTextBox>(ctl, "textBoxPath").Text = "/tmp/b.xlsx";
                DialogDriver.Find<CheckBox>(ctl, "checkBoxBadDt").Checked = true;
                Assert.True(changes > 0);
                // SaveUI writes into the same instance given to LoadUI. Fields left untouched
                // (version, open password) must survive, and checkBoxBadDt maps to
                // OutputBadDateAsNull.
                ctl.SaveUI();

                Assert.Equal(new object[] { "/tmp/b.xlsx", true, ExcelVersion.Excel2010, "op" },
                    new object[] { conn.Path, conn.OutputBadDateAsNull, conn.ExcelVersion, conn.OpenPassword });
            }
        }
    }
}
