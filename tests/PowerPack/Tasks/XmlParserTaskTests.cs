using System.IO;
using System.Reflection;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;
using TelriTor.Common.Xml.Parser;
using TelriTor.PowerPack.Task;
using Xunit;
using static TelriTor.Tests.PowerPack.Tasks.TaskHarness;

namespace TelriTor.Tests.PowerPack.Tasks
{
    public class XmlParserTaskTests
    {
        const string Orders = "<Orders Store='North'><Order Id='1001'><Customer>Ada</Customer></Order><Order Id='1002'><Total>99.25</Total></Order></Orders>";

        [Fact]
        public void Execute_BehindLicenceCheck_WritesXPathValuesToVariables()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, Orders);
            var setting = new XmlParserSetting();
            setting.Mappings.Add(new XmlParserMapping { Path = "Orders/Order[1]/@Id", Target = "User::OrderId" });
            setting.Mappings.Add(new XmlParserMapping { Path = "//Order[@Id='1002']/Total", Target = "User::Total" });
            setting.Mappings.Add(new XmlParserMapping { Path = "Orders/@Store", Target = "MESSAGE" });
            var task = Load("TelriTor.PowerPack.Task.XmlParserTask.XmlParserTask", TaskXml("XmlParserTask",
                "SourceAccessMode", "FromFileConnection", "SourceConnection", "OrdersFile", "TargetSettings", XmlHelper.Serialize(setting)));
            var conns = new Connections();
            conns.Add(new ConnectionManager("FILE") { Name = "OrdersFile", ConnectionString = file });
            var vars = NewVariables("OrderId", 0, "Total", 0d);

            RunBehindCheck(task, conns, vars, new Events(), out var parsed);

            Assert.Equal(1001, vars["User::OrderId"].Value);
            Assert.Equal(99.25, vars["User::Total"].Value);
            Assert.Contains(parsed.GetMappings(), m => m.Target == "MESSAGE" && (string)m.GetValue() == "North");
            File.Delete(file);
        }

        [Fact]
        public void RequiredMapping_MatchingNothing_FailsTheParse()
        {
            var setting = new XmlParserSetting();
            setting.Mappings.Add(new XmlParserMapping { Path = "Orders/Missing", Target = "User::OrderId", Required = true });
            var task = Load("TelriTor.PowerPack.Task.XmlParserTask.XmlParserTask", TaskXml("XmlParserTask",
                "SourceAccessMode", "DirectValue", "SourceDirectValue", Orders, "TargetSettings", XmlHelper.Serialize(setting)));
            var vars = NewVariables("OrderId", 7);

            var ex = Assert.ThrowsAny<System.Exception>(() => RunBehindCheck(task, null, vars, new Events(), out _));

            Assert.Equal("XPath expression match not found. Given Value is : Orders/Missing Make sure you specify valid xpath.", ex.Message);
            Assert.Equal(7, vars["User::OrderId"].Value);
        }

        // What ParserTaskBase.Execute runs once CheckLicenseDts has passed (before its MESSAGE log); the RegX Parser Task's tests too.
        internal static void RunBehindCheck(TelriTor.PowerPack.Common.DtsBaseTask task, Connections conns, Variables vars, Events events, out IParserSetting setting)
        {
            IParserSetting parsed = null;
            task.PreExecute(conns ?? new Connections(), new VariableDispenser(vars), events, null);
            try
            {
                parsed = (IParserSetting)typeof(ParserTaskBase).GetMethod("LoadSetting", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(task, null);
                TelriTor.Json.JsonHelper.ExecuteJsonParse(parsed);
            }
            finally
            {
                task.Release();
                setting = parsed;
            }
        }
    }
}
