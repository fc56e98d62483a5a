using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using TelriTor.Common.Cloud;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task
{
    /// <summary>
    /// Written from its callers (the Amazon and Azure storage task editors): the Metadata page of a
    /// cloud storage task. It shows the task's Metadata settings in a property grid, the metadata
    /// and tags as lists of key/value pairs; LoadUI copies the task's values in, SaveUI writes the
    /// changed ones back (the lists as the XML the task reads), so Cancel leaves the task as it was.
    /// </summary>
    public class CloudStorageTaskMetadataPage : BaseTaskPage, IDTSPersistSupport
    {
        readonly PropertyGrid gridMetadata = new PropertyGrid { Name = "gridMetadata", Dock = DockStyle.Fill, PropertySort = PropertySort.NoSort, ToolbarVisible = false };
        CloudStorageMetadataSettings _settings;
        string _metadataXml, _tagsXml;

        public CloudStorageTaskMetadataPage(UIBase ui) : base(ui, "Metadata")
        {
            Controls.Add(gridMetadata);
        }

        CloudStorageTaskBase InnerTask => Task != null ? (CloudStorageTaskBase)Task.InnerObject : null;

        /// <summary>
        /// The settings object the grid edits.
        /// </summary>
        public CloudStorageMetadataSettings Settings => _settings;

        static List<StringKeyValue> FromXml(string xml) => SsisHelper.DeserializeListObject<StringKeyValue>(xml) ?? new List<StringKeyValue>();

        // An empty list is no setting; the serializer's byte order mark is no part of the XML.
        static string ToXml(List<StringKeyValue> list) => list.Count == 0 ? "" : SsisHelper.SerializeListObject(list).TrimStart('\uFEFF');

        public bool LoadUI()
        {
            try
            {
                var task = InnerTask;
                _settings = new CloudStorageMetadataSettings
                {
                    EnableMetadataUpdate = task.EnableMetadataUpdate,
                    Metadata = FromXml(task.MetadataKeyValue),
                    EnableTagsUpdate = task.EnableTagsUpdate,
                    Tags = FromXml(task.TagsKeyValue),
                    AutoSetContentType = task.AutoSetContentType,
                    DefaultContentType = task.DefaultContentType,
                    UserDefinedContentTypes = task.UserDefinedContentTypes,
                };
                _metadataXml = ToXml(_settings.Metadata);
                _tagsXml = ToXml(_settings.Tags);
                gridMetadata.SelectedObject = _settings;
                return true;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            return false;
        }

        public bool ValidateUI()
        {
            return true;
        }

        public bool SaveUI()
        {
            try
            {
                var task = InnerTask;
                var s = _settings;
                task.EnableMetadataUpdate = s.EnableMetadataUpdate;
                task.EnableTagsUpdate = s.EnableTagsUpdate;
                task.AutoSetContentType = s.AutoSetContentType;
                task.DefaultContentType = s.DefaultContentType;
                task.UserDefinedContentTypes = s.UserDefinedContentTypes;
                // The lists are written only when changed, so the stored XML keeps its form.
                string xml = ToXml(s.Metadata);
                if (xml != _metadataXml)
                    task.MetadataKeyValue = xml;
                xml = ToXml(s.Tags);
                if (xml != _tagsXml)
                    task.TagsKeyValue = xml;
                return true;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            return false;
        }
    }

    /// <summary>
    /// The Metadata settings of CloudStorageTaskBase as the page's grid edits them.
    /// </summary>
    public class CloudStorageMetadataSettings
    {
        [Description("Check this option if you want to enable metadata update.")]
        public bool EnableMetadataUpdate { get; set; }

        [Description("Metadata you want to add for new/changed files. You may use SSIS variable in the key or value field to make things dynamic (Use placeholders anywhere in the text using this format {{User::MyVarName}} )")]
        public List<StringKeyValue> Metadata { get; set; }

        [Description("Check this option if you want to enable tags update.")]
        public bool EnableTagsUpdate { get; set; }

        [Description("Tags you want to add for new/changed files. You may use SSIS variable in the key or value field to make things dynamic (Use placeholders anywhere in the text using this format {{User::MyVarName}} )")]
        public List<StringKeyValue> Tags { get; set; }

        [Description("Automatically set content type based on file extension")]
        public bool AutoSetContentType { get; set; }

        [Description("Default content type when system failed to detect correct content type.")]
        public string DefaultContentType { get; set; }

        [Description("Custom content types for specified extension(s) in the following format (e.g. => *.txt=text/plain) Make sure you each entry is placed in new line.")]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public string UserDefinedContentTypes { get; set; }
    }
}
