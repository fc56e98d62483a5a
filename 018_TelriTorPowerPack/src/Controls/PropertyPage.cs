/*
 * Builds a designer page for configuring a source component from a connection picker, an endpoint
 * control and a max-rows spinner. Loading, validation and column discovery are handed to the
 * _controller object built in the constructor. The _isLoading flag is raised during construction
 * and LoadUI, so change events fired while the controls are filled are ignored. Edits go through
 * ProcessValueChange or ProcessParamButtonClick, which mark the page dirty, call ResponseSave,
 * re-run _controller.cgu with the current endpoint and error options, validate and refresh. SaveUI
 * then writes the connection, endpoint, max rows, encoded parameters and error-handling options
 * back onto the component.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Adapter.ApiSource;

using TelriTor.Common.Legacy;
using TelriTor.Deprecated.Common;
using TelriTor.PowerPack.Common.Interfaces;

using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Design;
using Microsoft.SqlServer.Dts.Runtime;

using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls.ApiTemplate;
using TelriTor.PowerPack.Common.Config;
using TelriTor.PowerPack.Common.LookupProvider.Rest;
using TelriTor.PowerPack.Class;
using TelriTor.PowerPack.Common.Extentions;
using TelriTor.PowerPack.Common.LookupProvider;
using TelriTor.PowerPack.Common.LookupProvider.CrmData;
using TelriTor.Rest;

namespace TelriTor.PowerPack.Controls
{
	public class ApiSourcePropertyPage : BaseComponentPage, IDTSPersistSupport
	{
		private RestSourcePropertyPageArg _args;
		private A.k _controller;
		/// <summary>
		/// True only while the constructor or LoadUI runs; every change handler checks it and
		/// returns at once.
		/// </summary>
		private bool _isLoading;
		private IContainer components;
		private ConnectionPicker ctlConnectionPicker;
		private Label label1;
		private Label label2;
		private NumericUpDown ctlUpdownMaxRows;
		private Panel panel2;
		private Label label3;
		private ToolTip toolTip1;
		private ApiTemplateEndPointControl ctlEpControl;
		private Panel panel3;
		private LinkLabel linkLabel1;
		private Label label4;
		private PictureBox pictureBox2;
		private Panel panel4;

		public ApiSourcePropertyPage(UIBase ui, RestSourcePropertyPageArg args)
			: base(ui,A.a.go(2239))
		{
			_args = args;

			// The field is assigned before this check, but a null argument still throws before any
			// control is built.
			if (args == null)
				throw new ArgumentNullException(A.a.go(178129));
			_isLoading = true;
			InitializeComponent();
			// Built after InitializeComponent, so the page passed in already has its controls.
			_controller = new A.k(this,_args);
			_controller.cgu();
			_isLoading = false;
		}

		public bool LoadUI()
		{
			IsDirty = false;
			_isLoading = true;
			// The finally block clears _isLoading even if fbe throws, so later edits are not
			// ignored; the method itself always returns true.
			try
			{
				_controller.fbe();
			}
			finally
			{
				_isLoading = false;
			}


			return true;
		}
		private void RefreshState()
		{
			_controller.fbc();


		}
		private void ProcessValueChange(object e, EventArgs o)
		{
			if (_isLoading)
				return;
			try
			{
				// When cha() returns true, the handler stops before showing the loading indicator
				// or marking the page dirty.
				if (_controller.cha())
					return;

				UIHelper.ShowLoading();
				IsDirty = true;
				ResponseSave();
				_controller.cgu(ctlEpControl.SelectedEndPointName, null, ApiDataWriteMode.Append, ctlEpControl.SelectedHttpErrorHandlingOptions);
				bool valid = ValidateUI();

				RefreshState();
				
				UIHelper.HideLoading();

			}
			catch (Exception ex)
			{
				// The loading indicator is hidden on both the success path and this failure path.
				UIHelper.HideLoading();
				UIHelper.ShowException(ex, this);
			}

		}
		private void ProcessParamButtonClick(object e, EventArgs o)
		{
			if (_isLoading)
				return;
			try
			{
				if (_controller.cha())
					return;

				// This path also needs chb() to return true, then shows an information message
				// before running the same steps as ProcessValueChange.
				if (!_controller.chb())
					return;


				UIHelper.ShowInformation(A.a.go(212012));
				UIHelper.ShowLoading();
				IsDirty = true;
				ResponseSave();
				_controller.cgu(ctlEpControl.SelectedEndPointName, null, ApiDataWriteMode.Append, ctlEpControl.SelectedHttpErrorHandlingOptions);
				bool valid = ValidateUI();

				RefreshState();

				UIHelper.HideLoading();

			}
			catch (Exception ex)
			{
				UIHelper.HideLoading();
				UIHelper.ShowException(ex, this);
			}

		}

		private void ctlEpControlID2_ValueChanged(object sender, EventArgs e)
		{
			ProcessValueChange(sender, e);
		}

		private void ctlEpControlID2_ParamButtonClicked(object sender, EventArgs e)
		{
			ProcessParamButtonClick(sender, e);
		}

		private void ResponseSave()
		{
			_controller.cgv();
		}

		/// <summary>
		/// Yields the selected table's name, or the endpoint name when no table is selected.
		/// </summary>
		private string rawEndPoint
		{
			get
			{
				IApiObject epObj = ctlEpControl.SelectedTable;
				if (epObj == null) return ctlEpControl.SelectedEndPointName;
				else return epObj.Name;
			}
		}

		public bool SaveUI()
		{
			// The connection is stored first, then the properties, then the error options;
			// SaveUIBase runs last, and the method always returns true.
			string connName = ctlConnectionPicker.SelectedConnectionName;

			SetConnection(connName, false);

			SetProperty(A.a.go(178221), rawEndPoint);


			SetProperty(A.a.go(161720), MaxRows);
			SetProperty(A.a.go(70043), ctlEpControl.SelectedParametersEncoded);


			SaveResponseErrorHandlingUI(ctlEpControl.SelectedHttpErrorHandlingOptions);
            if (_args.ReinitializeMetadataOnSave)
            {
                // A missing design-time component is instantiated from Metadata so
                // ReinitializeMetaData has an instance to call.
                if (this.DesigntimeComponent == null)
                    DesigntimeComponent = this.Metadata.Instantiate();

                this.DesigntimeComponent.ReinitializeMetaData();
            }


            SaveUIBase();

			return true;
		}


        

		public bool ValidateUI()
		{
			return _controller.cgz();
		}

		public bool ProvideExternalColumns(ComponentInfo info)
		{
		    bool ret = _controller.cgu(info);
		    return ret;
		}

		public override void ShowingPage()
		{
			base.ShowingPage();

			IsDirty = false;
		}
		public override void LeavingPage()
		{
			base.LeavingPage();
		}

		private void ctlConnectionPicker_SettingChanged(object sender, EventArgs e)
		{
			if (_isLoading)
				return;
			try
			{
				ValidateUI();
				IsDirty = true;
			}
			catch { }
		}

		/// <summary>
		/// The spinner allows 0 to 1,000,000,000, below int.MaxValue of 2,147,483,647, so the cast
		/// from decimal cannot overflow.
		/// </summary>
		private int MaxRows
		{
			get { return (int)ctlUpdownMaxRows.Value; }
			set { ctlUpdownMaxRows.Value = value; }
		}

		private void ctlEpControlID_ValueChanged(object sender, EventArgs e)
		{
			if (_isLoading)
				return;

			try
			{
				// Passes the event straight to the controller; any exception it throws is
				// discarded.
				_controller.cgu(sender, e);
			}
			catch (Exception ex)
			{


			}
		}

		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				TelriTor.Common.ProcessHelper.OpenZappyLink(A.a.go(56453));
			}
			catch (Exception ex)
			{
			}
		}

		private void pictureBox2_Click(object sender, EventArgs e)
		{
			try
			{
				// The picture and the link label open the same link.
				TelriTor.Common.ProcessHelper.OpenZappyLink(A.a.go(56453));
			}
			catch (Exception ex)
			{
			}
		}


		public ConnectionPicker CtlConnectionPicker
		{
			get { return ctlConnectionPicker; }
		}

		public ApiTemplateEndPointControl CtlEpControl
		{
			get { return ctlEpControl; }
		}

		public NumericUpDown CtlUpdownMaxRows
		{
			get { return ctlUpdownMaxRows; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The picker's SettingChanged and SelectedIndexChanged events lead to ProcessValueChange,
		/// SettingCancelled leads to ProcessParamButtonClick, and the endpoint control's
		/// ValueChanged goes to ctlEpControlID_ValueChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ApiSourcePropertyPage));
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.ctlUpdownMaxRows = new System.Windows.Forms.NumericUpDown();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.label4 = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.ctlConnectionPicker = new TelriTor.PowerPack.Controls.ConnectionPicker();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.ctlEpControl = new TelriTor.Common.UI.Controls.ApiTemplate.ApiTemplateEndPointControl();
			this.panel4 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.ctlUpdownMaxRows)).BeginInit();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			base.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 10);
			this.label1.Name = A.a.go(16685);
			this.label1.Size = new System.Drawing.Size(97, 13);
			this.label1.TabIndex = 26;
			this.label1.Text = A.a.go(210129);
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(299, 372);
			this.label3.Name = A.a.go(211107);
			this.label3.Size = new System.Drawing.Size(73, 13);
			this.label3.TabIndex = 66;
			this.label3.Text = A.a.go(211136);
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(131, 374);
			this.label2.Name = A.a.go(211167);
			this.label2.Size = new System.Drawing.Size(60, 13);
			this.label2.TabIndex = 65;
			this.label2.Text = A.a.go(177598);
			this.ctlUpdownMaxRows.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.ctlUpdownMaxRows.Location = new System.Drawing.Point(203, 370);
			this.ctlUpdownMaxRows.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
			this.ctlUpdownMaxRows.Name = A.a.go(211188);
			this.ctlUpdownMaxRows.Size = new System.Drawing.Size(90, 20);
			this.ctlUpdownMaxRows.TabIndex = 64;
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.ctlConnectionPicker);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = A.a.go(13898);
			this.panel2.Size = new System.Drawing.Size(696, 53);
			this.panel2.TabIndex = 37;
			this.panel3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.panel3.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel3.Controls.Add(this.linkLabel1);
			this.panel3.Controls.Add(this.label4);
			this.panel3.Controls.Add(this.pictureBox2);
			this.panel3.Location = new System.Drawing.Point(373, 6);
			this.panel3.Name = A.a.go(17129);
			this.panel3.Size = new System.Drawing.Size(320, 42);
			this.panel3.TabIndex = 69;
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.Location = new System.Drawing.Point(84, 22);
			this.linkLabel1.Name = A.a.go(56497);
			this.linkLabel1.Size = new System.Drawing.Size(216, 13);
			this.linkLabel1.TabIndex = 2;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = A.a.go(212242);
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(84, 4);
			this.label4.Name = A.a.go(12297);
			this.label4.Size = new System.Drawing.Size(190, 13);
			this.label4.TabIndex = 1;
			this.label4.Text = A.a.go(212325);
			this.pictureBox2.Image = (System.Drawing.Image)componentResourceManager.GetObject(A.a.go(56712));
			this.pictureBox2.Location = new System.Drawing.Point(2, 1);
			this.pictureBox2.Name = A.a.go(56753);
			this.pictureBox2.Size = new System.Drawing.Size(75, 38);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox2.TabIndex = 0;
			this.pictureBox2.TabStop = false;
			this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
			this.ctlConnectionPicker.AddCreateNew = false;
			this.ctlConnectionPicker.ConnectionTypes = "";
			this.ctlConnectionPicker.DropDownWidth = 400;
			this.ctlConnectionPicker.Location = new System.Drawing.Point(116, 5);
			this.ctlConnectionPicker.Name = A.a.go(16652);
			this.ctlConnectionPicker.Size = new System.Drawing.Size(252, 25);
			this.ctlConnectionPicker.TabIndex = 27;
			this.ctlConnectionPicker.SettingChanged += new System.EventHandler(this.ctlEpControlID2_ValueChanged);
			this.ctlConnectionPicker.SettingCancelled += new System.EventHandler(this.ctlEpControlID2_ParamButtonClicked);
			this.ctlConnectionPicker.SelectedIndexChanged += new System.EventHandler(this.ProcessValueChange);
			this.toolTip1.AutoPopDelay = 100000;
			this.toolTip1.InitialDelay = 500;
			this.toolTip1.ReshowDelay = 100;
			this.ctlEpControl.DefaultWriteOperation = ApiDataWriteMode.Append;
			this.ctlEpControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlEpControl.HideErrorHandlingOptions = false;
			this.ctlEpControl.HideOperation = true;
			this.ctlEpControl.HideValidationPanel = false;
			this.ctlEpControl.Location = new System.Drawing.Point(0, 53);
			this.ctlEpControl.Name = A.a.go(211407);
			this.ctlEpControl.ShowVariableHelp = false;
			this.ctlEpControl.Size = new System.Drawing.Size(696, 354);
			this.ctlEpControl.TabIndex = 0;
			this.ctlEpControl.TableMode = true;
			this.ctlEpControl.ValueChanged += new System.EventHandler(this.ctlEpControlID_ValueChanged);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel4.Location = new System.Drawing.Point(0, 407);
			this.panel4.Name = A.a.go(13879);
			this.panel4.Size = new System.Drawing.Size(696, 23);
			this.panel4.TabIndex = 67;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			base.Controls.Add(this.label2);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.ctlUpdownMaxRows);
			base.Controls.Add(this.ctlEpControl);
			base.Controls.Add(this.panel4);
			base.Controls.Add(this.panel2);
			base.Name = A.a.go(212404);
			base.Size = new System.Drawing.Size(696, 430);
			((System.ComponentModel.ISupportInitialize)(this.ctlUpdownMaxRows)).EndInit();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
namespace A
{
	/// <summary>
	/// Holds no state; its only member is an empty constructor.
	/// </summary>
	internal sealed class l
	{
	
		public l()
		{
		}
	}
}
