/*
 * Defines an SSIS source that reads JSON files from Azure Blob Storage through
 * CloudStorageJsonSource. It adds registration metadata, a license check before execution, and a
 * constructor that lets the class name be overridden, and Consts supplies every value used.
 */
using System.ComponentModel;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.AzureJsonSource
{
    /// <summary>
    /// The values come from Consts because attribute arguments must be compile-time constants.
    /// </summary>
    [DtsPipelineComponent(
        UITypeName = Consts.UI_TYPE_NAME,
        CurrentVersion = Consts.CUR_VERSION,
        DisplayName = Consts.DISPLAY_NAME_TOOLBOX,
        Description = Consts.DESCRIPTION,
        ComponentType = Consts.COMP_TYPE,
        IconResource = Consts.ICO_FILE
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AzureJsonSource : CloudStorageJsonSource
    {
        /// <summary>
        /// This passes Consts.CLASSNAME as the class name; the overload below accepts any other
        /// name.
        /// </summary>
        public AzureJsonSource() : base(Consts.CLASSNAME, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO) { }
        /// <summary>
        /// This matches the parameterless constructor except that the caller supplies the class
        /// name; every other argument still comes from this file's Consts.
        /// </summary>
        public AzureJsonSource(string classname)
            : base(classname, Consts.COMP_TYPE, Consts.SupportErrorOut, Consts.SupportConnection, Consts.SupportExternalMetadata, Consts.IsAsyncTransform, Consts.DISPLAY_NAME_BASE, Consts.DESCRIPTION, Consts.CONTACT_INFO) { }
        public override void PreExecute()
        {
            // This checks the Azure JSON source license before base.PreExecute runs any setup.
            CheckLicenseDts(false, GetLicenseTypes(LicenseType.AzureStorageJsonSource), LicenseType.None);
            base.PreExecute();
        }
    }
    /// <summary>
    /// Holds const values used by the attribute and static readonly capability flags that are
    /// passed only to the constructors. It shares its name with the CSV source's Consts but lives
    /// in its own namespace, so the two do not collide.
    /// </summary>
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AzureJsonSource";
        public const string CLASSNAME = "AzureJsonSource";
        public const string DISPLAY_NAME_BASE = "Azure Blob JSON File Source";
        public const string DESCRIPTION = "The JSON source for Azure Storage can be used to Parse/read JSON files stored on Azure S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Blob JSON File Source";
        public const string CONTACT_INFO = "Azure Blob JSON File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = ProductConst.ResourcePath + "Adapter.AzureJsonSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureJsonSource.AzureJsonSourceUI," + ProductConst.AssemblyNameUI;
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
