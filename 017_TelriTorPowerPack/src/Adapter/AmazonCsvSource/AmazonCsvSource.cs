/*
 * Reads CSV files from Amazon S3 storage through the cloud-storage CSV source base. The only
 * addition is a license check that runs before base pre-execution.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Parser.Query;

namespace TelriTor.PowerPack.Adapter.AmazonCsvSource
{
	[DtsPipelineComponent(DisplayName = Consts.DISPLAY_NAME_TOOLBOX, Description = Consts.DESCRIPTION, UITypeName = Consts.UI_TYPE_NAME, CurrentVersion = Consts.CUR_VERSION, ComponentType = Consts.COMP_TYPE, IconResource = Consts.ICO_FILE)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AmazonCsvSource : CloudStorageCsvSource
	{
		public AmazonCsvSource()
			: base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.HELP_URL)
		{ }

		public override void PreExecute()
		{
			// Only the CSV source license type is checked here, whereas the S3 CSV destination
			// also checks a cloud storage license.
			CheckLicenseDts(false, GetLicenseTypes(LicenseType.SOURCE_CSV));
			base.PreExecute();
		}
	}
}
