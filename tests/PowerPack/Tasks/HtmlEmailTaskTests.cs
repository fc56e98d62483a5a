using System.IO;
using System.Linq;
using Microsoft.SqlServer.Dts.Runtime;
using MimeKit;
using netDumbster.smtp;
using TelriTor.Common;
using TelriTor.PowerPack.ConnectionManager.SMTPConnectionManager;
using Xunit;
using static TelriTor.Tests.PowerPack.Tasks.TaskHarness;

namespace TelriTor.Tests.PowerPack.Tasks
{
    /// <summary>
    /// The HTML Email Task through its SMTP connection manager to an in-process SMTP server
    /// (netDumbster) on 127.0.0.1.
    /// </summary>
    public class HtmlEmailTaskTests
    {
        static TelriTor.PowerPack.Common.DtsBaseTask Task(string connection, params string[] more) =>
            Load("TelriTor.PowerPack.Task.HtmlEmailTask.HtmlEmailTask", TaskXml("HtmlEmailTask", new[] {
                "SmtpConnection", connection, "From", "etl@example.test", "To", "<#=User::Owner#>", "Subject", "Load of <#=User::Table#>",
                "IsHtmlEmail", "True", "MessageSourceType", "DirectValue", "MessageDirectValue", "<p>Rows loaded into <b><#=User::Table#></b>: <#=User::Rows#></p>", "LogLevel", "None" }.Concat(more).ToArray()));

        static Connections Smtp(int port)
        {
            var conns = new Connections();
            conns.Add(new ConnectionManager("ZS-SMTP") { Name = "Smtp", InnerObject = new SMTPConnectionManager(), ConnectionString = "SmtpServer=127.0.0.1;Port=" + port + ";EnableAnonymousAuth=True" });
            return conns;
        }

        internal static MimeMessage Received(SimpleSmtpServer server) => MimeMessage.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(server.ReceivedEmail.Single().Data)));

        internal static string Text(MimePart part)
        {
            using (var content = new MemoryStream())
            {
                part.Content.DecodeTo(content);
                return System.Text.Encoding.UTF8.GetString(content.ToArray());
            }
        }

        [Fact]
        public void Execute_BehindLicenceCheck_SendsTheHtmlMessageWithItsAttachment()
        {
            string file = Path.Combine(NewFolder(), "rows.csv");
            File.WriteAllText(file, "id,name\n1,Ada\n");
            var task = Task("Smtp", "Attachments", file, "EmailPriority", "High", "Cc", "audit@example.test");
            var vars = NewVariables("Owner", "owner@example.test", "Table", "Orders", "Rows", 42);

            using (var server = SimpleSmtpServer.Start())
            {
                RunBehindCheck(task, "SendEmail", Smtp(server.Configuration.Port), vars, new Events());

                Assert.Equal(1, server.ReceivedEmailCount);
                var mail = Received(server);
                Assert.Equal("Load of Orders", mail.Subject);
                Assert.Equal(new[] { "owner@example.test" }, mail.To.Mailboxes.Select(m => m.Address));
                Assert.Equal(new[] { "audit@example.test" }, mail.Cc.Mailboxes.Select(m => m.Address));
                Assert.Equal(MessagePriority.Urgent, mail.Priority);
                Assert.Contains("Rows loaded into <b>Orders</b>: 42", mail.HtmlBody);
                var attachment = (MimePart)mail.Attachments.Single();
                Assert.Equal("rows.csv", attachment.FileName);
                Assert.Equal("id,name\n1,Ada\n", Text(attachment));
            }
        }

        [Fact]
        public void Execute_WithoutLicence_StopsAtTheCheckAndSendsNothing()
        {
            using (var server = SimpleSmtpServer.Start())
            {
                var task = Task("Smtp", "ReplyTo", "help@example.test");
                var disp = new VariableDispenser(NewVariables("Owner", "owner@example.test", "Table", "Orders", "Rows", 1));

                Assert.Throws<LicenseException>(() => task.Execute(Smtp(server.Configuration.Port), disp, new Events(), null, null));

                Assert.Equal(0, server.ReceivedEmailCount);
            }
        }

        [Fact]
        public void Validate_WithAConnectionThePackageLacks_ReportsIt()
        {
            var events = new Events();

            var result = Task("Elsewhere").Validate(Smtp(25), new VariableDispenser(NewVariables("Owner", "", "Table", "", "Rows", 0)), events, null);

            Assert.Equal(DTSExecResult.Failure, result);
            Assert.Equal(new[] { "SmtpConnection is invalid. Make sure connection manager really exists" }, events.Errors);
        }
    }
}
