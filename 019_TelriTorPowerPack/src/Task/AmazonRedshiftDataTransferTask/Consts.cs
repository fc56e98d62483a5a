/*
 * Holds the fixed identity strings for the Amazon Redshift data transfer task: a version number,
 * class name, display names, contact text, help link, icon resource name, designer type name and
 * description. Every member is a compile-time constant, so any assembly that reads one gets its
 * value copied in at its own build, and changing a value means rebuilding those readers too.
 */
using System;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Task.Common;
using TelriTor.PowerPack.Task.Common.Attributes;

namespace TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonRedshiftDataTransferTask";
        public const string CLASSNAME = "AmazonRedshiftDataTransferTask";
        public const string DISPLAY_NAME_BASE = "Amazon Redshift DataTransfer Task";
        /// <summary>
        /// Same text as DISPLAY_NAME_BASE with "ZS " in front, so the two must be renamed together.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon Redshift DataTransfer Task";
        public const string CONTACT_INFO = "Amazon Redshift DataTransfer Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Task.AmazonRedshiftDataTransferTask.ico";
        /// <summary>
        /// Assembly-qualified .NET type name: the type, then the assembly name, version, culture
        /// and public key token, separated by commas. Resolving it by name needs every part to
        /// match the built assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.AmazonRedshiftDataTransferTaskUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "Performs fast import/export operations on Amazon Redshift data. You can directly load local files to Redshift database in few steps.";
    }
}
