/*
 * Defines a data-flow source that reads XML files from Azure Blob Storage, with the parsing and
 * reading inherited from CloudStorageXmlSource. The constructor hands the base its name, component
 * type, feature flags, help link, description and icon from Consts. PreExecute adds a license
 * check ahead of the base preparation.
 */
using System;
using System.ComponentModel;
using System.Xml.XPath;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.PowerPack.Adapter.AzureXmlSource;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AzureXmlSource
{
    /// <summary>
    /// The display name and description are literals that must stay in step with
    /// DISPLAY_NAME_TOOLBOX and DESCRIPTION in Consts.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    [DtsPipelineComponent(DisplayName = "ZS Azure Blob Xml Source", Description = "The Xml source for Azure Storage can be used to parse/read Xml files stored on Azure Blob Storage Service without downloading on local disk.", ComponentType = ComponentType.SourceAdapter, IconResource = "TelriTor.PowerPack.Resources.Adapter.AzureXmlSource.ico", UITypeName = Consts.UI_TYPE_NAME, CurrentVersion = Consts.CUR_VERSION)]
    public class AzureXmlSource : CloudStorageXmlSource
    {
        /// <summary>
        /// Unlike the queue and table adapters, this base also receives the help link, description
        /// and icon resource directly through its constructor.
        /// </summary>
        public AzureXmlSource()
            : base(Consts.CLASSNAME
                , Consts.COMP_TYPE
                , Consts.SupportErrorOut
                , Consts.SupportConnection
                , Consts.SupportExternalMetadata
                , Consts.IsAsyncTransform
                , Consts.HELP_URL
                , Consts.DESCRIPTION
                , Consts.ICO_FILE
            )
        {
        }

        public override void PreExecute()
        {
            // Only one license type is listed here, and the check runs before the base
            // preparation.
            CheckLicenseDts(false, LicenseType.BizProComponents);
            base.PreExecute();
        }
    }

    /// <summary>
    /// Constant values for Source XML component
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// Read by the attribute's CurrentVersion.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const Microsoft.SqlServer.Dts.Pipeline.ComponentType COMP_TYPE = Microsoft.SqlServer.Dts.Pipeline.ComponentType.SourceAdapter;
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
        public const string HELP_URL = "https://www.vendor.example/links/?id=ssis_powerpack_help&src=AzureXmlSource";
        public const string CLASSNAME = "AzureXmlSource";
        public const string DISPLAY_NAME_BASE = "Azure Blob Xml Source";
        public const string DESCRIPTION = "The Xml source for Azure Storage can be used to parse/read Xml files stored on Azure Blob Storage Service without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Azure Blob Xml Source"; //Name to display when browsing the toolbox
        public const string CONTACT_INFO = "Azure Blob Xml Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support";
        /// <summary>
        /// Must name the same embedded icon as IconResource in the attribute, since the constructor
        /// passes it to the base separately.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AzureXmlSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AzureXmlSource.AzureXmlSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
    }
}
