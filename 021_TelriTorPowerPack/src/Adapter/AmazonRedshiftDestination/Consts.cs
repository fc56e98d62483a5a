/*
 * Supplies the Redshift destination's constructor arguments: names, description, the Redshift
 * runtime connection name and text, component type, capability flags and a default batch size. It
 * also holds the version, help, icon and UI type strings for the designer attribute.
 */
using System;
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Adapter.AmazonRedshiftDestination
{
    public class Consts
    {
        /// <summary>
        /// PostgreSqlDestinationBase.ReinitializeMetaData reads SupportExternalMetadata from this
        /// class directly. Changing it therefore affects input column generation for every
        /// component built on that base, not only Redshift.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;

        public const int CUR_VERSION = 1; //Increment this after each release
        
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter; //Source=1 OR Destination=2
        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=AmazonRedshiftDestination";

        public const string CLASSNAME = "AmazonRedshiftDestination";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift Destination";
        public const string DESCRIPTION = "Amazon redshift destination can be used to insert data to Redshift Table.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Redshift Destination";// base class name and add ZS prefix so its easy to identify in taskbox
        public const string CONTACT_INFO = "Amazon Redshift Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support"; //Contact info for component
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonRedshiftDestination.ico"; //Icon to show in designer

        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonRedshiftDestination.AmazonRedshiftDestinationUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string PROP_RUNTIMECONNECTION = "ZS-AWS-REDSHIFT";
        public const string PROP_RUNTIMECONNECTION_DESC = "Amazon redshift connection for this component";

        /// <summary>
        /// The number of rows per batch used when creating the BatchSize property: 10000 unless the
        /// user edits it.
        /// </summary>
        public const int PROP_BATCHSIZE_DEFAULT = 10000;
    }
}
