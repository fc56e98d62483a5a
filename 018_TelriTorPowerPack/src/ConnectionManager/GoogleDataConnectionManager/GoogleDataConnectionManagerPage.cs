using System;
using System.Linq;
using System.Windows.Forms;
using TelriTor.GoogleData.Common;
using TelriTor.GoogleData.GoogleAnalytics;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using CommonUIHelper = TelriTor.Common.UI.UIHelper;

namespace TelriTor.PowerPack.ConnectionManager.GoogleDataConnectionManager
{
	/// <summary>
	/// Written from its caller (GoogleDataConnectionManagerUI; in no part), as
	/// DynamicsCrmConnectionManagerPage is built: the Google data connection's settings (property
	/// and service type, how it signs in: a user's refresh token, with the vendor's or a custom app,
	/// or a service account's key file), read from the connection on load and written back on OK;
	/// ValidateUI asks what GoogleDataConnectionManager.Validate asks.
	/// </summary>
	public class GoogleDataConnectionManagerPage : BaseConnectionManagerPage, IDTSPersistSupport
	{
		/// <summary>
		/// The lists hold the enum values themselves, boxed, so SelectedItem casts straight back
		/// and Equals compares by value.
		/// </summary>
		readonly ComboBox cboPropertyType = Combo<GoogleAnalyticsPropertyType>("cboPropertyType");
		readonly ComboBox cboServiceType = Combo<GoogleServiceType>("cboServiceType");
		readonly ComboBox cboAuthType = Combo<GoogleAuthType>("cboAuthType");
		readonly CheckBox chkUseCustomApp = new CheckBox { Name = "chkUseCustomApp", Text = "Use own app (client id and secret)", AutoSize = true };
		readonly TextBox txtClientID = new TextBox { Name = "txtClientID" };
		readonly TextBox txtClientSecret = new TextBox { Name = "txtClientSecret", UseSystemPasswordChar = true };
		readonly TextBox txtRefreshToken = new TextBox { Name = "txtRefreshToken", UseSystemPasswordChar = true };
		readonly TextBox txtServiceAccountEmail = new TextBox { Name = "txtServiceAccountEmail" };
		readonly ComboBox cboCertificateAccessMode = Combo<CertificateAccessMode>("cboCertificateAccessMode");
		readonly TextBox txtCertificatePath = new TextBox { Name = "txtCertificatePath" };
		readonly TextBox txtDefaultProfileId = new TextBox { Name = "txtDefaultProfileId" };
		readonly CheckBox chkIgnoreSSLErrors = new CheckBox { Name = "chkIgnoreSSLErrors", Text = "Ignore SSL certificate errors", AutoSize = true };

		/// <summary>
		/// Row adds the label, then the control, so the two-column table fills one row per setting.
		/// </summary>
		public GoogleDataConnectionManagerPage(UIBase ui) : base(ui, "General")
		{
			var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			void Row(string label, Control control)
			{
				control.Dock = DockStyle.Fill;
				table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
				table.Controls.Add(control);
			}
			Row("Property type", cboPropertyType);
			Row("Service type", cboServiceType);
			Row("Authentication", cboAuthType);
			// An empty label keeps the check box in the control column.
			Row("", chkUseCustomApp);
			Row("Client id", txtClientID);
			Row("Client secret", txtClientSecret);
			Row("Refresh token", txtRefreshToken);
			Row("Service account email", txtServiceAccountEmail);
			Row("Key file kind", cboCertificateAccessMode);
			Row("Key file path or JSON", txtCertificatePath);
			Row("Default profile id(s)", txtDefaultProfileId);
			Row("", chkIgnoreSSLErrors);
			Controls.Add(table);
			// Both events recompute every enabled state, so it doesn't matter which change comes
			// first.
			cboAuthType.SelectedIndexChanged += (s, e) => UpdateControlsState();
			chkUseCustomApp.CheckedChanged += (s, e) => UpdateControlsState();
		}

		static ComboBox Combo<T>(string name)
		{
			var combo = new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList };
			// Items follow Enum.GetValues order; nothing is selected until LoadUI sets a value.
			combo.Items.AddRange(Enum.GetValues(typeof(T)).Cast<object>().ToArray());
			return combo;
		}

		/// <summary>
		/// Get The InnerConnection being used for talking to SSIS Connection Manager
		/// </summary>
		public GoogleDataConnection InnerConnection
		{
			get { return (GoogleDataConnection)ParentDTSForm.ConnectionPropBag; }
		}

		/// <summary>
		/// Equals on the enum value, so a list with nothing selected (null) counts as not a service
		/// account.
		/// </summary>
		bool ServiceAccount => GoogleAuthType.ServiceAccount.Equals(cboAuthType.SelectedItem);

		public bool LoadUI()
		{
			try
			{
				GoogleDataConnection con = InnerConnection;
				cboPropertyType.SelectedItem = con.PropertyType;
				cboServiceType.SelectedItem = con.ServiceType;
				cboAuthType.SelectedItem = con.AuthType;
				chkUseCustomApp.Checked = con.UseCustomApp;
				txtClientID.Text = con.ClientId;
				txtClientSecret.Text = con.ClientSecret;
				txtRefreshToken.Text = con.RefreshToken;
				txtServiceAccountEmail.Text = con.ServiceAccountEmail;
				cboCertificateAccessMode.SelectedItem = con.CertificateAccessMode;
				txtCertificatePath.Text = con.CertificatePath;
				txtDefaultProfileId.Text = con.DefaultProfileId;
				chkIgnoreSSLErrors.Checked = con.IgnoreSSLCertificateErrors;
				// After all values are set, since the enabled states follow the loaded sign-in
				// type and custom-app choice.
				UpdateControlsState();
				return true;
			}
			catch (Exception ex)
			{
				// A load error is shown here and reported as false rather than thrown.
				CommonUIHelper.ShowException(ex, this);
			}
			return false;
		}

		public bool SaveUI()
		{
			GoogleDataConnection con = InnerConnection;
			// Unboxing a null selection throws, so each enum list needs a selected value before
			// SaveUI.
			con.PropertyType = (GoogleAnalyticsPropertyType)cboPropertyType.SelectedItem;
			con.ServiceType = (GoogleServiceType)cboServiceType.SelectedItem;
			con.AuthType = (GoogleAuthType)cboAuthType.SelectedItem;
			con.UseCustomApp = chkUseCustomApp.Checked;
			con.ClientId = txtClientID.Text;
			con.ClientSecret = txtClientSecret.Text;
			con.RefreshToken = txtRefreshToken.Text;
			con.ServiceAccountEmail = txtServiceAccountEmail.Text;
			con.CertificateAccessMode = (CertificateAccessMode)cboCertificateAccessMode.SelectedItem;
			con.CertificatePath = txtCertificatePath.Text;
			con.DefaultProfileId = txtDefaultProfileId.Text;
			con.IgnoreSSLCertificateErrors = chkIgnoreSSLErrors.Checked;
			return true;
		}

		/// <summary>
		/// The first setting GoogleDataConnectionManager.Validate would refuse is shown as the
		/// error; none clears it.
		/// </summary>
		public bool ValidateUI()
		{
			string error = null;
			// Checks stop at the first failure, so one message shows at a time, the service type
			// first.
			if (GoogleServiceType.None.Equals(cboServiceType.SelectedItem))
				error = "Select Service type first";
			else if (!ServiceAccount && txtRefreshToken.Text.Length == 0)
				error = "RefreshToken is required.";
			else if (ServiceAccount && txtServiceAccountEmail.Text.Length == 0)
				error = "ServiceAccountEmail is required.";
			else if (ServiceAccount && txtCertificatePath.Text.Length == 0)
				error = "CertificatePath is required.";

			// Stays true unless SetErrorAndFlag clears it.
			bool isValid = true;
			if (error != null)
				UIInst.SetErrorAndFlag(error, out isValid);
			else
				UIInst.SetError("");
			return isValid;
		}

		void UpdateControlsState()
		{
			// Disabled boxes keep their text and SaveUI still writes it, so the other sign-in's
			// values survive a switch.
			chkUseCustomApp.Enabled = txtRefreshToken.Enabled = !ServiceAccount;
			txtClientID.Enabled = txtClientSecret.Enabled = !ServiceAccount && chkUseCustomApp.Checked;
			txtServiceAccountEmail.Enabled = cboCertificateAccessMode.Enabled = txtCertificatePath.Enabled = ServiceAccount;
		}
	}
}
