/*
 * Supplies the version, component type, icon and help paths, names, description, UI type and
 * capability flags read by the Azure Blob JSON source. Its constructors pass the four boolean
 * flags to CloudStorageJsonSource.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.AzureJsonSource
{
    public static class Consts
    {
        /// <summary>
        /// The adapter's attribute reads this as CurrentVersion, so it has to remain a compile-time
        /// constant.
        /// </summary>
        public const int CUR_VERSION = 1;
        public const ComponentType COMP_TYPE = ComponentType.Transform;

        public const
            String ICO_FILE = GlobalResConsts.ADAPTER_BASE + "AzureJsonSource.ico";

        public const String HELP_URL = GlobalConst.HELP_URL + "AzureJsonSource";
        /// <summary>
        /// These flags are static readonly, so they are read at run time rather than inlined into
        /// callers.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;

        public const String CLASSNAME = "AzureJsonSource";
        public const String DISPLAY_NAME_BASE = "Azure Blob JSON File Source";
        public const string DESCRIPTION = "The JSON source for Azure Storage can be used to Parse/read JSON files stored on Azure S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        public const String DISPLAY_NAME_TOOLBOX = "ZS Azure Blob JSON File Source";
        /// <summary>
        /// The value is the base display name joined with the shared suffix at compile time.
        /// </summary>
        public const String CONTACT_INFO = DISPLAY_NAME_BASE + GlobalConst.CONTACT_INFO_SUFFIX;

        public const String UI_TYPE_NAME =
   "TelriTor.PowerPack.Adapter.AzureJsonSource.AzureJsonSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
