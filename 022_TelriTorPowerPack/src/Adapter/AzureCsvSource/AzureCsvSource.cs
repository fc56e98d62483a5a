/*
 * Defines an SSIS source that reads CSV files from Azure Blob Storage through
 * CloudStorageCsvSource. The class adds registration metadata and a license check, while Consts
 * holds every value that the attribute and constructor need.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.AzureCsvSource
{
    /// <summary>
    /// The attribute values are const fields of Consts because attribute arguments must be
    /// compile-time constants. CurrentVersion feeds the SSIS package upgrade check.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE
        )]
    public class AzureCsvSource : CloudStorageCsvSource
    {
        /// <summary>
        /// The arguments follow the CloudStorageCsvSource order: the four capability flags, then
        /// the display name, description and contact info.
        /// </summary>
        public AzureCsvSource()
            : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO) { }

        public override void PreExecute()
        {
            // The license check comes before base.PreExecute, so it runs before the base source
            // prepares to read.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AzureStorageSources), LicenseType.None);
            base.PreExecute();
        }
    }
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureCsvSource";
        public const string CLASSNAME = "AzureCsvSource";
        public const string DISPLAY_NAME_BASE = "Azure Blob CSV File Source";
        public const string DESCRIPTION = "The Csv source for Azure Storage can be used to parse/read Csv files stored on Azure Blob Storage Service without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Blob CSV File Source";
        public const string CONTACT_INFO = "Azure Blob CSV File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = ProductConst.ResourcePath + "Adapter.AzureCsvSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureCsvSource.AzureCsvSourceUI," + ProductConst.AssemblyNameUI;
        /// <summary>
        /// These flags are static readonly rather than const because they are only passed to the
        /// constructor and need not be compile-time constants. SupportErrorOut, SupportConnection
        /// and SupportExternalMetadata are true, and IsAsyncTransform is false.
        /// </summary>
        public static readonly  bool SupportConnection     = true;
        public static readonly  bool SupportErrorOut       = true;
        public static readonly  bool SupportExternalMetadata= true;
        public static readonly  bool IsAsyncTransform      = false;
    }
}
