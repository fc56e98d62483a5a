/*
 * Compile-time registration constants and feature flags for the Google Analytics source component.
 * Unlike the Dynamics CRM and Excel constants classes, this one is static and has no base class,
 * so it exposes only what it declares here. The flags are static readonly fields and are therefore
 * read when the program runs.
 */
using System;

using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Adapter;

namespace TelriTor.PowerPack.Adapter.GoogleAnalyticsSource
{
    // Consts for the "component"
    public static class Consts
    {
        /// <summary>
        /// Version 3; packages saved at a lower version go through SSIS's upgrade path when they
        /// load.
        /// </summary>
        public const int CUR_VERSION = 3; // aka(Version Indicator)

        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=GoogleAnalyticsSource";
        public const string CLASSNAME = "GoogleAnalyticsSource";//Do not change this, if existing user dtsx need to be updated. After PerformUpgrade() call, set this to new value for version migration.
        public const string DISPLAY_NAME_BASE = "Google Analytics Source";
        public const string DESCRIPTION = "Google Analytics Source is used to read data from Google Analytics Service. You can read various dimensions and matrix for given date range";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter." + CLASSNAME + ".ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.GoogleAnalyticsSource.GoogleAnalyticsSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";
        /// <summary>
        /// Connection type key ZS-GOOGLE-DATA, which the component expects its runtime connection
        /// to match.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-GOOGLE-DATA";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type " + PROP_RUNTIMECONNECTION + " for this component";

        public static readonly bool SupportConnection = true;
        public static readonly bool SupportErrorOut = true;

        /// <summary>
        /// True; the flag is declared here but is not passed to the base constructor in
        /// GoogleAnalyticsSource.
        /// </summary>
        public static readonly bool SupportExternalMetadata = true;

        // Synchronous output
        public static readonly bool IsAsyncTransform = false;
    }
}
