using System.IO;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Parser;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;
using Xunit;
using static TelriTor.Tests.PowerPack.Tasks.TaskHarness;

namespace TelriTor.Tests.PowerPack.Tasks
{
    public class RegXParserTaskTests
    {
        const string Log = "order=1001 customer=Ada total=99.25\norder=1002 customer=Alan total=12.50\n";

        static TelriTor.PowerPack.Common.DtsBaseTask Task(string accessMode, string sourceName, string sourceValue, params RegXParserMapping[] mappings)
        {
            var setting = new RegXParserSetting();
            setting.Mappings.AddRange(mappings);
            return Load("TelriTor.PowerPack.Task.RegXParserTask.RegXParserTask", TaskXml("RegXParserTask",
                "SourceAccessMode", accessMode, sourceName, sourceValue, "TargetSettings", XmlHelper.Serialize(setting)));
        }

        [Fact]
        public void Execute_BehindLicenceCheck_WritesMatchesFromAFileToVariables()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, Log);
            var task = Task("FromFileConnection", "SourceConnection", "LogFile",
                new RegXParserMapping { Path = @"(?<=order=)\d+(?= customer=Ada)", Target = "User::Order" },
                new RegXParserMapping { Path = @"(?<=order=1002 customer=)\w+", Target = "User::Last" },
                new RegXParserMapping { Path = @"total=[\d.]+", Target = "MESSAGE" });
            var conns = new Connections();
            conns.Add(new ConnectionManager("FILE") { Name = "LogFile", ConnectionString = file });
            var vars = NewVariables("Order", 0, "Last", "");

            XmlParserTaskTests.RunBehindCheck(task, conns, vars, new Events(), out var parsed);

            Assert.Equal(1001, vars["User::Order"].Value);
            Assert.Equal("Alan", vars["User::Last"].Value);
            Assert.Contains(parsed.GetMappings(), m => m.Target == "MESSAGE" && (string)m.GetValue() == "total=99.25");
            File.Delete(file);
        }

        [Fact]
        public void FirstSuffix_TakesOnlyTheFirstMatch()
        {
            var setting = new RegXParserSetting();
            setting.AddMapping(new RegXParserMapping { Path = @"total=[\d.]+.first", Target = "MESSAGE" });
            setting.AssignSource(TelriTor.Common.ValueAccessMode.Direct, Log);
            setting.Parse();
            Assert.Equal("total=99.25", setting.Mappings[0].GetValue());
        }

        [Fact]
        public void RequiredPattern_MatchingNothing_FailsAndLeavesTheVariable()
        {
            var task = Task("DirectValue", "SourceDirectValue", Log, new RegXParserMapping { Path = @"refund=\d+", Target = "User::Order", Required = true });
            var vars = NewVariables("Order", 7);

            Assert.ThrowsAny<System.Exception>(() => XmlParserTaskTests.RunBehindCheck(task, null, vars, new Events(), out _));

            Assert.Equal(7, vars["User::Order"].Value);
        }
    }
}
