/*
 * Fixes the identity of the Shopify write component as compile-time constants: the provider, class
 * name, display and toolbox text, description, embedded icon, editor type and help page.
 */
using static Microsoft.SqlServer.Dts.Pipeline.DataType;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Pipeline;
using System.Windows.Forms;
using Needle.Tasks;
using TelriTor.Core;
using TelriTor.PowerPack.Common;
using System;
using TelriTor.PowerPack.Helpers;
using TelriTor.PowerPack.Helpers.Exceptions;
using Microsoft.SqlServer.Dts.Pipeline.Localization;
using Microsoft.SqlServer.Dts.Runtime;

namespace TelriTor.PowerPack.Adapter.ShopifyDestination
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Selects the Shopify member of the aliased ApiProvider enum.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.Shopify;
        public const string CLASSNAME = "ShopifyDestination";
        public const string DISPLAY_NAME_BASE = "Shopify Destination";
        public const string DESCRIPTION = "Write data to Shopify.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Shopify Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ShopifyDestination.ico";
        /// <summary>
        /// Assembly-qualified type name; version, culture and key token must match the UI assembly
        /// as built for the name to resolve.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ShopifyDestination.ShopifyDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/shopify-connector/help/ssis/getting-started/";
    }
}
