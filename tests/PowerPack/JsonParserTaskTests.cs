using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Web;
using TelriTor.Common.Xml;
using TelriTor.Json;
using TelriTor.Json.Parser;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Task;
using TelriTor.PowerPack.Task.JsonParserTask;
using Xunit;

namespace TelriTor.Tests.PowerPack
{
    public class JsonParserTaskTests
    {
        /// <summary>
        /// The first order has a Customer and no Total, and the second has a Total and no Customer.
        /// </summary>
        const string Orders = "{ \"Store\": \"North\", \"Orders\": [ { \"OrderID\": 1001, \"Customer\": { \"Name\": \"Ada\" } }, { \"OrderID\": 1002, \"Total\": 99.25 } ] }";

        [Fact]
        public void Execute_BehindLicenceCheck_WritesMappedValuesToVariables()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, Orders);
            try
            {
                // Paths with and without the "$." prefix are both used. The target "MESSAGE" is
                // not a variable; RunBehindCheck reports its value as an info event.
                var task = NewTask(ValueAccessMode.Connection, "", new[] { "$.Orders[0].OrderID", "Orders[1].Total", "Store" }, new[] { "User::OrderId", "User::Total", "MESSAGE" });
                task.SourceConnection = "OrdersFile";
                var conns = new Connections();
                // A FILE connection whose ConnectionString is the path to the JSON.
                conns.Add(new ConnectionManager("FILE") { Name = "OrdersFile", ConnectionString = file });
                var vars = NewVariables();
                var events = new Events();

                RunBehindCheck(task, conns, new VariableDispenser(vars), events);

                Assert.Equal(1001, vars["User::OrderId"].Value);
                // The values keep the variables' types: an int for OrderId and a double for Total.
                Assert.Equal(99.25, vars["User::Total"].Value);
                Assert.Contains(events.Infos, m => m.Contains("[PATH]Store = [VALUE]North"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Execute_WithoutLicence_RefusesWithTheChecksMessage()
        {
            // The check looks where the host's run looks (the licence folder LcMgr finds); the
            // licensing stand-in finds nothing valid there.
            var task = NewTask(ValueAccessMode.DirectValue, Orders, new[] { "$.Orders[0].OrderID" }, new[] { "User::OrderId" });
            var vars = NewVariables();
            var disp = new VariableDispenser(vars);
            var events = new Events();

            Assert.Equal(DTSExecResult.Success, task.Validate(new Connections(), disp, events, null));
            var ex = Assert.Throws<LicenseException>(() => task.Execute(new Connections(), disp, events, null, null));

            Assert.Equal("No license found in your system", ex.Message);
            // The variable still holds 0, so nothing was written before the check refused.
            Assert.Equal(0, vars["User::OrderId"].Value);
        }

        [Fact]
        public void SourceDirectValue_PlaceholdersAreReplacedBeforeParsing()
        {
            // {{User::OrderId}} becomes 7 before parsing, and the number lands in the double
            // variable User::Total, hence 7d.
            var task = NewTask(ValueAccessMode.DirectValue, "{ \"Id\": {{User::OrderId}}, \"Name\": \"{{User::Name}}\" }", new[] { "Id", "Name" }, new[] { "User::Total", "User::Name" });
            var vars = NewVariables();
            vars["User::OrderId"].Value = 7;
            vars["User::Name"].Value = "Ada";

            RunBehindCheck(task, new Connections(), new VariableDispenser(vars), new Events());

            Assert.Equal(7d, vars["User::Total"].Value);
            Assert.Equal("Ada", vars["User::Name"].Value);
        }

        [Theory]
        [InlineData("Hello <#=User::Name#>!", "Hello Ada!")]
        [InlineData("On <#=User::Day:yyyy-MM-dd#> at <#=User::Name#>", "On 2024-01-31 at Ada")]
        [InlineData("Kept <#=User::Missing#>", "Kept <#=User::Missing#>")]
        public void ReplacePlaceHolders_PutsVariableValuesInTaskText(string text, string expected)
        {
            var task = new ExposedTask();
            var vars = NewVariables();
            vars["User::Name"].Value = "Ada";
            // PreExecute is needed so that the task has the variables to replace from.
            task.PreExecute(new Connections(), new VariableDispenser(vars), new Events(), null);

            Assert.Equal(expected, task.Replace(text));
        }

        static JsonParserTask NewTask(ValueAccessMode mode, string direct, string[] paths, string[] targets)
        {
            var setting = new JsonParserSetting();
            for (int i = 0; i < paths.Length; i++)
                setting.Mappings.Add(new JsonParserMapping { Path = paths[i], Target = targets[i] });
            return new JsonParserTask { SourceAccessMode = mode, SourceDirectValue = direct, TargetSettings = XmlHelper.Serialize(setting) };
        }

        static Variables NewVariables()
        {
            var vars = new Variables();
            vars.Add("TaskName", true, "System", "JSON Parser Task");
            vars.Add("OrderId", false, "User", 0);
            vars.Add("Total", false, "User", 0d);
            vars.Add("Name", false, "User", "");
            vars.Add("Day", false, "User", new DateTime(2024, 1, 31));
            return vars;
        }

        // What ParserTaskBase.Execute runs once CheckLicenseDts has passed.
        static void RunBehindCheck(JsonParserTask task, Connections conns, VariableDispenser disp, Events events)
        {
            task.PreExecute(conns, disp, events, null);
            try
            {
                // LoadSetting is non-public on ParserTaskBase. The returned setting carries the
                // source text and the mappings.
                var setting = (IParserSetting)typeof(ParserTaskBase).GetMethod("LoadSetting", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(task, null);
                JsonHelper.ExecuteJsonParse(setting);
                foreach (IParserMapping m in setting.GetMappings())
                    if (m.Target == "MESSAGE")
                        task.FireInfo(string.Format("[PATH]{0} = [VALUE]{1}", m.Path, m.GetValue()));
            }
            finally
            {
                task.Release();
            }
        }

        class ExposedTask : JsonParserTask
        {
            public string Replace(string text) => ReplacePlaceHolders(text);
        }

        class Events : IDTSComponentEvents
        {
            public readonly List<string> Infos = new List<string>();

            public bool FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext)
            {
                // Throwing makes any error raised during the run fail the test at once.
                throw new Exception(description);
            }

            public void FireWarning(int warningCode, string subComponent, string description, string helpFile, int helpContext)
            {
            }

            public void FireInformation(int informationCode, string subComponent, string description, string helpFile, int helpContext, ref bool fireAgain)
            {
                Infos.Add(description);
            }

            public void FireBreakpointHit(BreakpointTarget breakpointTarget)
            {
            }
        }
    }
}
