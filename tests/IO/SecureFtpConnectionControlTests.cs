using TelriTor.IO.Ftp;
using TelriTor.IO.UI;
using Xunit;

namespace TelriTor.Tests.IO
{
    /// <summary>
    /// Run in the WinForms collection, so these tests never run in parallel with other tests in
    /// that collection.
    /// </summary>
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
            // Captured before LoadUI/SaveUI. The only change allowed is MinSslTlsVersion None
            // becoming Any.
            string before = conn.ConnectionStringFull;

            using (var control = new SecureFtpConnectionControl())
            {
                control.LoadUI(conn);
                control.SaveUI();
            }

            Assert.Equal(before.Replace("MinSslTlsVersion=None", "MinSslTlsVersion=Any"), conn.ConnectionStringFull);
        }
    }
}
