/*
 * Hosts an Amazon storage connection control, docked to fill the page, as the "General" page of a
 * connection manager form and links it to the connection held by the parent form. The constructor
 * builds the designer controls and then subscribes to the control's ValueChanged event, so each
 * edit reruns ValidateUI and refreshes the shared error text. LoadUI hands the parent's property
 * bag, cast to AmazonStorageConnection, to the control and then validates. SaveUI has the control
 * write its values back. Exceptions raised while loading or reacting to edits are shown in a
 * dialog and not rethrown.
 */
using System;
using TelriTor.AWS.Storage;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using CommonUIHelper = TelriTor.Common.UI.UIHelper;

namespace TelriTor.PowerPack.ConnectionManager.AmazonStorageConnectionManager
{
	/// <summary>
	/// ConnectionForm User Interface for AmazonStorageConnectionManagerPage
	/// </summary>
	public partial class AmazonStorageConnectionManagerPage : BaseConnectionManagerPage, IDTSPersistSupport
	{
		#region Private

		bool _InitedSuccess = false;

		private void InitCustomUI()
		{
			WireEvents();
		}

		private void WireEvents()
		{
			m_storageConnectionControl.ValueChanged += m_storageConnectionControl_ValueChanged;
		}

		private void m_storageConnectionControl_ValueChanged(object sender, EventArgs eventArgs)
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

			// A failed check reports the control's message and clears isValid through the out
			// argument. Separately, a null or empty message clears the shown error, so a pass
			// without text wipes what an earlier edit left.
			if (!m_storageConnectionControl.ValidateUI(out error))
				UIInst.SetErrorAndFlag(error, out isValid);

			if(string.IsNullOrEmpty(error))
				UIInst.SetError("");

			return isValid;
		}
		#endregion

		#region Public

		public AmazonStorageConnectionManagerPage(UIBase ui): base(ui, "General")
		{
			_InitedSuccess = true;
			InitializeComponent();
			InitCustomUI();
			_InitedSuccess = false;
		}

		/// <summary>
		/// Get The InnerConnection being used for talking to SSIS Connection Manager
		/// </summary>
		public AmazonStorageConnection InnerConnection
		{
			get { return (AmazonStorageConnection)ParentDTSForm.ConnectionPropBag; }
		}
		
		public bool LoadUI()
		{
			_InitedSuccess = true;

			try
			{
				AmazonStorageConnection con = InnerConnection;
				m_storageConnectionControl.LoadUI(con);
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
			m_storageConnectionControl.SaveUI();

		    return true;
		}

		void UpdateControlsState()
		{
			ValidateUI();
		}

		#endregion
	}
}
