/*
 * Provides an "Advanced" page that edits four string settings of the Azure storage connection held
 * by the parent form: the development storage proxy URI and the custom blob, table and queue
 * endpoints. LoadUI copies each property into its text box and SaveUI copies each text box back,
 * with no checks, so ValidateUI always reports success. Unlike the General pages, its constructor
 * takes no UI object and it wires no change events.
 */
using System.Windows.Forms;
using TelriTor.Azure.Storage;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.ConnectionManager.AzureStorageConnectionManager
{
	/// <summary>
	/// ConnectionForm User Interface for AzureStorageConnectionManagerAdvancedPage
	/// </summary>
	public partial class AzureStorageConnectionManagerAdvancedPage : BaseConnectionManagerPage, IDTSPersistSupport
	{
		public AzureStorageConnectionManagerAdvancedPage()
		{
			InitializeComponent();
			InitCustomUI();
		}

		void InitCustomUI()
		{
			this.Title = "Advanced";
		}

		public bool ValidateUI()
		{
			return true;
		}

		/// <summary>
		/// Get The InnerConnection being used for talking to SSIS Connection Manager
		/// </summary>
		public AzureStorageConnection InnerConnection
		{
			get { return (AzureStorageConnection)ParentDTSForm.ConnectionPropBag; }
		}

		public bool SaveUI()
		{
			AzureStorageConnection con = InnerConnection;
			con.DevelopmentStorageProxyUri = UriTextBox.Text;
			con.CustomBlobEndPoint = BlobEndPointTextBox.Text;
			con.CustomTableEndPoint = TableEndPointTextBox.Text;
			con.CustomQueueEndPoint = QueueEndPointTextBox.Text;

			return true;
		}

		public bool LoadUI()
		{
			AzureStorageConnection con = InnerConnection;

			UriTextBox.Text = con.DevelopmentStorageProxyUri;
			BlobEndPointTextBox.Text = con.CustomBlobEndPoint;
			TableEndPointTextBox.Text = con.CustomTableEndPoint;
			QueueEndPointTextBox.Text = con.CustomQueueEndPoint;

			UpdateControlsState();
			return true;
		}

		void UpdateControlsState()
		{
			
		}
	}
}
