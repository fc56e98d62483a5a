/*
 * Holds the fixed settings that the S3 JSON source passes to its base constructor and its designer
 * attribute: version, component type, names, toolbox texts, icon resource, UI type name and four
 * capability flags.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System;

namespace TelriTor.PowerPack.Adapter.AmazonJsonSource
{
    public static class Consts
    {
        /// <summary>
        /// Feeds DtsPipelineComponent.CurrentVersion, which SSIS compares with the version saved in
        /// a package to decide whether the component needs an upgrade.
        /// </summary>
        public const int CUR_VERSION = 1; //Increment this after each release

        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter; //Source=1 OR Destination=2
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonJsonSource";

        public const string CLASSNAME = "AmazonJsonSource";
        public const string DISPLAY_NAME_BASE = "Amazon S3 JSON File Source";
        public const string DESCRIPTION = "The JSON source for Amazon Storage can be used to Parse/read JSON files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 JSON File Source";// base class name and add ZS prefix so its easy to identify in taskbox
        public const string CONTACT_INFO = "Amazon S3 JSON File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support"; //Contact info for component
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonJsonSource.ico"; //Icon to show in designer

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonJsonSource.AmazonJsonSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// These four flags are static readonly rather than const. The constructors pass them in a
        /// different order from their declaration: error output, connection, external metadata,
        /// then async transform.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
