using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.SqlServer.Dts.Runtime;
using MimeKit;
using netDumbster.smtp;
using TelriTor.PowerPack.ConnectionManager.SMTPConnectionManager;
using TelriTor.PowerPack.Task.ReportingServicesTask;
using TelriTor.Ssrs;
using TelriTor.Stubs.Servers;
using Xunit;
using static TelriTor.Tests.PowerPack.Tasks.TaskHarness;

namespace TelriTor.Tests.PowerPack.Tasks
{
    /// <summary>
    /// The Reporting Services Task through the report-server client against the report server
    /// stand-in (stubs/SsrsServer) on 127.0.0.1; e-mail goes to an in-process SMTP server.
    /// </summary>
    public class ReportingServicesTaskTests : IDisposable
    {
        readonly ReportServer _server = new ReportServer();
        readonly string _dir = NewFolder();

        public ReportingServicesTaskTests()
        {
            _server.Start();
            _server.AddReport("/Sales/Daily", "Sales for {Region} in {Year}", "Region", "Year=2024");
        }

        public void Dispose() { _server.Dispose(); }

        ReportingServicesTask Task(string parameters, Action<ReportingServicesTask> settings = null)
        {
            var task = new ReportingServicesTask { ReportServiceUrl = _server.ServiceUrl, ReportPath = "/Sales/Daily", ReportParameters = parameters, ExportFilePath = Path.Combine(_dir, "daily.csv") };
            settings?.Invoke(task);
            return task;
        }

        // What Execute runs once CheckLicenseDts has passed: PreExecute, the arguments from the
        // settings, the report engine, Release.
        static void RunBehindCheck(ReportingServicesTask task, Connections conns, Variables vars)
        {
            task.PreExecute(conns ?? new Connections(), new VariableDispenser(vars), new Events(), null);
            try
            {
                ReportGenArgs args;
                try { args = (ReportGenArgs)typeof(ReportingServicesTask).GetMethod("BuildArgsFromProperties", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(task, null); }
                catch (TargetInvocationException ex) { throw ex.InnerException; }
                new ReportGen(args).GenerateReports(false);
            }
            finally
            {
                task.Release();
            }
        }

        [Fact]
        public void ServerReport_WithParameters_IsRenderedToTheExportFile()
        {
            RunBehindCheck(Task("Region;True;East,West|Year;False;<#=User::Year#>"), null, NewVariables("Year", 2025));

            Assert.Equal("Sales for East,West in 2025", File.ReadAllText(Path.Combine(_dir, "daily.csv")));
            Assert.Equal(new[] { "CSV" }, _server.RenderedFormats);
        }

        [Fact]
        public void ServerReport_AsEmail_IsSentAsAnAttachment()
        {
            using (var smtp = SimpleSmtpServer.Start())
            {
                var conns = new Connections();
                conns.Add(new ConnectionManager("ZS-SMTP") { Name = "Smtp", InnerObject = new SMTPConnectionManager(), ConnectionString = "SmtpServer=127.0.0.1;Port=" + smtp.Configuration.Port + ";EnableAnonymousAuth=True" });
                var task = Task("Region;False;North", t => { t.ExportAsFile = false; t.ExportAsEmail = true; t.EmailSMTPConnection = "Smtp"; t.EmailFrom = "bi@example.test"; t.EmailTo = "sales@example.test"; });

                RunBehindCheck(task, conns, NewVariables());

                var mail = HtmlEmailTaskTests.Received(smtp);
                Assert.Equal("SQL Server Reporting Services Report: /Sales/Daily - Daily", mail.Subject);
                var attachment = (MimePart)mail.Attachments.Single();
                Assert.Equal("daily.csv", attachment.FileName);
                Assert.Equal("Sales for North in 2024", HtmlEmailTaskTests.Text(attachment));
                Assert.False(File.Exists(Path.Combine(_dir, "daily.csv")));
            }
        }

        [Fact]
        public void ParameterWithoutValue_FailsWithTheServersMessage()
        {
            var ex = Assert.ThrowsAny<Exception>(() => RunBehindCheck(Task(""), null, NewVariables()));

            Assert.Contains("The 'Region' parameter is missing a value.", ex.Message);
            Assert.False(File.Exists(Path.Combine(_dir, "daily.csv")));
        }

        [Fact]
        public void Validate_NeitherFileNorEmail_ReportsIt()
        {
            var task = Task("Region;False;North", t => t.ExportAsFile = false);
            var events = new Events();

            Assert.Equal(DTSExecResult.Failure, task.Validate(new Connections(), new VariableDispenser(NewVariables()), events, null));
            Assert.Equal(new[] { "Either export as a file or email must be enable." }, events.Errors);
        }
    }
}
