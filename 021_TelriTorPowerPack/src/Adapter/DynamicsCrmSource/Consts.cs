/*
 * Constants for the Dynamics CRM source adapter: registration values used in its
 * DtsPipelineComponent attribute, the runtime connection type, and the AccessMode and batch size
 * settings. The class derives from DynamicsCrmConsts, which supplies members this file does not
 * declare, such as PROP_ACCESSMODE and PROP_QUERY_DEFAULT used by DynamicsCrmSource. The values
 * are const, so they are compiled into the code that reads them.
 */
using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.CrmData;
using TelriTor.Crm.DynamicsCrm;

namespace TelriTor.PowerPack.Adapter.DynamicsCrmSource
{
    public class Consts :DynamicsCrmConsts
    {
        /// <summary>
        /// Becomes the attribute's CurrentVersion. Raising it makes packages saved with a lower
        /// ComponentMetaData.Version go through the property re-creation in PerformUpgrade.
        /// </summary>
        public const int CUR_VERSION = 1;

        public const ComponentType COMP_TYPE = ComponentType.SourceAdapter;

        public const string HELP_URL = "https://telritor.example/links/?id=ssis_powerpack_help&src=DynamicsCrmSource";

        public const string CLASSNAME = "DynamicsCrmSource";

        public const string DISPLAY_NAME_BASE = "Dynamics CRM Source (CRM, D365, Dataverse, PowerApps)";

        public const string DESCRIPTION =
            "Dynamics CRM Source can read data in bulk from Microsoft Dynamics CRM Service (Online / On-Premises) --OR-- Modern Dataverse / PowerApps Tables (formally known as CDS) using Table Mode or FetchXml Query mode.";

        public const string DISPLAY_NAME_TOOLBOX = "ZS Dynamics CRM Source (CRM, D365, Dataverse, PowerApps)";

        public const string CONTACT_INFO =
            "Dynamics CRM Source (CRM, D365, Dataverse, PowerApps); TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support";

        public const string ICO_FILE = "TelriTor.PowerPack.Resources.Adapter.DynamicsCrmSource.ico";

        public const string UI_TYPE_NAME =
            "TelriTor.PowerPack.Adapter.DynamicsCrmSource.DynamicsCrmSourceUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502";

        /// <summary>
        /// Same connection type string as the destination adapter's, so one connection manager type
        /// serves both.
        /// </summary>
        public const string PROP_RUNTIMECONNECTION = "ZS-DYNAMICS-CRM";

        public const string PROP_RUNTIMECONNECTION_DESC = "Select Runtime Connection Type " + PROP_RUNTIMECONNECTION +" for this component";

        public const string PROP_ACCESSMODE_DESC = "AccessMode for Dynamics CRM Data";

        /// <summary>
        /// This is the access mode used when a new component is created. LoadCrmRequestInfo falls
        /// back to the same Table mode when the property is missing.
        /// </summary>
        public const DynamicsCrmDataAccessMode PROP_ACCESSMODE_DEFAULT = DynamicsCrmDataAccessMode.Table;

        /// <summary>
        /// Default rows fetched per request, passed into the CrmSourceBase constructor by
        /// DynamicsCrmSource.
        /// </summary>
        public const int PROP_BATCHSIZE_DEFAULT = 2000;

        public const string PROP_BATCHSIZE_DESC = "How many rows you want to fetch in each request.";
    }
}
