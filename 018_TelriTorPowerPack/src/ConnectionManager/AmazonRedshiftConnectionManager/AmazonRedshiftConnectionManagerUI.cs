/*
 * Connects the SSIS designer to the Redshift connection editor. Initialize records the connection
 * manager under this class's name. New first tries the create-new flow and otherwise opens the
 * dialog, Edit opens the dialog directly, and Delete does nothing.
 */
using System;
using System.Collections.Generic;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Controls;
using Microsoft.DataTransformationServices.Design;
using Microsoft.SqlServer.Dts.Design;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.Connectivity;

namespace TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager
{
	using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
	public class AmazonRedshiftConnectionManagerUI : ConnectionManagerUIBase, IDtsConnectionManagerUI
	{
		
		public AmazonRedshiftConnectionManagerUI()
		{
			
		}
		
		List<IDTSPage> InitPages()
		{
			return new List<IDTSPage>()
			{
				new AmazonRedshiftConnectionManagerPage(false, this)
				
			};
		}
		
		BaseConnectionManagerForm InitForm(bool testMode)
		{
			// The form is 30 wider and 65 taller than the base defaults. MyInitForm later replaces
			// its caption with the connection type's display name.
			return (BaseConnectionManagerForm)InitForm(this, InitPages, "Connection | AWS - Redshift (TelriTor AWS PowerPack)", "AmazonRedshiftConnectionManager", "Connect to Amazon Redshift from SQL and SSIS", "http://docs.example/KnowledgeBase/Redshift/", testMode, DefaultWidth + 30, DefaultHeight + 65);
		}
		
		

		public void Initialize(ConnectionManager connectionManager, IServiceProvider serviceProvider)
		{
			// The full type name is passed as the class name, with no connections or variables.
			InitializeInternal(connectionManager, serviceProvider, null, null, "TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager.AmazonRedshiftConnectionManagerUI");
			
		}

		public bool New(IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
		{
			if (MyInitForm(connections, "Connection | AWS - Redshift (TelriTor AWS PowerPack)", connectionUIArg))
			{
				return true;
			}

			return MyInitForm(parentWindow, InitForm, null, null);
		}

		public void Delete(IWin32Window parentWindow)
		{
		}

		public bool Edit(IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg)
		{
			// Opens the same dialog as New's fallback, without fixProp or postAction.
			return MyInitForm(parentWindow, InitForm, null, null);
		}


	}
}
