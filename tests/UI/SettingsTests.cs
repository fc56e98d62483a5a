using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TelriTor.Common.Data;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.Web;
using TelriTor.PowerPack.Common;
using Xunit;

namespace TelriTor.Tests.UI
{
    /// <summary>
    /// Tests in this xUnit collection never run in parallel with each other, so only one of them
    /// creates WinForms controls at a time.
    /// </summary>
    [Collection("WinForms")]
    public class SettingsTests
    {
        [Fact]
        public void ClientCertificate_SaveWritesTheEditsIntoTheLoadedInfo()
        {
            var ctl = new ClientCertificateSettings();
            using (DialogDriver.Host(ctl))
            {
                // Only the password and the storage type are edited below, so the path checks that
                // saving keeps fields the user did not touch.
                var info = new ClientCertificateInfo { EnableCertificate = true, StorageType = CertificateStorageType.PfxFile, CertificatePath = "/tmp/a.pfx" };
                ctl.LoadSettings(info);
                DialogDriver.Find<TextBox>(ctl, "txtCertPassword").Text = "pw";
                DialogDriver.Find<ComboBox>(ctl, "cmbCertStorageType").SelectedValue = CertificateStorageType.CurrentUser;
                ctl.SaveSettings();
                Assert.Equal("pw", info.CertificatePassword);
                Assert.Equal("/tmp/a.pfx", info.CertificatePath);
                Assert.Equal(CertificateStorageType.CurrentUser, info.StorageType);
                // StoreName is never set on info, yet after saving with CurrentUser it is expected
                // to be My.
                Assert.Equal(CertificateStoreName.My, info.StoreName);
            }
        }

        /// <summary>
        /// The panel named pnlThumbprintMode is visible only for the two file types, and the
        /// password box only for PfxFile. The store search button is enabled for every type except
        /// NotSet.
        /// </summary>
        [Theory]
        [InlineData(CertificateStorageType.PfxFile, true, true, true)]
        [InlineData(CertificateStorageType.PemFile, true, false, true)]
        [InlineData(CertificateStorageType.LocalMachine, false, false, true)]
        [InlineData(CertificateStorageType.CurrentUser, false, false, true)]
        [InlineData(CertificateStorageType.NotSet, false, false, false)]
        public void ClientCertificate_StorageTypeChoosesTheFields(CertificateStorageType type, bool fileFields, bool password, bool storeSearch)
        {
            var ctl = new ClientCertificateSettings();
            using (DialogDriver.Host(ctl))
            {
                ctl.LoadSettings(new ClientCertificateInfo { EnableCertificate = true, StorageType = type, StoreName = CertificateStoreName.My });
                Assert.Equal(password, DialogDriver.Find<TextBox>(ctl, "txtCertPassword").Visible);
                Assert.Equal(fileFields, DialogDriver.Find<Panel>(ctl, "pnlThumbprintMode").Visible);
                Assert.Equal(storeSearch, DialogDriver.Find<Button>(ctl, "btnFindThem").Enabled);
                // SelectedCertInfo must report the loaded type even when that type hides most
                // fields.
                Assert.Equal(type, ctl.SelectedCertInfo.StorageType);
            }
        }

        /// <summary>
        /// Each mode enables its own box and no other. None disables the whole settings panel.
        /// </summary>
        [Theory]
        [InlineData(RetryMode.None, false, false, false)]
        [InlineData(RetryMode.RetryAny, true, false, false)]
        [InlineData(RetryMode.RetryWhenStatusCodeMatch, true, true, false)]
        [InlineData(RetryMode.RetryWhenMessageMatch, true, false, true)]
        public void Retry_ModeEnablesOnlyItsSettings(RetryMode mode, bool settings, bool codes, bool messages)
        {
            var ctl = new RetrySettingsControl();
            using (DialogDriver.Host(ctl))
            {
                // The count and the pipe-separated codes are loaded for every mode, including
                // None.
                ctl.LoadSettings(new RetryInfo { RetryMode = mode, MaxRetryCount = 4, StatusCodeListToHandle = "429|503" });
                Assert.Equal(settings, DialogDriver.Find<Panel>(ctl, "pnlSettings").Enabled);
                Assert.Equal(codes, DialogDriver.Find<TextBox>(ctl, "txtStatusCodeToHandle").Enabled);
                Assert.Equal(messages, DialogDriver.Find<TextBox>(ctl, "txtMessageToHandle").Enabled);
                // Values in disabled boxes must still come back unchanged through SelectedInfo.
                RetryInfo back = ctl.SelectedInfo;
                Assert.Equal(mode, back.RetryMode);
                Assert.Equal(4, back.MaxRetryCount);
                Assert.Equal("429|503", back.StatusCodeListToHandle);
            }
        }

        [Fact]
        public void HttpErrors_AnyErrorTurnsTheFinerOptionsOff_AndSaveWritesBack()
        {
            var ctl = new HttpErrorHandlingOptionsControl();
            using (DialogDriver.Host(ctl))
            {
                // With ContineOnAnyError set, the finer options panel loads disabled. The status
                // code must still survive the round trip.
                var opt = new HttpErrorHandlingOptions { ContineOnAnyError = true, ErrorStatusCodeToMatch = 404 };
                ctl.LoadUI(opt);
                Assert.False(DialogDriver.Find<Panel>(ctl, "pnlDefaultErrMsgOptions").Enabled);
                DialogDriver.Find<CheckBox>(ctl, "chkContinueOnAnyError").Checked = false;
                DialogDriver.Find<CheckBox>(ctl, "chkContinueOnError").Checked = true;
                // Clearing any-error and choosing a status-code match must re-enable the panel and
                // the code box.
                Assert.True(DialogDriver.Find<Panel>(ctl, "pnlDefaultErrMsgOptions").Enabled);
                Assert.True(DialogDriver.Find<NumericUpDown>(ctl, "numericContinueOnCode").Enabled);
                ctl.SaveUI();
                Assert.False(opt.ContineOnAnyError);
                Assert.True(opt.ContineOnErrorForStatusCode);
                Assert.Equal(404, opt.ErrorStatusCodeToMatch);
            }
        }

        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 0)]
        public void HttpErrors_MessageMatchWithoutConsumingTheResponse_IsWarnedAbout(bool consume, int warnings)
        {
            var ctl = new HttpErrorHandlingOptionsControl();
            using (DialogDriver.Host(ctl))
            {
                int seen = 0;
                // Run calls the second delegate once for each form the action opens. The count is
                // the number of warnings raised while loading.
                DialogDriver.Run(() => { ctl.LoadUI(new HttpErrorHandlingOptions { ContineOnErrorForMessage = true, ConsumeResponseOnError = consume }); return 0; },
                    f => { seen++; f.Close(); });
                Assert.Equal(warnings, seen);
            }
        }

        [Fact]
        public void HttpErrors_ConsumeResponseLoadsWithoutAPrompt_AndMessageMatchTurnsItOn()
        {
            var ctl = new HttpErrorHandlingOptionsControl();
            using (DialogDriver.Host(ctl))
            {
                int prompts = 0;
                var opt = new HttpErrorHandlingOptions { ConsumeResponseOnError = true };
                // Loading with ConsumeResponseOnError already on must not open any prompt.
                DialogDriver.Run(() => { ctl.LoadUI(opt); return 0; }, f => { prompts++; f.Close(); });
                Assert.Equal(0, prompts);
                DialogDriver.Find<CheckBox>(ctl, "chkConsumeResponseOnError").Checked = false;
                // Turning message matching on while consuming is off raises a prompt. Run closes
                // it, and the control is expected to switch consuming back on.
                DialogDriver.Run(() => DialogDriver.Find<CheckBox>(ctl, "chkContinueOnErrorMsg").Checked = true, f => f.Close());
                ctl.SaveUI();
                Assert.True(opt.ConsumeResponseOnError);
            }
        }

        [Fact]
        public void ConnectionStore_SavesBase64OfXml_AndLoadsItBack()
        {
            // The folder is unique and does not exist yet. LoadUI starts without a file, and
            // SaveUI must create the folder for ReadAllText to succeed.
            string file = Path.Combine(Path.GetTempPath(), "h11conn" + System.Guid.NewGuid().ToString("N"), "Connections.zproxy");
            var ctl = new ConnectionEditorControl { SettingFilePath = file };
            ctl.LoadUI();
            ctl.SaveUI();
            // The file holds Base64 text of UTF-8 XML, not the XML itself.
            string xml = Encoding.UTF8.GetString(System.Convert.FromBase64String(File.ReadAllText(file)));
            Assert.Contains("<ArrayOfMapConnection", xml);
            // Loading the file just written must not throw.
            new ConnectionEditorControl { SettingFilePath = file }.LoadUI();
            // Runs only when the asserts pass. A failed run leaves its temp folder behind.
            Directory.Delete(Path.GetDirectoryName(file), true);
        }

        /// <summary>
        /// An empty last-found version never counts as new. Equal or lower versions are not new
        /// either.
        /// </summary>
        [Theory]
        [InlineData("1.0.0.0", "", false)]
        [InlineData("1.0.0.0", "1.0.1.0", true)]
        [InlineData("2.1.0.0", "2.0.9.0", false)]
        [InlineData("2.1.0.0", "2.1.0.0", false)]
        public void Updater_NewVersionOnlyWhenNewer(string current, string lastFound, bool expected)
        {
            Assert.Equal(expected, new ProductUpdater().IsNewVersionFound(current, lastFound));
        }

        [Fact]
        public void ExportSettings_GiveTheirGeneratorTheirFormat()
        {
            // The base settings default to Csv, like the CSV settings.
            Assert.Equal(new[] { FileFormat.Csv, FileFormat.Csv, FileFormat.Xml },
                new[] { new ExportDataSettingsBase().InnerObject.Format, new ExportDataSettingsCsv().InnerObject.Format, new ExportDataSettingsXml().InnerObject.Format });
        }

        [Fact]
        public void ContentTypes_ListEachPairAsKeyDashValue()
        {
            using (var frm = new ContentTypeForm(new Dictionary<string, string> { { "csv", "text/csv" }, { "json", "application/json" } }))
            {
                // The form must contain exactly one ListBox. Its items follow the dictionary's
                // order.
                ListBox list = DialogDriver.All<ListBox>(frm).Single();
                Assert.Equal(new[] { "csv - text/csv", "json - application/json" }, list.Items.Cast<string>());
            }
        }
    }
}
