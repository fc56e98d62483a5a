/*
 * Connects the Azure storage editor to the SSIS designer via IDtsConnectionManagerUI. New and Edit
 * both reach MyInitForm with a lambda around the private InitForm. That InitForm hands
 * PrepareDTSFormPages over as a factory, so every form builds a fresh one-page list. New tries
 * MyInitForm with the connections collection, the title and the arguments first, and shows the
 * form only if that call returns false. Delete is empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Properties;

namespace TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager
{
	/// <summary>
	/// ConnectionUI for AzureStorageConnectionManager
	/// </summary>
	public class AzureStorageConnectionManagerUI : ConnectionManagerUIBase, IDtsConnectionManagerUI
	{
		public AzureStorageConnectionManagerUI()
		{

		}

		//This function adds Pages for single/multi Page gui
		private List<IDTSPage> PrepareDTSFormPages()
		{
			return new List<IDTSPage>(){ new AzureStorageConnectionManagerPage(this) };
		}

		private new BaseConnectionManagerForm InitForm(bool readOnlyMode=false)
		{
			// The call binds to the inherited overload. The title matches the name New passes to
			// MyInitForm, and the form is 50 wider and 100 taller than the defaults.
			return (BaseConnectionManagerForm)InitForm(this, PrepareDTSFormPages, "Azure Blob Storage (PowerPack)","New Azure Storage"
				, Resources.AzureStorageConnectionManager_Logo1, Resources.AzureStorageConnectionManager_Logo48, readOnlyMode
				, DefaultWidth + 50, DefaultHeight+100);
		}

		#region "Implementaion IDTSConnectionManagerUI interface"

		public void Initialize(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connectionManager, IServiceProvider serviceProvider)
		{
			InitializeInternal(connectionManager, serviceProvider);
		}
		
		public bool New(IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
		{
			if (MyInitForm(connections, "Azure Blob Storage (PowerPack)", connectionUIArg)) return true;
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
