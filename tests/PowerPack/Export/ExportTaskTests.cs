using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.Office.Excel;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Task;
using TelriTor.PowerPack.Task.CsvExportTask;
using TelriTor.PowerPack.Task.ExcelExportTask;
using TelriTor.PowerPack.Task.JsonExportTask;
using TelriTor.PowerPack.Task.XmlExportTask;
using Xunit;

namespace TelriTor.Tests.PowerPack.Export
{
    /// <summary>
    /// The export tasks as the host runs them: settings saved by the task and loaded by a new one
    /// with its own LoadFromXML, rows read through an ADO.NET connection to the local PostgreSQL,
    /// and the work their Execute runs behind the licence check.
    /// </summary>
    public class ExportTaskTests : IDisposable
    {
        /// <summary>
        /// Pooling=false makes Npgsql close each server connection when the task releases it, so no
        /// connection outlives a test.
        /// </summary>
        const string PgConnStr = "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres;Database=postgres;Pooling=false";
        /// <summary>
        /// The second name contains a comma, so the CSV test covers quoting. The order by fixes the
        /// row order that every assertion depends on.
        /// </summary>
        const string Query = "select id, name, born from (values (1, 'Ada', date '1815-12-10'), (2, 'Alan, T', date '1912-06-23')) as t(id, name, born) order by id";
        /// <summary>
        /// Only mapped columns come out, in Mapping order: Name before Key, with born dropped (see
        /// the expected JSON in Mapping_ShapesEachRow). The Dataset carries its own query, so the
        /// task's Source is not what runs.
        /// </summary>
        const string Map = "<root Format='Json'><Dataset TableName='people' IsMain='True'>" + Query + "</Dataset><Mapping InputTo='name' OutputAs='Name' /><Mapping InputTo='id' OutputAs='Key' /></root>";
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder. Dispose
        /// removes it recursively.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "ex-" + Guid.NewGuid().ToString("N"));

        public ExportTaskTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void CsvExport_WritesQueryRowsToFile()
        {
            string file = Path.Combine(_dir, "people.csv");
            Run(Load<CsvExportTask>(t => { Source(t, Query, file); t.DelimiterForColumn = ","; }));

            // Header names and strings are quoted, numbers are not, and dates come out as
            // yyyy-MM-dd HH:mm:ss. Lines end in \n on every platform.
            Assert.Equal("\"id\",\"name\",\"born\"\n1,\"Ada\",1815-12-10 00:00:00\n2,\"Alan, T\",1912-06-23 00:00:00\n", File.ReadAllText(file));
        }

        // A blank DateFormat writes dates as JSON dates; a format is applied as given.
        [Theory]
        [InlineData("", "1815-12-10T00:00:00")]
        [InlineData("dd.MM.yyyy", "10.12.1815")]
        public void JsonExport_WritesRowsAsArray(string dateFormat, string born)
        {
            string file = Path.Combine(_dir, "people.json");
            Run(Load<JsonExportTask>(t => { Source(t, Query, file); t.DateFormat = dateFormat; }));

            // Only the start is compared, because the first row is the one that carries the date
            // format.
            Assert.StartsWith("[{\"id\":1,\"name\":\"Ada\",\"born\":\"" + born + "\"},{\"id\":2,\"name\":\"Alan, T\"", File.ReadAllText(file));
        }

        [Fact]
        public void XmlExport_WritesRowElements()
        {
            string file = Path.Combine(_dir, "people.xml");
            Run(Load<XmlExportTask>(t => { Source(t, Query, file); t.RootElementName = "People"; t.RowElementName = "Person"; }));

            // The declaration is followed by Environment.NewLine, and the body is then written on
            // one line.
            Assert.Equal("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Environment.NewLine
                + "<People><Person><id>1</id><name>Ada</name><born>1815-12-10 00:00:00</born></Person>"
                + "<Person><id>2</id><name>Alan, T</name><born>1912-06-23 00:00:00</born></Person></People>", File.ReadAllText(file));
        }

        [Theory]
        [InlineData(typeof(JsonExportTask), "[{\"id\":1}]")]
        [InlineData(typeof(XmlExportTask), "<root><row><id>1</id></row></root>")]
        public void DoNotOutputNullProperty_LeavesTheNullColumnOut(Type type, string expected)
        {
            string file = Path.Combine(_dir, "null.txt");
            // null::text gives a typed null column. The setting lives on ExportTaskMapFileBase,
            // hence the cast. Both task types write to the same name, and the extension does not
            // matter.
            Run(Load(type, t => { Source(t, "select 1 as id, null::text as note", file); ((ExportTaskMapFileBase)t).DoNotOutputNullProperty = true; }));

            // EndsWith skips the XML declaration that the XmlExportTask writes first.
            Assert.EndsWith(expected, File.ReadAllText(file));
        }

        [Fact]
        public void ExcelExport_WritesSheet()
        {
            string file = Path.Combine(_dir, "people.xlsx");
            Run(Load<ExcelExportTask>(t => { Source(t, Query, file); t.ExcelSheetName = "People"; }));

            var reader = new ExcelReader(file);
            int sheet = reader.GetSheetNumber("People");
            // Cells are addressed as (row, column, sheet), counted from 1. Row 1 holds the header.
            Assert.Equal(new object[] { "id", "name", "born" }, new[] { reader.GetCellValue(1, 1, sheet), reader.GetCellValue(1, 2, sheet), reader.GetCellValue(1, 3, sheet) });
            Assert.Equal("Alan, T", reader.GetCellValue(3, 2, sheet));
            // The id is converted because the reader's numeric type is not fixed here. Only the
            // value 2 matters.
            Assert.Equal(2d, Convert.ToDouble(reader.GetCellValue(3, 1, sheet)));
        }

        // The host's run: Validate passes, Execute stops at the licence check with its own message
        // and writes nothing.
        [Theory]
        [InlineData(typeof(CsvExportTask))]
        [InlineData(typeof(JsonExportTask))]
        [InlineData(typeof(XmlExportTask))]
        [InlineData(typeof(ExcelExportTask))]
        public void Execute_WithoutLicence_StopsAtTheCheck(Type type)
        {
            string file = Path.Combine(_dir, "out.txt");
            var task = Load(type, t => Source(t, Query, file));
            var disp = new VariableDispenser(new Variables());
            var events = new Events();

            // Validate runs first, as in the host. It must pass for the failure to be blamed on
            // the licence.
            Assert.Equal(DTSExecResult.Success, task.Validate(PgConnections(), disp, events, null));
            var ex = Assert.Throws<LicenseException>(() => task.Execute(PgConnections(), disp, events, null, null));

            Assert.StartsWith("License for ", ex.Message);
            Assert.Contains("[License not found|Trial Expired]", ex.Message);
            // No file at all proves the check comes before any output is opened.
            Assert.False(File.Exists(file));
        }

        // Several sources are split on the vertical bar (a query keeps its commas) and each goes to
        // its own file, numbered after the target's name.
        [Fact]
        public void Source_ListedWithVerticalBar_GivesOneFileEach()
        {
            // part.csv becomes part1.csv and part2.csv, with the number placed before the
            // extension. With QuotesAroundValue off, neither header nor values are quoted.
            Run(Load<CsvExportTask>(t => { Source(t, "select 1 as id, 'a' as n|select 2 as id, 'b' as n", Path.Combine(_dir, "part.csv")); t.DelimiterForColumn = ";"; t.QuotesAroundValue = false; }));

            Assert.Equal("id;n\n1;a\n", File.ReadAllText(Path.Combine(_dir, "part1.csv")));
            Assert.Equal("id;n\n2;b\n", File.ReadAllText(Path.Combine(_dir, "part2.csv")));
        }

        // Run again (as in a loop) with a new variable value, the header shows the new value.
        [Fact]
        public void CsvExport_DocumentHeaderIsResolvedOnEachRun()
        {
            string file = Path.Combine(_dir, "run.csv");
            var vars = new Variables();
            vars.Add("Run", false, "User", "1");
            // The same task instance is run twice, so a header resolved once and cached would
            // still read "run 1;".
            var task = Load<CsvExportTask>(t => { Source(t, "select 1 as id", file); t.UseDocLevelHeaderFooter = true; t.DocumentHeader = "run {{User::Run}};"; });

            Run(task, vars);
            vars["User::Run"].Value = "2";
            Run(task, vars);

            // Overwrite (set in Source) makes the second run replace the first file.
            Assert.StartsWith("run 2;", File.ReadAllText(file));
        }

        [Fact]
        public void TargetVariable_ReceivesTheExportedText()
        {
            var vars = new Variables();
            vars.Add("Out", false, "User", "");
            // No target path is given, since the text goes to User::Out.
            Run(Load<JsonExportTask>(t => { Source(t, "select 7 as id", null); t.TargetAccessMode = ValueAccessMode.Variable; t.TargetVariable = "User::Out"; }), vars);

            Assert.Equal("[{\"id\":7}]", vars["User::Out"].Value);
        }

        // The layout map is read from the task, a variable, a file path in a variable or the
        // mapping file path.
        [Theory]
        [InlineData(FileValueAccessMode.DirectValue)]
        [InlineData(FileValueAccessMode.ValueFromVariable)]
        [InlineData(FileValueAccessMode.PathFromVariable)]
        [InlineData(FileValueAccessMode.DirectPath)]
        public void Mapping_ShapesEachRow(FileValueAccessMode mode)
        {
            string mapFile = Path.Combine(_dir, "map.xml");
            File.WriteAllText(mapFile, Map);
            var vars = new Variables();
            vars.Add("Map", false, "User", Map);
            vars.Add("MapPath", false, "User", mapFile);
            string file = Path.Combine(_dir, "mapped.json");
            Run(Load<JsonExportTask>(t =>
            {
                // "ignored" is not valid SQL, so the rows can only come from the Dataset query in
                // the map.
                Source(t, "ignored", file);
                t.UseMappingFile = true;
                t.MappingAccessMode = mode;
                // All four sources are set to equivalent maps, so only the mode decides which one
                // is read.
                t.MappingDirectValue = Map;
                t.MappingVariable = "User::Map";
                t.MappingFilePathVariable = "User::MapPath";
                t.MappingFilePath = mapFile;
            }), vars);

            Assert.Equal("[{\"Name\":\"Ada\",\"Key\":1},{\"Name\":\"Alan, T\",\"Key\":2}]", File.ReadAllText(file));
        }

        // Neither several parts nor an Excel workbook can go to a variable.
        [Fact]
        public void Validate_RefusesVariableTargetForPartsAndExcel()
        {
            var vars = new Variables();
            vars.Add("Out", false, "User", "");
            // SplitFiles with a Variable target and Excel with a Variable target are both refused.
            // The two errors are expected from one Validate call.
            var task = Load<ExcelExportTask>(t => { Source(t, Query, null); t.SplitFiles = true; t.TargetAccessMode = ValueAccessMode.Variable; t.TargetVariable = "User::Out"; });
            var events = new Events();

            Assert.Equal(DTSExecResult.Failure, task.Validate(PgConnections(), new VariableDispenser(vars), events, null));
            Assert.Contains("You can't use Variable AccessMode while Splitting large files into parts ", events.Errors);
            Assert.Contains("You can't use Variable AccessMode with ExcelReport export options. Please use File or Connection (e.g. Local File Storage Connection or File in Azure) as AccessMode for the target.", events.Errors);
        }

        static void Source(ExportTaskBase t, string source, string target)
        {
            // "Pg" must match the connection manager name in PgConnections.
            t.Connection = "Pg";
            t.Source = source;
            t.Target = target;
            t.Overwrite = true;
        }

        static T Load<T>(Action<T> configure) where T : ExportTaskBase
        {
            return (T)Load(typeof(T), t => configure((T)t));
        }

        // The designer saves the task's settings with its SaveToXML; the host creates the task by
        // class name and loads them with its LoadFromXML.
        static ExportTaskBase Load(Type type, Action<ExportTaskBase> configure)
        {
            // Settings pass only through SaveToXML and LoadFromXML. A property missing from the
            // XML falls back to its default on the loaded task.
            var saved = (ExportTaskBase)Activator.CreateInstance(type);
            configure(saved);
            var doc = new XmlDocument();
            saved.SaveToXML(doc, null);
            // The type is looked up again by full name in the task assembly, and GetType throws if
            // it is not there.
            var task = (ExportTaskBase)Activator.CreateInstance(typeof(DtsBaseTask).Assembly.GetType(type.FullName, true));
            task.LoadFromXML(doc.DocumentElement, null);
            return task;
        }

        static Connections PgConnections()
        {
            var conns = new Connections();
            conns.Add(new ConnectionManager("ADO.NET:Npgsql.NpgsqlConnection, Npgsql") { Name = "Pg", ConnectionString = PgConnStr });
            return conns;
        }

        // What Execute runs once CheckLicenseDts has passed: PreExecute, PerformAction, Release.
        static void Run(DtsBaseTask task, Variables vars = null)
        {
            task.PreExecute(PgConnections(), new VariableDispenser(vars ?? new Variables()), new Events(), null);
            try
            {
                // PerformAction is non-public and declared on ExportTaskBase, so it is looked up
                // there rather than on the concrete type.
                typeof(ExportTaskBase).GetMethod("PerformAction", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(task, null);
            }
            catch (TargetInvocationException ex)
            {
                // Rethrowing the inner exception lets tests see the task's own exception type with
                // its original stack, instead of TargetInvocationException.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
            finally
            {
                // Release runs even when the action throws, so the connection is closed before the
                // next test.
                task.Release();
            }
        }

        class Events : IDTSComponentEvents
        {
            public readonly List<string> Errors = new List<string>();

            public bool FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext)
            {
                // Errors are collected rather than thrown, so a test can assert on several
                // messages from one Validate.
                Errors.Add(description);
                return false;
            }

            public void FireWarning(int warningCode, string subComponent, string description, string helpFile, int helpContext)
            {
            }

            public void FireInformation(int informationCode, string subComponent, string description, string helpFile, int helpContext, ref bool fireAgain)
            {
            }

            public void FireBreakpointHit(BreakpointTarget breakpointTarget)
            {
            }
        }
    }
}
