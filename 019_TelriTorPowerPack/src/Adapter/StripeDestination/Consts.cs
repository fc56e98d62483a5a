/*
 * Sets the identity of the Stripe write component as constants: the API provider, class name,
 * designer and toolbox text, description, embedded icon, editor type and help page.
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

namespace TelriTor.PowerPack.Adapter.StripeDestination
{
    using CType = TelriTor.Common.Connectivity.Api.ApiProvider;

    public static class Consts
    {
        /// <summary>
        /// Selects the Stripe member of the aliased ApiProvider enum.
        /// </summary>
        public const CType DEFAULT_PROVIDER = CType.Stripe;
        public const string CLASSNAME = "StripeDestination";
        public const string DISPLAY_NAME_BASE = "Stripe Destination";
        public const string DESCRIPTION = "Write data to Stripe.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS Stripe Destination";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Api.Adapter.StripeDestination.ico";
        /// <summary>
        /// Assembly-qualified editor type; its class name is CLASSNAME plus "UI", and the version
        /// and key token must match the UI assembly.
        /// </summary>
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.StripeDestination.StripeDestinationUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        public const string HELP_URL = "https://telritor.example/api/integration-hub/stripe-connector/help/ssis/getting-started/";
    }
}
