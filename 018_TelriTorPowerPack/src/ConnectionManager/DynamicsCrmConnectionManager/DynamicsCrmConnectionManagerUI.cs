/*
 * Exposes the Dynamics CRM editor to the SSIS designer through IDtsConnectionManagerUI. Both New
 * and Edit go through MyInitForm with a lambda over the private InitForm, which gives
 * PrepareDTSFormPages as a factory so each form gets its own single-page list. New first calls
 * MyInitForm with the connections collection, the resource edit title and the arguments, and opens
 * the form only when that returns false. Delete does nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.ConnectionManager.DynamicsCrmConnectionManager
{
	/// <summary>
	/// ConnectionUI for DynamicsCrmConnectionManager
	/// </summary>
	public class DynamicsCrmConnectionManagerUI : ConnectionManagerUIBase, IDtsConnectionManagerUI
	{
		public DynamicsCrmConnectionManagerUI()
		{

		}

		//This function adds Pages for single/multi Page gui
		private List<IDTSPage> PrepareDTSFormPages()
		{
			return new List<IDTSPage>(){ new DynamicsCrmConnectionManagerPage(this) };
		}

		private new BaseConnectionManagerForm InitForm(bool readOnlyMode=false)
		{
			// The titles and images come from Resources, and the size is 170 wider and 120 taller
			// than the base defaults.
			return (BaseConnectionManagerForm)InitForm(this, PrepareDTSFormPages, Resources.DynamicsCrmConnectionManager_Edit_Title,Resources.ConnectionManagerExt_New_Title
				, Resources.DynamicsCrmConnectionManager_Logo1, Resources.DynamicsCrmConnectionManager_Logo48, readOnlyMode
				, DefaultWidth + 170, DefaultHeight+120);
		}

		#region "Implementaion IDTSConnectionManagerUI interface"

		public void Initialize(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connectionManager, IServiceProvider serviceProvider)
		{
			// This uses the six-argument InitializeInternal, passing three nulls and true, where
			// the other editors here pass only the two interface arguments.
			InitializeInternal(connectionManager, serviceProvider, null, null, null, true);
		}
		
		public bool New(IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
		{
			if (MyInitForm(connections, Resources.DynamicsCrmConnectionManager_Edit_Title, connectionUIArg)) return true;

			return MyInitForm(parentWindow, p=>InitForm(p));
		}

		public void Delete(IWin32Window parentWindow)
		{
		}

		public bool Edit(IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
		{
			return MyInitForm(parentWindow, p=>InitForm(p));
		}
		#endregion
	}
}
