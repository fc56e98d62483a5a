/*
 * Holds the compile-time identity of the S3 CSV destination: its component type, class and display
 * names, description, icon resource and designer type name. Consts derives from
 * FileReaderWriterConsts, so the inherited flags can also be reached through it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.IO;
using Microsoft.SqlServer.Dts.Runtime;
using ADODB;

using TelriTor.Data;
using TelriTor.Data.Client;
using TelriTor.Data.Client.WebService;
using TelriTor.Data.Client.Exception;
using TelriTor.Parser;
using TelriTor.Parser.Json;
using TelriTor.Parser.Json.Linq;
using TelriTor.PowerPack.Helpers.InfoHelper;
using TelriTor.AWS.Storage;

using TelriTor.PowerPack;
using System.Xml.Serialization;
using System.Xml.Xsl;
using TelriTor.Common;

namespace TelriTor.PowerPack.Adapter.AmazonCsvDestination
{
    public class Consts : FileReaderWriterConsts
    {
        /// <summary>
        /// Because this is DestinationAdapter, the component's constructor passes
        /// "AmazonCsvDestination" as its final base argument.
        /// </summary>
        public const ComponentType COMP_TYPE = ComponentType.DestinationAdapter;
        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonCsvDestination";
        public const string CLASSNAME = "AmazonCsvDestination";
        public const string DISPLAY_NAME_BASE = "Amazon S3 CSV File Destination";
        /// <summary>
        /// The toolbox name is DISPLAY_NAME_BASE with "ZS " in front of it.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 CSV File Destination";
        public const string CONTACT_INFO = "Amazon S3 CSV File Destination; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        /// <summary>
        /// Holds the same resource name that the component attribute writes out as a literal
        /// IconResource.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonCsvDestination.ico";
        /// <summary>
        /// Assembly-qualified name of the designer type, read through the attribute. The namespace,
        /// type name and assembly must all match that type.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonCsvDestination.AmazonCsvDestinationUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string DESCRIPTION = "The Amazon S3 File Destination can be used to write data to S3 Storage in CSV format from any source (e.g. SQL Server or Local Flat File).";
        
    }
}
