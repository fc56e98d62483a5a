/*
 * Presents cloud-storage transfer settings as designer-visible task properties and copies them
 * onto a CloudStorageHelper before a transfer. The settings cover content type, tags, metadata,
 * concurrency and overwrite handling. Every property here only forwards to TransferTaskBase, so
 * the values themselves live in the base class. SetCommonMetaOptions does the runtime hand-off. It
 * swaps variable placeholders into the metadata and tag strings, deserializes them into key/value
 * lists and lets the helper parse those lists and the content-type map. The helper therefore only
 * sees the property values as they stand when that method is called.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using System.Collections.Generic;
using System.ComponentModel;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.Common.Ssis;
using TelriTor.Common.Cloud;

namespace TelriTor.PowerPack.Task
{
    public class CloudStorageTaskBase : TransferTaskBase
    {
        public CloudStorageTaskBase(string task, string className) : base(task, className)
        {
        }

        /// <summary>
        /// Each override adds only the Category, TaskProperty and Description attributes for the
        /// designer; getting and setting go straight to the base implementation.
        /// </summary>
        [Category("Metadata")]
        [TaskProperty]
        [Description("Automatically set content type based on file extension")]
        public override bool AutoSetContentType { get => base.AutoSetContentType;
            set => base.AutoSetContentType = value;
        }

        [Category("Metadata")]
        [TaskProperty]
        [Description("Custom content types for specified extension(s) in the following format (e.g. => *.txt=text/plain) Make sure you each entry is placed in new line.")]
        public override string UserDefinedContentTypes { get => base.UserDefinedContentTypes;
            set => base.UserDefinedContentTypes = value;
        }

        [Category("Metadata")]
        [TaskProperty]
        [Description("Default content type when system failed to detect correct content type.")]
        public override string DefaultContentType { get => base.DefaultContentType;
            set => base.DefaultContentType = value;
        }

        /// <summary>
        /// The stored value is serialized text, and any {{User::Var}} placeholders in it stay
        /// unresolved until SetCommonMetaOptions runs.
        /// </summary>
        [Category("Metadata")]
        [TaskProperty]
        [Description("Specified tags you want to add for new/changed files. You may use SSIS variable in the key or value field to make things dynamic (Use placeholders anywhere in the text using this format {{User::MyVarName}} )")]
        public override string TagsKeyValue { get => base.TagsKeyValue;
            set => base.TagsKeyValue = value;
        }
        [Category("Metadata")]
        [TaskProperty]
        [Description("Check this option if you want to enable tags update.")]
        public override bool EnableTagsUpdate { get => base.EnableTagsUpdate;
            set => base.EnableTagsUpdate = value;
        }

        [Category("Metadata")]
        [TaskProperty]
        [Description("Specified Metadata you want to add for new/changed files. You may use SSIS variable in the key or value field to make things dynamic (Use placeholders anywhere in the text using this format {{User::MyVarName}} )")]
        public override string MetadataKeyValue { get => base.MetadataKeyValue;
            set => base.MetadataKeyValue = value;
        }
        [Category("Metadata")]
        [TaskProperty]
        [Description("Check this option if you want to enable metadata update.")]
        public override bool EnableMetadataUpdate { get => base.EnableMetadataUpdate; set => base.EnableMetadataUpdate = value; }


        [Category("Settings")]
        [TaskProperty]
        [Description("Specifies how many files can be transferred same time using multiple threads.")]
        public override int MaxConcurrentTransfers { get => base.MaxConcurrentTransfers;
            set => base.MaxConcurrentTransfers = value;
        }

        [Category("Settings")]
        [TaskProperty]
        [Description("Specifies how to handle overwrite action")]
        public override OverwriteAction OverWriteOption { get => base.OverWriteOption; set => base.OverWriteOption = value; }

        /// <summary>
        /// Copies the task's metadata, tag and content-type settings onto the helper, turning
        /// serialized strings into parsed forms. Call it after the properties are final, because
        /// later changes are not pushed to the helper.
        /// </summary>
        protected void SetCommonMetaOptions(CloudStorageHelper helper)
        {
            helper.EnableUpdateMetadata = this.EnableMetadataUpdate;
            helper.EnableUpdateTags = this.EnableTagsUpdate;

            List<StringKeyValue> tmpMetadata = null;
            // Placeholders are replaced before deserializing, so a variable's value becomes part
            // of the serialized text that is parsed; an empty or null setting skips this and
            // leaves the list null.
            if (!string.IsNullOrEmpty(this.MetadataKeyValue))
                tmpMetadata = SsisHelper.DeserializeListObject<StringKeyValue>(ReplacePlaceHolders(this.MetadataKeyValue));

            // ParseMetadata is handed null when MetadataKeyValue is empty.
            helper.DefaultMetadata = helper.ParseMetadata(tmpMetadata);

            List<StringKeyValue> tmpTags = null;
            if (!string.IsNullOrEmpty(this.TagsKeyValue))
                tmpTags = SsisHelper.DeserializeListObject<StringKeyValue>(ReplacePlaceHolders(this.TagsKeyValue));

            // Tags use the same serialized key/value format and the same ParseMetadata call as
            // metadata.
            helper.DefaultTags = helper.ParseMetadata(tmpTags);
            helper.AutoSetContentType = this.AutoSetContentType;
            helper.DefaultContentType = DefaultContentType;
            // Unlike metadata and tags, the content-type map gets no placeholder replacement; the
            // raw text, one "*.ext=type" entry per line per its description, goes to
            // ParseContentType.
            helper.UserDefinedContentTypes = helper.ParseContentType(UserDefinedContentTypes);
        }

        /// <summary>
        /// Adds no defaults of its own; everything comes from the base class.
        /// </summary>
        protected override void SetDefaults()
        {
            base.SetDefaults();
        }
    }
}
