/*
 * Supplies the Shopify read component's identity as constants: provider, class and display names,
 * description, icon resource, editor type and help page.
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

namespace TelriTor.PowerPack.Adapter.ShopifySource
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Same Shopify provider as the destination class.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.Shopify;
        public const string CLASSNAME = "ShopifySource";
        public const string DISPLAY_NAME_BASE = "Shopify Source";
        public const string DESCRIPTION = "Read data from Shopify.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Shopify Source";
        /// <summary>
        /// Const values like this one are copied into every assembly that reads them, so changes
        /// need those assemblies rebuilt.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.ShopifySource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.ShopifySource.ShopifySourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/shopify-connector/help/ssis/getting-started/";
    }
}
