/*
 * Defines an SSIS task that reuses the REST API task base but plugs in Salesforce-specific
 * design-time and runtime option sets. The constructor makes the request URL come from the
 * connection, with a relative "/services/data" path. Execute forwards to the base with the
 * Salesforce license types. Through ISupportConnection the task names "Salesforce" as its
 * connection list and refuses connection-less URLs, which matches that default.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.Licensing;
using TelriTor.PowerPack.Task.RestApiTask;
using TelriTor.Common;
using LicenseType = TelriTor.Common.LicenseType;

namespace TelriTor.PowerPack.Task.SalesforceApiTask
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsTask(
        TaskContact = "Salesforce API Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
        DisplayName = "ZS Salesforce API Task",
        UITypeName = "TelriTor.PowerPack.Task.SalesforceApiTask.SalesforceApiTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS110",
        IconResource = "TelriTor.PowerPack.Resources.Task.SalesforceApiTask.ico"
        )]
    [Guid("6B0928FE-A69D-44A4-9E3E-82BFACC8D60E")]
    public class SalesforceApiTask : RestApiTask.RestApiTaskBase, ISupportConnection
    {
        public SalesforceApiTask()
            : base(SalesforceApiTaskApiHelp.DesignOptions,SalesforceApiTaskApiHelp.RuntimeOptions)
        {
            // Set before any saved property values are applied, so the task starts out taking its
            // base address from the Salesforce connection and appending the relative RequestUrl
            // below.
            RequestAccessModeInternal = HttpRequestAccessMode.UrlFromConnection;
            RequestUrl = "/services/data";
        }

        

        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            // Only the license set differs from the REST task. The Salesforce task and pack types
            // are accepted, plus the universal API licenses rather than the universal task
            // licenses.
            return base.Execute(connections, varDispenser, events, log, transaction, GetLicenseTypes(LicenseType.SalesforceApiTask, LicenseType.SalesforcePack, LicenseType.None, PowerPackLicense.UniversalApiLicenses));
        }

        public string GetConnectionList()
        {
            return "Salesforce";
        }

        public bool SupportConnectionLessUrl
        {
            // False because the default access mode needs a connection to supply the base URL. A
            // bare relative path such as "/services/data" would have no host without one.
            get { return false; }
        }
    }
}
