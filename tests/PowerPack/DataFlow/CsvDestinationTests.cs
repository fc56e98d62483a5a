using System;
using System.IO;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Adapter;
using TelriTor.PowerPack.Adapter.CsvDestination;
using TelriTor.PowerPack.Adapter.JsonSource;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow
{
    public class CsvDestinationTests : IDisposable
    {
        const string Orders = "{ \"Orders\": [ { \"OrderID\": 1001, \"Name\": \"Ada, Byron\" }, { \"OrderID\": 1002, \"Name\": \"Alan Kay\" } ] }";
        readonly string _dir = Path.Combine(Path.GetTempPath(), "csvdest-" + Guid.NewGuid().ToString("N"));

        public CsvDestinationTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        // The JSON Source's orders into the CSV File Destination (FILE connection) behind its
        // licence check, which CsvDestination.PreExecute makes before its base's PreExecute. The size
        // limit is given in bytes: its units are hidden strings.
        void Write(params object[] props)
        {
            var flow = new FlowHarness();
            string file = Path.Combine(_dir, "out.csv");
            flow.Connections.Add(new ConnectionManager("FILE") { Name = "File", ConnectionString = file });
            var source = flow.Add<JsonSource>("Source", "AccessMode", FileValueAccessMode.DirectValue, "DirectValue", Orders, "Filter", "$.Orders[*]");
            var dest = flow.Add<CsvDestination>("Destination", "FilePath", file, "FileSize", "10485760");
            for (int i = 0; i < props.Length; i += 2)
                dest.ComponentMetaData.CustomPropertyCollection[(string)props[i]].Value = props[i + 1];
            dest.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = flow.Connections["File"];
            flow.Connect(source, dest);
            Assert.Equal(DTSValidationStatus.VS_ISVALID, dest.Validate());

            flow.Run(dest, flow.Prime(source), FlowHarness.BaseCall(dest, typeof(CloudStorageCsvFileDestinationBase), "PreExecute"));
        }

        [Fact]
        public void WritesAHeaderAndTheRows()
        {
            Write();
            Assert.Equal(new[] { "OrderID,Name", "1001,\"Ada, Byron\"", "1002,\"Alan Kay\"" }, File.ReadAllLines(Path.Combine(_dir, "out.csv")));
        }

        [Fact]
        public void Append_AddsTheRowsToTheExistingFileWithNoSecondHeader()
        {
            Write("Append", true);
            Write("Append", true);
            Assert.Equal(new[] { "OrderID,Name", "1001,\"Ada, Byron\"", "1002,\"Alan Kay\"", "1001,\"Ada, Byron\"", "1002,\"Alan Kay\"" }, File.ReadAllLines(Path.Combine(_dir, "out.csv")));
        }

        [Fact]
        public void SplitByRowCount_StartsANewFileWithItsOwnHeader()
        {
            Write("FileSplitOption", true, "RecordLimit", 1);
            Assert.Equal(new[] { "OrderID,Name", "1002,\"Alan Kay\"" }, File.ReadAllLines(Path.Combine(_dir, "out.csv_S_002.csv.csv")));
            Assert.Equal(2, Directory.GetFiles(_dir).Length);
        }
    }
}
