using System.Collections.Generic;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.AWS.Storage;
using TelriTor.Azure.Storage;
using TelriTor.Common;
using TelriTor.IO.Ftp;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;
using TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager;
using TelriTor.PowerPack.ConnectionManager.SecureFtpConnectionManager;
using TelriTor.PowerPack.Task;
using TelriTor.PowerPack.Task.AmazonStorageTask;
using TelriTor.PowerPack.Task.AzureStorageTask;
using TelriTor.PowerPack.Task.SecureFtpTask;
using Xunit;
using static TelriTor.Tests.PowerPack.Cloud.CloudTaskHarness;

namespace TelriTor.Tests.PowerPack.Cloud
{
    /// <summary>
    /// What the three storage tasks share: the licence check in front of Execute, and Validate's
    /// checks of the result variable and connections that each action needs.
    /// </summary>
    public class StorageTaskRulesTests
    {
        /// <summary>
        /// Each row is a task set to a result-returning action, paired with the connection manager
        /// type that task uses.
        /// </summary>
        public static IEnumerable<object[]> Tasks()
        {
            yield return new object[] { new AzureStorageTask { StorageAction = AzureStorageAction.GetBlobSize }, new AzureStorageConnectionManager() };
            yield return new object[] { new AmazonStorageTask { StorageAction = AmazonStorageAction.S3_FileSize }, new AmazonStorageConnectionManager() };
            yield return new object[] { new SecureFtpTask { StorageAction = FtpStorageAction.GetFileSize }, new SecureFtpConnectionManager() };
        }

        /// <summary>
        /// Sets the source connection and path so that only the rule under test can fail. The
        /// connection string is left empty.
        /// </summary>
        static Connections Conns(TransferTaskBase task, TelriTor.PowerPack.Common.DtsBaseConnection manager)
        {
            task.SourceStorageConnection = "Store";
            task.SourcePathValue = "folder/file.txt";
            return Connections(Connection("Store", manager, ""));
        }

        [Theory]
        [MemberData(nameof(Tasks))]
        public void Execute_WithoutLicence_RefusesBeforeAnyStorageWork(TransferTaskBase task, TelriTor.PowerPack.Common.DtsBaseConnection manager)
        {
            var vars = Variables();
            task.ResultVariable = "User::Result";

            // The licence check throws before any storage call. That is why the result variable is
            // still null afterwards.
            Assert.Throws<LicenseException>(() => task.Execute(Conns(task, manager), new VariableDispenser(vars), new Events(), null, null));

            Assert.Null(vars["User::Result"].Value);
        }

        [Theory]
        [MemberData(nameof(Tasks))]
        public void Validate_ResultActionNeedsResultVariable(TransferTaskBase task, TelriTor.PowerPack.Common.DtsBaseConnection manager)
        {
            var conns = Conns(task, manager);
            var disp = new VariableDispenser(Variables());

            var events = new Events();
            Assert.Equal(DTSExecResult.Failure, task.Validate(conns, disp, events, null));
            // No result variable is set yet, so Validate fails with exactly this message.
            Assert.Contains("'Result Variable' is blank. Specify valid SSIS Variable", events.Errors);

            task.ResultVariable = "User::Result";
            events = new Events();
            // With the variable set, Validate succeeds even though the connection string is empty,
            // so Validate does not open the connection.
            Assert.Equal(DTSExecResult.Success, task.Validate(conns, disp, events, null));
            Assert.Empty(events.Errors);
        }

        [Theory]
        [MemberData(nameof(Tasks))]
        public void Validate_TargetConnectionNeededForRemoteTarget(TransferTaskBase task, TelriTor.PowerPack.Common.DtsBaseConnection manager)
        {
            // An upload reads a local path and writes through the target connection, none given.
            if (task is AzureStorageTask az) az.StorageAction = AzureStorageAction.UploadBlob;
            // An upload reads a local path and writes through a target connection, which Conns
            // never sets.
            if (task is AmazonStorageTask s3) s3.StorageAction = AmazonStorageAction.S3_Upload;
            if (task is SecureFtpTask ftp) ftp.StorageAction = FtpStorageAction.UploadFile;
            var conns = Conns(task, manager);
            var events = new Events();

            Assert.Equal(DTSExecResult.Failure, task.Validate(conns, new VariableDispenser(Variables()), events, null));
            // Exactly one error is expected. Its wording starts with Target or Destination
            // depending on the task, and ends with "is required".
            Assert.Matches("^(Target|Destination).* is required$", Assert.Single(events.Errors));
        }
    }
}
