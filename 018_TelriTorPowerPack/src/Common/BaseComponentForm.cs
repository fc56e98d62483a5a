/*
 * Builds the editor dialog for a data flow component on top of BaseForm. It adds a General page,
 * and adds an Error Handling page only when the component's metadata has an error output. DPI
 * scaling is switched before and after the designer setup, and Dispose releases the designer
 * container.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TelriTor.PowerPack.Controls;
using TelriTor.Common.UI;
using TelriTor.Common;

namespace TelriTor.PowerPack.Common
{
	public class BaseComponentForm : BaseForm
	{
		private System.ComponentModel.IContainer components;
		public BaseComponentForm(UIBase ui, List<IDTSPage> pages, string title, string iconfile, string description, string helplink, bool testmode)
			: base(ui, pages, title, iconfile, description, helplink, testmode)
		{
			UIHelper.EnableDisableScalingBeforeInit(this, ProductCode.PowerPack, ui?.ParentAppWindow);
			InitializeComponent();
			AddPage(new ComponentGeneralView("General"));
			if (SsisHelper.GetErrorOutput(ui.Metadata) != null)
			{
				AddPage(new ComponentErrorHandlingView("Error Handling"));
			}
			UIHelper.EnableDisableScalingAfterInit(this, true, ProductCode.PowerPack);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}






		

		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}
