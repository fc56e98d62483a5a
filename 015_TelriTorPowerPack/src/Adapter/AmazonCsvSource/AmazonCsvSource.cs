/*
 * Defines an SSIS source that reads CSV files from Amazon S3, with all parsing left to
 * CloudStorageCsvSource. Its own Consts class supplies the registration attribute values and four
 * capability flags. Those flags go to the base constructor together with the S3 naming parameters
 * for file sets, folders and single files. The only behavior added here is a license check at the
 * start of PreExecute.
 */
#region Using Directives

using System;
using System.IO;
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using System.Data.SqlClient;
using System.Xml.Schema;
using System.Security.Cryptography.X509Certificates;
using TelriTor.Common;
using Microsoft.SqlServer.Dts.Pipeline;
using ComponentType = Microsoft.SqlServer.Dts.Pipeline.ComponentType;
using TelriTor.Common.Connectivity.Cloud;

#endregion

namespace TelriTor.PowerPack.Adapter.AmazonCsvSource
{
	public static class Consts
	{
		/// <summary>
		/// Version recorded by the registration attribute. Unlike the destination's constants, this
		/// class declares it directly rather than inheriting it.
		/// </summary>
		public const int CUR_VERSION = 1;

		public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
		public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonCsvSource";
		public const string CLASSNAME = "AmazonCsvSource";
		public const string DISPLAY_NAME_BASE = "Amazon S3 CSV File Source";
		public const string DESCRIPTION = "The Csv source for Amazon Storage can be used to Parse/read CSV files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk.";
		public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 CSV File Source";
		public const string CONTACT_INFO = "Amazon S3 CSV File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";
		public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvSource.ico";
		public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonCsvSource.AmazonCsvSourceUI,TelriTor.PowerPack120.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";


		/// <summary>
		/// Capability flags go to the base constructor in the order SupportErrorOut,
		/// SupportConnection, SupportExternalMetadata, IsAsyncTransform. False for the last keeps
		/// the source from being set up as an asynchronous transform.
		/// </summary>
		public static readonly bool SupportConnection = true;
		public static readonly bool SupportErrorOut = true;
		public static readonly bool SupportExternalMetadata = true;
		public static readonly bool IsAsyncTransform = false;
	}

	[DtsPipelineComponent(
		 DisplayName = Consts.DISPLAY_NAME_TOOLBOX
		, Description = Consts.DESCRIPTION
		, IconResource = Consts.ICO_FILE
		, UITypeName = Consts.UI_TYPE_NAME
		, CurrentVersion = Consts.CUR_VERSION
		, ComponentType = Consts.COMP_TYPE)]
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class AmazonCsvSource : CloudStorageCsvSource
    {
        public AmazonCsvSource() : base(Consts.DISPLAY_NAME_BASE, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, TelriTor.Common.Consts.FilesNamingParams_AmazonS3, TelriTor.Common.Consts.FolderNamingParams_AmazonS3, TelriTor.Common.Consts.FileNamingParams_AmazonS3) { }

        public override void PreExecute()
        {
            // Only the source's own license type is named and the other two slots are None, so
            // unlike the destination no pack license is listed. The check runs before
            // base.PreExecute.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AmazonCsvSource, LicenseType.None, LicenseType.None, LicenseFeatures.CloudStorage), LicenseType.None, false);
            base.PreExecute();
        }
    }
}
