/*
 * Defines the SSIS control-flow task for REST calls. It registers itself with the runtime through
 * the DtsTask attribute and exposes two request settings that read and write fields held by
 * RestApiTaskBase. Execution goes to a base overload that also receives this task's license types.
 */
#region

using System;
using Microsoft.SqlServer.Dts.Runtime;
using System.Runtime.InteropServices;
using System.ComponentModel;

using TelriTor.PowerPack.Common;
using TelriTor.Common.Ssis;
using TelriTor.Common;
#endregion

namespace TelriTor.PowerPack.Task.RestApiTask
{
	[
		Microsoft.SqlServer.Dts.Runtime.DtsTask(
			DisplayName = "ZS REST API Task", TaskType = "DTS150", IconResource = "TelriTor.PowerPack.Resources.Task.RestApiTask.ico",
			TaskContact = "REST API Task; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.example/support",
			UITypeName = "TelriTor.PowerPack.Task.RestApiTask.RestApiTaskUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
		)
	, Guid("A8FD40B1-BC6D-4477-8DB0-0836C5303AC5")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RestApiTask : TelriTor.PowerPack.Task.RestApiTask.RestApiTaskBase, ISupportConnection
	{
		/// <summary>
		/// Hands the title and description resources to the base and adds no state of its own.
		/// </summary>
		public RestApiTask() : base(AppInfo.Task.RestApiTask_Title, AppInfo.Task.RestApiTask_Desc)
		{
		}


		/// <summary>
		/// Names the single connection type this task offers through ISupportConnection.
		/// </summary>
		public string GetConnectionList() { return "WEBREQUEST"; }
		/// <summary>
		/// The property only wraps RequestAccessModeInternal, so a subclass constructor can preset
		/// the same value, as SalesforceApiTask does.
		/// </summary>
		[TaskProperty]
		[Description("Determines how to access Request URL")]
		[Category("Request Settings")]
		public HttpRequestAccessMode RequestAccessMode
		{
			get
			{
				return RequestAccessModeInternal;
			}
			set
			{
				RequestAccessModeInternal = value;
			}
		}
		[TaskProperty]
		[Description("Variable name which holds request URL")]
		[Category("Request Settings")]
		public string RequestUrlVariable
		{
			get { return RequestUrlVariableInternal; }
			set { RequestUrlVariableInternal = value; }
		}

		/// <summary>
		/// Runs the shared base pipeline, passing the license types built from this task's paid and
		/// free entries.
		/// </summary>
		public override DTSExecResult Execute(Connections connections, VariableDispenser varDispenser, IDTSComponentEvents events, IDTSLogging log, object transaction)
		{
			return Execute(connections, varDispenser, events, log, transaction, 
			GetLicenseTypes(LicenseType.RestApiTask, LicenseType.RestApiTaskFree, LicenseType.None, "~"));
		}
		/// <summary>
		/// Returns true here, while SalesforceApiTask returns false.
		/// </summary>
		public bool SupportConnectionLessUrl { get { return true; } }

	}
}
