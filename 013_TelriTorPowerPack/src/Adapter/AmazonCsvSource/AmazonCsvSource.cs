/*
 * Defines an SSIS source component that reads CSV files from Amazon S3, adding to
 * CloudStorageCsvSource only its constructor arguments and a license check. The constructor passes
 * the display name, component type and four support flags from Consts, plus the runtime connection
 * property name, description and connection type from AmazonCsvSourceConsts. PreExecute checks the
 * license first and then runs the base pre-execution.
 */
using System;
using System.IO;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.Data;
using TelriTor.Common.Csv.Extensions;
using TelriTor.PowerPack.Adapter.FileAdapterMan;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Csv;
using TelriTor.Common.Enums;
using TelriTor.Common.Exceptions;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Common;
using TelriTor.Common.Connectivity.AWS;
using DataType = TelriTor.Common.Data.DataType;

namespace TelriTor.PowerPack.Adapter.AmazonCsvSource
{
    /// <summary>
    /// CurrentVersion comes from Consts.CUR_VERSION, while the display name, description, icon and
    /// UI type name are repeated here as literals.
    /// </summary>
    [DtsPipelineComponentAttribute(
    DisplayName = "ZS Amazon S3 CSV File Source"
    , Description = "The Csv source for Amazon Storage can be used to Parse/read CSV files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk."
    , ComponentType = ComponentType.SourceAdapter
    , CurrentVersion = Consts.CUR_VERSION
    , IconResource = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvSource.ico"
    , UITypeName = "TelriTor.PowerPack.Adapter.AmazonCsvSource.AmazonCsvSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
    )]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class AmazonCsvSource : CloudStorageCsvSource
    {
        public AmazonCsvSource()
            : base(
                Consts.DISPLAY_NAME_BASE,
                Consts.COMP_TYPE,
                Consts.SupportErrorOut,
                Consts.SupportConnection,
                Consts.SupportExternalMetadata,
                Consts.IsAsyncTransform,
                AmazonCsvSourceConsts.PROP_RUNTIMECONNECTION,
                AmazonCsvSourceConsts.PROP_RUNTIMECONNECTION_DESC,
                AmazonCsvSourceConsts.CONNTYPE)
        {

        }

        public override void PreExecute()
        {
            // Only AMAZON_BASIC and TRIAL are named; the two middle slots take the enum's default
            // value, and the base setup runs only after this check returns.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AMAZON_BASIC, default(LicenseType), default(LicenseType), LicenseType.TRIAL));

            base.PreExecute();
        }
    }
}
