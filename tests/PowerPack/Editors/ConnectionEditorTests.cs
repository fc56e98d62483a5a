using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager;
using TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager;
using TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager;
using TelriTor.PowerPack.ConnectionManager.DynamicsCrmConnectionManager;
using TelriTor.PowerPack.ConnectionManager.ExcelConnectionManager;
using TelriTor.PowerPack.ConnectionManager.GoogleDataConnectionManager;
using TelriTor.PowerPack.ConnectionManager.HttpConnectionManager;
using TelriTor.PowerPack.ConnectionManager.SMTPConnectionManager;
using TelriTor.Tests.UI;
using Xunit;

namespace TelriTor.Tests.PowerPack.Editors
{
    [Collection("WinForms")]
    public class ConnectionEditorTests
    {
        /// <summary>
        /// The editor shows the connection loaded from its connection string; a setting changed in
        /// a text box (or in the settings grid, by property name) is in the connection string after
        /// OK, and Cancel leaves it as it was.
        /// </summary>
        [Theory]
        [InlineData(typeof(HttpConnectionManager), "Url=http://127.0.0.1:8080/api", "Url", "http://127.0.0.1:8081/v2", "Url=http://127.0.0.1:8081/v2", true)]
        [InlineData(typeof(HttpConnectionManager), "Url=http://127.0.0.1:8080/api", "Url", "http://127.0.0.1:8081/v2", "Url=http://127.0.0.1:8080/api", false)]
        [InlineData(typeof(AmazonStorageConnectionManager), "AccessKey=S3RVER;SecretKey=S3RVER;Region=us-east-1", "RegionName", "eu-west-1", "Region=eu-west-1", true)]
        [InlineData(typeof(AzureStorageConnectionManager), "AccountName=devstoreaccount1;AccountKey=a2V5;DefaultEndpointsProtocol=http", "txtStorageAccount", "telritor", "AccountName=telritor", true)]
        [InlineData(typeof(AmazonRedshiftConnectionManager), "Host=127.0.0.1;Port=5432;Database=postgres;Username=postgres;Password=postgres", "txtDBName", "dev", "Database=dev", true)]
        [InlineData(typeof(ExcelConnectionManager), "Path=/tmp/a.xlsx", "textBoxPath", "/tmp/b.xlsx", "Path=/tmp/b.xlsx", true)]
        [InlineData(typeof(DynamicsCrmConnectionManager), "AuthType=OAuth;ServiceUrl=https://127.0.0.1:8451/XRMServices/2011/Organization.svc;ClientId=app-id", "txtClientID", "app-2", "ClientId=app-2", true)]
        [InlineData(typeof(GoogleDataConnectionManager), "ServiceType=GoogleAnalytics;AuthType=ServiceAccount;ServiceAccountEmail=etl@example.com;CertificatePath=/tmp/key.json;DefaultProfileId=101", "txtDefaultProfileId", "202", "DefaultProfileId=202", true)]
        [InlineData(typeof(SMTPConnectionManager), "SmtpServer=127.0.0.1;Port=2525", "textServer", "127.0.0.2", "SmtpServer=127.0.0.2", true)]
        [InlineData(typeof(TelriTor.PowerPack.ConnectionManager.MongoDBConnectionManager.MongoDBConnectionManager), "Host=127.0.0.1:27017;Database=shop", "tbDatabase", "sales", "Database=sales", true)]
        public void Editor_SavesAChangedSettingIntoTheConnectionString_OnlyOnOk(Type type, string connectionString, string setting, string value, string expected, bool ok)
        {
            var cm = new ConnectionManager("") { Name = "Conn", InnerObject = Activator.CreateInstance(type), ConnectionString = connectionString };
            object shown = null;

            bool result = new EditorHost().EditConnection(cm, form =>
            {
                // A setting names a text box, or, when no single control has that name, a property
                // of the object in the settings grid.
                var box = form.Controls.Find(setting, true);
                if (box.Length == 1)
                {
                    shown = box[0].Text;
                    box[0].Text = value;
                }
                else
                {
                    object edited = DialogDriver.Find<PropertyGrid>(form, "propertyGrid").SelectedObject;
                    // The value shown before the edit, read through the same descriptor that sets
                    // it.
                    shown = TypeDescriptor.GetProperties(edited)[setting].GetValue(edited);
                    TypeDescriptor.GetProperties(edited)[setting].SetValue(edited, value);
                }
                // When ok is false, Cancel is pressed.
                EditorHost.Ok(form, ok);
            });

            // Edit's result follows the button pressed.
            Assert.Equal(ok, result);
            Assert.Contains("=" + shown + ";", connectionString + ";");
            // After Cancel the original setting must still be there; after OK the new one must be.
            Assert.Contains(expected + ";", cm.ConnectionString + ";");
        }
    }
}
