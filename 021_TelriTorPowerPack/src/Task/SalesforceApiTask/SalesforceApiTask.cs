/*
 * Adapts the REST task base to one API. The constructor switches the request URL to come from a
 * connection and presets a relative describe path. GetConnectionList names the one connection type
 * offered, and Execute runs the shared base pipeline with this task's own license types.
 */
using TelriTor.PowerPack.Common;
using System;
using System.ComponentModel;

using Microsoft.SqlServer.Dts.Runtime;
using System.Runtime.InteropServices;

using TelriTor.PowerPack.Task.RestApiTask;
using TelriTor.Common;


namespace TelriTor.PowerPack.Task.SalesforceApiTask
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[
		Microsoft.SqlServer.Dts.Runtime.DtsTask(
			DisplayName = "ZS Salesforce API Task", TaskType = "DTS150", IconResource = "TelriTor.PowerPack.Resources.Task.SalesforceApiTask.ico",
			TaskContact = "Salesforce API Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
			UITypeName = "TelriTor.PowerPack.Task.SalesforceApiTask.SalesforceApiTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
		)
	, Guid("6B0928FE-A69D-44A4-9E3E-82BFACC8D60E")]
	public class SalesforceApiTask : RestApiTaskBase, ISupportConnection
	{
		public SalesforceApiTask() : base(AppInfo.Task.SalesforceApiTask_Title, AppInfo.Task.SalesforceApiTask_Desc)
		{
			// These assignments run in the constructor, so every new instance starts in connection
			// mode with the describe path below.
			RequestAccessModeInternal = HttpRequestAccessMode.UrlFromConnection;
			RequestUrl = "/services/data/v26.0/sobjects/Account/describe";
		}
		public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
		{
			return Execute(connections, varDispenser, events, log, transaction
			, GetLicenseTypes(
				LicenseType.SalesforceApiTask, LicenseType.SalesforceApiTaskFree, LicenseType.None, "~"));
		}

		/// <summary>
		/// Returns only this one connection type, unlike the generic REST task's web-request type.
		/// </summary>
		public string GetConnectionList()
		{
			return "SalesforceConnection";
		}

		/// <summary>
		/// Returns false here, while RestApiTask returns true.
		/// </summary>
		public bool SupportConnectionLessUrl { get { return false; } }
	}
}
