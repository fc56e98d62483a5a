/*
 * Holds the Stripe read component's identity as compile-time constants: provider, class and
 * display names, description, icon resource, editor type and help page.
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

namespace TelriTor.PowerPack.Adapter.StripeSource
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Same Stripe provider as the destination.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.Stripe;
        public const string CLASSNAME = "StripeSource";
        public const string DISPLAY_NAME_BASE = "Stripe Source";
        public const string DESCRIPTION = "Read data from Stripe.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Stripe Source";
        /// <summary>
        /// Resource name ending in CLASSNAME plus .ico; a case mismatch would fail the lookup.
        /// </summary>
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.StripeSource.ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.StripeSource.StripeSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/stripe-connector/help/ssis/getting-started/";
    }
}
