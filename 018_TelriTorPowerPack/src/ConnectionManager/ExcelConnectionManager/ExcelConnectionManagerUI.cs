/*
 * Registers the Excel editor with the SSIS designer through IDtsConnectionManagerUI. New and Edit
 * both call MyInitForm with a lambda over the private InitForm, which passes PrepareDTSFormPages
 * as a factory so each form gets a new list with one Excel page. New first tries MyInitForm with
 * the connections collection, the title and the arguments, and opens the form only when that call
 * returns false. Delete is empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.ConnectionManager.ExcelConnectionManager
{
	/// <summary>
	/// ConnectionUI for ExcelConnectionManager
	/// </summary>
	public class ExcelConnectionManagerUI : ConnectionManagerUIBase, IDtsConnectionManagerUI
	{
		public ExcelConnectionManagerUI()
		{

		}

		//This function adds Pages for single/multi Page gui
		private List<IDTSPage> PrepareDTSFormPages()
		{
			return new List<IDTSPage>()
				{
					new ExcelConnectionManagerPage(this),
				};
		}

		private new BaseConnectionManagerForm InitForm(bool readOnlyMode=false)
		{
			// The call binds to the inherited overload. The title equals the name New passes
			// first, and the form is 30 wider and 65 taller than the defaults.
			return (BaseConnectionManagerForm)InitForm(this, PrepareDTSFormPages, "Excel (PowerPack)", "New Excel"
				, Resources.ExcelConnectionManager_Logo1, Resources.ExcelConnectionManager_Logo48, readOnlyMode
				, DefaultWidth + 30, DefaultHeight+65);
		}

		#region "Implementaion IDTSConnectionManagerUI interface"

		public void Initialize(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connectionManager, IServiceProvider serviceProvider)
		{
			InitializeInternal(connectionManager, serviceProvider);
		}
		
		public bool New(IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
		{
			if (MyInitForm(connections, "Excel (PowerPack)", connectionUIArg)) return true;
			return MyInitForm(parentWindow,p=>InitForm(p));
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
