/*
 * Design-time editor for the Web API destination component, following the IDtsComponentUI pattern
 * where Initialize runs before Edit. Edit hands GetForm to the base class as the factory for its
 * window. GetForm sizes and builds that window, taking its page list from GetPages, which holds a
 * single WebApiDestinationPage bound to this UI.
 */
using System;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using System.Collections.Generic;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Adapter.WebApiDestination
{
	public class WebApiDestinationUI : ComponentUIBase, IDtsComponentUI, IUITesting
	{

		public WebApiDestinationUI() {
		}

		public void Delete(IWin32Window parentWindow)
		{
		}

		public void Help(IWin32Window parentWindow)
		{
		}

		public void Initialize(IDTSComponentMetaData100 meta, IServiceProvider serviceProvider)
		{
			// Connections and variables are passed as null here because Edit supplies them later.
			InitializeInternal(meta, serviceProvider, null, null, "WebApiDestination", false);
		}

		public Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
		{
			InitializeInternal(meta, serviceProvider, connections, variables, "WebApiDestination", false);
			// Returns the form with forDebug set to true instead of showing it, so a caller can
			// drive it directly.
			return GetForm(true);
		}

		public void New(IWin32Window parentWindow)
		{
		}

		/// <summary>
		/// Delegates to the base's Edit with GetForm as the factory for the settings window.
		/// </summary>
		public bool Edit(System.Windows.Forms.IWin32Window parentWindow, Variables variables, Connections connections)
		{
			return Edit(parentWindow, variables, connections, GetForm);
		}

		private List<IDTSPage> GetPages()
		{
			// A new argument object is created on each call, so the page's flag starts as true
			// every time.
			IDTSPage pgFileOption = new WebApiDestinationPage(this, new WebApiDestinationPageArg());
			return new List<IDTSPage>() { pgFileOption };
		}

		private Form GetForm(bool forDebug)
		{
			int width = DefaultWidth + 185;
			int height = DefaultHeight + DEFAULT_SCAN_ROWS;
			return InitForm(this, GetPages, "Web API Destination", "WebApiDestination", "Writes data to a Web API (REST) endpoint.", "https://telritor.com/products/ssis-powerpack/web-api-rest-destination-ssis-component-json-csv", forDebug, width, height);
		}
	}
}
