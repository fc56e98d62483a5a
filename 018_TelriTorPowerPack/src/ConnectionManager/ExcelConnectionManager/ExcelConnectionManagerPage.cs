/*
 * Shows an Excel connection control, docked to fill, as the "General" page of a connection manager
 * form and binds it to the connection owned by the parent form. After the designer controls are
 * created, the page subscribes to the control's ValueChanged event, so each edit reruns ValidateUI
 * and updates the shared error text. LoadUI casts the parent's property bag to ExcelConnection,
 * loads it into the control and validates. SaveUI asks the control to save. Load and
 * change-handling exceptions are shown in a dialog.
 */
using System;
using TelriTor.Office.Excel;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using CommonUIHelper = TelriTor.Common.UI.UIHelper;

namespace TelriTor.PowerPack.ConnectionManager.ExcelConnectionManager
{
	/// <summary>
	/// ConnectionForm User Interface for ExcelConnectionManagerPage
	/// </summary>
	public partial class ExcelConnectionManagerPage : BaseConnectionManagerPage, IDTSPersistSupport
	{
		#region Private

		bool _InitedSuccess = false;

		private void InitCustomUI()
		{
			WireEvents();
		}

		private void WireEvents()
		{
			m_ExcelConnectionControl1.ValueChanged += m_ExcelConnectionControl1_ValueChanged;
		}

		private void m_ExcelConnectionControl1_ValueChanged(object sender, EventArgs eventArgs)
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

			// A failed check sets the control's message and clears isValid through the out
			// argument. A null or empty message always clears the displayed error.
			if (!m_ExcelConnectionControl1.ValidateUI(out error))
				UIInst.SetErrorAndFlag(error, out isValid);

			if(string.IsNullOrEmpty(error))
				UIInst.SetError("");

			return isValid;
		}
		#endregion

		#region Public

		public ExcelConnectionManagerPage(UIBase ui): base(ui, "General")
		{
			_InitedSuccess = true;
			InitializeComponent();
			InitCustomUI();
			_InitedSuccess = false;
		}

		/// <summary>
		/// Get The InnerConnection being used for talking to SSIS Connection Manager
		/// </summary>
		public ExcelConnection InnerConnection
		{
			get { return (ExcelConnection)ParentDTSForm.ConnectionPropBag; }
		}
		
		public bool LoadUI()
		{
			_InitedSuccess = true;

			try
			{
				ExcelConnection con = InnerConnection;
				m_ExcelConnectionControl1.LoadUI(con);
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
			// The control's return value is kept in result, but this method reports true whenever
			// the control does not throw.
			bool result = m_ExcelConnectionControl1.SaveUI();

		    return true;
		}

		void UpdateControlsState()
		{
			ValidateUI();
		}

		#endregion
        
	}
}
