// Written from its caller (PowerPackBrowseDialogFactory) as BrowseAzureBlob is written: the browse
// dialog over S3 (buckets and their files) through AmazonStorageHelper.
using System;
using System.Windows.Forms;
using TelriTor.AWS.Storage;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.UI.Dialogs;

namespace TelriTor.AWS.UI
{
	//Browse Dialog wrapper for Amazon S3
	public class BrowseAmazonBlob : IBrowserDialog
	{
		public string FilePath { get; set; }

		public BrowseAmazonBlob(BrowseDialogType dialogType)
		{
			this.DialogType = dialogType;
		}

		public BrowseDialogType DialogType { get; private set; }

		public DialogResult ShowDialog(string title, BrowseFormInputArg arg, out BrowseFormReturnArg returnValue)
		{
			// Stays Cancel if anything throws, so callers then get Cancel with a null returnValue.
			DialogResult result = DialogResult.Cancel;
			try
			{
				UIHelper.ShowLoading();
				BrowseFormInputArgAmazon amazonArg = (BrowseFormInputArgAmazon)arg;

				// S3File lists the files of each bucket; the folder types pick a bucket.
				var fm = new BrowseCloudStorageForm(amazonArg.Connection, new AmazonStorageHelper(), amazonArg.SelectedPath, DialogType == BrowseDialogType.S3File, false);
				result = fm.ShowDialog(arg?.Owner);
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
