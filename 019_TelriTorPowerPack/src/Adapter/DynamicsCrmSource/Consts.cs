/*
 * Compile-time constants for the Dynamics CRM source component: its registration values, help
 * link, connection type key, and the defaults for access mode and batch size. DynamicsCrmSource
 * reads PROP_ACCESSMODE_NAME through this class, but that name is inherited from DynamicsCrmConsts
 * rather than declared here.
 */
using System;

using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Adapter;
using TelriTor.PowerPack.CrmData;
using TelriTor.Crm.DynamicsCrm;

namespace TelriTor.PowerPack.Adapter.DynamicsCrmSource
{
    // Consts for the "component"
    public class Consts : DynamicsCrmConsts
    { 
        /// <summary>
        /// Version 1; a package saved at a lower version is routed through
        /// DynamicsCrmSource.PerformUpgrade.
        /// </summary>
        public const int CUR_VERSION = 1; // aka(Version Indicator)

        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://telritor.com/links/?id=ssis_powerpack_help&src=DynamicsCrmSource";
        public const string CLASSNAME = "DynamicsCrmSource";
        public const string DISPLAY_NAME_BASE = "Dynamics CRM Source (CRM, D365, Dataverse, PowerApps)";
        public const string DESCRIPTION = "Dynamics CRM Source can read data in bulk from Microsoft Dynamics CRM Service (Online / On-Premises) --OR-- Modern Dataverse / PowerApps Tables (formally known as CDS) using Table Mode or FetchXml Query mode.";
        public const string DISPLAY_NAME_TOOLBOX = "ZS " + DISPLAY_NAME_BASE;
        public const string CONTACT_INFO = DISPLAY_NAME_BASE + "; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support";
        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter." + CLASSNAME + ".ico";
        public const string UI_TYPE_NAME = "TelriTor.PowerPack.Adapter.DynamicsCrmSource.DynamicsCrmSourceUI,TelriTor.PowerPack140.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        public const string PROP_RUNTIMECONNECTION = "ZS-DYNAMICS-CRM";
        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type " + PROP_RUNTIMECONNECTION + " for this component";

        public const string PROP_ACCESSMODE_DESC = "AccessMode for Dynamics CRM Data";
        /// <summary>
        /// default(...) yields the enum's zero value, so the default access mode is whichever
        /// member is declared as 0.
        /// </summary>
        public const DynamicsCrmDataAccessMode PROP_ACCESSMODE_DEFAULT = default(DynamicsCrmDataAccessMode);

        /// <summary>
        /// Rows fetched per request; DynamicsCrmSource hands this to its base constructor.
        /// </summary>
        public const int PROP_BATCHSIZE_DEFAULT = 2000;
        public const string PROP_BATCHSIZE_DESC = "How many rows you want to fetch in each request.";
    }
}
