/*
 * A base class for cloud storage transfer tasks that shows the inherited transfer settings
 * (metadata, tags, content types, concurrency and overwrite handling) in the task's property grid.
 * Each setting stays stored in TransferTaskBase; the overrides here only forward to it and add the
 * Category, Description and TaskProperty attributes. A derived task passes its CloudStorageHelper
 * to SetCommonMetaOptions before a transfer so that the helper gets the settings' current values.
 * SSIS variable placeholders in the metadata and tag text are resolved at that point.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Ssis;

namespace TelriTor.PowerPack.Task
{
	/// <summary>
	/// Adds no state of its own: every property forwards to the base value, so reading or writing
	/// through this class or through TransferTaskBase gives the same result.
	/// </summary>
	public class CloudStorageTaskBase : TransferTaskBase
	{
		/// <summary>
		/// The override exists only so the attributes above can be attached; the getter and setter
		/// do nothing except call base.
		/// </summary>
		[Category("Metadata")]
		[Description("Automatically set content type based on file extension")]
		[TaskProperty]
		public override bool AutoSetContentType { get { return base.AutoSetContentType; } set { base.AutoSetContentType = value; } }

		[Category("Metadata")]
		[Description("Custom content types for specified extension(s) in the following format (e.g. => *.txt=text/plain) Make sure you each entry is placed in new line.")]
		[TaskProperty]
		public override string UserDefinedContentTypes { get { return base.UserDefinedContentTypes; } set { base.UserDefinedContentTypes = value; } }

		[Category("Metadata")]
		[Description("Default content type when system failed to detect correct content type.")]
		[TaskProperty]
		public override string DefaultContentType { get { return base.DefaultContentType; } set { base.DefaultContentType = value; } }

		[Category("Metadata")]
		[Description("Specified tags you want to add for new/changed files. You may use SSIS variable in the key or value field to make things dynamic (Use placeholders anywhere in the text using this format {{User::MyVarName}} )")]
		[TaskProperty]
		public override string TagsKeyValue { get { return base.TagsKeyValue; } set { base.TagsKeyValue = value; } }

		[Category("Metadata")]
		[Description("Check this option if you want to enable tags update.")]
		[TaskProperty]
		public override bool EnableTagsUpdate { get { return base.EnableTagsUpdate; } set { base.EnableTagsUpdate = value; } }



		[Category("Metadata")]
		[Description("Specified Metadata you want to add for new/changed files. You may use SSIS variable in the key or value field to make things dynamic (Use placeholders anywhere in the text using this format {{User::MyVarName}} )")]
		[TaskProperty]
		public override string MetadataKeyValue { get { return base.MetadataKeyValue; } set { base.MetadataKeyValue = value; } }

		[Category("Metadata")]
		[Description("Check this option if you want to enable metadata update.")]
		[TaskProperty]
		public override bool EnableMetadataUpdate { get { return base.EnableMetadataUpdate; } set { base.EnableMetadataUpdate = value; } }

		[Category("Settings")]
		[Description("Specifies how many files can be transferred same time using multiple threads.")]
		[TaskProperty]
		public override int MaxConcurrentTransfers{get{return base.MaxConcurrentTransfers;}set{base.MaxConcurrentTransfers=value;}}

		[Description("Specifies how to handle overwrite action")]
		[Category("Settings")]
		[TaskProperty]
		public override OverwriteAction OverWriteOption { get { return base.OverWriteOption; } set { base.OverWriteOption = value; } }

		/// <summary>
		/// Copies settings into the helper at the moment of the call, so it should run after the
		/// properties are loaded and variables are set. A later change to a property does not reach
		/// a helper that has already been configured.
		/// </summary>
		protected void SetCommonMetaOptions(CloudStorageHelper helper)
		{
			helper.EnableUpdateMetadata = EnableMetadataUpdate;
			helper.EnableUpdateTags = EnableTagsUpdate;

			// If MetadataKeyValue is null or empty, pairs stays null and ParseMetadata receives
			// null. DefaultMetadata is assigned either way.
			List<StringKeyValue> pairs = null;
			if (!String.IsNullOrEmpty(MetadataKeyValue))
				pairs = SsisHelper.DeserializeListObject<StringKeyValue>(ReplacePlaceHolders(MetadataKeyValue));
			helper.DefaultMetadata = helper.ParseMetadata(pairs);

			// Tags go through the same steps as metadata, and ParseMetadata is reused to build
			// DefaultTags.
			List<StringKeyValue> tagPairs = null;
			if (!String.IsNullOrEmpty(TagsKeyValue))
				tagPairs = SsisHelper.DeserializeListObject<StringKeyValue>(ReplacePlaceHolders(TagsKeyValue));
			helper.DefaultTags = helper.ParseMetadata(tagPairs);

			helper.AutoSetContentType = AutoSetContentType;
			helper.DefaultContentType = DefaultContentType;
			// The raw UserDefinedContentTypes text is passed to ParseContentType without an empty
			// check, unlike the metadata and tag text.
			helper.UserDefinedContentTypes = helper.ParseContentType(UserDefinedContentTypes);
		}

		/// <summary>
		/// Adds no defaults beyond those set by the base class.
		/// </summary>
		protected override void SetDefaults()
		{
			base.SetDefaults();
		}

		/// <summary>
		/// Passes the task and class names straight to TransferTaskBase.
		/// </summary>
		public CloudStorageTaskBase(string task, string className)
			: base(task, className)
		{ }
	}

}
