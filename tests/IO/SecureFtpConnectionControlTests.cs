using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelriTor.IO.Ftp;
using TelriTor.IO.UI;
using TelriTor.PowerPack.Common;
using TelriTor.Tests.UI;
using Xunit;

namespace TelriTor.Tests.IO
{
    [Collection("WinForms")]
    public class SecureFtpConnectionControlTests
    {
        [Fact]
        public void SavingWritesBackWhatWasLoadedExceptNoneTlsBecomesAny()
        {
            var conn = new FtpStorageConnection
            {
                ConnectionString = "Server=h;User=u;Password=p;LogonType=KeyFile;KeyFilePath=/k;KeepAliveDuringTransfer=True;Timeout=30;" +
                                   "MinSslTlsVersion=None;MaxUploadSpeedKbps=64;TrustedFingerprints=aa:bb;DefaultDirectory=/in;UseProxy=True;ProxyType=Socks5;ProxyServer=px"
            };
            string before = conn.ConnectionStringFull;

            using (var control = new SecureFtpConnectionControl())
            {
                control.LoadUI(conn);
                control.SaveUI();
            }

            Assert.Equal(before.Replace("MinSslTlsVersion=None", "MinSslTlsVersion=Any"), conn.ConnectionStringFull);
        }

        [Fact]
        public void RetrievingTheFingerprintWithAPortThatIsNoNumber_ShowsTheErrorAndHidesTheLoadingWindow()
        {
            var conn = new FtpStorageConnection { ConnectionString = "Server=h;User=u;Password=p" };
            using (var control = new SecureFtpConnectionControl())
            using (DialogDriver.Host(control))
            {
                control.LoadUI(conn);
                DialogDriver.Find<TextBox>(control, "txtPort").Text = "21x";
                DialogDriver.Find<TabControl>(control, "tabControl1").SelectedTab = DialogDriver.Find<TabPage>(control, "tabOthers");

                // Yes to the question, then OK on each message that follows it.
                var answered = new List<Form>();
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    Form dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && !answered.Contains(f));
                    if (dlg == null) return;
                    answered.Add(dlg);
                    dlg.DialogResult = answered.Count == 1 ? DialogResult.Yes : DialogResult.OK;
                };
                timer.Start();
                try
                {
                    DialogDriver.Find<Button>(control, "button1").PerformClick();
                }
                finally
                {
                    timer.Dispose();
                }

                Assert.Equal(2, answered.Count);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is LoadingForm && f.Visible);
            }
        }
    }
}
