using System;
using System.IO;
using Xunit;
using static TelriTor.Tests.PowerPack.Tasks.TaskHarness;

namespace TelriTor.Tests.PowerPack.Tasks
{
    public class LoggingTaskTests
    {
        [Fact]
        public void Execute_BehindLicenceCheck_AppendsTheMessageToTheLogFile()
        {
            string dir = NewFolder();
            string file = Path.Combine(dir, "run.log");
            var task = Load("TelriTor.PowerPack.Task.LoggingTask.LoggingTask", TaskXml("LoggingTask",
                "Message", "Loaded <#=User::Rows#> rows", "MessageType", "Warning", "LogMode", "File", "LogFilePath", file,
                "LogFileAppend", "True", "LogDateTime", "True", "DateTimeFormat", "yyyy"));
            var vars = NewVariables("Rows", 5);

            RunBehindCheck(task, "LogMessage", null, vars, new Events());
            vars["User::Rows"].Value = 7;
            RunBehindCheck(task, "LogMessage", null, vars, new Events());

            string year = DateTime.Now.Year.ToString();
            Assert.Equal("W:[" + year + "] Loaded 5 rows" + Environment.NewLine + "W:[" + year + "] Loaded 7 rows" + Environment.NewLine, File.ReadAllText(file));
            Directory.Delete(dir, true);
        }

        // ExecutionLog: the message (no type, no date) as the event of its type.
        [Theory]
        [InlineData("Information", 1, 0, 0)]
        [InlineData("Warning", 0, 1, 0)]
        [InlineData("Error", 0, 0, 1)]
        public void ExecutionLog_FiresTheEventOfTheMessageType(string type, int infos, int warnings, int errors)
        {
            var task = Load("TelriTor.PowerPack.Task.LoggingTask.LoggingTask", TaskXml("LoggingTask",
                "Message", "Rows=<#=User::Rows#>", "MessageType", type, "LogMode", "ExecutionLog", "LogDateTime", "True", "DateTimeFormat", "yyyy"));
            var events = new Events();

            RunBehindCheck(task, "LogMessage", null, NewVariables("Rows", 5), events);

            Assert.Equal(infos, events.Infos.FindAll(m => m == "Rows=5").Count);
            Assert.Equal(warnings, events.Warnings.FindAll(m => m == "Rows=5").Count);
            Assert.Equal(errors, events.Errors.FindAll(m => m == "Rows=5").Count);
        }

        [Fact]
        public void Message_FillsBothPlaceholderForms()
        {
            var task = Load("TelriTor.PowerPack.Task.LoggingTask.LoggingTask", TaskXml("LoggingTask",
                "Message", "Rows={{User::Rows}} of <#=User::Rows#>", "MessageType", "Information", "LogMode", "Variable", "LogVariableName", "User::Log", "LogDateTime", "False"));
            var vars = NewVariables("Rows", 5, "Log", "");

            RunBehindCheck(task, "LogMessage", null, vars, new Events());

            Assert.Equal("I:Rows=5 of 5", vars["User::Log"].Value);
        }

        [Theory]
        [InlineData("True", "before;I:Rows=5")]
        [InlineData("False", "I:Rows=5")]
        public void VariableMode_WritesOrAppendsToTheVariable(string append, string expected)
        {
            var task = Load("TelriTor.PowerPack.Task.LoggingTask.LoggingTask", TaskXml("LoggingTask",
                "Message", "Rows=<#=User::Rows#>", "MessageType", "Information", "LogMode", "Variable", "LogVariableName", "User::Log",
                "LogFileAppend", append, "LogDateTime", "False"));
            var vars = NewVariables("Rows", 5, "Log", "before;");

            RunBehindCheck(task, "LogMessage", null, vars, new Events());

            Assert.Equal(expected, vars["User::Log"].Value);
        }
    }
}
