using System;
using System.IO;
using Xunit;
using static TelriTor.Tests.PowerPack.Tasks.TaskHarness;

namespace TelriTor.Tests.PowerPack.Tasks
{
    public class ValidationTaskTests
    {
        // CheckSsisExpression: the expression is evaluated over the variables; a bad value fails
        // the run with the custom message, after the status and message variables are written.
        [Theory]
        [InlineData(20, true)]
        [InlineData(5, false)]
        public void Execute_BehindLicenceCheck_ChecksTheExpression(int rows, bool passes)
        {
            var task = Load("TelriTor.PowerPack.Task.ValidationTask.ValidationTask", TaskXml("ValidationTask",
                "Action", "CheckSsisExpression", "Expression", "@[User::Rows] > 10", "Operator", "Eq", "ExpectedResult", "True",
                "CustomMessage", "Too few rows", "ThrowErrorOnValidationFailure", "True",
                "EnableSaveStatus", "True", "StatusVariable", "User::Ok", "EnableSaveMessage", "True", "MessageVariable", "User::Why"));
            var vars = NewVariables("Rows", rows, "Ok", false, "Why", "");

            var ex = Record.Exception(() => RunBehindCheck(task, "DoProcess", null, vars, new Events()));

            Assert.Equal(passes, vars["User::Ok"].Value);
            if (passes)
                Assert.Null(ex);
            else
            {
                Assert.StartsWith("Too few rows", ex.Message);
                Assert.Contains("Actual => False", (string)vars["User::Why"].Value, StringComparison.OrdinalIgnoreCase);
            }
        }

        // The path checks, and a failure only warns when ThrowErrorOnValidationFailure is off.
        [Theory]
        [InlineData("CheckFileExists", "FILE", "True", true)]
        [InlineData("CheckFileExists", "MISSING", "True", false)]
        [InlineData("CheckFileExists", "MISSING", "False", true)]
        [InlineData("CheckFolderExists", "DIR", "True", true)]
        [InlineData("CheckRegularExpression", "", "True", true)]
        [InlineData("CheckRegularExpression", "", "False", false)]
        public void PathChecks_PassOrWarn(string action, string path, string expected, bool passes)
        {
            string dir = NewFolder();
            string file = Path.Combine(dir, "orders.csv");
            File.WriteAllText(file, "id,total\n1001,99.25\n");
            var task = Load("TelriTor.PowerPack.Task.ValidationTask.ValidationTask", TaskXml("ValidationTask",
                "Action", action, "SourcePathAccessMode", action == "CheckRegularExpression" ? "UseFile" : "DirectValue", "SourcePathConnection", "Orders",
                "SourcePath", path.Replace("FILE", file).Replace("MISSING", file + ".bak").Replace("DIR", dir),
                "Expression", @"^id,total\n\d+,", "ExpectedResult", expected, "ThrowErrorOnValidationFailure", "False"));
            var conns = new Microsoft.SqlServer.Dts.Runtime.Connections();
            conns.Add(new Microsoft.SqlServer.Dts.Runtime.ConnectionManager("FILE") { Name = "Orders", ConnectionString = file });
            var events = new Events();

            RunBehindCheck(task, "DoProcess", conns, NewVariables(), events);

            Assert.Equal(passes ? 0 : 1, events.Warnings.Count);
            Directory.Delete(dir, true);
        }
    }
}
