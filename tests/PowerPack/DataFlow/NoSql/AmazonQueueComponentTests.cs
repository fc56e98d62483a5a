using System;
using System.Linq;
using Amazon.SQS;
using Amazon.SQS.Model;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.AWS.SQS;
using TelriTor.PowerPack.Adapter.AmazonQueueDestination;
using TelriTor.PowerPack.Adapter.AmazonQueueSource;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.NoSql
{
    /// <summary>
    /// Amazon SQS Source and Destination through the Amazon storage connection manager, against
    /// the SQS emulator (npm fauxqs) on 127.0.0.1:4566.
    /// </summary>
    public class AmazonQueueComponentTests
    {
        const string ConnStr = "AccessKey=local;SecretKey=local;ServiceUrl=http://127.0.0.1:4566";
        readonly ConnectionManager _cm = NoSqlFlow.Connection(new AmazonStorageConnectionManager(), ConnStr);
        readonly AmazonSQSClient _sqs = new AmazonSQSClient("local", "local", new AmazonSQSConfig { ServiceURL = "http://127.0.0.1:4566", AuthenticationRegion = "us-east-1" });
        /// <summary>
        /// A queue per test instance, so messages from other tests never show up.
        /// </summary>
        readonly string _queue = "q" + Guid.NewGuid().ToString("N").Substring(0, 12);
        readonly string _url;

        public AmazonQueueComponentTests()
        {
            // The test's own client works with the URL, while the components are given only the
            // queue name.
            _url = _sqs.CreateQueue(_queue).QueueUrl;
        }

        string[] Bodies()
        {
            // One receive of up to 10 messages, sorted because the queue's order is not
            // guaranteed. Receiving hides these messages for the queue's default timeout.
            return _sqs.ReceiveMessage(new ReceiveMessageRequest(_url) { MaxNumberOfMessages = 10 }).Messages.Select(m => m.Body).OrderBy(b => b).ToArray();
        }

        [Fact]
        public void Source_ReceivesTheMessagesWithTheirAttributes()
        {
            _sqs.SendMessage(new SendMessageRequest(_url, "first") { MessageAttributes = { ["Kind"] = new MessageAttributeValue { DataType = "String", StringValue = "order" } } });
            var flow = new NoSqlFlow();
            // Only the named attribute is read and comes out as "attr_Kind". ReceiveCount is 1 on
            // the first receive.
            var source = flow.Add<AmazonQueueSource>(_cm, "TableName", _queue, "FetchAttributes", true, "AttributeNames", "Kind", "OutputAllAttributes", false);

            var rows = flow.Read(source);

            Assert.Equal(new[] { "first order 1" }, rows.Select(r => r["Body"] + " " + r["attr_Kind"] + " " + r["ReceiveCount"]));
        }

        [Fact]
        public void Source_HidesTheReceivedMessagesForTheVisibilityTimeout()
        {
            _sqs.SendMessage(_url, "first");
            var flow = new NoSqlFlow();
            // A 1-second timeout that the 2-second sleep outlasts. The message then shows up
            // again, so the source did not delete it.
            flow.Read(flow.Add<AmazonQueueSource>(_cm, "TableName", _queue, "VisibilityTimeout", 1));

            System.Threading.Thread.Sleep(2000);

            Assert.Equal(new[] { "first" }, Bodies());
        }

        [Fact]
        public void Destination_SendsEachRowAsAMessage()
        {
            var flow = new NoSqlFlow();
            var dest = flow.Add<AmazonQueueDestination>(_cm, "TableName", _queue);

            flow.Write(dest, "[ { \"Body\": \"hello\" }, { \"Body\": \"world\" } ]");

            Assert.Equal(new[] { "hello", "world" }, Bodies());
        }

        [Fact]
        public void ReceivedMessages_AreDeletedByTheDestinationsDeleteOperation()
        {
            _sqs.SendMessage(_url, "first");
            _sqs.SendMessage(_url, "second");
            var flow = new NoSqlFlow();
            // MaxRows 1 receives only one of the two messages. Timeout 0 means an undeleted
            // received message would count as visible.
            var source = flow.Add<AmazonQueueSource>(_cm, "TableName", _queue, "MaxRows", 1, "VisibilityTimeout", 0);
            var dest = flow.Add<AmazonQueueDestination>(_cm, "TableName", _queue, "Operation", AmazonQueueDataWriteMode.DeleteMessage);

            flow.Write(dest, source);

            var attrs = _sqs.GetQueueAttributes(_url, new System.Collections.Generic.List<string> { "All" });
            // One message visible and none hidden means the received one was deleted and the other
            // left alone. Without the delete, two would be visible.
            Assert.Equal(new[] { 1, 0 }, new[] { attrs.ApproximateNumberOfMessages, attrs.ApproximateNumberOfMessagesNotVisible });
        }

        [Fact]
        public void Source_MissingQueueIsReportedByTheService()
        {
            var flow = new NoSqlFlow();
            var source = flow.Add<AmazonQueueSource>(_cm, "TableName", "nosuchqueue");

            // ThrowsAny also accepts subclasses of the exception.
            Assert.ThrowsAny<QueueDoesNotExistException>(() => flow.Read(source));
        }
    }
}
