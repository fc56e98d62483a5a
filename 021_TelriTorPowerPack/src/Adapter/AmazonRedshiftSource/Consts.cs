/*
 * Keeps the fixed values for the Redshift source: version, source component type, names and
 * descriptions, icon and UI type strings, capability flags, and the runtime connection name and
 * prompt.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System;
using System.Linq;

namespace TelriTor.PowerPack.Adapter.AmazonRedshiftSource
{
    public static class Consts
    {
        public const int CUR_VERSION = 1; //Increment this after each release

        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter; //Source=1 OR Destination=2
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonRedshiftSource";

        public const string CLASSNAME = "AmazonRedshiftSource";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift Source";
        public const string DESCRIPTION = "Amazon Redshift Source can be used to read data from Amazon Redshift database without installing any driver or using S3 bucket as staging area.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Redshift Source";// base class name and add ZS prefix so its easy to identify in taskbox
        public const string CONTACT_INFO = "Amazon Redshift Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support"; //Contact info for component
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonRedshiftSource.ico"; //Icon to show in designer

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonRedshiftSource.AmazonRedshiftSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// The flags are static readonly and are read when a component is constructed. The strings
        /// and version are const, so their values are compiled into the code that uses them.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        /// <summary>
        /// Uses the same ZS-AWS-REDSHIFT connection type name as the Redshift destination, paired
        /// here with a prompt-style description for the connection selector.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-REDSHIFT";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type ZS-AWS-REDSHIFT for this component";

    }
}
