using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.AWS.Storage;
using TelriTor.Azure.Storage;
using TelriTor.Common.Cloud;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Task;
using TelriTor.PowerPack.Task.AmazonStorageTask;
using TelriTor.PowerPack.Task.AzureStorageTask;
using TelriTor.Tests.UI;
using Xunit;

namespace TelriTor.Tests.PowerPack.Editors
{
    [Collection("WinForms")]
    public class StorageTaskEditorTests
    {
        // The designer saves the task with its SaveToXML and the package loads it with LoadFromXML.
        static T Loaded<T>(T saved) where T : DtsBaseTask, new()
        {
            var task = new T();
            // The editor opens on a task rebuilt from the saved XML, so it sees only what survives
            // saving.
            task.LoadFromXML(Xml(saved), null);
            return task;
        }

        static XmlElement Xml(DtsBaseTask task)
        {
            var doc = new XmlDocument();
            task.SaveToXML(doc, null);
            return doc.DocumentElement;
        }

        [Fact]
        public void AmazonStorageEditor_ShowsTheTargetPath_AndOkSavesAChangedOne()
        {
            var task = Loaded(new AmazonStorageTask { StorageAction = AmazonStorageAction.S3_Download, SourceStorageConnection = "S3",
                SourcePathValue = "bucket/a.txt", TargetPathValue = "/tmp/in" });
            string shown = null;

            DialogResult result = new EditorHost(task).Show(form =>
            {
                // Each side has a text box named txtValue, so the search is limited to the target
                // group.
                var target = DialogDriver.Find<TextBox>(DialogDriver.Find<GroupBox>(form, "grpTarget"), "txtValue");
                shown = target.Text;
                target.Text = "/tmp/out";
                EditorHost.Ok(form);
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("/tmp/in", shown);
            Assert.Equal("/tmp/out", Xml(task).GetAttribute("TargetPathValue"));
        }

        [Fact]
        public void AzureStorageEditor_OffersTheTasksActions_AndOkSavesAChangedOne()
        {
            var task = Loaded(new AzureStorageTask { StorageAction = AzureStorageAction.DeleteBlob, SourceStorageConnection = "Azure" });
            object[] offered = null;
            object shown = null;

            DialogResult result = new EditorHost(task).Show(form =>
            {
                var actions = DialogDriver.Find<ComboBox>(form, "cmbAction");
                // The items' type is not known here, so each item's Key is read through
                // reflection.
                offered = actions.Items.Cast<object>().Select(i => i.GetType().GetProperty("Key").GetValue(i)).ToArray();
                shown = actions.SelectedValue;
                // Setting SelectedValue selects by the key, the same value SelectedValue gave back
                // on open.
                actions.SelectedValue = AzureStorageAction.ListOfBlobFolders;
                EditorHost.Ok(form);
            });

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(AzureStorageAction.DeleteBlob, shown);
            Assert.NotEmpty(offered);
            // Every offered key must be a defined AzureStorageAction, so the list holds no stray
            // values.
            Assert.All(offered, a => Assert.True(a is AzureStorageAction && Enum.IsDefined(typeof(AzureStorageAction), a)));
            // The action is saved by its enum name, not its number.
            Assert.Equal("ListOfBlobFolders", Xml(task).GetAttribute("StorageAction"));
        }

        [Fact]
        public void MetadataPage_SavesTheMetadataAsXmlTheTaskReads()
        {
            var task = Loaded(new AzureStorageTask { StorageAction = AzureStorageAction.DeleteBlob, SourceStorageConnection = "Azure" });

            DialogResult result = new EditorHost(task).Show(form =>
            {
                var settings = EditorHost.Page<CloudStorageTaskMetadataPage>(form).Settings;
                settings.EnableMetadataUpdate = true;
                // The {{User::Name}} placeholder is kept as literal text in the saved metadata.
                settings.Metadata.Add(new StringKeyValue { Key = "owner", Value = "{{User::Name}}" });
                EditorHost.Ok(form);
            });

            Assert.Equal(DialogResult.OK, result);
            // LoadXml throws unless MetadataKeyValue is well-formed XML.
            new XmlDocument().LoadXml(task.MetadataKeyValue);
            // Reloading shows the task reads back what the page wrote, including the enable flag.
            var saved = Loaded(task);
            Assert.True(saved.EnableMetadataUpdate);
            Assert.Equal("owner={{User::Name}}", string.Join(";", saved.MetadataKeyValueList.Select(m => m.Key + "=" + m.Value)));
        }
    }
}
