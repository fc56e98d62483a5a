/*
 * Plugs the Amazon storage editor into the SSIS designer through IDtsConnectionManagerUI. Both New
 * and Edit call MyInitForm with a lambda over the private InitForm. That InitForm passes
 * PrepareDTSFormPages as a factory, so each form gets its own new list holding one General page.
 * New first calls MyInitForm with the connections collection, the title and the UI arguments, and
 * opens the form only when that call returns false. Delete does nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager
{
	/// <summary>
	/// ConnectionUI for AmazonStorageConnectionManager
	/// </summary>
	public class AmazonStorageConnectionManagerUI : ConnectionManagerUIBase, IDtsConnectionManagerUI
	{
		public AmazonStorageConnectionManagerUI()
		{

		}

		//This function adds Pages for single/multi Page gui
		private List<IDTSPage> PrepareDTSFormPages()
		{
			return new List<IDTSPage>(){ new AmazonStorageConnectionManagerPage(this) };
		}

		private new BaseConnectionManagerForm InitForm(bool readOnlyMode=false)
		{
			// The call resolves to the inherited InitForm overload. The form is 30 wider and 80
			// taller than the base DefaultWidth and DefaultHeight, and readOnlyMode passes through
			// unchanged.
			return (BaseConnectionManagerForm)InitForm(this, PrepareDTSFormPages, "Amazon Storage (PowerPack)", "New Amazon Storage"
				, Resources.AmazonStorageConnectionManager_Logo1, Resources.AmazonStorageConnectionManager_Logo48, readOnlyMode
				, DefaultWidth + 30, DefaultHeight+80);
		}

		#region "Implementaion IDTSConnectionManagerUI interface"

		public void Initialize(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connectionManager, IServiceProvider serviceProvider)
		{
			InitializeInternal(connectionManager, serviceProvider);
		}
		
		public bool New(IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
		{
			if (MyInitForm(connections, "Amazon Storage (PowerPack)", connectionUIArg)) return true;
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
