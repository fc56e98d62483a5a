/*
 * Registers an SSIS source that reads CSV files from Amazon S3. Parsing and output creation come
 * from the CloudStorageCsvSource base, and this class only supplies constructor settings and a
 * license check. The constructor passes the Consts support flags together with the base class's
 * output document column name, description and creation script.
 */
using System.Security.Policy;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.PowerPack.Adapter.Azure.FileSystem;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using TelriTor.Common;
using TelriTor.Common.CommonFuncs;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Adapter.ExtensionMethod;
using TelriTor.Common.NoSql;
using TelriTor.Common.Parser.Query;
using TelriTor.Common.OptimalDao;
using TelriTor.PowerPack.Adapter.SSIS;
using TelriTor.Common.DataAccess;
using TelriTor.Common.DtsEvents;
using TelriTor.PowerPack.Adapter.Common;
using TelriTor.PowerPack.Adapter.Connections;
using TelriTor.PowerPack.Resources;
using System.ComponentModel;
using TelriTor.Common.License;

namespace TelriTor.PowerPack.Adapter.AmazonCsvSource
{
	[DtsPipelineComponent(
		DisplayName= Consts.DISPLAY_NAME_TOOLBOX,
		Description = Consts.DESCRIPTION,
		ComponentType = Consts.COMP_TYPE,
		UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION,
		IconResource = Consts.ICO_FILE
		)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AmazonCsvSource : CloudStorageCsvSource
	{
        public AmazonCsvSource()
			: base(Consts.DISPLAY_NAME_BASE,
				   Consts.COMP_TYPE,
				   Consts.SupportErrorOut,
				   Consts.SupportConnection,
				   Consts.SupportExternalMetadata,
				   Consts.IsAsyncTransform
                    , PropertyOutputDocumentColumnName
                    , PropertyOutputDocumentColumnDescription
                    , PropertyOutputDocumentColumnCreationScript
                )
		{
        }
        

        /// <summary>
        /// Only AmazonCsv_Source and EnterpriseSuite are given as license types, with None in the
        /// other two slots, and the check runs before base.PreExecute.
        /// </summary>
        public override void PreExecute()
        {
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AmazonCsv_Source,LicenseType.None, LicenseType.None,LicenseType.EnterpriseSuite), LicenseType.None, false);
            base.PreExecute();
        }
	}
}
