using System;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Task.AmazonRedshiftClusterTask;
using TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask;
using TelriTor.PowerPack.Task.AmazonRedshiftExecuteSqlTask;
using TelriTor.PowerPack.Task.PostgreSqlExecuteSqlTask;
using TelriTor.PowerPack.Task.RestApiTask;
using TelriTor.PowerPack.Task.SalesforceApiTask;
using Xunit;

namespace TelriTor.Tests.PowerPack.Sql
{
    public class LicenceCheckTests
    {
        [Theory]
        [InlineData(typeof(AmazonRedshiftExecuteSqlTask))]
        [InlineData(typeof(AmazonRedshiftDataTransferTask))]
        [InlineData(typeof(RestApiTask))]
        [InlineData(typeof(SalesforceApiTask))]
        [InlineData(typeof(TelriTor.PowerPack.Task.MongoDbExecuteSqlTask.MongoDbExecuteSqlTask))]
        [InlineData(typeof(TelriTor.PowerPack.Task.AmazonDynamoDbExecuteSqlTask.AmazonDynamoDbExecuteSqlTask))]
        [InlineData(typeof(PostgreSqlExecuteSqlTask))]
        [InlineData(typeof(AmazonRedshiftClusterTask))]
        [InlineData(typeof(TelriTor.PowerPack.Task.ReportingServicesTask.ReportingServicesTask))]
        public void Execute_WithoutLicence_StopsAtTheCheckBeforeAnyWork(Type taskType)
        {
            // A new task with no settings: the check must come before any setting is read.
            var task = (DtsBaseTask)Activator.CreateInstance(taskType);
            var events = new Events();

            var ex = Assert.Throws<LicenseException>(() => task.Execute(new Connections(), new VariableDispenser(new Variables()), events, null, null));

            Assert.Contains("not found", ex.Message);
            // No info events means no work was logged before the refusal.
            Assert.Empty(events.Infos);
        }
    }
}
