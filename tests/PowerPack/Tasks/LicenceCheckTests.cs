using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using Xunit;
using static TelriTor.Tests.PowerPack.Tasks.TaskHarness;

namespace TelriTor.Tests.PowerPack.Tasks
{
    public class LicenceCheckTests
    {
        // The host's run: create by name, LoadFromXML, Validate, Execute - which stops at the
        // licence check with the check's own message and does no work.
        [Theory]
        [InlineData("TelriTor.PowerPack.Task.XmlParserTask.XmlParserTask", "XmlParserTask", "SourceAccessMode", "DirectValue", "SourceDirectValue", "<a>1</a>")]
        [InlineData("TelriTor.PowerPack.Task.RegXParserTask.RegXParserTask", "RegXParserTask", "SourceAccessMode", "DirectValue", "SourceDirectValue", "a1")]
        [InlineData("TelriTor.PowerPack.Task.TimerTask.TimerTask", "TimerTask", "Mode", "Relative", "TimerSeconds", "30")]
        [InlineData("TelriTor.PowerPack.Task.LoggingTask.LoggingTask", "LoggingTask", "Message", "Hello", "LogMode", "File")]
        [InlineData("TelriTor.PowerPack.Task.ValidationTask.ValidationTask", "ValidationTask", "Action", "CheckSsisExpression", "Expression", "1 == 1")]
        [InlineData("TelriTor.PowerPack.Task.FileOperationTask.FileOperationTask", "FileOperationTask", "Action", "DeleteFile", "SourcePathValue", "TARGET")]
        [InlineData("TelriTor.PowerPack.Task.DownloadFileTask.DownloadFileTask", "DownloadFileTask", "Url", "http://127.0.0.1:1/a.txt", "TargetFilePath", "TARGET")]
        [InlineData("TelriTor.PowerPack.Task.CompressionTask.CompressionTask", "CompressionTask", "SourcePathValue", "TARGET", "TargetPathValue", "TARGET.zip")]
        public void Execute_WithoutLicence_StopsAtTheCheck(string className, string element, string name1, string value1, string name2, string value2)
        {
            string dir = NewFolder();
            string file = System.IO.Path.Combine(dir, "kept.txt");
            System.IO.File.WriteAllText(file, "kept");
            var task = Load(className, TaskXml(element, name1, value1.Replace("TARGET", file), name2, value2.Replace("TARGET", file), "LogFilePath", file));
            var disp = new VariableDispenser(NewVariables());
            var events = new Events();

            Assert.Equal(DTSExecResult.Success, task.Validate(new Connections(), disp, events, null));
            var ex = Assert.Throws<LicenseException>(() => task.Execute(new Connections(), disp, events, null, null));

            // LcMgr's own message: no licence at all, or none of the task's licence types.
            Assert.Matches(@"^(No license found in your system|License for \w+\[License not found\|Trial Expired\])", ex.Message);
            Assert.Equal(new[] { file }, System.IO.Directory.GetFiles(dir));
            Assert.Equal("kept", System.IO.File.ReadAllText(file));
            System.IO.Directory.Delete(dir, true);
        }
    }
}
