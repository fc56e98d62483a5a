/*
 * Holds the compile-time identity of the Dropbox destination: the ApiProvider it defaults to, its
 * class and display names, description, icon resource, designer type name and help link. Every
 * member is const, so its value is copied into any assembly compiled against it, and a change
 * takes effect there only after a rebuild.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Xml.Serialization;
using System.Xml.Xsl;
using ADODB;
using Castle.Components.DictionaryAdapter.Xml;
using CsvHelper;
using TelriTor.Common;
using TelriTor.Common.Auth;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Ssis;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Logging;
using TelriTor.Common.Parser;
using TelriTor.Common.Security;
using TelriTor.Common.Workflow;
using TelriTor.Data;
using TelriTor.Data.Client;
using TelriTor.Data.Client.Exception;
using TelriTor.Data.Client.WebService;
using TelriTor.Data.SsisHelper;
using TelriTor.Parser;
using TelriTor.Parser.Json;
using TelriTor.Parser.Json.Linq;
using TelriTor.PowerPack;
using TelriTor.PowerPack.Connection.Api;
using TelriTor.PowerPack.Helpers.InfoHelper;

namespace TelriTor.PowerPack.Adapter.DropBoxDestination
{
    public static class Consts
    {
        /// <summary>
        /// The matching source Consts sets this same ApiProvider value.
        /// </summary>
        public const ApiProvider DEFAULT_PROVIDER=ApiProvider.DropBox;

        public const string CLASSNAME = "DropBoxDestination";
        public const string DISPLAY_NAME_BASE = "Dropbox Destination";
        public const string DESCRIPTION = "Write data to Dropbox.";
        /// <summary>
        /// The toolbox name is DISPLAY_NAME_BASE with "ZS " in front of it.
        /// </summary>
        public const string DISPLAY_NAME_TOOLBOX = "ZS Dropbox Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.DropBoxDestination.ico";
        /// <summary>
        /// Assembly-qualified name of the designer type; the namespace, type name and assembly must
        /// match that type.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.DropBoxDestination.DropBoxDestinationUI,TelriTor.PowerPack160.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.com/api/integration-hub/dropbox-connector/help/ssis/getting-started/";

    }

}
