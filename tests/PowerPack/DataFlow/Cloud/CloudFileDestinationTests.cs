using System;
using System.IO;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Adapter;
using TelriTor.PowerPack.Adapter.AmazonCsvDestination;
using TelriTor.PowerPack.Adapter.AzureCsvDestination;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Adapter.SecureFtpCsvDestination;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.Cloud
{
    /// <summary>
    /// The CSV file destinations of Azure Blob, Amazon S3 and SFTP/FTP: rows of a JSON Source written
    /// through the storage connection manager, then read back as the stored file.
    /// </summary>
    public class CloudFileDestinationTests
    {
        /// <summary>
        /// The written CSV leaves OrderID bare, quotes Customer and ends each line with CRLF, as
        /// Header and Rows show.
        /// </summary>
        const string Orders = "{ \"Orders\": [ { \"OrderID\": 1001, \"Customer\": \"Ada Byron\" }, { \"OrderID\": 1002, \"Customer\": \"Alan Kay\" } ] }";
        const string Header = "OrderID,Customer\r\n";
        const string Rows = "1001,\"Ada Byron\"\r\n1002,\"Alan Kay\"\r\n";

        ConnectionManager _cm;
        ICloudStorageConnection _conn;
        ICloudStorageHelper _helper;
        string _folder;
        /// <summary>
        /// This is a field rather than the constant, so a test can change the input before calling
        /// Write.
        /// </summary>
        string _orders = Orders;

        void NewFolder(string service)
        {
            _folder = CloudFileSourceTests.NewFolder(service, out _cm, out _conn, out _helper);
        }

        // The flow's run: the source primes its buffer, the destination runs its PreExecute behind
        // the licence check (its base's), takes the buffer and ends.
        void Write(Type destinationType, string file, params object[] props)
        {
            var flow = new FlowHarness();
            var source = flow.Add<JsonSource>("Source", "AccessMode", FileValueAccessMode.DirectValue, "DirectValue", _orders, "Filter", "$.Orders[*]", "OutputFileName", false);
            // Add is generic, so MakeGenericMethod lets a theory pass the destination type as
            // data. The props follow as name/value pairs.
            var dest = (CloudStorageCsvFileDestinationBase)typeof(FlowHarness).GetMethod("Add").MakeGenericMethod(destinationType).Invoke(flow, new object[] { "Destination", props });
            dest.ComponentMetaData.CustomPropertyCollection["FilePath"].Value = _folder + file;
            // FileHelper.ParseSize knows the unit names ("10 MB") only as hidden strings.
            dest.ComponentMetaData.CustomPropertyCollection["FileSize"].Value = "10485760";
            // The destination's first runtime connection takes the storage manager that NewFolder
            // made.
            dest.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = _cm;
            flow.Connect(source, dest);

            var buffer = flow.Prime(source);
            dest.AcquireConnections(null);
            try
            {
                FlowHarness.BaseCall(dest, typeof(CloudStorageCsvFileDestinationBase), "PreExecute")();
                // Rewinds the primed buffer so the destination's row loop starts from the first
                // row.
                buffer.CurrentRow = -1;
                dest.ProcessInput(dest.ComponentMetaData.InputCollection[0].ID, buffer);
                dest.PostExecute();
            }
            finally
            {
                // This runs even when a step throws, so a test can call Write again after a
                // refused write.
                dest.ReleaseConnections();
            }
        }

        /// <summary>
        /// Reads back through the test's own helper, so the check does not go through the source
        /// adapters.
        /// </summary>
        string Stored(string file)
        {
            using (var reader = new StreamReader(_helper.GetReadStream(_conn, new FileSpecs(_folder + file), false)))
                return reader.ReadToEnd();
        }

        [Theory]
        [InlineData("Azure", typeof(AzureCsvDestination))]
        [InlineData("Amazon", typeof(AmazonCsvDestination))]
        [InlineData("SecureFtp", typeof(SecureFtpCsvDestination))]
        [InlineData("Ftp", typeof(SecureFtpCsvDestination))]
        public void RowsWritten_AreTheStoredFile(string service, Type destinationType)
        {
            NewFolder(service);
            Write(destinationType, "orders.csv");

            Assert.Equal(Header + Rows, Stored("orders.csv"));
        }

        // Amazon sends each file as a multi-part upload, Azure streams it.
        [Theory]
        [InlineData("Azure", typeof(AzureCsvDestination))]
        [InlineData("Amazon", typeof(AmazonCsvDestination))]
        public void SplitByRows_EachFileHasItsHeaderAndItsShare(string service, Type destinationType)
        {
            NewFolder(service);
            Write(destinationType, "orders.csv", "FileSplitOption", true, "RecordLimit", 1);

            // With RecordLimit 1, each of the two rows goes into its own part file, and each part
            // repeats the header. A part is named after the given path plus "_S_", a three-digit
            // counter and ".csv.csv".
            Assert.Equal(Header + "1001,\"Ada Byron\"\r\n", Stored("orders.csv_S_001.csv.csv"));
            Assert.Equal(Header + "1002,\"Alan Kay\"\r\n", Stored("orders.csv_S_002.csv.csv"));
        }

        [Theory]
        [InlineData("Azure", typeof(AzureCsvDestination))]
        [InlineData("Amazon", typeof(AmazonCsvDestination))]
        [InlineData("SecureFtp", typeof(SecureFtpCsvDestination))]
        public void Append_AddsTheRowsAndWritesTheHeaderOnlyIntoANewFile(string service, Type destinationType)
        {
            NewFolder(service);
            Write(destinationType, "orders.csv", "Append", true);
            // The second write finds the file and adds only its rows, so the header appears once.
            Write(destinationType, "orders.csv", "Append", true);

            Assert.Equal(Header + Rows + Rows, Stored("orders.csv"));
        }

        [Fact]
        public void AQuoteInsideAQuotedText_IsDoubled()
        {
            NewFolder("Azure");
            // The JSON escape \" turns into a plain quote, giving the value Ada "Ace" Byron.
            _orders = "{ \"Orders\": [ { \"OrderID\": 1001, \"Customer\": \"Ada \\\"Ace\\\" Byron\" } ] }";
            Write(typeof(AzureCsvDestination), "orders.csv");

            Assert.Equal(Header + "1001,\"Ada \"\"Ace\"\" Byron\"\r\n", Stored("orders.csv"));
        }

        [Fact]
        public void AnExistingFile_IsRefusedUnlessOverwriteIsOn()
        {
            NewFolder("Amazon");
            // This is written without a header, so the last assertion can tell an overwrite
            // (Header + Rows) from an append, which would start with the bare Rows.
            Write(typeof(AmazonCsvDestination), "orders.csv", "AddColumnHeader", false);

            // Without OverwriteIfExists, the second write is refused.
            var ex = Assert.Throws<Exception>(() => Write(typeof(AmazonCsvDestination), "orders.csv"));
            Assert.StartsWith("File already exists", ex.Message);
            Write(typeof(AmazonCsvDestination), "orders.csv", "OverwriteIfExists", true);
            Assert.Equal(Header + Rows, Stored("orders.csv"));
        }
    }
}
