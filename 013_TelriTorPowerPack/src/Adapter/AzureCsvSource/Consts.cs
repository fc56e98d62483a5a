/*
 * Collects the registration metadata and capability flags for the Azure Blob CSV source. The
 * adapter's attribute reads the version, display names, description and UI type, and its
 * constructor passes the four boolean flags to the base class.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AzureCsvSource
{
    public static class Consts
    {
        /// <summary>
        /// The DtsPipelineComponent attribute reads this as CurrentVersion, so it must stay a
        /// compile-time constant.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.Transform;

        public const
            String ICO_FILE = GlobalResConsts.ADAPTER_BASE  +"AzureCsvSource.ico";

        public const String HELP_URL = GlobalConst.HELP_URL + "AzureCsvSource";
        /// <summary>
        /// These flags are static readonly, not const, so callers read them at run time instead of
        /// having the values copied in at compile time.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;

        public const String CLASSNAME = "AzureCsvSource";
        public const String DISPLAY_NAME_BASE = "Azure Blob CSV File Source";
        public const string DESCRIPTION = "The Csv source for Azure Storage can be used to parse/read Csv files stored on Azure Blob Storage Service without downloading on local disk.";
        public const String DISPLAY_NAME_TOOLBOX = "ZS Azure Blob CSV File Source";
        /// <summary>
        /// The value is the base display name joined with the shared suffix at compile time.
        /// </summary>
        public const String CONTACT_INFO = DISPLAY_NAME_BASE + GlobalConst.CONTACT_INFO_SUFFIX;

        public const String UI_TYPE_NAME =
  "TelriTor.PowerPack.Adapter.AzureCsvSource.AzureCsvSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
