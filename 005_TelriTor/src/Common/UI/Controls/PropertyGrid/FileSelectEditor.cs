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
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object obj = value;
			// A null value is edited as an empty path so the dialogs get a string start point.
			if (obj == null)
			{
				obj = string.Empty;
			}
			if (_directoryMode)
			{
				string text = UIHelper.ShowBrowseDialogForFolderSelect(obj.ToString());
				// A cancelled or empty dialog result keeps the previous value.
				if (!string.IsNullOrEmpty(text))
				{
					obj = text;
				}
			}
			else
			{
				// The save flag picks the save dialog over the open dialog; it is ignored in
				// directory mode.
				string text2 = ((!_save) ? UIHelper.ShowBrowseDialogForFileSelect(obj.ToString(), "") : UIHelper.ShowBrowseDialogForFileSave(obj.ToString(), ""));
				if (!string.IsNullOrEmpty(text2))
				{
					obj = text2;
				}
			}
			return obj;
		}
	}
}
