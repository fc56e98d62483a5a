/*
 * Holds the compile-time version, names, help link, icon and UI type strings for the S3 JSON
 * source component, together with four flags for its error output, connection, external metadata
 * and asynchronous behavior. Of the imported namespaces, the class itself references only
 * ComponentType.
 */
using System;
using System.IO;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.Common.Data;
using TelriTor.Common.Json.Extensions;
using TelriTor.PowerPack.Adapter.FileAdapterMan;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Enums;
using TelriTor.Common.Exceptions;
using TelriTor.Common.Json;
using TelriTor.Common.JsonTypeMapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Common;
using TelriTor.Common.Connectivity.AWS;
using DataType = TelriTor.Common.Data.DataType;

namespace TelriTor.PowerPack.Adapter.AmazonJsonSource
{
    public static class Consts
    {
        /// <summary>
        /// Kept as a const so it can be used in an attribute argument, which must be a compile-time
        /// constant.
        /// </summary>
        public const int CUR_VERSION = 1;

        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;
        public const string HELP_URL = "https://help.example/links/?id=ssis_powerpack_help&src=AmazonJsonSource";

       public const string CLASSNAME = "AmazonJsonSource";

        public const string DISPLAY_NAME_BASE = "Amazon S3 JSON File Source";
        public const string DESCRIPTION = "The JSON source for Amazon Storage can be used to Parse/read JSON files stored on Amazon S3 Service (AWS Simple Storage Service) without downloading on local disk.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Amazon S3 JSON File Source";
        /// <summary>
        /// Joined at compile time from DISPLAY_NAME_BASE and fixed text, so it follows any rename
        /// of the base name.
        /// </summary>
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.help.example/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.AmazonJsonSource.ico";

        /// <summary>
        /// Assembly-qualified type name; the class, assembly, version, culture and public key token
        /// parts must all match the UI assembly for the editor type to resolve.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.AmazonJsonSource.AmazonJsonSourceUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Static readonly rather than const, so code that reads these gets the value at run time.
        /// </summary>
        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;
        public static readonly bool SupportExternalMetadata = true;
        public static readonly bool IsAsyncTransform = false;
    }
}
