    /*
     * Hosts an Azure storage connection control, docked to fill the page, as the "General" page of
     * a connection manager form and ties it to the connection object owned by the parent form.
     * After the designer controls are built, the page listens to the control's ValueChanged event,
     * so every edit reruns ValidateUI and updates the shared error text on the UI object. LoadUI
     * passes the parent's property bag, cast to AzureStorageConnection, into the control and
     * validates it. SaveUI lets the control write its fields back. Errors during load or change
     * handling appear in a dialog instead of propagating.
     */
    using System;
    using TelriTor.Azure.Storage;
	using TelriTor.PowerPack.Common;
	using TelriTor.PowerPack.Controls;
	using CommonUIHelper = TelriTor.Common.UI.UIHelper;

	namespace TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager
	{
		/// <summary>
		/// ConnectionForm User Interface for AzureStorageConnectionManagerPage
		/// </summary>
		public partial class AzureStorageConnectionManagerPage : BaseConnectionManagerPage, IDTSPersistSupport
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

				// If the control fails the check, its message is shown and isValid becomes false
				// through the out argument. A null or empty message, whatever the result, clears
				// the displayed error.
				if (!m_storageConnectionControl.ValidateUI(out error))
					UIInst.SetErrorAndFlag(error, out isValid);

				if(string.IsNullOrEmpty(error))
					UIInst.SetError("");

				return isValid;
			}
			#endregion

			#region Public

			public AzureStorageConnectionManagerPage(UIBase ui): base(ui, "General")
			{
				_InitedSuccess = true;
				InitializeComponent();
				InitCustomUI();
				_InitedSuccess = false;
			}

			/// <summary>
			/// Get The InnerConnection being used for talking to SSIS Connection Manager
			/// </summary>
			public AzureStorageConnection InnerConnection
			{
				// This is an explicit cast, so a property bag of another type throws
				// InvalidCastException. When it is read inside LoadUI, that exception is caught
				// and shown.
				get { return (AzureStorageConnection)ParentDTSForm.ConnectionPropBag; }
			}

			public bool LoadUI()
			{
				_InitedSuccess = true;

				try
				{
					AzureStorageConnection con = InnerConnection;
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
