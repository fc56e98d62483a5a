using System;
using System.Linq;
using System.Windows.Forms;
using TelriTor.Azure.Storage;
using TelriTor.Azure.UI;
using TelriTor.Common;
using TelriTor.Common.UI.Controls;
using TelriTor.Tests.UI;
using Xunit;

namespace TelriTor.Tests.Azure
{
    /// <summary>
    /// The Azure connection control and the blob browse dialog; the dialog lists Azurite on
    /// 127.0.0.1 (started by .ci/run) through the connection's own endpoint settings.
    /// </summary>
    [Collection("WinForms")]
    public class AzureUITests
    {
        const string Account = "devstoreaccount1";
        const string Key = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

        [Fact]
        public void ConnectionControl_ShowsTheConnection_AndSaveWritesTheEditsBack()
        {
            // RetryInterval is never edited below, so the value 5 must survive SaveUI untouched.
            var conn = new AzureStorageConnection { AccountName = "acct1", AccountKey = "key1", UseSecureConnection = false, CustomBlobEndPoint = "http://127.0.0.1:10000/acct1", Timeout = 30, RetryInterval = 5 };
            conn.Proxy.EnableProxy = true;
            conn.Proxy.ProxyUrl = "http://px:8080";
            var ctl = new AzureStorageConnectionControl();
            using (DialogDriver.Host(ctl))
            {
                ctl.LoadUI(conn);
                // An account name without development storage selects the Azure radio button.
                Assert.True(DialogDriver.Find<RadioButton>(ctl, "rbUseAzure").Checked);
                Assert.Equal("acct1", DialogDriver.Find<TextBox>(ctl, "txtStorageAccount").Text);
                Assert.Equal("http://127.0.0.1:10000/acct1", DialogDriver.Find<TextBox>(ctl, "txtCustBlobEndPoint").Text);
                Assert.Equal(30, DialogDriver.Find<NumericUpDown>(ctl, "nudTimeout").Value);
                Assert.Equal("http://px:8080", DialogDriver.Find<TextBox>(ctl, "txtProxyUrl").Text);

                DialogDriver.Find<TextBox>(ctl, "txtStorageAccount").Text = "acct2";
                DialogDriver.Find<TextBox>(ctl, "txtCustTableEndPoint").Text = "http://127.0.0.1:10002/acct2";
                DialogDriver.Find<NumericUpDown>(ctl, "nudTimeout").Value = 60;
                DialogDriver.Find<TextBox>(ctl, "txtProxyUrl").Text = "http://px2:9090";
                ctl.SaveUI();
            }

            Assert.Equal("acct2", conn.AccountName);
            // The key was not edited, so SaveUI must keep "key1".
            Assert.Equal("key1", conn.AccountKey);
            Assert.Equal("http://127.0.0.1:10002/acct2", conn.CustomTableEndPoint);
            Assert.Equal(60, conn.Timeout);
            Assert.Equal(5, conn.RetryInterval);
            Assert.Equal("http://px2:9090", conn.Proxy.ProxyUrl);
            Assert.False(conn.UseDevelopmentStorage);
        }

        [Fact]
        public void ConnectionControl_BareSasTokenWithoutEndpoints_SaveAsksTheAccountForThem()
        {
            // This SAS token holds no endpoint URL, so the endpoints have to come from an account
            // name.
            var conn = new AzureStorageConnection { SharedAccessSignature = "sv=2019-02-02&sig=abc" };
            var ctl = new AzureStorageConnectionControl();
            using (DialogDriver.Host(ctl))
            {
                ctl.LoadUI(conn);
                Assert.True(DialogDriver.Find<Button>(ctl, "btnGenerateEndpoints").Visible);
                // Run starts SaveUI and answers the modal prompt it opens with the callback. That
                // prompt's only text box takes the account name.
                DialogDriver.Run(ctl.SaveUI, dlg =>
                {
                    DialogDriver.All<TextBox>(dlg).Single().Text = "acct9";
                    dlg.DialogResult = DialogResult.OK;
                });
            }

            Assert.Equal("sv=2019-02-02&sig=abc", conn.SharedAccessSignature);
            Assert.Equal("https://acct9.blob.core.windows.net", conn.CustomBlobEndPoint);
            Assert.Equal("https://acct9.table.core.windows.net", conn.CustomTableEndPoint);
            Assert.Equal("https://acct9.queue.core.windows.net", conn.CustomQueueEndPoint);
            // The name is used only to build endpoints and is not kept as the account name.
            Assert.Equal("", conn.AccountName);
        }

        [Theory]
        [InlineData("acct", "", "", "Please enter storage account key.")]
        [InlineData("", "", "sv=1&sig=2", "Please enter Custom Endpoints on Advanced Tab or Click [Set Endpoints] (next to SAS)")]
        [InlineData("", "", "https://a.blob.core.windows.net/?sv=1&sig=2", "")]
        public void ConnectionControl_ValidateNamesWhatIsMissing(string account, string key, string sas, string expected)
        {
            var ctl = new AzureStorageConnectionControl();
            using (DialogDriver.Host(ctl))
            {
                ctl.LoadUI(new AzureStorageConnection { AccountName = account, AccountKey = key, SharedAccessSignature = sas });
                // The control is valid exactly when no message is expected.
                Assert.Equal(expected == "", ctl.ValidateUI(out string msg));
                Assert.Equal(expected, msg);
            }
        }

        [Fact]
        public void BrowseDialog_ListsTheContainersBlobs_AndReturnsThePickedOne()
        {
            var conn = new AzureStorageConnection
            {
                AccountName = Account, AccountKey = Key, UseSecureConnection = false,
                CustomBlobEndPoint = "http://127.0.0.1:10000/" + Account,
                CustomQueueEndPoint = "http://127.0.0.1:10001/" + Account,
                CustomTableEndPoint = "http://127.0.0.1:10002/" + Account
            };
            var h = new AzureStorageHelper();
            string cont = "ui" + Guid.NewGuid().ToString("N").Substring(0, 12);
            h.CreateBucket(conn, new FileSpecs(cont), false);
            h.CreateNewFile(conn, new FileSpecs(cont + "/in/a.csv"), "1");
            h.CreateNewFile(conn, new FileSpecs(cont + "/in/b.csv"), "2");

            string[] listed = null;
            BrowseFormReturnArg ret = null;
            IBrowserDialog browse = new BrowseAzureBlob(BrowseDialogType.AzureBlob);
            DialogResult r = DialogDriver.Run(() => browse.ShowDialog("Pick", new BrowseFormInputArgAzure(conn, ""), out ret), dlg =>
            {
                // Root nodes are containers, named as created. Expanding one lists its blobs by
                // full key.
                TreeNode node = DialogDriver.All<TreeView>(dlg).Single().Nodes.Cast<TreeNode>().Single(n => n.Text == cont);
                node.Expand();
                listed = node.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t).ToArray();
                node.TreeView.SelectedNode = node.Nodes.Cast<TreeNode>().Single(n => n.Text == "in/b.csv");
                dlg.DialogResult = DialogResult.OK;
            });

            Assert.Equal(DialogResult.OK, r);
            Assert.Equal(new[] { "in/a.csv", "in/b.csv" }, listed);
            // The returned value is container plus blob key, joined with "/".
            Assert.Equal(cont + "/in/b.csv", ret.Value);
        }
    }
}
