using System;
using System.IO;
using System.Windows.Forms;
using TelriTor.Common.UI.Controls;

namespace TelriTor.Common.UI.Dialogs
{
    /// <summary>
    /// File Dialog Implementation
    /// </summary>
    public class BrowseFileName : IBrowserDialog
    {
        public string FilePath { get; set; }
        /// <summary>
        /// Dialog Type
        /// </summary>
        public BrowseDialogType DialogType
        {
            get;
            private set;
        }
        /// <summary>
        /// Filter applied to the dialog, whatever the current value.
        /// </summary>
        public string Filter;
        public bool AllowMultiSelect;
         
        /// <summary>
        /// BrowseFileName constructor
        /// </summary>
        /// <param name="saveDlg">whether to save file</param>
        /// <param name="dialogType">Browse Dialog Type</param>
        public BrowseFileName(bool saveDlg, BrowseDialogType dialogType)
        {
            _saveDlg = saveDlg;

            DialogType = dialogType;
        }
        /// <summary>
        /// Show Browse Dialog
        /// </summary>
        /// <param name="title">Title to display in dialog</param>
        /// <param name="arg">Input arguments</param>
        /// <param name="returnValue">Output results</param>
        /// <returns></returns>
        public DialogResult ShowDialog(string title, BrowseFormInputArg arg, out BrowseFormReturnArg returnValue)
        {
            FileDialog dlg=null;
            string currFilePath=null;
            string currDir=null;
            
            try
            {
                if (_saveDlg)
                    dlg = new SaveFileDialog();
                else
                    dlg = new OpenFileDialog() { Multiselect = this.AllowMultiSelect };

                // Setup failures, such as a null arg or an invalid path in Path.GetDirectoryName,
                // are swallowed so the dialog still opens with defaults.
                try
                {
                    dlg.Title = title;

                    currFilePath = arg.Value as string;


                    //InitialDirectory will not work if it has invalid path defined with FileName
                    if (!string.IsNullOrEmpty(currFilePath) && !currFilePath.Contains("*"))
                    {
                        // A semicolon marks a multi-file value written back by this dialog; it is
                        // not split, so no initial folder or file is set for it.
                        if (!currFilePath.Contains(";"))
                        {
                            currDir = Path.GetDirectoryName(currFilePath);
                            dlg.InitialDirectory = currDir;

                            if (!currFilePath.Contains("%")) //For Dynamic Path e.g. %TEMP%\%DATE%\file.txt //If environment variable present dialog does not show correct file
                                dlg.FileName = Path.GetFileName(currFilePath);

                        }
                    }

                    dlg.Filter = Filter;

                }
                catch
                {
                }
                // If arg is null, no owner is passed, but the setup block above has already failed
                // quietly on arg.Value.
                DialogResult r = dlg.ShowDialog(arg?.Owner);

                // Several selected files are returned as one semicolon-separated string, for
                // example "a.txt;b.txt"; a single selection returns just the path. On Cancel the
                // returned value is whatever FileName holds.
                if (dlg.FileNames.Length > 1)
                {
                    returnValue = new BrowseFormReturnArg(string.Join(";", dlg.FileNames).TrimEnd(';'));
                }
                else
                {
                    returnValue = new BrowseFormReturnArg(dlg.FileName);
                }
                return r;

            }
            catch (Exception)
            {
                throw;
            }
        }
        private bool _saveDlg;
    }
}
