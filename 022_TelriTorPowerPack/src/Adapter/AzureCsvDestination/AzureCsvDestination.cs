/*
 * Defines an SSIS destination that writes CSV to Azure Blob Storage by deriving from
 * CloudStorageCsvFileDestinationBase. This file supplies the registration constants and a license
 * check that runs in PreExecute before the base class prepares for execution.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.AzureCsvDestination
{
    /// <summary>
    /// Every attribute argument comes from Consts because attribute arguments must be compile-time
    /// constants. SSIS compares CurrentVersion 4 with the version stored in a package to decide
    /// whether an upgrade is needed.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = 4,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = ComponentType.DestinationAdapter,
        IconResource = Consts.ICO_FILE
    )]
    public class AzureCsvDestination : CloudStorageCsvFileDestinationBase, ISupportAppend
    {
        /// <summary>
        /// The capability flags come straight from FileReaderWriterConsts. This base takes the
        /// description and contact info before the display name, which differs from the order used
        /// by the source constructors in this set.
        /// </summary>
        public AzureCsvDestination() :
            base(Consts.CLASSNAME, Consts.COMP_TYPE, FileReaderWriterConsts.SupportErrorOut, FileReaderWriterConsts.SupportConnection, FileReaderWriterConsts.SupportExternalMetadata, FileReaderWriterConsts.IsAsyncTransform, Consts.DESCRIPTION, Consts.CONTACT_INFO, Consts.DISPLAY_NAME_BASE) {}
        public override void PreExecute()
        {
            // This runs ahead of base.PreExecute, so the Azure storage destination license is
            // checked before any execution setup in the base class.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AzureStorageDestinations), LicenseType.None);
            base.PreExecute();
        }

    }
    public class Consts : FileReaderWriterConsts
        {
            public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
            public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureCsvDestination";
            public const string CLASSNAME = "AzureCsvDestination";
            public const string DISPLAY_NAME_BASE = "Azure Blob CSV File Destination";
            public const string DESCRIPTION = "The Azure Flat File Destination can be used to write data to Azure Blob Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";
            public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Blob CSV File Destination";
            public const string CONTACT_INFO = "Azure Blob CSV File Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
            public const string ICO_FILE = ProductConst.ResourcePath + "Adapter.AzureCsvDestination.ico";
            public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureCsvDestination.AzureCsvDestinationUI," + ProductConst.AssemblyNameUI;
        }
}
