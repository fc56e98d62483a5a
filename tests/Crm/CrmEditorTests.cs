using System.Linq;
using TelriTor.Common.UI.Controls;
using TelriTor.Crm.DynamicsCrm;
using TelriTor.Crm.UI;
using Xunit;

namespace TelriTor.Tests.Crm
{
    /// <summary>
    /// The CRM editors (connection editor, object browser), as the designer opens them.
    /// </summary>
    [Collection("WinForms")]
    public class CrmEditorTests
    {
        [Fact]
        public void ConnectionEditor_LoadThenSave_KeepsSettings()
        {
            var conn = new DynamicsCrmConnection
            {
                AuthType = DynamicsCrmAuthType.OAuth,
                ServiceUrl = "https://127.0.0.1:1/XRMServices/2011/Organization.svc",
                ClientId = "app-id",
                ClientSecret = "app-secret",
                TokenUrl = "http://127.0.0.1:1/oauth2/token",
                Timeout = 45,
            };

            using (var editor = new DynamicsCrmConnectionControl())
            {
                Assert.True(editor.LoadUI(conn));
                // Clearing these after LoadUI proves that SaveUI writes the editor's values back
                // into the connection.
                conn.ClientId = conn.TokenUrl = conn.ServiceUrl = null;
                Assert.True(editor.SaveUI());
            }

            Assert.Equal(DynamicsCrmAuthType.OAuth, conn.AuthType);
            Assert.Equal("app-id", conn.ClientId);
            Assert.Equal("http://127.0.0.1:1/oauth2/token", conn.TokenUrl);
            Assert.Equal("https://127.0.0.1:1/XRMServices/2011/Organization.svc", conn.ServiceUrl);
            Assert.Equal(45, conn.Timeout);
        }

        [Fact]
        public void ObjectBrowser_EnablesLoad_OnlyWithAnEntityName()
        {
            using (var browser = new CrmObjectBrowser())
            {
                // Only the table-list function is given, and it returns no names. The Load button
                // must follow the combo text alone: enabled when there is text, disabled when it
                // is empty.
                browser.SetFunctions(() => new string[0], null, null, null);
                browser.LoadUI();
                var combo = browser.Controls.Find("lzcComboTables", true).OfType<LazyLoadCombo>().Single();
                var load = browser.Controls.Find("btLoad", true).Single();

                combo.Text = "account";
                Assert.True(load.Enabled);
                combo.Text = "";
                Assert.False(load.Enabled);
            }
        }
    }
}
