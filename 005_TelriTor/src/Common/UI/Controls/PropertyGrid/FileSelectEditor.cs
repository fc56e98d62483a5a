/*
 * Property grid editor that opens a folder browser, file-open or file-save dialog, chosen by the
 * constructor flags, and returns the picked path; the parameterless constructor gives file-open
 * mode.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace TelriTor.Common.UI.Controls.PropertyGrid
{
	public class FileSelectEditor : UITypeEditor
	{
		private bool _save;

		private bool _directoryMode;

		public FileSelectEditor()
		{
		}

		public FileSelectEditor(bool save)
		{
			_save = save;
		}

		public FileSelectEditor(bool save, bool directoryMode)
		{
			_save = save;
			_directoryMode = directoryMode;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal style makes the grid show a button whose click calls EditValue.
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object path = value;
			// A null value starts the dialog with an empty path; an empty dialog result, as from a
			// cancel, returns the previous value, or an empty string when that was null.
			if (path == null)
			{
				path = string.Empty;
			}
			if (_directoryMode)
			{
				string folder = UIHelper.ShowBrowseDialogForFolderSelect(path.ToString());
				if (!string.IsNullOrEmpty(folder))
				{
					path = folder;
				}
			}
			else
			{
				string file = ((!_save) ? UIHelper.ShowBrowseDialogForFileSelect(path.ToString(), "") : UIHelper.ShowBrowseDialogForFileSave(path.ToString(), ""));
				if (!string.IsNullOrEmpty(file))
				{
					path = file;
				}
			}
			return path;
		}
	}
}
