using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Queue;
using TelriTor.Azure.Storage.Queue;
using TelriTor.PowerPack.Adapter.AzureQueueDestination;
using TelriTor.PowerPack.Adapter.AzureQueueSource;
using TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.NoSql
{
    /// <summary>
    /// Azure Queue Source and Destination through the Azure storage connection manager, against
    /// Azurite's queue service on 127.0.0.1:10001.
    /// </summary>
    public class AzureQueueComponentTests
    {
        readonly ConnectionManager _cm = NoSqlFlow.Connection(new AzureStorageConnectionManager(), NoSqlFlow.AzureConnStr);
        /// <summary>
        /// Queue names must be lowercase, and the "N" format gives lowercase hex.
        /// </summary>
        readonly CloudQueue _queue = CloudStorageAccount.DevelopmentStorageAccount.CreateCloudQueueClient().GetQueueReference("q" + Guid.NewGuid().ToString("N").Substring(0, 12));

        /// <summary>
        /// GlobalSendingRequest is static. Hooking it in the static constructor adds the handler
        /// once, and it applies to every later request in the process.
        /// </summary>
        static AzureQueueComponentTests()
        {
            // Mono's HttpWebRequest now and then fails a DELETE that has no Content-Length after Azurite
            // ran it ("Error writing headers"), and the SDK's retry then gets 404; a length of 0 avoids it.
            OperationContext.GlobalSendingRequest += (s, e) => { if (e.Request.Method == "DELETE") e.Request.ContentLength = 0; };
        }

        public AzureQueueComponentTests()
        {
            _queue.Create();
        }

        [Theory]
        [InlineData(0, new[] { "first 1", "second 1" })]
        [InlineData(1, new[] { "first 1" })]
        public void Source_ReceivesUpToMaxRowsMessages(int maxRows, string[] expected)
        {
            _queue.AddMessage(new CloudQueueMessage("first"));
            _queue.AddMessage(new CloudQueueMessage("second"));
            var flow = new NoSqlFlow();
            // MaxRows 0 sets no limit, and BatchSize 1 makes the source receive twice to get both
            // messages.
            var source = flow.Add<AzureQueueSource>(_cm, "TableName", _queue.Name, "MaxRows", maxRows, "BatchSize", 1);

            var rows = flow.Read(source);

            Assert.Equal(expected, rows.Select(r => r["MessageText"] + " " + r["DequeueCount"]));
        }

        [Fact]
        public void Source_HidesTheReceivedMessagesForTheVisibilityTimeout()
        {
            _queue.AddMessage(new CloudQueueMessage("first"));
            var flow = new NoSqlFlow();
            flow.Read(flow.Add<AzureQueueSource>(_cm, "TableName", _queue.Name, "VisibilityTimeout", 1));

            System.Threading.Thread.Sleep(2000);

            // DequeueCount 2 counts the source's receive plus this GetMessage. A missing message
            // gives null, so the assertion fails rather than throwing.
            Assert.Equal("first 2", _queue.GetMessage() is CloudQueueMessage m ? m.AsString + " " + m.DequeueCount : null);
        }

        [Fact]
        public void ReceivedMessages_AreDeletedByTheDestinationsDeleteOperation()
        {
            _queue.AddMessage(new CloudQueueMessage("first"));
            var flow = new NoSqlFlow();
            var source = flow.Add<AzureQueueSource>(_cm, "TableName", _queue.Name, "VisibilityTimeout", 0);
            // This destination's operation property is named PROP_OPERATION_INDEX, not
            // "Operation".
            var dest = flow.Add<AzureQueueDestination>(_cm, "TableName", _queue.Name, "PROP_OPERATION_INDEX", AzureQueueDataWriteMode.Delete);

            flow.Write(dest, source);

            _queue.FetchAttributes();
            // ApproximateMessageCount is only filled in by FetchAttributes.
            Assert.Equal(0, _queue.ApproximateMessageCount);
        }

        [Fact]
        public void Destination_SendsARowAsAMessage()
        {
            var flow = new NoSqlFlow();
            var dest = flow.Add<AzureQueueDestination>(_cm, "TableName", _queue.Name);

            flow.Write(dest, "[ { \"MessageText\": \"hello\" }, { \"MessageText\": \"world\" } ]");

            // PeekMessages leaves visibility and dequeue counts as they are. The order checked is
            // the order sent.
            Assert.Equal(new[] { "hello", "world" }, _queue.PeekMessages(10).Select(m => m.AsString));
        }
    }
}
