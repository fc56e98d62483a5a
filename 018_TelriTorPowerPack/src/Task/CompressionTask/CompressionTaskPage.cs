/*
 * Edits the settings of a CompressionTask in a designer page. LoadUI copies the task's settings
 * into combo boxes, path selectors, the filter control and text fields, and SaveUI writes them
 * back; ValidateUI checks the two paths. The chosen action and archive format drive
 * OnPageActionChanged, which enables the Zip-only options, forces Archive when Tar is paired with
 * Compress, re-applies path definitions and refreshes the path watermarks. While the shared
 * _isControlLoading flag is set, the action and format change handlers return at once, so combo
 * changes made by code during construction or loading leave the path controls as they are.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Common;
using TelriTor.Common.IO;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.IO;
using TelriTor.IO.Compression;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

#endregion

namespace TelriTor.PowerPack.Task.CompressionTask
{
    public class CompressionTaskPage : BaseTaskPage, IDTSPersistSupport
    {
        /// <summary>
        /// True while the page itself fills controls; OnActionChanged and OnFormatChanged check it
        /// so that combo selection changes made by code do not reach TaskUIHelper.DeepResetParams.
        /// </summary>
        private bool _isControlLoading;
        private CloudTerms awsS3CloudTerms;

        /// <summary>
        /// Container disposed in Dispose; the designer code here adds nothing to it, so it stays
        /// null unless set elsewhere.
        /// </summary>
        private IContainer components = null;
        private Label label_Action;
        private ComboBox cbo_Action;
        private PathSelection ctl_SourcePath;
        private PathSelection ctl_TargetPath;
        private CheckBox checkBox1;
        private TabControl tabControl_Source;
        private TabPage tabPage_Source;
        private TabPage tabPage_Filter;
        private TabControl tabControl1;
        private TabPage tabPage_Target;
        private LinkLabel linkLabel_Settings;
        private FileSystemFilterControl ctl_FilterControl;
        private Label label_OverwriteOption;
        private ComboBox cbo_TargetOverwriteOption;
        private TabPage tabPage_Compression;
        private Label label_ArchiveFormat;
        private ComboBox cbo_ArchiveFormat;
        private Label label_CompressionLevel;
        private ComboBox cboCompressionLevel;
        private Label label_CompressionMethod;
        private ComboBox cboCompressionMethod;
        private Label label_ThreadsHint;
        private Label label_ParallelThreads;
        private NumericUpDown numericUpDown_threadCount;
        private TabPage tabPage_Comment;
        private Label label_Comment;
        private TextBox textBox_comment;
        private TabPage tabPage_Security;
        private Label label_EncryptionAlgorithm;
        private ComboBox cboEncryptionAlgorithm;
        private Label label_Password;
        private TextBox txt_Password;
        private Label label_LocalHeaderVerificationMode;
        private ComboBox cboLocalHeaderVerificationMode;

        /// <summary>
        /// The flag spans InitializeComponent because that method attaches the SelectedIndexChanged
        /// handlers, and setup must not run the action logic before a task is loaded.
        /// </summary>
        public CompressionTaskPage(UIBase ui) : base(ui, CompressionUIHelper.GetCaption(CompressionTaskCaption.General))
        {
            _isControlLoading = true;
            InitializeComponent();
            SetupCustomComponents();
            SetupEvents();
            _isControlLoading = false;
        }

        private void SetupCustomComponents()
        {
            awsS3CloudTerms = new CloudTerms();
            awsS3CloudTerms.SetCloudTerms("s3://", "Buckets", "objects");
        }

        private void SetupEvents()
        {
        }

        /// <summary>
        /// Each check overwrites error, so when both paths are empty only the target-path message
        /// reaches SetError; an empty error string means both paths are present and the page is
        /// valid.
        /// </summary>
        public bool ValidateUI()
        {
            string error = string.Empty;
            if (string.IsNullOrEmpty(ctl_SourcePath.GetSelectedPath()))
                error = CompressionUIHelper.GetMessage(CompressionTaskMessage.Validation_SrcPathRequired);
            if (string.IsNullOrEmpty(ctl_TargetPath.GetSelectedPath()))
                error = CompressionUIHelper.GetMessage(CompressionTaskMessage.Validation_TargetPathRequired);
            SetError(error);

            if (string.IsNullOrEmpty(error))
                return true;
            return false;
        }

        /// <summary>
        /// Returns null when no Task is attached; an InnerObject that is not a CompressionTask
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public CompressionTask InnerTask
        {
            get
            {
                if (Task != null)
                    return (CompressionTask) Task.InnerObject;
                return null;
            }
        }

        #region IDTSPersistSupport Members

        /// <summary>
        /// If InnerTask is null, the first assignment throws NullReferenceException, which the
        /// catch shows to the user before the method returns false; a partial write may have
        /// happened before any exception.
        /// </summary>
        public bool SaveUI()
        {
            try
            {
                CompressionTask p = InnerTask;

                p.Action = ActionValue;
                p.ArchiveFormat = ArchiveFormat;

                p.SourcePathConnection = ctl_SourcePath.SelectedMainConnectionId;
                p.SourcePathAccessMode = ctl_SourcePath.SelectedPathAccessMode;
                p.SourcePathValue = ctl_SourcePath.SelectedPathDirectValue;
                p.SourcePathVariable = ctl_SourcePath.SelectedPathVariable;
                p.SourcePathConnection = ctl_SourcePath.SelectedPathConnectionId;
                p.Recursive = ctl_SourcePath.SelectedRecursive;

                p.TargetPathConnection = ctl_TargetPath.SelectedMainConnectionId;
                p.TargetPathAccessMode = ctl_TargetPath.SelectedPathAccessMode;
                p.TargetPathValue = ctl_TargetPath.SelectedPathDirectValue;
                p.TargetPathVariable = ctl_TargetPath.SelectedPathVariable;
                p.TargetPathConnection = ctl_TargetPath.SelectedPathConnectionId;
                p.OverwriteAction = OverwriteActionValue;
                p.CreateMissingTargetFolder = ctl_TargetPath.SelectedCreateTargetFolder;

                SaveCompressionUI(p);

                // The filter is stored through the SourceWithFilterBase view of the task, the same
                // base type that LoadUI reads it back from with GetFilter.
                FileFilterInfo fInfo = ctl_FilterControl.SelectedFilterInfo;

                TelriTor.PowerPack.Common.SourceWithFilterBase q = p;
                if (q != null)
                {
                    q.SetFilter(fInfo);
                }

                return true;
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
            return false;
        }

        /// <summary>
        /// Copies the Advanced and Security tab values; CompressionMethod falls back to the task's
        /// current value when its combo has no selection.
        /// </summary>
        private void SaveCompressionUI(CompressionTask p)
        {
            p.EncryptionAlgorithm = EncryptionAlgorithm;
            p.CompressionMethod = CompressionMethod;
            p.CompressionLevel = CompressionLevel;
            p.LocalHeaderVerificationMode = LocalHeaderVerificationMode;
            p.Password = Password;
            p.ParallelThreads = ParallelThreads;
            p.Comment = Comment;
        }

        private string Comment
        {
            get { return textBox_comment.Text; }
            set { textBox_comment.Text = value; }
        }

        /// <summary>
        /// Each combo is filled from its enum and preselected with the stored value. The password
        /// is read through GetPassword, while SaveCompressionUI writes it back through the Password
        /// property.
        /// </summary>
        private void LoadCompressionUI(CompressionTask p)
        {
            UIHelper.LoadComboFromEnum(cboEncryptionAlgorithm, typeof (CompressionEncryptionAlgorithm), p.EncryptionAlgorithm);
            UIHelper.LoadComboFromEnum(cboCompressionMethod, typeof (CompressionMethod), p.CompressionMethod);
            UIHelper.LoadComboFromEnum(cboCompressionLevel, typeof (CompressionLevel), p.CompressionLevel);
            UIHelper.LoadComboFromEnum(cboLocalHeaderVerificationMode, typeof (CompressionHeaderVerificationMode), p.LocalHeaderVerificationMode);

            Password = p.GetPassword();
            ParallelThreads = p.ParallelThreads;
            Comment = p.Comment;
        }

        /// <summary>
        /// The designer sets no Minimum or Maximum, so NumericUpDown keeps its default range of 0
        /// to 100; a stored count outside that range makes the setter throw
        /// ArgumentOutOfRangeException, which LoadUI catches and shows.
        /// </summary>
        private int ParallelThreads
        {
            get { return (int) numericUpDown_threadCount.Value; }
            set { numericUpDown_threadCount.Value = value; }
        }

        private string Password
        {
            get { return txt_Password.Text; }
            set { txt_Password.Text = value; }
        }

        /// <summary>
        /// Unboxes SelectedValue directly, so reading it while the combo has no selection throws;
        /// this is why LoadUI fills the combo before OnPageActionChanged reads it. The getters
        /// below follow the same rule.
        /// </summary>
        private CompressionFormat ArchiveFormat
        {
            get { return (CompressionFormat) cbo_ArchiveFormat.SelectedValue; }
        }

        private CompressionLevel CompressionLevel
        {
            get { return (CompressionLevel) cboCompressionLevel.SelectedValue; }
        }

        private CompressionHeaderVerificationMode LocalHeaderVerificationMode
        {
            get { return (CompressionHeaderVerificationMode) cboLocalHeaderVerificationMode.SelectedValue; }
        }

        /// <summary>
        /// CompressionMethod names no value, so its combo is empty and the task's value is kept.
        /// </summary>
        private CompressionMethod CompressionMethod
        {
            get { return (CompressionMethod) (cboCompressionMethod.SelectedValue ?? InnerTask.CompressionMethod); }
        }

        private CompressionEncryptionAlgorithm EncryptionAlgorithm
        {
            get { return (CompressionEncryptionAlgorithm) cboEncryptionAlgorithm.SelectedValue; }
        }

        private FileOverwriteAction OverwriteActionValue
        {
            get { return (FileOverwriteAction) cbo_TargetOverwriteOption.SelectedValue; }
        }

        /// <summary>
        /// Forwards the stored path settings to PathSelection.PopulateData together with the page's
        /// variables, connections, services and placeholders, using an empty type filter, a string
        /// value type and file-system autocomplete.
        /// </summary>
        private void ControlPopulateData(PathSelection ctl, ValueAccessMode pathAccessMode, bool supportMainConnection,
            string pathVariable, string pathConnection,
            string pathValue,
            string pathMainConnection,
            bool isRecursive,
            TelriTor.Common.OverwriteAction overwriteOption,
            bool createMissingTargetFolder,
            bool supportRecursiveOption,
            bool supportCreateTargetFolder,
            bool supportOverwriteOption,
            System.Collections.Generic.Dictionary<string, string> dctPlaceholders)
        {
            string strTypeFilter = "";

            ctl.PopulateData(pathAccessMode, false, true,
                true, true, supportRecursiveOption, supportCreateTargetFolder, supportOverwriteOption,
                Variables, Connections, false, strTypeFilter, pathVariable, pathConnection, pathValue, "", isRecursive, overwriteOption, createMissingTargetFolder,
                typeof (string),
                VariableService, ConnectionService,
                Task,
                System.Windows.Forms.AutoCompleteSource.FileSystem,
                "",
                false,
                false, dctPlaceholders,
                false,
                default(FileOverwriteAction),
                true);
        }

        /// <summary>
        /// Combos are filled under the loading flag so their selection events are ignored;
        /// OnPageActionChanged is then called directly, without DeepResetParams, so the stored
        /// paths survive loading.
        /// </summary>
        public bool LoadUI()
        {
            _isControlLoading = true;
            try
            {
                CompressionTask p = InnerTask;

                UIHelper.LoadComboFromEnum(cbo_Action, typeof (CompressionAction), p.Action);
                UIHelper.LoadComboFromEnum(cbo_ArchiveFormat, typeof (CompressionFormat), p.ArchiveFormat);
                UIHelper.LoadComboFromEnum(cbo_TargetOverwriteOption, typeof (FileOverwriteAction), p.OverwriteAction);

                bool supportConn_SourcePath = true;
                bool supportConn_TargetPath = true;
                bool supportCreateTargetFolder_SourcePath = false;
                bool supportCreateTargetFolder_TargetPath = false;
                bool supportRecursive_SourcePath = true;
                bool supportRecursive_TargetPath = false;
                bool supportOverwriteOptions_SourcePath = false;
                bool supportOverwriteOptions_TargetPath = true;

                // Both supportConn flags are true, so SupportMainConnection ends up false on both
                // path controls.
                ctl_SourcePath.SupportMainConnection = !supportConn_SourcePath;
                ctl_TargetPath.SupportMainConnection = !supportConn_TargetPath;

                // The source path takes the stored Recursive flag and may recurse; the target path
                // gets false for recursion and uses the overwrite option, matching the support
                // flags above.
                ControlPopulateData(ctl_SourcePath, p.SourcePathAccessMode, supportConn_SourcePath, p.SourcePathVariable, p.SourcePathConnection, p.SourcePathValue, null, p.Recursive, TelriTor.Common.OverwriteAction.Skip, p.CreateMissingTargetFolder,
                    supportRecursive_SourcePath, supportCreateTargetFolder_SourcePath, supportOverwriteOptions_SourcePath, Placeholders);

                ControlPopulateData(ctl_TargetPath, p.TargetPathAccessMode, supportConn_TargetPath, p.TargetPathVariable, p.TargetPathConnection, p.TargetPathValue, null, false, TelriTor.Common.OverwriteAction.Skip, p.CreateMissingTargetFolder,
                    supportRecursive_TargetPath, supportCreateTargetFolder_TargetPath, supportOverwriteOptions_TargetPath, Placeholders);

                // The target browse action is set to pick folders after PopulateData has run.
                ctl_TargetPath.PathTextBoxControl.SetBrowseActionForFolderPick();
                ctl_FilterControl.SetPlaceholders(Placeholders);
                FileFilterInfo fInfo = ((TelriTor.PowerPack.Common.SourceWithFilterBase) p).GetFilter();

                ctl_FilterControl.LoadUI(fInfo, "");
                LoadCompressionUI(p);
                OnPageActionChanged();

                return true;
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
            finally
            {
                // Runs on success and failure alike, so a failed load never leaves the change
                // handlers disabled.
                _isControlLoading = false;
            }
            return false;
        }

        /// <summary>
        /// All current callers reach this with both combos already filled, since it reads
        /// ActionValue and ArchiveFormat unguarded.
        /// </summary>
        private void OnPageActionChanged()
        {
            CompressionAction action = ActionValue;
            CompressionFormat format = ArchiveFormat;

            // Only Zip enables the compression, security and comment controls, and the comment
            // also needs an action other than Decompress; for example, Zip with Decompress
            // disables only the comment box.
            textBox_comment.Enabled = action != CompressionAction.Decompress && format == CompressionFormat.Zip;
            cboCompressionLevel.Enabled = (format == CompressionFormat.Zip);
            cboEncryptionAlgorithm.Enabled = (format == CompressionFormat.Zip);
            cboLocalHeaderVerificationMode.Enabled = (format == CompressionFormat.Zip);
            txt_Password.Enabled = (format == CompressionFormat.Zip);
            cboCompressionMethod.Enabled = (format == CompressionFormat.Zip);

            // Tar with Compress shows a notice and switches the action combo to Archive. The flag
            // is raised around the switch so OnActionChanged does not reset the paths and re-enter
            // this method; the local action still holds Compress for the rest of this call.
            if (format == CompressionFormat.Tar && action == CompressionAction.Compress)
            {
                UIHelper.ShowInformation("Only compression method supported for TAR format is : " + CompressionAction.Archive);
                _isControlLoading = true;
                cbo_Action.SelectedValue = CompressionAction.Archive;
                _isControlLoading = false;
            }

            // The Settings link is hidden for every action.
            linkLabel_Settings.Visible = false;
            SetPathDefsForAction(action);

            #region Hide incorrect options

            bool hideDirectAccessTextboxValue = false;
            bool hideVarAccessTextboxValue = false;
            TaskUIHelper.HidePathAccessTextboxes(hideDirectAccessTextboxValue, hideVarAccessTextboxValue, ctl_SourcePath, ctl_TargetPath);
            #endregion

            ctl_FilterControl.RefreshUI();
            RefreshPanelAndTemplateLabels();
        }

        /// <summary>
        /// Watermarks follow the current combos. For Zip with Decompress the source shows "Enter
        /// Zip Path" and the target "Enter File or Folder". Archive, or any Tar case that is not
        /// Decompress, gives a "Directory" target. Zip with Compress gives the target "Enter Zip".
        /// </summary>
        private void RefreshPanelAndTemplateLabels()
        {
            string ArchiveOrFileOrDir = "File\\Directory";
            // Any format other than Zip is labelled "Tar".
            string ArchiveName = ArchiveFormat == CompressionFormat.Zip ? "Zip" : "Tar";
            if (ActionValue == CompressionAction.Decompress)
            {
                ArchiveOrFileOrDir = ArchiveName;
                ctl_SourcePath.SetWaterMark(string.Format("Enter {0} Path", ArchiveOrFileOrDir));
                ctl_TargetPath.SetWaterMark("Enter File or Folder");
            }
            else if (ActionValue == CompressionAction.Archive || ArchiveFormat == CompressionFormat.Tar)
            {
                ctl_SourcePath.SetWaterMark(string.Format("Enter {0} Path", ArchiveOrFileOrDir));
                ctl_TargetPath.SetWaterMark("Enter Directory");
            }
            else
            {
                ctl_SourcePath.SetWaterMark(string.Format("Enter {0} Path", ArchiveOrFileOrDir));
                ctl_TargetPath.SetWaterMark(string.Format("Enter {0}", ArchiveName));
            }
        }

        /// <summary>
        /// Both path controls get FileOrFolder browse dialogs, and the only per-action input is
        /// whether the action is Decompress; tabControl1 is passed along with the target control.
        /// </summary>
        private void SetPathDefsForAction(CompressionAction action)
        {
            bool supportConn_SourcePath = false;
            bool supportConn_TargetPath = false;
            TaskUIHelper.SetPathDefsForAction(ctl_SourcePath, true,
                ctl_TargetPath, true,
                supportConn_TargetPath, supportConn_SourcePath,
                null,
                "",
                false,
                action == CompressionAction.Decompress,
                null,
                null,
                true,
                false,
                false,
                false,
                tabControl1,
                true,
                BrowseDialogType.FileOrFolder,
                BrowseDialogType.FileOrFolder);
        }


        /// <summary>
        /// A change made by the user resets both path controls' parameters before the page is
        /// re-evaluated; any exception is shown rather than thrown back to the combo event.
        /// </summary>
        private void OnActionChanged(object sender, EventArgs e)
        {
            if (_isControlLoading)
                return;
            try
            {
                TaskUIHelper.DeepResetParams(ctl_SourcePath, ctl_TargetPath);
                OnPageActionChanged();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        private void linkLabel_Settings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }
        #endregion

        private CompressionAction ActionValue
        {
            get { return (CompressionAction) cbo_Action.SelectedValue; }
        }

        /// <summary>
        /// Handled exactly like an action change: paths are reset, then the page is re-evaluated.
        /// </summary>
        private void OnFormatChanged(object sender, EventArgs e)
        {
            if (_isControlLoading)
                return;

            try
            {
                TaskUIHelper.DeepResetParams(ctl_SourcePath, ctl_TargetPath);
                OnPageActionChanged();
            }
            catch (Exception ex)
            {
                ShowException(ex, this);
            }
        }

        /// <summary>
        /// Disposes the designer container, when present, before the base control's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. The source side holds the Source, Filter, Advanced and
        /// Security tabs in tabControl_Source, and the target side holds the Target and comment
        /// tabs in tabControl1. cbo_Action is wired to OnActionChanged, cbo_ArchiveFormat to
        /// OnFormatChanged and the hidden Settings link to its click handler, while checkBox1 is
        /// created hidden.
        /// </summary>
        private void InitializeComponent()
        {
            ctl_SourcePath = new PathSelection();
            ctl_TargetPath = new PathSelection();
            label_Action = new Label();
            cbo_Action = new ComboBox();
            checkBox1 = new CheckBox();
            tabControl_Source = new TabControl();
            tabPage_Source = new TabPage();
            tabPage_Filter = new TabPage();
            ctl_FilterControl = new FileSystemFilterControl();
            tabPage_Compression = new TabPage();
            label_ThreadsHint = new Label();
            label_ParallelThreads = new Label();
            numericUpDown_threadCount = new NumericUpDown();
            label_CompressionMethod = new Label();
            cboCompressionMethod = new ComboBox();
            label_CompressionLevel = new Label();
            cboCompressionLevel = new ComboBox();
            tabPage_Security = new TabPage();
            label_EncryptionAlgorithm = new Label();
            cboEncryptionAlgorithm = new ComboBox();
            label_Password = new Label();
            txt_Password = new TextBox();
            tabControl1 = new TabControl();
            tabPage_Target = new TabPage();
            label_OverwriteOption = new Label();
            cbo_TargetOverwriteOption = new ComboBox();
            tabPage_Comment = new TabPage();
            label_Comment = new Label();
            textBox_comment = new TextBox();
            linkLabel_Settings = new LinkLabel();
            label_ArchiveFormat = new Label();
            cbo_ArchiveFormat = new ComboBox();
            label_LocalHeaderVerificationMode = new Label();
            cboLocalHeaderVerificationMode = new ComboBox();
            tabControl_Source.SuspendLayout();
            tabPage_Source.SuspendLayout();
            tabPage_Filter.SuspendLayout();
            tabPage_Compression.SuspendLayout();
            ((ISupportInitialize) numericUpDown_threadCount).BeginInit();
            tabPage_Security.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage_Target.SuspendLayout();
            tabPage_Comment.SuspendLayout();
            SuspendLayout();
            // 
            // ctl_SourcePath
            // 
            ctl_SourcePath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ctl_SourcePath.ConnectionAccessModeLabel = null;
            ctl_SourcePath.ConnectionLabel = "Connection";
            ctl_SourcePath.CurrentConnectionTypes = null;
            ctl_SourcePath.DirectAccessModeLabel = null;
            ctl_SourcePath.DirectLabel = "Path";
            ctl_SourcePath.IsMultiLineValueEdit = false;
            ctl_SourcePath.Location = new Point(9, 9);
            ctl_SourcePath.MainConnectionLabel = "Main Connection";
            ctl_SourcePath.MinimumSize = new Size(360, 60);
            ctl_SourcePath.Mode = default(ValueAccessMode);
            ctl_SourcePath.Name = "ctl_SourcePath";
            ctl_SourcePath.PathAccessModeLable = "Path Access Mode";
            ctl_SourcePath.ShowPathForConnection = false;
            ctl_SourcePath.Size = new Size(401, 82);
            ctl_SourcePath.SupportCreateTargetFolder = false;
            ctl_SourcePath.SupportDirect = true;
            ctl_SourcePath.SupportMainConnection = false;
            ctl_SourcePath.SupportOverwriteOption = false;
            ctl_SourcePath.SupportPathConnection = true;
            ctl_SourcePath.SupportPathPlaceholder = false;
            ctl_SourcePath.SupportRecursiveOption = true;
            ctl_SourcePath.SupportSecureEdit = false;
            ctl_SourcePath.SupportVariable = true;
            ctl_SourcePath.TabIndex = 0;
            ctl_SourcePath.VariableAccessModeLabel = null;
            ctl_SourcePath.VariableLabel = "Variable";
            // 
            // ctl_TargetPath
            // 
            ctl_TargetPath.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ctl_TargetPath.ConnectionAccessModeLabel = null;
            ctl_TargetPath.ConnectionLabel = "Connection";
            ctl_TargetPath.CurrentConnectionTypes = null;
            ctl_TargetPath.DirectAccessModeLabel = null;
            ctl_TargetPath.DirectLabel = "Path";
            ctl_TargetPath.IsMultiLineValueEdit = false;
            ctl_TargetPath.Location = new Point(7, 8);
            ctl_TargetPath.MainConnectionLabel = "Main Connection";
            ctl_TargetPath.MinimumSize = new Size(360, 60);
            ctl_TargetPath.Mode = default(ValueAccessMode);
            ctl_TargetPath.Name = "ctl_TargetPath";
            ctl_TargetPath.PathAccessModeLable = "Path Access Mode";
            ctl_TargetPath.ShowPathForConnection = false;
            ctl_TargetPath.Size = new Size(403, 117);
            ctl_TargetPath.SupportCreateTargetFolder = true;
            ctl_TargetPath.SupportDirect = true;
            ctl_TargetPath.SupportMainConnection = false;
            ctl_TargetPath.SupportOverwriteOption = false;
            ctl_TargetPath.SupportPathConnection = true;
            ctl_TargetPath.SupportPathPlaceholder = false;
            ctl_TargetPath.SupportRecursiveOption = false;
            ctl_TargetPath.SupportSecureEdit = false;
            ctl_TargetPath.SupportVariable = true;
            ctl_TargetPath.TabIndex = 1;
            ctl_TargetPath.VariableAccessModeLabel = null;
            ctl_TargetPath.VariableLabel = "Variable";
            // 
            // label_Action
            // 
            label_Action.AutoSize = true;
            label_Action.Location = new Point(3, 6);
            label_Action.Name = "label_Action";
            label_Action.Size = new Size(37, 13);
            label_Action.TabIndex = 6;
            label_Action.Text = "Action";
            // 
            // cbo_Action
            // 
            cbo_Action.DropDownStyle = ComboBoxStyle.DropDownList;
            cbo_Action.FormattingEnabled = true;
            cbo_Action.Location = new Point(46, 3);
            cbo_Action.Name = "cbo_Action";
            cbo_Action.Size = new Size(304, 21);
            cbo_Action.TabIndex = 5;
            cbo_Action.SelectedIndexChanged += new EventHandler(OnActionChanged);
            // 
            // checkBox1
            // 
            checkBox1.AutoSize = true;
            checkBox1.Checked = true;
            checkBox1.CheckState = CheckState.Checked;
            checkBox1.Location = new Point(152, 33);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new Size(232, 17);
            checkBox1.TabIndex = 11;
            checkBox1.Text = "Option";
            checkBox1.UseVisualStyleBackColor = true;
            checkBox1.Visible = false;
            // 
            // tabControl_Source
            // 
            tabControl_Source.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tabControl_Source.Controls.Add(tabPage_Source);
            tabControl_Source.Controls.Add(tabPage_Filter);
            tabControl_Source.Controls.Add(tabPage_Compression);
            tabControl_Source.Controls.Add(tabPage_Security);
            tabControl_Source.Location = new Point(5, 59);
            tabControl_Source.Name = "tabControl_Source";
            tabControl_Source.SelectedIndex = 0;
            tabControl_Source.Size = new Size(427, 180);
            tabControl_Source.TabIndex = 12;
            // 
            // tabPage_Source
            // 
            tabPage_Source.Controls.Add(ctl_SourcePath);
            tabPage_Source.Location = new Point(4, 22);
            tabPage_Source.Name = "tabPage_Source";
            tabPage_Source.Padding = new Padding(3);
            tabPage_Source.Size = new Size(419, 154);
            tabPage_Source.TabIndex = 0;
            tabPage_Source.Text = "Source";
            tabPage_Source.UseVisualStyleBackColor = true;
            // 
            // tabPage_Filter
            // 
            tabPage_Filter.Controls.Add(ctl_FilterControl);
            tabPage_Filter.Location = new Point(4, 22);
            tabPage_Filter.Name = "tabPage_Filter";
            tabPage_Filter.Padding = new Padding(3);
            tabPage_Filter.Size = new Size(419, 154);
            tabPage_Filter.TabIndex = 1;
            tabPage_Filter.Text = "Filter";
            tabPage_Filter.UseVisualStyleBackColor = true;
            // 
            // ctl_FilterControl
            // 
            ctl_FilterControl.Dock = DockStyle.Fill;
            ctl_FilterControl.Location = new Point(3, 3);
            ctl_FilterControl.Name = "ctl_FilterControl";
            ctl_FilterControl.ShowAdvancedFilter = true;
            ctl_FilterControl.Size = new Size(413, 148);
            ctl_FilterControl.TabIndex = 0;
            // 
            // tabPage_Compression
            // 
            tabPage_Compression.Controls.Add(label_LocalHeaderVerificationMode);
            tabPage_Compression.Controls.Add(cboLocalHeaderVerificationMode);
            tabPage_Compression.Controls.Add(label_ThreadsHint);
            tabPage_Compression.Controls.Add(label_ParallelThreads);
            tabPage_Compression.Controls.Add(numericUpDown_threadCount);
            tabPage_Compression.Controls.Add(label_CompressionMethod);
            tabPage_Compression.Controls.Add(cboCompressionMethod);
            tabPage_Compression.Controls.Add(label_CompressionLevel);
            tabPage_Compression.Controls.Add(cboCompressionLevel);
            tabPage_Compression.Location = new Point(4, 22);
            tabPage_Compression.Name = "tabPage_Compression";
            tabPage_Compression.Padding = new Padding(3);
            tabPage_Compression.Size = new Size(419, 154);
            tabPage_Compression.TabIndex = 2;
            tabPage_Compression.Text = "Advanced";
            tabPage_Compression.UseVisualStyleBackColor = true;
            // 
            // label_ThreadsHint
            // 
            label_ThreadsHint.AutoSize = true;
            label_ThreadsHint.Location = new Point(187, 76);
            label_ThreadsHint.Name = "label_ThreadsHint";
            label_ThreadsHint.Size = new Size(51, 13);
            label_ThreadsHint.TabIndex = 27;
            label_ThreadsHint.Text = "(threads)";
            // 
            // label_ParallelThreads
            // 
            label_ParallelThreads.AutoSize = true;
            label_ParallelThreads.Location = new Point(9, 74);
            label_ParallelThreads.Name = "label_ParallelThreads";
            label_ParallelThreads.Size = new Size(83, 13);
            label_ParallelThreads.TabIndex = 26;
            label_ParallelThreads.Text = "Parallel Threads";
            // 
            // numericUpDown_threadCount
            // 
            numericUpDown_threadCount.Location = new Point(110, 70);
            numericUpDown_threadCount.Name = "numericUpDown_threadCount";
            numericUpDown_threadCount.Size = new Size(71, 20);
            numericUpDown_threadCount.TabIndex = 25;
            // 
            // label_CompressionMethod
            // 
            label_CompressionMethod.AutoSize = true;
            label_CompressionMethod.Location = new Point(9, 16);
            label_CompressionMethod.Name = "label_CompressionMethod";
            label_CompressionMethod.Size = new Size(94, 13);
            label_CompressionMethod.TabIndex = 24;
            label_CompressionMethod.Text = "Compression Method";
            // 
            // cboCompressionMethod
            // 
            cboCompressionMethod.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboCompressionMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            cboCompressionMethod.FormattingEnabled = true;
            cboCompressionMethod.Location = new Point(110, 13);
            cboCompressionMethod.Name = "cboCompressionMethod";
            cboCompressionMethod.Size = new Size(290, 21);
            cboCompressionMethod.TabIndex = 23;
            // 
            // label_CompressionLevel
            // 
            label_CompressionLevel.AutoSize = true;
            label_CompressionLevel.Location = new Point(9, 45);
            label_CompressionLevel.Name = "label_CompressionLevel";
            label_CompressionLevel.Size = new Size(96, 13);
            label_CompressionLevel.TabIndex = 20;
            label_CompressionLevel.Text = "Compression Level";
            // 
            // cboCompressionLevel
            // 
            cboCompressionLevel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboCompressionLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            cboCompressionLevel.FormattingEnabled = true;
            cboCompressionLevel.Location = new Point(110, 42);
            cboCompressionLevel.Name = "cboCompressionLevel";
            cboCompressionLevel.Size = new Size(290, 21);
            cboCompressionLevel.TabIndex = 19;
            // 
            // tabPage_Security
            // 
            tabPage_Security.Controls.Add(label_EncryptionAlgorithm);
            tabPage_Security.Controls.Add(cboEncryptionAlgorithm);
            tabPage_Security.Controls.Add(label_Password);
            tabPage_Security.Controls.Add(txt_Password);
            tabPage_Security.Location = new Point(4, 22);
            tabPage_Security.Name = "tabPage_Security";
            tabPage_Security.Padding = new Padding(3);
            tabPage_Security.Size = new Size(419, 154);
            tabPage_Security.TabIndex = 3;
            tabPage_Security.Text = "Security";
            tabPage_Security.UseVisualStyleBackColor = true;
            // 
            // label_EncryptionAlgorithm
            // 
            label_EncryptionAlgorithm.AutoSize = true;
            label_EncryptionAlgorithm.Location = new Point(9, 43);
            label_EncryptionAlgorithm.Name = "label_EncryptionAlgorithm";
            label_EncryptionAlgorithm.Size = new Size(84, 13);
            label_EncryptionAlgorithm.TabIndex = 26;
            label_EncryptionAlgorithm.Text = "Encryption Method";
            // 
            // cboEncryptionAlgorithm
            // 
            cboEncryptionAlgorithm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboEncryptionAlgorithm.DropDownStyle = ComboBoxStyle.DropDownList;
            cboEncryptionAlgorithm.FormattingEnabled = true;
            cboEncryptionAlgorithm.Location = new Point(110, 40);
            cboEncryptionAlgorithm.Name = "cboEncryptionAlgorithm";
            cboEncryptionAlgorithm.Size = new Size(292, 21);
            cboEncryptionAlgorithm.TabIndex = 25;
            // 
            // label_Password
            // 
            label_Password.AutoSize = true;
            label_Password.Location = new Point(9, 16);
            label_Password.Name = "label_Password";
            label_Password.Size = new Size(71, 13);
            label_Password.TabIndex = 24;
            label_Password.Text = "Password";
            // 
            // txt_Password
            // 
            txt_Password.Location = new Point(110, 13);
            txt_Password.Name = "txt_Password";
            txt_Password.PasswordChar = '*';
            txt_Password.Size = new Size(100, 20);
            txt_Password.TabIndex = 23;
            // 
            // tabControl1
            // 
            tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tabControl1.Controls.Add(tabPage_Target);
            tabControl1.Controls.Add(tabPage_Comment);
            tabControl1.Location = new Point(5, 250);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(426, 152);
            tabControl1.TabIndex = 13;
            // 
            // tabPage_Target
            // 
            tabPage_Target.Controls.Add(label_OverwriteOption);
            tabPage_Target.Controls.Add(cbo_TargetOverwriteOption);
            tabPage_Target.Controls.Add(ctl_TargetPath);
            tabPage_Target.Location = new Point(4, 22);
            tabPage_Target.Name = "tabPage_Target";
            tabPage_Target.Padding = new Padding(3);
            tabPage_Target.Size = new Size(418, 126);
            tabPage_Target.TabIndex = 0;
            tabPage_Target.Text = "Target";
            tabPage_Target.UseVisualStyleBackColor = true;
            // 
            // label_OverwriteOption
            // 
            label_OverwriteOption.AutoSize = true;
            label_OverwriteOption.Location = new Point(9, 100);
            label_OverwriteOption.Name = "label_OverwriteOption";
            label_OverwriteOption.Size = new Size(85, 13);
            label_OverwriteOption.TabIndex = 8;
            label_OverwriteOption.Text = "If File Exists";
            // 
            // cbo_TargetOverwriteOption
            // 
            cbo_TargetOverwriteOption.DropDownStyle = ComboBoxStyle.DropDownList;
            cbo_TargetOverwriteOption.FormattingEnabled = true;
            cbo_TargetOverwriteOption.Location = new Point(110, 96);
            cbo_TargetOverwriteOption.Name = "cbo_TargetOverwriteOption";
            cbo_TargetOverwriteOption.Size = new Size(267, 21);
            cbo_TargetOverwriteOption.TabIndex = 7;
            // 
            // tabPage_Comment
            // 
            tabPage_Comment.Controls.Add(label_Comment);
            tabPage_Comment.Controls.Add(textBox_comment);
            tabPage_Comment.Location = new Point(4, 22);
            tabPage_Comment.Name = "tabPage_Comment";
            tabPage_Comment.Padding = new Padding(3);
            tabPage_Comment.Size = new Size(418, 126);
            tabPage_Comment.TabIndex = 1;
            tabPage_Comment.Text = "Advanced";
            tabPage_Comment.UseVisualStyleBackColor = true;
            // 
            // label_Comment
            // 
            label_Comment.AutoSize = true;
            label_Comment.Location = new Point(6, 11);
            label_Comment.Name = "label_Comment";
            label_Comment.Size = new Size(54, 13);
            label_Comment.TabIndex = 17;
            label_Comment.Text = "Comment";
            // 
            // textBox_comment
            // 
            textBox_comment.Location = new Point(9, 31);
            textBox_comment.Multiline = true;
            textBox_comment.Name = "textBox_comment";
            textBox_comment.ScrollBars = ScrollBars.Both;
            textBox_comment.Size = new Size(381, 80);
            textBox_comment.TabIndex = 0;
            // 
            // linkLabel_Settings
            // 
            linkLabel_Settings.AutoSize = true;
            linkLabel_Settings.Location = new Point(367, 6);
            linkLabel_Settings.Name = "linkLabel_Settings";
            linkLabel_Settings.Size = new Size(52, 13);
            linkLabel_Settings.TabIndex = 14;
            linkLabel_Settings.TabStop = true;
            linkLabel_Settings.Text = "Settings";
            linkLabel_Settings.Visible = false;
            linkLabel_Settings.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel_Settings_LinkClicked);
            // 
            // label_ArchiveFormat
            // 
            label_ArchiveFormat.AutoSize = true;
            label_ArchiveFormat.Location = new Point(3, 33);
            label_ArchiveFormat.Name = "label_ArchiveFormat";
            label_ArchiveFormat.Size = new Size(39, 13);
            label_ArchiveFormat.TabIndex = 16;
            label_ArchiveFormat.Text = "Format";
            // 
            // cbo_ArchiveFormat
            // 
            cbo_ArchiveFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            cbo_ArchiveFormat.FormattingEnabled = true;
            cbo_ArchiveFormat.Location = new Point(46, 30);
            cbo_ArchiveFormat.Name = "cbo_ArchiveFormat";
            cbo_ArchiveFormat.Size = new Size(87, 21);
            cbo_ArchiveFormat.TabIndex = 15;
            cbo_ArchiveFormat.SelectedIndexChanged += new EventHandler(OnFormatChanged);
            // 
            // label_LocalHeaderVerificationMode
            // 
            label_LocalHeaderVerificationMode.AutoSize = true;
            label_LocalHeaderVerificationMode.Location = new Point(9, 99);
            label_LocalHeaderVerificationMode.Name = "label_LocalHeaderVerificationMode";
            label_LocalHeaderVerificationMode.Size = new Size(89, 13);
            label_LocalHeaderVerificationMode.TabIndex = 29;
            label_LocalHeaderVerificationMode.Text = "Header Verification";
            // 
            // cboLocalHeaderVerificationMode
            // 
            cboLocalHeaderVerificationMode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboLocalHeaderVerificationMode.DropDownStyle = ComboBoxStyle.DropDownList;
            cboLocalHeaderVerificationMode.FormattingEnabled = true;
            cboLocalHeaderVerificationMode.Location = new Point(110, 96);
            cboLocalHeaderVerificationMode.Name = "cboLocalHeaderVerificationMode";
            cboLocalHeaderVerificationMode.Size = new Size(290, 21);
            cboLocalHeaderVerificationMode.TabIndex = 28;
            // 
            // CompressionTaskPage
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(label_ArchiveFormat);
            Controls.Add(cbo_ArchiveFormat);
            Controls.Add(linkLabel_Settings);
            Controls.Add(tabControl1);
            Controls.Add(tabControl_Source);
            Controls.Add(label_Action);
            Controls.Add(cbo_Action);
            Controls.Add(checkBox1);
            Name = "CompressionTaskPage";
            Size = new Size(437, 450);
            tabControl_Source.ResumeLayout(false);
            tabPage_Source.ResumeLayout(false);
            tabPage_Filter.ResumeLayout(false);
            tabPage_Compression.ResumeLayout(false);
            tabPage_Compression.PerformLayout();
            ((ISupportInitialize) numericUpDown_threadCount).EndInit();
            tabPage_Security.ResumeLayout(false);
            tabPage_Security.PerformLayout();
            tabControl1.ResumeLayout(false);
            tabPage_Target.ResumeLayout(false);
            tabPage_Target.PerformLayout();
            tabPage_Comment.ResumeLayout(false);
            tabPage_Comment.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
