using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Common.Licensing;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using LicenseType = TelriTor.Common.LicenseType;

namespace TelriTor.PowerPack.Task.RestApiTask
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DtsTask(
        TaskContact = "REST API Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.vendor.example/support",
        DisplayName = "ZS REST API Task",
        UITypeName = "TelriTor.PowerPack.Task.RestApiTask.RestApiTaskUI,TelriTor.PowerPack110.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502",
        TaskType = "DTS110",
        IconResource = "TelriTor.PowerPack.Resources.Task.RestApiTask.ico"
        )]
    [Guid("A8FD40B1-BC6D-4477-8DB0-0836C5303AC5")]

    public class RestApiTask : RestApiTaskBase, ISupportConnection
    {
        public RestApiTask()
            : base(RestApiTaskApiHelp.DesignOptions,RestApiTaskApiHelp.RuntimeOptions)
        {
        }
        
        /// <summary>
        /// This exposes the base's internal access mode, so the designer can change it here. The
        /// Salesforce task does not expose it and fixes it to the connection.
        /// </summary>
        [TaskProperty]
        [Description("Determines how to access Request URL")]
        [Category("Request Settings")]
        public HttpRequestAccessMode RequestAccessMode
        {
            get { return RequestAccessModeInternal; }
            set { RequestAccessModeInternal = value; }
        }

        [Description("Variable name which holds request URL")]
        [Category("Request Settings")]
        [TaskProperty]
        public string RequestUrlVariable
        {
            get { return RequestUrlVariableInternal; }
            set { RequestUrlVariableInternal = value; }
        }

        /// <summary>
        /// Executes an SSIS package task.  Called by the SSIS designer, package
        ///     runtime, or Enterprise Manager executing the package to obtain the
        ///     component's task object.
        /// </summary>
        /// <param name="connections">Connections available at execute time.
        /// Language based implementations require this parameter be cast to
        /// Microsoft.SqlServer.Dts.Runtime.Connections.</param>
        /// <param name="varDispenser">A Microsoft.SqlServer.Dts.Runtime.VariableDispenser
        /// collection available at execute time.  Language based
        /// implementations require this parameter be cast to
        /// Microsoft.SqlServer.Dts.Runtime.VariableDispenser.</param>
        /// <param name="events">A Microsoft.SqlServer.Dts.Runtime.IDTSComponentEvents
        /// interface reference used to raise events.</param>
        /// <param name="log">An Microsoft.SqlServer.Dts.Runtime.IDTSLogging interface
        /// reference for logging.</param>
        /// <returns>Success or failure of the component, as defined by
        /// Microsoft.SqlServer.Dts.Runtime.DTSExecResult.</returns>
        public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
        {
            // Licence types are passed to the shared base Execute, which applies them. Only this
            // argument differs between the REST and Salesforce tasks.
            return base.Execute(connections, varDispenser, events, log, transaction, GetLicenseTypes(LicenseType.RestApiTask, LicenseType.RestApiPack, LicenseType.None, PowerPackLicense.UniversalTaskLicenses));
        }

        public string GetConnectionList()
        {
            return "REST API";
        }

        /// <summary>
        /// This is true, so a REST request may use a full URL without selecting any connection.
        /// </summary>
        public bool SupportConnectionLessUrl
        {
            get { return true; }
        }
    }
}
