/*
 * Places a Dynamics CRM connection control, docked to fill, as the "General" page of a connection
 * manager form and connects it to the connection kept by the parent form. Once the designer
 * controls exist, the page subscribes to the control's ValueChanged event, so each change reruns
 * ValidateUI and refreshes the error text held by the UI object. LoadUI gives the property bag,
 * cast to DynamicsCrmConnection, to the control and then validates. SaveUI makes the control store
 * its values. Exceptions from loading or edits are displayed, not rethrown.
 */
using System;
using TelriTor.Crm.DynamicsCrm;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using CommonUIHelper = TelriTor.Common.UI.UIHelper;

namespace TelriTor.PowerPack.ConnectionManager.DynamicsCrmConnectionManager
{
	/// <summary>
	/// ConnectionForm User Interface for DynamicsCrmConnectionManagerPage
	/// </summary>
	public partial class DynamicsCrmConnectionManagerPage : BaseConnectionManagerPage, IDTSPersistSupport
	{
		#region Private

		bool _InitedSuccess = false;

		private void InitCustomUI()
		{
			WireEvents();
		}

		private void WireEvents()
		{
			m_ssrsControl1.ValueChanged += m_ssrsControl1_ValueChanged;
		}

		private void m_ssrsControl1_ValueChanged(object sender, EventArgs eventArgs)
		{
			try
			{
				ValidateUI();
            }
			catch (Exception ex)
			{
				CommonUIHelper.ShowException(ex, this);
			}
		}

		public bool ValidateUI()
		{
			bool isValid = true;
			string error;

			// On failure the control's message is set and isValid is cleared via the out argument.
			// A null or empty message clears the shown error, even after a failure.
			if (!m_ssrsControl1.ValidateUI(out error))
				UIInst.SetErrorAndFlag(error, out isValid);

			if(string.IsNullOrEmpty(error))
				UIInst.SetError("");

			return isValid;
		}
		#endregion

		#region Public

		public DynamicsCrmConnectionManagerPage(UIBase ui): base(ui, "General")
		{
			_InitedSuccess = true;
			InitializeComponent();
			InitCustomUI();
			_InitedSuccess = false;
		}

		/// <summary>
		/// Get The InnerConnection being used for talking to SSIS Connection Manager
		/// </summary>
		public DynamicsCrmConnection InnerConnection
		{
			get { return (DynamicsCrmConnection)ParentDTSForm.ConnectionPropBag; }
		}
		
		public bool LoadUI()
		{
			_InitedSuccess = true;

			try
			{
				DynamicsCrmConnection con = InnerConnection;
				m_ssrsControl1.LoadUI(con);
				// Validation runs only after the control has been loaded from the connection, so
				// the first error shown reflects the stored values.
				UpdateControlsState();
				return true;
			}
			catch (Exception ex)
			{
				CommonUIHelper.ShowException(ex, this);
			} 
			finally
			{
				_InitedSuccess = false;
			}
			
			return false;
		}

		public bool SaveUI()
		{
			m_ssrsControl1.SaveUI();

		    return true;
		}

		void UpdateControlsState()
		{
			ValidateUI();
		}

		#endregion
	}
}
