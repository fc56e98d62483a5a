/*
 * Opens a cloud storage browse form for the Azure connection in the input argument and returns the
 * path chosen there. Any exception is shown to the user, gives a null return value and leaves the
 * result at Cancel.
 */
using System;
using System.Windows.Forms;
using TelriTor.Azure.Storage;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.UI.Dialogs;

namespace TelriTor.Azure.UI
{
	//Browse Dialog wrapper for Azure Blob
	public class BrowseAzureBlob : IBrowserDialog
	{
		public string FilePath { get; set; }

		public BrowseAzureBlob(BrowseDialogType dialogType)
		{
			this.DialogType = dialogType;
		}

		public BrowseDialogType DialogType { get; private set; }

		public DialogResult ShowDialog(string title, BrowseFormInputArg arg, out BrowseFormReturnArg returnValue)
		{
			DialogResult result = DialogResult.Cancel;
			try
			{
				UIHelper.ShowLoading();
				// An argument of another type fails this cast and ends in the catch block.
				BrowseFormInputArgAzure azureArg = (BrowseFormInputArgAzure)arg;

				var fm = new BrowseCloudStorageForm(azureArg.Connection, new AzureStorageHelper(-1, -1, -1, -1), azureArg.SelectedPath, true, false);
				result = fm.ShowDialog(arg?.Owner);
				// This is set whichever button closed the form, so Cancel still returns the form's
				// current path.
				returnValue = new BrowseFormReturnArg(fm.SelectedPath);
			}
			catch (Exception ex)
			{
				returnValue = null;
				UIHelper.ShowException(ex, this, null);
			}
			finally
			{
				UIHelper.HideLoading();
			}
			return result;

		}

	}
}
