/*
 * Writes pipeline rows as CSV to Amazon S3 storage. CSV writing comes from the cloud-storage
 * destination base, and each multipart upload call is passed straight to an S3 uploader field.
 * PreExecute swaps in an uploader built with this component, checks licenses, then runs the base
 * pre-execution.
 */
using System.ComponentModel;
using System.IO;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.Common.Cloud;
using TelriTor.Common.Connectivity;

namespace TelriTor.PowerPack.Adapter.AmazonCsvDestination
{
	/// <summary>
	/// The attribute hard-codes CurrentVersion as 4 rather than reading it from Consts, so a
	/// version change must be made here.
	/// </summary>
	[DtsPipelineComponent(DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION, UITypeName = Consts.UI_TYPE_NAME, CurrentVersion = 4, ComponentType = Consts.COMP_TYPE, IconResource = Consts.ICO_FILE)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AmazonCsvDestination : CloudStorageCsvFileDestinationBase, ISupportAppend, ICloudStorageMultiPartUploadSupport
	{
		/// <summary>
		/// This initializer keeps the field non-null before PreExecute runs, so the pass-through
		/// methods never dereference null even if called earlier.
		/// </summary>
		private TelriTor.AWS.Storage.S3MultiPartUploader multiPartUploader = new TelriTor.AWS.Storage.S3MultiPartUploader();

		public AmazonCsvDestination()
			: base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.HELP_URL)
		{ }

		public override void PreExecute()
		{
			// The uploader is rebuilt with this component passed in, so every forwarded call after
			// this point reaches that instance and not the one from the field initializer.
			multiPartUploader = new AWS.Storage.S3MultiPartUploader(this);
			// The license check runs before base.PreExecute, so base pre-execution only starts
			// once the check has returned.
			CheckLicenseDts(false, GetLicenseTypes(LicenseType.DESTINATION_CSV, LicenseType.DESTINATION_CSV
															  , LicenseType.CLOUD_AMZ_STORAGE));
			base.PreExecute();
		}

		/// <summary>
		/// Each interface method below only delegates to the uploader, so whatever order the caller
		/// uses reaches the uploader unchanged.
		/// </summary>
		public void BeginRequest(ICloudStorageConnection conn, FileSpecs tgtSpecs) { multiPartUploader.BeginRequest(conn, tgtSpecs); }

		public void EndRequest() { multiPartUploader.EndRequest(); }

		public void UploadPartAsStream(Stream stream) { multiPartUploader.UploadPartAsStream(stream); }

		public void AbortRequest() { multiPartUploader.AbortRequest(); }

		public void Reset() { multiPartUploader.Reset(); }
	}
}
