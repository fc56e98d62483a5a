using System;
using System.Windows.Forms;
using TelriTor.Common;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.UI.Dialogs;
using TelriTor.IO.Ftp;

namespace TelriTor.IO.UI
{
	/// <summary>
	/// Browse FTP Directory or File
	/// </summary>
	public class BrowseFtpFile : IBrowserDialog
	{
		public string FilePath { get; set; }
		/// <summary>
		/// Gets or sets the type of the dialog.
		/// </summary>
		/// <value>The type of the dialog.</value>
		public BrowseDialogType DialogType { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="BrowseFtpFile"/> class.
		/// </summary>
		/// <param name="dialogType">Type of the dialog.</param>
		public BrowseFtpFile(BrowseDialogType dialogType)
		{
			DialogType = dialogType;
		}


		/// <summary>
		/// Any exception, including a failed cast when arg is not BrowseFormInputArgFtp, yields
		/// Cancel with a null returnValue.
		/// </summary>
		public DialogResult ShowDialog(string title, BrowseFormInputArg arg, out BrowseFormReturnArg returnValue)
		{
			DialogResult result = DialogResult.Cancel;
			try
			{
				UIHelper.ShowLoading();
				BrowseFormInputArgFtp args = (BrowseFormInputArgFtp)arg;

				bool isDirectory = DialogType == BrowseDialogType.Directory;

				BrowseCloudStorageForm frmBrowser = new BrowseCloudStorageForm(args.Connection, new FtpStorageHelper(), args.SelectedPath, isDirectory: isDirectory);
				result = frmBrowser.ShowDialog(args?.Owner);
				// This is set even when the user cancels, so callers must check the returned
				// result.
				returnValue = new BrowseFormReturnArg(frmBrowser.SelectedPath);

			}
            catch (Exception)
            {
				returnValue = null;
				return DialogResult.Cancel;
			}
            finally
            {
				// Runs on every path, so the loading indicator is hidden after errors too.
				UIHelper.HideLoading();
			}

			

			return result;
		}
	}
}
