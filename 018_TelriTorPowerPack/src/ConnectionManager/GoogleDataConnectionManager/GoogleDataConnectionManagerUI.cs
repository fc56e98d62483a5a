/*
 * Connects the Google data editor to the SSIS designer through IDtsConnectionManagerUI. Both New
 * and Edit call MyInitForm with a lambda over the private InitForm. That InitForm passes
 * PrepareDTSFormPages as a factory, so every form creates its own list holding a single
 * GoogleDataConnectionManagerPage. New first calls MyInitForm with the connections collection, a
 * resource title and the UI arguments, and shows the form only when that call returns false.
 * Delete does nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.ConnectionManager.GoogleDataConnectionManager
{
	/// <summary>
	/// ConnectionUI for GoogleDataConnectionManager
	/// </summary>
	public class GoogleDataConnectionManagerUI : ConnectionManagerUIBase, IDtsConnectionManagerUI
	{
		public GoogleDataConnectionManagerUI()
		{

		}

		//This function adds Pages for single/multi Page gui
		private List<IDTSPage> PrepareDTSFormPages()
		{
			return new List<IDTSPage>(){ new GoogleDataConnectionManagerPage(this) };
		}
		private new BaseConnectionManagerForm InitForm(bool readOnlyMode=false)
		{
			// The edit and new titles and both images are read from Resources. The form is 30
			// wider and 50 taller than the base defaults, and readOnlyMode passes through
			// unchanged.
			return (BaseConnectionManagerForm)InitForm(this, PrepareDTSFormPages, Resources.GoogleDataConnectionManager_Edit_Title, Resources.GoogleDataConnectionManager_New_Title
				, Resources.GoogleDataConnectionManager_Logo1, Resources.GoogleDataConnectionManager_Logo48, readOnlyMode
				, DefaultWidth + 30, DefaultHeight + 50);
		}

		#region "Implementaion IDTSConnectionManagerUI interface"

		public void Initialize(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connectionManager, IServiceProvider serviceProvider)
		{
			InitializeInternal(connectionManager, serviceProvider);
		}
		
		public bool New(IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
		{
			// The name given here is the edit title, the same resource InitForm uses as its first
			// title.
			if (MyInitForm(connections, Resources.GoogleDataConnectionManager_Edit_Title, connectionUIArg)) return true;

			return MyInitForm(parentWindow,p=>InitForm(p));
		}

		public void Delete(IWin32Window parentWindow)
		{
		}

		public bool Edit(IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
		{
			return MyInitForm(parentWindow,p=>InitForm(p));
		}
		#endregion
	}
}
