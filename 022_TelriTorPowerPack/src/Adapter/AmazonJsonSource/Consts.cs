/*
 * Holds the identity of the S3 JSON file source: its component type, class and display names,
 * description, icon resource, designer type name and feature flags. The string and enum values are
 * const, so they are copied into any assembly compiled against them, and a change takes effect
 * there only after a rebuild. The four flags are static readonly and are read at run time instead.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.IO;
using Microsoft.SqlServer.Dts.Runtime;
using ADODB;
using TelriTor.PowerPack.Connection.AmazonS3Storage;

using TelriTor.Data;
using TelriTor.Data.Client;
using TelriTor.Data.Client.WebService;
using TelriTor.Data.Client.Exception;
using TelriTor.Parser;
using TelriTor.Parser.Json;
using TelriTor.Parser.Json.Linq;
using TelriTor.PowerPack.Helpers.InfoHelper;
using TelriTor.PowerPack.Rest;
using System.Web;
using TelriTor.AWS.Storage;
using TelriTor.Common.Transport;

using System.Xml.Serialization;
using System.Xml.Xsl;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.PowerPack;

using TelriTor.Common.Connectivity.Ssis;

namespace TelriTor.PowerPack.Adapter.AmazonJsonSource
{
    public static class Consts
    {
        public const int CUR_VERSION = 1;
        /// <summary>
        /// SourceAdapter marks the component as one that brings data into the pipeline.
        /// </summary>
        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=AmazonJsonSource";
        public const string CLASSNAME = "AmazonJsonSource";
        public const string DISPLAY_NAME_BASE = "Amazon S3 JSON File Source";
        public const string DESCRIPTION = "The JSON source for Amazon Storage can be used to Parse/read JSON files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        /// <summary>
        /// The toolbox name is DISPLAY_NAME_BASE with "ZS " in front of it.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 JSON File Source";
        public const string CONTACT_INFO = "Amazon S3 JSON File Source; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonJsonSource.ico";
        /// <summary>
        /// Assembly-qualified name of the designer type; the namespace, type name and assembly must
        /// match that type.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonJsonSource.AmazonJsonSourceUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Error output, connection and external metadata are on, and the async transform is off.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
