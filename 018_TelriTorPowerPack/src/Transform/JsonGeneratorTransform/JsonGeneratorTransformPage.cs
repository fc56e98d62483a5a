/*
 * Provides the designer page where a generator transform's output is configured for one of three
 * formats, JSON, XML or CSV, chosen by GenArg.Format, and where the input-to-document mapping is
 * edited. LoadUI reads stored properties into the controls, builds sample data tables for each
 * attached pipeline input and hands a map to the mapping designer. SaveUI writes the controls back
 * as properties, serializes the map to XML and reinitializes the component metadata. The designer
 * calls back into the PreviewFile overloads, which copy the current options into the generator
 * arguments before each preview or validation. The UIInitialising flag makes those callbacks and
 * several event handlers return early while controls are being filled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Data.MapFile;
using TelriTor.Common.UI;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.PowerPack.Transform.CsvGeneratorTransform;
using TelriTor.PowerPack.Transform.GeneratorTransform;
using TelriTor.PowerPack.Transform.XmlGeneratorTransform;

namespace TelriTor.PowerPack.Transform.JsonGeneratorTransform
{
    /// <summary>
    /// The public LoadUI, SaveUI and ValidateUI methods carry the page's state to and from the
    /// component's properties; the rest is private plumbing for the controls, the mapping designer
    /// and the header/footer column pickers. Outside the controls, the page keeps only the format
    /// argument, the init flag, the culture-warning flag, the sample tables and the two picker load
    /// counters.
    /// </summary>
    public class JsonGeneratorTransformPage : BaseComponentPage, IDTSPersistSupport
    {
        #region Fields

        public const string PageTitle = "JSON Generate Transform";

        /// <summary>
        /// Supplies the output format through its Format value, which every format-dependent branch
        /// on the page reads; it is assigned only in the constructor.
        /// </summary>
        private GeneratorTransformPropertyPageArg GenArg;

        /// <summary>
        /// True while controls are being built or filled; PreviewFile(object, EventArgs) and the
        /// selection handlers return at once when it is set, so loading a combo does not trigger a
        /// live preview or validation.
        /// </summary>
        private bool UIInitialising;

        /// <summary>
        /// Passed by reference to UIHelper.ShowCultureInfoWarning, so that helper can read and
        /// update it across calls.
        /// </summary>
        private bool CultureHasWarning;

        /// <summary>
        /// Sample tables keyed by the id read from each input's Map_Input_Id custom property;
        /// rebuilt from scratch by LoadInputDatasets and read by the callbacks that the map
        /// receives.
        /// </summary>
        private Dictionary<int, DataTable> dataTables;

        /// <summary>
        /// Counts how many times the header column picker has been loaded; zero means it has never
        /// been filled, and LoadHeaderFooterColumnCombo takes its selection from stored input
        /// properties only on that first load.
        /// </summary>
        private int currentRow;

        /// <summary>
        /// Same counter for the footer column picker; PreviewFile and SaveRowHeaderFooterColumns
        /// reload both pickers only while this and currentRow are both zero.
        /// </summary>
        private int currentCol;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// One combo serves all three formats: it is filled from CsvOutputMode, XmlOutputMode or
        /// JsonOutputMode depending on the format, and its SelectedIndexChanged event drives a live
        /// preview.
        /// </summary>
        private System.Windows.Forms.ComboBox ddlOutputMode;
        private System.Windows.Forms.Label lblOutputMode;
        private TelriTor.Common.UI.Controls.MappingDesigner.MappingDesigner mappingDesigner1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpMapping;
        private System.Windows.Forms.TabPage tpOptions;
        /// <summary>
        /// Labelled for omitting null properties and stored as the DoNotOutputNullProperty option;
        /// SyncUI also enables cbTrimName only while this box is checked.
        /// </summary>
        private System.Windows.Forms.CheckBox cbOmitColHeader;
        private System.Windows.Forms.CheckBox cbTrimValues;
        private System.Windows.Forms.Panel pnlXmlOptions;
        private System.Windows.Forms.Label lblNamespaceInfo;
        private TelriTor.Common.UI.Controls.WaterMarkTextBox txtNamespace;
        private System.Windows.Forms.Label lblNamespace;
        private System.Windows.Forms.CheckBox cbOmitXmlDec;
        private System.Windows.Forms.TextBox txtRootElement;
        private System.Windows.Forms.Label lblRootElement;
        private System.Windows.Forms.Label lblEncodingType;
        private System.Windows.Forms.ComboBox ddlEncTypes;
        private System.Windows.Forms.Label lblDateFormat;
        private System.Windows.Forms.ComboBox dateFormat;
        private System.Windows.Forms.Label lblCultureInfo;
        private System.Windows.Forms.Label lblCulture;
        private System.Windows.Forms.ComboBox cbCultures;
        private System.Windows.Forms.TextBox txtRootPrefix;
        private System.Windows.Forms.Label lblRootPrefix;
        private System.Windows.Forms.LinkLabel lnkRootPrefixHelp;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblAttrCheckInfo;
        private System.Windows.Forms.Panel frameClientConn;
        private System.Windows.Forms.Panel ConnectionFrame;
        private TelriTor.PowerPack.Controls.ConnectionPicker clientConnectionPicker1;
        private System.Windows.Forms.Label lblConnection;
        private System.Windows.Forms.TabPage tpDatafilter;
        private System.Windows.Forms.RadioButton rbColRowHeaderFooter;
        private System.Windows.Forms.RadioButton rbStaticHeaderFooter;
        private System.Windows.Forms.Label lblHeaderFooterInfo;
        private System.Windows.Forms.Panel pnlColumnHeaderFooter;
        private System.Windows.Forms.Label lblHeaderColumn;
        private System.Windows.Forms.Label lblFooterColumn;
        private System.Windows.Forms.Panel pnlStaticHeaderFooter;
        /// <summary>
        /// Header and footer column pickers: each item's value is used as an input column lineage
        /// ID and its Tag as the stored text; once loaded, index 0 is a &lt;None&gt; item whose
        /// value is 0.
        /// </summary>
        private System.Windows.Forms.ComboBox footerRowDefCnt;
        private System.Windows.Forms.ComboBox headerRowDefCnt;
        private System.Windows.Forms.CheckBox cbOpenNextFile;
        private System.Windows.Forms.CheckBox cbFolderCreate;
        private System.Windows.Forms.TabPage tpPlaceholders;
        private TelriTor.Common.UI.Controls.InfoPanel infoPanel1;
        private System.Windows.Forms.Label lblRowFooter;
        private System.Windows.Forms.Label lblRowHeader;
        private TelriTor.Common.UI.Controls.InfoPanel infoPanelHeaderFooter;
        private TelriTor.Common.UI.Controls.PathTextBox txtRowFooter;
        private TelriTor.Common.UI.Controls.PathTextBox txtRowHeader;
        private System.Windows.Forms.Label lblRowDefCnt;
        /// <summary>
        /// Holds the indent width that is saved as JsonIndentSpaceCount for every format; it is
        /// visible only when SyncUI finds a mode that uses it.
        /// </summary>
        private System.Windows.Forms.NumericUpDown indentedNumericUpDown;
        private System.Windows.Forms.ComboBox ddlXmlStandalone;
        private System.Windows.Forms.Label lblXmlStandalone;
        private System.Windows.Forms.LinkLabel lnkWhatAbout;
        private System.Windows.Forms.GroupBox gbCsvOptions;
        private System.Windows.Forms.Label lblColDelim;
        private TelriTor.Common.UI.Controls.InfoPanel infoPanelCsv;
        private System.Windows.Forms.CheckBox ckAlwaysQuote;
        private System.Windows.Forms.CheckBox ckColHeader;
        private System.Windows.Forms.Label lblRowDelim;
        private System.Windows.Forms.ComboBox TxtColDelim;
        private System.Windows.Forms.ComboBox TxtRowDelim;
        private System.Windows.Forms.CheckBox ckQuoteAroundVals;
        private System.Windows.Forms.CheckBox cbSelfClose;
        private System.Windows.Forms.CheckBox cbTrimName;
        private System.Windows.Forms.LinkLabel lnkJsonLink;
        private System.Windows.Forms.LinkLabel lnkCsvLink;
        private System.Windows.Forms.Label lblEncoding3;
        private System.Windows.Forms.Label lblEncoding;
        private System.Windows.Forms.Label lblEncoding2;
        private System.Windows.Forms.ComboBox cbEncoding;
        private System.Windows.Forms.CheckBox cbIgnoreStaticAttrNullChk;
        private System.Windows.Forms.TabPage tpNotes;
        private TelriTor.Common.UI.Controls.InfoPanel infoPanelNotes;

        #endregion Fields
        /// <summary>
        /// Construction only builds the controls and wires the designer callbacks; stored
        /// properties are not read until LoadUI. UIInitialising stays true across
        /// InitializeComponent and Init, so events raised while the designer code sets control
        /// values are ignored.
        /// </summary>
        public JsonGeneratorTransformPage(GeneratorTransformPropertyPageArg arg)
        {
            this.GenArg = arg;
            this.UIInitialising = true;
            InitializeComponent();

            Init();
            this.UIInitialising = false;

        }

        private void Init()
        {
            // C# picks the PreviewFile overload that matches each hook's delegate type; the
            // FilePreviewEventArgs and FileValidationEventArgs overloads pass validate as true,
            // while the MapInfo overload passes false.
            mappingDesigner1.SetPreviewArgs = PreviewFile;
            mappingDesigner1.SetExtendedProperties = ApplyExtendedProperties;
            mappingDesigner1.SetValidateArgs = PreviewFile;
            mappingDesigner1.SetMapInfoArgs = PreviewFile;
            txtRowHeader.HideBrowseAction();
            txtRowFooter.HideBrowseAction();
            // The tips text carries a $NODE-PATH$ token: XML and CSV replace it with their own
            // term, and JSON leaves the text as it was loaded from resources.
            if (IsXmlInput)
            {
                infoPanel1.Message = infoPanel1.Message.Replace("$NODE-PATH$", "DOC-PATH");                 
            }

            if (IsCsvInput)
            {
                infoPanel1.Message = infoPanel1.Message.Replace("$NODE-PATH$", "COL-NAME");                 
            }
        }

        /// <summary>
        /// Each format test compares the fixed GenArg.Format, so the three properties are mutually
        /// exclusive and at most one of them is true.
        /// </summary>
        private bool IsJsonInput
        {
            get { return this.GenArg.Format == FileFormat.Json; }
        }

        private bool IsCsvInput
        {
            get { return this.GenArg.Format == FileFormat.Csv; }
        }

        private bool IsXmlInput
        {
            get { return this.GenArg.Format == FileFormat.Xml; }
        }

        #region Events
        

        /// <summary>
        /// Handler for ddlOutputMode.SelectedIndexChanged: refreshes the designer's live preview,
        /// then reruns SyncUI because the new mode changes the results of
        /// ShouldAddMultiDatasetMapAttributes and ShouldShowExpFetchlbl. Exceptions are shown to
        /// the user rather than propagated out of the combo event.
        /// </summary>
        private void PreviewFile(object sender, EventArgs e)
        {
            if (this.UIInitialising) return;

            try
            {
                mappingDesigner1.RefreshLivePreview();
                SyncUI();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        /// <summary>
        /// Validation and preview requests both take the full CsvGenArgs path with validate true,
        /// so the one-row cap in PreviewFile(MapInfo, bool) applies to them.
        /// </summary>
        private void PreviewFile(FileValidationEventArgs e)
        {
            PreviewFile(e.GenArgs, validate: true);
        }

        private void PreviewFile(FilePreviewEventArgs e)
        {
            PreviewFile(e.GenArgs, validate: true);
        }

        /// <summary>
        /// Map-info requests skip the generator settings and only set the dataset flags, with
        /// validate false, so no row cap is applied.
        /// </summary>
        private void PreviewFile(MapInfo e)
        {
            PreviewFile(e, false);
        }

        /// <summary>
        /// Applies the row cap and the single-dataset setting to the map before the designer runs
        /// it. Each mode read is guarded by a format check, because ddlOutputMode holds values of
        /// the current format's enum only.
        /// </summary>
        private void PreviewFile(MapInfo e, bool validate)
        {
            // When validating in the per-row modes (JSON LinesInSingleFile, and XML or CSV
            // EachRowToSingleFile), the main dataset is capped at one row for that run.
            if (this.GenArg.Format == FileFormat.Json && validate)
            {
                if (jsonOutputMode == JsonOutputMode.LinesInSingleFile)
                {
                    e.MainDataset.Limit = 1;
                }
            }
            if (this.GenArg.Format == FileFormat.Xml && validate)
            {
                if (xmlOutputMode == XmlOutputMode.EachRowToSingleFile)
                {
                    e.MainDataset.Limit = 1;
                }
            }
            if (this.GenArg.Format == FileFormat.Csv && validate)
            {
                if (csvOutputMode == CsvOutputMode.EachRowToSingleFile)
                {
                    e.MainDataset.Limit = 1;
                }
            }
            // For XML OneDatasetPerFileInXmlContent and JSON ObjInSingleFile, the map is marked
            // single-dataset and pointed at the first table in the dictionary's enumeration order.
            // dataTables is null until LoadInputDatasets has run, which is why both null and empty
            // are guarded.
            if (ShouldAddMultiDatasetMapAttributes(GenArg))
            {
                e.IsSingleDataset = true;
                if (dataTables != null && dataTables.Count > 0)
                {
                    e.SetCurrentDatasetTable(dataTables.Values.First());
                }
            }
            else
            {
                e.IsSingleDataset = false;
            }
        }

        /// <summary>
        /// Copies every option that affects the generated output from the controls into the
        /// generator arguments, then finishes with the map-level settings from PreviewFile(MapInfo,
        /// bool). Options shared by all formats come first, followed by one block per format.
        /// </summary>
        private void PreviewFile(CsvGenArgs e, bool validate)
        {
            e.DatetimeFormat = Format;
            e.Culture = GetSelectedCultureName();

            if (!IsCsvInput)
                e.DoNotOutputNullProperty = DoNotOutputNullProperty;

            // Fills the column pickers if they have never been loaded, so that HeaderText and
            // FooterText below reflect the stored selection instead of empty combos.
            if (DetailRowHeaderFooter && currentRow == 0 && currentCol == 0)
                LoadDetailRowHeaderFooterControls(true);

            e.UseRowLevelHeaderFooter = DetailRowHeaderFooter;

            // JSON: the Array and Lines modes allow multi-content output, and the header/footer
            // mode flag is true for CSharpTypes and ArrayInSingleFile. The has-header and
            // has-footer flags are true only when the selected picker item has non-empty Tag text.
            if (this.GenArg.Format == FileFormat.Json)
            {
                if (jsonOutputMode == JsonOutputMode.ArrayInSingleFile)
                {
                    e.JsonSupportMultiContent = true;
                }
                else if (jsonOutputMode == JsonOutputMode.LinesInSingleFile)
                {
                    e.JsonSupportMultiContent = true;
                }
                else
                {
                    e.JsonSupportMultiContent = false;
                }

                CsvGenArgs.SetHeaderFooterArg(e, ReplacePlaceHolders(RowHeader, false), ReplacePlaceHolders(RowFooter, false), jsonOutputMode == JsonOutputMode.CSharpTypes || jsonOutputMode == JsonOutputMode.ArrayInSingleFile, DetailRowHeaderFooter
                    , !string.IsNullOrEmpty(HeaderText), !string.IsNullOrEmpty(FooterText)
                    , HeaderText, FooterText
                );
            }
            // XML: root, prefix, declaration, standalone, namespaces and encoding are passed
            // through. Multi-content is forced off except in EachRowToSingleFile and
            // SingleDocumentMultiLines, where it is left as it came in; only
            // SingleDocumentMultiLines sets the header/footer mode flag.
            if (this.GenArg.Format == FileFormat.Xml)
            {
                e.XmlRootElement = SelectedRootElement;
                e.XmlPrefix = SelectedRootElementPrefix;
                e.DoNotOutputXmlDeclaration = SelectedDoNotOutputDeclaration;
                e.IgnoreStaticAttributeForEmptyNestedPropertyCheck = cbIgnoreStaticAttrNullChk.Checked;
                e.XmlStandalone = SelectedXmlStandalone;
                e.XmlNameSpaces = NameSpaces;
                e.SetEncoding(SelectedEncodingType, SelectedEncodingName);
                if (xmlOutputMode != XmlOutputMode.EachRowToSingleFile &&
                    xmlOutputMode != XmlOutputMode.SingleDocumentMultiLines)
                {
                    e.JsonSupportMultiContent = false;
                }

                CsvGenArgs.SetHeaderFooterArg(e, ReplacePlaceHolders(RowHeader, false), ReplacePlaceHolders(RowFooter, false), xmlOutputMode == XmlOutputMode.SingleDocumentMultiLines, DetailRowHeaderFooter
                    , !string.IsNullOrEmpty(HeaderText), !string.IsNullOrEmpty(FooterText)
                    , HeaderText, FooterText
                );
            }
            // CSV: the delimiters are passed as raw combo text, including brace tokens such as
            // {TAB}. Multi-content is forced off except in CommaSeparated and EachRowToSingleFile,
            // and only CommaSeparated sets the header/footer mode flag.
            if (this.GenArg.Format == FileFormat.Csv)
            {
                e.Columndelimiter = TxtColDelim.Text;
                e.Rowdelimiter = TxtRowDelim.Text;
                e.QuotesAroundValue = ckQuoteAroundVals.Checked;
                e.FirstRowHasColumnNames = ckColHeader.Checked;
                e.AlwaysQuoteRegardlessDataType = ckAlwaysQuote.Checked;
                e.SetEncoding(SelectedEncodingType, SelectedEncodingName);

                if (csvOutputMode != CsvOutputMode.CommaSeparated &&
                    csvOutputMode != CsvOutputMode.EachRowToSingleFile)
                {
                    e.JsonSupportMultiContent = false;
                }

                CsvGenArgs.SetHeaderFooterArg(e, ReplacePlaceHolders(RowHeader, false), ReplacePlaceHolders(RowFooter, false), csvOutputMode == CsvOutputMode.CommaSeparated, DetailRowHeaderFooter
                    , !string.IsNullOrEmpty(HeaderText), !string.IsNullOrEmpty(FooterText)
                    , HeaderText, FooterText
                );
            }

            // Applied last, so the multi-dataset modes always end with multi-content on; for
            // example, XML OneDatasetPerFileInXmlContent is first set to false above and then to
            // true here.
            if (ShouldAddMultiDatasetMapAttributes(GenArg))
            {
                e.JsonSupportMultiContent = true;
            }

            PreviewFile(e.MapInfo, validate);
        }

        private string NameSpaces
        {
            get { return txtNamespace.Text; }
        }

        #endregion
        public override void ShowingPage()
        {
            base.ShowingPage();
        }

        /// <summary>
        /// Returns the culture value stored in the selected ListItem, or an empty string when
        /// nothing is selected or the selected item is not a ListItem.
        /// </summary>
        private string GetSelectedCultureName()
        {
            var culture = cbCultures.SelectedItem as ListItem;
            if (culture != null)
                return (string)culture.Value;
            return "";
        }
        /// <summary>
        /// Fills every control from stored properties. The output-mode combo is loaded first
        /// because LoadMapping, LoadInputDatasets and SyncUI all read the mode, and LoadMapping
        /// runs before SyncUI because the indent visibility depends on the designer's dataset
        /// count. The finally block clears UIInitialising even if loading throws.
        /// </summary>
        public bool LoadUI()
        {
            try
            {
                UIInitialising = true;

                if (this.GenArg.Format == FileFormat.Xml)
                {
                    LoadXmlOutputOptions();

                }
                else if (this.GenArg.Format == FileFormat.Json)
                {
                    LoadJsonOutputOptions();
                }
                else if (this.GenArg.Format == FileFormat.Csv)
                {
                    LoadCsvOutputOptions();
                }

                if (HasConnectionSupport())
                {
                    ConnectionFrame.Visible = true;
                    PopulateClientConnections();
                }
                else
                {
                    ConnectionFrame.Visible = false;
                }


                // The encoding type defaults to UTF8. The separate encoding-name list is offered
                // only for XML and CSV, and its labels and combo are hidden for JSON, whose stored
                // EncodingName SaveUI never rewrites.
                EncodingType encoding = this.GetProperty(PropKeys.EncodingType, EncodingType.UTF8);

                UIHelper.LoadComboFromEnum(ddlEncTypes, typeof(EncodingType), encoding);

                var supportEncodingDropdown = IsXmlInput || IsCsvInput;

                if (supportEncodingDropdown)
                {
                    string encName = GetProperty(PropKeys.EncodingName, "");
                    UIHelper.LoadComboFromListItem(cbEncoding, CommonUtil.GetEncodings(), encName, -1);
                }

                lblEncoding.Visible = supportEncodingDropdown;
                lblEncoding2.Visible = supportEncodingDropdown;
                lblEncoding3.Visible = supportEncodingDropdown;
                cbEncoding.Visible = supportEncodingDropdown;


                // The indent count defaults to 0 and is loaded for every format. Self-close is
                // loaded only for JSON and trim-names only for non-CSV formats, so otherwise those
                // boxes keep their designer state.
                indentedNumericUpDown.Value = GetProperty(PropKeys.JsonIndentSpaceCount, 0);
                cbOmitColHeader.Checked = GetProperty(PropKeys.DoNotOutputNullProperty, false);
                if (IsJsonInput)
                {
                    cbSelfClose.Checked = GetProperty(PropKeys.XmlSelfCloseElem, false);
                }
                if (!IsCsvInput)
                {
                    cbTrimName.Checked = GetProperty(PropKeys.TrimWhitespace, false);
                }

                cbTrimValues.Checked = GetProperty(PropKeys.TrimValues, false);
                // The date format combo is editable, so any stored string is shown as its text
                // even when it is not one of the preset formats.
                string datetimeFormat = GetProperty(PropKeys.DatetimeFormat, Defaults.dateTimeFormat);
                UIHelper.LoadDateFormats(dateFormat);
                dateFormat.Text = datetimeFormat;

                string culture = GetProperty(PropKeys.CultureName, "");
                UIHelper.LoadCultures(cbCultures, culture);
                // Sets the detail radio button before the final LoadDetailRowHeaderFooterControls
                // call picks a panel from it. The CheckedChanged event this can raise is ignored
                // because UIInitialising is still set.
                LoadRowHeaderFooterOptions();
                LoadMapping();
                LoadCultureWarning();
                SyncUI();

                // Called with reloadColumns false, so it only swaps panels; the column pickers are
                // filled later, when PreviewFile or a save finds them unloaded.
                LoadDetailRowHeaderFooterControls();


            }
            finally
            {
                this.UIInitialising = false;

            }

            return true;
            
        }

        /// <summary>
        /// Attaches the same Placeholders list and ReadVariable resolver to both text boxes that
        /// LoadMapping later hands to the mapping designer.
        /// </summary>
        private void LoadRowHeaderFooterOptions()
        {
            DetailRowHeaderFooter = GetProperty(PropKeys.DetailRowHeaderFooter, false);
            RowHeader = GetProperty(PropKeys.RowHeader, "");
            RowFooter = GetProperty(PropKeys.RowFooter, "");
            txtRowHeader.SetPlaceholders(Placeholders, ReadVariable, null);
            txtRowFooter.SetPlaceholders(Placeholders, ReadVariable, null);
        }


        /// <summary>
        /// Backed by rbColRowHeaderFooter alone: true means the header and footer come from input
        /// columns, and false means they come from the static text boxes.
        /// </summary>
        private bool DetailRowHeaderFooter
        {
            get
            {
                return rbColRowHeaderFooter.Checked;
            }
            set { rbColRowHeaderFooter.Checked = value; }
        }

        /// <summary>
        /// Returns the selected header column's value as an int, or 0 when nothing is selected,
        /// which equals the value of the &lt;None&gt; item.
        /// </summary>
        private int _preConvertRowDefCntForRowHeader
        {
            get
            {
                if (headerRowDefCnt.SelectedIndex < 0) return 0;
                return (int)headerRowDefCnt.SelectedValue;
            }
        }

        /// <summary>
        /// Returns the text stored on the selected header item's Tag; it is empty when nothing is
        /// selected or the item has no Tag, which makes the has-header flag false in PreviewFile.
        /// </summary>
        private string HeaderText
        {
            get
            {
                if (headerRowDefCnt.SelectedIndex < 0) return "";
                var tagText = (headerRowDefCnt.SelectedItem as ListItem);
                if (tagText != null && tagText.Tag != null)
                    return tagText.Tag.ToString();

                return "";
            }
        }

        private string FooterText
        {
            get
            {
                if (footerRowDefCnt.SelectedIndex < 0) return "";
                ListItem listItem = (footerRowDefCnt.SelectedItem as ListItem);
                if (listItem != null && listItem.Tag != null)
                    return listItem.Tag.ToString();

                return "";
            }
        }

        /// <summary>
        /// Indent width as an int; the setter throws ArgumentOutOfRangeException for values outside
        /// the control's range of 0 to 100000000.
        /// </summary>
        private int indentLength
        {
            get
            {
                return (int)indentedNumericUpDown.Value;
            }
            set
            {
                indentedNumericUpDown.Value = value;
            }
        }

        private int _preConvertRowDefCntForRowFooter
        {
            get
            {
                if (footerRowDefCnt.SelectedIndex < 0) return 0;
                return (int)footerRowDefCnt.SelectedValue;
            }
        }
        string RowHeader
        {
            get { return txtRowHeader.Text; }
            set { txtRowHeader.Text = value; }
        }
        string RowFooter
        {
            get { return txtRowFooter.Text; }
            set { txtRowFooter.Text = value; }
        }

        /// <summary>
        /// The static text is saved in both modes, so it survives a switch to column mode; the
        /// column selections are written to input properties only in column mode.
        /// </summary>
        private void SaveRowHeaderFooterOptions()
        {
            SetProperty(PropKeys.DetailRowHeaderFooter, DetailRowHeaderFooter);
            SetProperty(PropKeys.RowHeader, RowHeader);
            SetProperty(PropKeys.RowFooter, RowFooter);
            if (DetailRowHeaderFooter)
            {
                SaveRowHeaderFooterColumns();
            }
        }

        /// <summary>
        /// Loads connections of every type into the picker with the current connection preselected,
        /// then restores the create-new-file and create-folder flags, both of which default to
        /// false.
        /// </summary>
        private void PopulateClientConnections()
        {
            string connectionType = ConnectionTypes.All;

            clientConnectionPicker1.LoadConnections(connectionType, ConnectionService, Connections, GetConnection(), true, true, "", "", "");

            this.cbOpenNextFile.Checked = GetProperty(PropKeys.CreateNewFile, false);
            this.cbFolderCreate.Checked = GetProperty(PropKeys.CreateFolder, false);

        }

        /// <summary>
        /// Saves the picker's connection id together with the two file flags; SaveUI calls this
        /// only when the component supports connections.
        /// </summary>
        private void SaveConnections()
        {
            this.SetConnection(clientConnectionPicker1.SelectedConnectionId, true, MapProp.ConnectionSection, MapProp.ConnectionName);
            this.SetProperty(PropKeys.CreateNewFile, cbOpenNextFile.Checked);
            this.SetProperty(PropKeys.CreateFolder, cbFolderCreate.Checked);
        }

        #region Json Output
        private bool cbFolderCreateIsChecked
        {
            get { return cbFolderCreate.Checked; }
            set { cbFolderCreate.Checked = value; }
        }

        private bool cbOpenNextFileIsChecked
        {
            get { return cbOpenNextFile.Checked; }
            set { cbOpenNextFile.Checked = value; }
        }

        #endregion
        #region Csv Output

        /// <summary>
        /// CSV defaults are EachRowToSingleFile mode, quoting of each value on and ckColHeader on.
        /// The same ckColHeader value is stored under DoNotOutputColHeader here and passed to the
        /// generator as FirstRowHasColumnNames in PreviewFile.
        /// </summary>
        private void LoadCsvOutputOptions()
        {
            UIHelper.LoadComboFromEnum(ddlOutputMode, typeof(CsvOutputMode), GetProperty<CsvOutputMode>(PropKeys.OutputMode, CsvOutputMode.EachRowToSingleFile));
            TxtColDelim.Text = this.GetProperty(PropKeys.ColDelimiter, Defaults.ColumnDelimiter);
            TxtRowDelim.Text = this.GetProperty(PropKeys.RowDelimiter, Defaults.RowDelimiter);

            ckQuoteAroundVals.Checked = GetProperty(PropKeys.QuoteEachValues, true);
            ckAlwaysQuote.Checked = GetProperty(PropKeys.AlwaysQuote, false);
            ckColHeader.Checked = GetProperty(PropKeys.DoNotOutputColHeader, true);


        }

        /// <summary>
        /// Mirror of LoadCsvOutputOptions: each key written here is read back there with the
        /// defaults shown in that method.
        /// </summary>
        private void SaveCsvOutputOptions()
        {
            this.SetProperty(PropKeys.OutputMode, csvOutputMode);
            this.SetProperty(PropKeys.ColDelimiter, TxtColDelim.Text);
            this.SetProperty(PropKeys.RowDelimiter, TxtRowDelim.Text);
            this.SetProperty(PropKeys.QuoteEachValues, ckQuoteAroundVals.Checked);
            this.SetProperty(PropKeys.AlwaysQuote, ckAlwaysQuote.Checked);
            this.SetProperty(PropKeys.DoNotOutputColHeader, ckColHeader.Checked);
        }

        #endregion

        #region Xml Output

        /// <summary>
        /// XML defaults are EachRowToSingleFile mode, Defaults.rootElement as the root name and an
        /// empty standalone value, which matches the blank first item of the standalone combo.
        /// </summary>
        private void LoadXmlOutputOptions()
        {
            UIHelper.LoadComboFromEnum(ddlOutputMode, typeof(XmlOutputMode), GetProperty<XmlOutputMode>(PropKeys.OutputMode, XmlOutputMode.EachRowToSingleFile));

            txtNamespace.Text = GetProperty(PropKeys.XmlNamespaces, "");

            txtRootElement.Text = GetProperty(PropKeys.RootElement, Defaults.rootElement);

            txtRootPrefix.Text = GetProperty(PropKeys.RootElementPrefix, "");

            cbOmitXmlDec.Checked = GetProperty(PropKeys.OmitXmlDeclaration, false);



            ddlXmlStandalone.Text = GetProperty(PropKeys.Standalone, "");
            cbIgnoreStaticAttrNullChk.Checked = GetProperty(PropKeys.IgnoreStaticAttrNullChk, false);
            


        }

        /// <summary>
        /// JSON stores only its output mode here; its other options are saved in the common part of
        /// SaveUI.
        /// </summary>
        private void SaveJsonOutputOptions()
        {
            SetProperty(PropKeys.OutputMode, jsonOutputMode);
        }
        #endregion
        #region Json Output

        /// <summary>
        /// JSON defaults to LinesInSingleFile when no mode has been stored.
        /// </summary>
        private void LoadJsonOutputOptions()
        {
            UIHelper.LoadComboFromEnum(ddlOutputMode, typeof(JsonOutputMode), GetProperty<JsonOutputMode>(PropKeys.OutputMode, JsonOutputMode.LinesInSingleFile));

        }


        #endregion


        /// <summary>
        /// Derives every visibility and enabled state from the format, the output mode, the
        /// checkboxes and the designer's datasets, so it can be rerun after any change with no
        /// other bookkeeping.
        /// </summary>
        private void SyncUI()
        {
            pnlXmlOptions.Visible = this.GenArg.Format == FileFormat.Xml;
            lblAttrCheckInfo.Visible = this.GenArg.Format == FileFormat.Xml;
            gbCsvOptions.Visible = this.GenArg.Format == FileFormat.Csv;

            cbTrimValues.Visible = !(this.GenArg.Format == FileFormat.Csv);
            cbOmitColHeader.Visible = !(this.GenArg.Format == FileFormat.Csv);

            cbIgnoreStaticAttrNullChk.Visible = this.GenArg.Format == FileFormat.Xml;
            // Enabling is chained: cbIgnoreStaticAttrNullChk follows cbTrimName, and cbTrimName
            // follows cbOmitColHeader further down, which is why both checkboxes' change handlers
            // rerun this method.
            cbIgnoreStaticAttrNullChk.Enabled = cbTrimName.Checked;

            cbTrimName.Visible = !(this.GenArg.Format == FileFormat.Csv);
            lnkJsonLink.Visible = !(this.GenArg.Format == FileFormat.Csv);
            cbSelfClose.Visible = this.GenArg.Format == FileFormat.Json;
            lnkCsvLink.Visible = this.GenArg.Format == FileFormat.Json;
            // The connection row is shown only for components that implement IStreamWriter, and
            // the rest of the page stays disabled until the picker holds a valid selection.
            if (HasConnectionSupport())
            {
                ConnectionFrame.Visible = true;
                frameClientConn.Enabled = clientConnectionPicker1.IsSelectionValid;
            }
            else
            {
                ConnectionFrame.Visible = false;
            }

            // Indent controls appear in the multi-dataset modes, or in the array-style modes when
            // the map has exactly one dataset. For example, JSON ArrayInSingleFile with two
            // datasets hides the indent box, and with one dataset it shows it.
            bool shouldShowPlusMinusExpand = ShouldAddMultiDatasetMapAttributes(GenArg);

            bool shouldShowExpFetchlbl = ShouldShowExpFetchlbl(GenArg);

            lblRowDefCnt.Visible = shouldShowPlusMinusExpand || shouldShowExpFetchlbl;
            cbTrimName.Enabled = cbOmitColHeader.Checked;
            indentedNumericUpDown.Visible = shouldShowPlusMinusExpand || shouldShowExpFetchlbl;
        }

        /// <summary>
        /// True only for XML OneDatasetPerFileInXmlContent and JSON ObjInSingleFile, so CSV never
        /// qualifies. The format test comes first, so the mode cast is evaluated only for the
        /// matching enum.
        /// </summary>
        private bool ShouldAddMultiDatasetMapAttributes(GeneratorTransformPropertyPageArg e)
        {
            if (e.Format == FileFormat.Xml && xmlOutputMode == XmlOutputMode.OneDatasetPerFileInXmlContent) return true;
            if (e.Format == FileFormat.Json && jsonOutputMode == JsonOutputMode.ObjInSingleFile) return true;

            return false;
        }

        /// <summary>
        /// Counts datasets in the designer's current map (0 while no map is loaded, so this returns
        /// false before LoadMapping) and accepts only a count of exactly one.
        /// </summary>
        private bool ShouldShowExpFetchlbl(GeneratorTransformPropertyPageArg e)
        {
            int datasetCount = 0;
            if (mappingDesigner1.MapInfo != null)
            {
                datasetCount = mappingDesigner1.MapInfo.Datasets.Count;
            }

            if (e.Format == FileFormat.Xml && (xmlOutputMode == XmlOutputMode.SingleDocumentMultiLines && datasetCount == 1)) return true;
            if (e.Format == FileFormat.Json && ((jsonOutputMode == JsonOutputMode.CSharpTypes || jsonOutputMode == JsonOutputMode.ArrayInSingleFile) && datasetCount == 1)) return true;
            if (e.Format == FileFormat.Csv && (csvOutputMode == CsvOutputMode.CommaSeparated && datasetCount == 1)) return true;

            return false;
        }

        /// <summary>
        /// Writes format-specific options, then connection settings, then options shared by all
        /// formats, then the serialized map and the header/footer settings. It always returns true;
        /// the checks live in ValidateUI.
        /// </summary>
        public bool SaveUI()
        {
            if (this.GenArg.Format == FileFormat.Xml)
            {
                SaveXmlOutputOptions();

            }
            if (this.GenArg.Format == FileFormat.Json)
            {
                SaveJsonOutputOptions();
            }
            if (this.GenArg.Format == FileFormat.Csv)
            {
                SaveCsvOutputOptions();
            }
            if (HasConnectionSupport())
            {
                SaveConnections();
            }
            #region Common

            // The encoding name is saved only for XML and CSV, matching where LoadUI shows its
            // combo; the indent count is saved for every format.
            SetProperty(PropKeys.EncodingType, SelectedEncodingType);
            if (IsXmlInput || IsCsvInput)
                SetProperty(PropKeys.EncodingName, SelectedEncodingName);
            SetProperty(PropKeys.JsonIndentSpaceCount, this.indentLength);

            // The null-property, trim-name and trim-value flags are not saved for CSV, whose
            // controls SyncUI hides, and the self-close flag is saved only for JSON.
            if (!IsCsvInput)
            {
                SetProperty(PropKeys.DoNotOutputNullProperty, DoNotOutputNullProperty);
                if (IsJsonInput)
                {
                    SetProperty(PropKeys.XmlSelfCloseElem, SelectedSelfClose);
                }
                SetProperty(PropKeys.TrimWhitespace, SelectedTrimNames);
                SetProperty(PropKeys.TrimValues, SelectedTrimValues);
                
            }
            SetProperty(PropKeys.DatetimeFormat, Format);
            SetProperty(PropKeys.CultureName, GetSelectedCultureName());

            // The designer's current map, including any edits made on the page, becomes the stored
            // MappingXml.
            MapInfo updatedMap = mappingDesigner1.MapInfo;

            SaveMapAttributes(updatedMap);

            SaveRowHeaderFooterOptions();

            // Creates the design-time component from Metadata when none is attached, then
            // reinitializes its metadata once all properties have been written.
            if (this.DesigntimeComponent == null)
            {
                this.DesigntimeComponent = Metadata.Instantiate();
            }
            DesigntimeComponent.ReinitializeMetaData();
            #endregion

            return true;
        }

        /// <summary>
        /// Delegates the culture check to UIHelper; the callback it passes selects index 1 of the
        /// culture combo.
        /// </summary>
        private void LoadCultureWarning()
        {
            UIHelper.ShowCultureInfoWarning(IsCsvInput, IsXmlInput, ref CultureHasWarning, GetSelectedCultureName, () => { cbCultures.SelectedIndex = 1; });
        }


        private bool HasConnectionSupport()
        {
            return UIInst is IStreamWriter;
        }


        /// <summary>
        /// The date format is the combo's free text, stored and passed on as-is.
        /// </summary>
        private string Format
        {
            get
            {
                return dateFormat.Text;
            }
        }


        private void SaveXmlOutputOptions()
        {
            SetProperty(PropKeys.OutputMode, xmlOutputMode);
            SetProperty(PropKeys.OmitXmlDeclaration, this.cbOmitXmlDec.Checked);
            SetProperty(PropKeys.IgnoreStaticAttrNullChk, this.cbIgnoreStaticAttrNullChk.Checked);
            SetProperty(PropKeys.Standalone, this.ddlXmlStandalone.Text);

            SetProperty(PropKeys.XmlNamespaces, this.txtNamespace.Text);

            SetProperty(PropKeys.RootElement, this.txtRootElement.Text);

            SetProperty(PropKeys.RootElementPrefix, this.txtRootPrefix.Text);
        }

        /// <summary>
        /// Unboxes the encoding enum from the combo's SelectedValue, which LoadUI fills from
        /// EncodingType.
        /// </summary>
        private EncodingType SelectedEncodingType
        {
            get
            {
                return (EncodingType)ddlEncTypes.SelectedValue;
            }
        }
        /// <summary>
        /// Null when no encoding name is selected, because SelectedValue is then null.
        /// </summary>
        private string SelectedEncodingName
        {
            get
            {
                return (string)cbEncoding.SelectedValue;
            }
        }
        private bool DoNotOutputNullProperty
        {
            get
            {
                return this.cbOmitColHeader.Checked;
            }
        }

        private bool SelectedIgnoreStaticAttributeInNullChk
        {
            get
            {
                return cbIgnoreStaticAttrNullChk.Checked;
            }
        }

        private bool SelectedSelfClose
        {
            get
            {
                return cbSelfClose.Checked;
            }
        }

        private bool SelectedTrimNames
        {
            get
            {
                return cbTrimName.Checked;
            }
        }

        private bool SelectedTrimValues
        {
            get
            {
                return cbTrimValues.Checked;
            }
        }

        /// <summary>
        /// UpdateAttribute runs on the map before MapFileGenerator serializes it; the resulting
        /// string is what LoadMapping later parses with MapFileLoader.
        /// </summary>
        private void SaveMapAttributes(MapInfo map)
        {
            map.UpdateAttribute();
            string mapXml = new MapFileGenerator(map).GetXML();
            SetProperty(PropKeys.MappingXml, mapXml);
        }

        private MappingDocumentType GetMappingDocumentType()
        {
            FileFormat format = GetFileFormat();
            return GetMappingDocumentType(format);
        }

        /// <summary>
        /// Any format other than JSON, XML or CSV maps to MappingDocumentType.None.
        /// </summary>
        private MappingDocumentType GetMappingDocumentType(FileFormat format)
        {
            if (format == FileFormat.Json) return MappingDocumentType.Json;
            if (format == FileFormat.Xml) return MappingDocumentType.Xml;
            if (format == FileFormat.Csv) return MappingDocumentType.Csv;
            return MappingDocumentType.None;
        }

        private FileFormat GetFileFormat()
        {
            return this.GenArg.Format;
        }

        /// <summary>
        /// Rebuilds the map from the stored XML when there is any, or starts a fresh map for the
        /// format otherwise. Sample input data is attached before the map goes to the designer.
        /// LoadInputDatasets runs first because it adds missing datasets and sets the data
        /// callbacks on the map.
        /// </summary>
        private void LoadMapping()
        {
            var loader = new MapFileLoader();
            string mapXml = GetProperty(PropKeys.MappingXml, "");
            List<ListItem> inputs = SsisHelper.GetAvailableInputList(Metadata, MapProp.Map_Input_Id, false);
            MapInfo map;
            if (!string.IsNullOrEmpty(mapXml))
                map = loader.LoadMap(mapXml, true, true, null);
            else
                map = CreateNewMapInfo();

            LoadInputDatasets(map);
            mappingDesigner1.LoadData(null, null, map, GetMappingDocumentType(), true, true, inputs, Placeholders, ReadVariable);
        }

        /// <summary>
        /// Only XML maps carry a root element name, so JSON and CSV maps pass through unchanged.
        /// </summary>
        private void ApplyExtendedProperties(MapInfo map)
        {
            var xmlMap = map as XmlMapInfo;
            if (xmlMap != null)
            {
                xmlMap.XmlRootElement = txtRootElement.Text;
            }
        }

        /// <summary>
        /// Each new map has input support turned on, and the XML map also takes its root element
        /// from the text box. Any other format throws.
        /// </summary>
        private MapInfo CreateNewMapInfo()
        {
            if (this.GenArg.Format == FileFormat.Xml)
            {
                MapInfo xmlMap = new XmlMapInfo();
                xmlMap.EnableInputSupport = true;
                xmlMap.XmlRootElement = SelectedRootElement;
                return xmlMap;
            }
            if (this.GenArg.Format == FileFormat.Json)
            {
                MapInfo jsonMap = new JsonMapInfo();
                jsonMap.EnableInputSupport = true;
                return jsonMap;
            }
            if (this.GenArg.Format == FileFormat.Csv)
            {
                MapInfo csvMap = new CsvMapInfo();
                csvMap.EnableInputSupport = true;
                return csvMap;
            }
            throw new Exception(this.GenArg.Format.ToString() + " format is not supported.");
        }

        protected bool SelectedDoNotOutputDeclaration
        {
            get
            {
                return this.cbOmitXmlDec.Checked;
            }
        }
        
        protected string SelectedXmlStandalone
        {
            get
            {
                return this.ddlXmlStandalone.Text;
            }
        }

        protected string SelectedRootElement
        {
            get
            {
                return this.txtRootElement.Text;
            }
        }

        protected string SelectedRootElementPrefix
        {
            get
            {
                return this.txtRootPrefix.Text;
            }
        }

        /// <summary>
        /// Both lookups index dataTables directly, so an input id that LoadInputDatasets did not
        /// add throws KeyNotFoundException. The reader variant wraps the same table, so readers see
        /// the sample rows from GenerateRowForTest.
        /// </summary>
        private System.Data.DataTable GetDataTableForInput(int inputIdR)
        {
            return dataTables[inputIdR];
        }

        private System.Data.IDataReader GetDataReaderForInput(int inputIdR)
        {
            return DataHelper.ConvertDataTableToDataReader(dataTables[inputIdR]);
        }
        /// <summary>
        /// Adds totalRowcount sample rows (10 by default) for the preview. Float, double and
        /// decimal columns always get 100.50; every other column gets a random value for its type
        /// and size from RandomGen, whose lower-case character set is replaced with A to F and
        /// whose strings are at most 3 long.
        /// </summary>
        private void GenerateRowForTest(System.Data.DataTable dtable, Dictionary<int, KeyColumnInfo> colInfo, int totalRowcount = 10)
        {
            var randomGen = new RandomGen(false, true, false, false);
            randomGen.LowerCaseCharacters = "ABCDEF".ToCharArray();
            randomGen.MaxStringLen = 3;
            for (int i = 0; i < totalRowcount; i++)
            {
                DataRow row = dtable.NewRow();
                foreach (KeyColumnInfo ci in colInfo.Values)
                {

                    DataColumn dcol = dtable.Columns[ci.ColumnName];
                    if (ci.ColumnType == typeof(double) || ci.ColumnType == typeof(decimal) || ci.ColumnType == typeof(float))
                    {
                        row[dcol.Ordinal] = 100.50;
                        continue;
                    }


                    row[dcol.Ordinal] = randomGen.RandomByDataType(ci.ColumnType, ci.ColumnSize, false, 10, 10);
                }
                dtable.Rows.Add(row);
            }
        }

        /// <summary>
        /// Reads the Map_Input_Id custom property and falls back to 0 when it is absent; this id
        /// keys dataTables and is matched against DatasetInfo.InputId.
        /// </summary>
        private int GetInputIdFromIInput(IDTSInput100 input)
        {
            return SsisHelper.GetCustomPropFromInput<int>(input, MapProp.Map_Input_Id, 0);
        }

        /// <summary>
        /// For every attached input, builds its table and sample rows, registers it under its input
        /// id, adds a dataset if the map has none for that id and passes its column maps to the
        /// map. Datasets already in a loaded map are kept, and only their pipeline info is
        /// refreshed.
        /// </summary>
        private void LoadInputDatasets(MapInfo map)
        {
            dataTables = new Dictionary<int, DataTable>();

            map.EnableInputSupport = true;
            map.RequestDataReaderFunction = GetDataReaderForInput;
            map.RequestDataTableFunction = GetDataTableForInput;

            foreach (IDTSInput100 input in Metadata.InputCollection)
            {
                if (input.IsAttached)
                {
                    Dictionary<string, KeyColumnInfo> colMap;
                    Dictionary<int, KeyColumnInfo> colInfo;
                    DataTable dtable = SsisHelper.GetDataTableForInput(input, out colMap, out colInfo, false, map);

                    GenerateRowForTest(dtable, colInfo);

                    var inputId = GetInputIdFromIInput(input);
                    // Dictionary.Add throws ArgumentException if two attached inputs share the
                    // same Map_Input_Id.
                    dataTables.Add(inputId, dtable);
                    if (map.Datasets.Find(dataInfo => dataInfo.InputId == inputId) == null)
                    {
                        DatasetInfo dataset;
                        // Only a dataset created while the map has no datasets gets true as the
                        // third constructor argument. For example, a fresh map with inputs 1 and 2
                        // gives true to input 1's dataset and false to input 2's.
                        if (map.Datasets.Count == 0)
                        {
                            dataset = new DatasetInfo(map, GetInputName(input), true)
                            {
                                ReadFromInput = true,
                                InputId = inputId
                            };
                        }
                        else
                        {
                            dataset = new DatasetInfo(map, GetInputName(input), false)
                            {
                                ReadFromInput = true,
                                InputId = inputId
                            };
                        }

                        map.Datasets.Add(dataset);
                    }

                    map.SetPipleLineInfo(inputId, colMap, colInfo);

                }

            }

            // Same single-dataset rule as in PreviewFile(MapInfo, bool), applied here when the map
            // is first loaded.
            if (ShouldAddMultiDatasetMapAttributes(GenArg))
            {
                map.IsSingleDataset = true;
                if (dataTables.Count > 0)
                {
                    map.SetCurrentDatasetTable(dataTables.Values.First());
                }
            }
            else
            {
                map.IsSingleDataset = false;
            }


        }

        /// <summary>
        /// Builds the dataset name from INPUT, then CommonUtil.Left with length 3 applied to the
        /// first virtual column's name after the four resource prefixes are removed, then the
        /// input's ID. An input with no upstream columns throws instead of returning a name.
        /// </summary>
        private string GetInputName(IDTSInput100 input)
        {
            var output = input.GetVirtualInput();
            if (output.VirtualInputColumnCollection.Count <= 0)
                throw new Exception("Please connect [" + output.Name + "]output with GenericODBC transform and then try again!");
            var vColunm = output.VirtualInputColumnCollection[0];
            return "INPUT" + TelriTor.Common.CommonUtil.Left(
                    vColunm.Name
                    .Replace(Properties.Resources.JsonMapFileGeneratorMinPrefix, "")
                    .Replace(Properties.Resources.XmlMapFileGeneratorMinPrefix, "")
                    .Replace(Properties.Resources.CsvMapFileGeneratorMinPrefix, "")
                    .Replace(Properties.Resources.XmlMapFileGeneratorMajPrefix, ""), 3) + input.ID.ToString();

        }

        /// <summary>
        /// All three properties cast the same combo value; only the one that matches GenArg.Format
        /// is meaningful, so callers test the format first.
        /// </summary>
        private JsonOutputMode jsonOutputMode
        {
            get { return ((JsonOutputMode)ddlOutputMode.SelectedValue); }
        }
        private XmlOutputMode xmlOutputMode
        {
            get { return ((XmlOutputMode)ddlOutputMode.SelectedValue); }
        }

        private CsvOutputMode csvOutputMode
        {
            get { return ((CsvOutputMode)ddlOutputMode.SelectedValue); }
        }

        /// <summary>
        /// Only the connection choice is validated. SetErrorAndFlag receives retVal as an out
        /// argument, and the error text is cleared only when retVal is still true afterwards.
        /// </summary>
        public bool ValidateUI()
        {
            bool retVal = true;
             
            if (HasConnectionSupport())
            {
                if (!clientConnectionPicker1.IsSelectionValid)
                {
                    UIInst.SetErrorAndFlag(Properties.Resources.JsonGeneratorconnectionEnabledtrueMessage, out retVal);
                }
            }            

            if (retVal)
                UIInst.SetError("");

            return retVal;
        }

        

        public override void LeavingPage()
        {
            base.LeavingPage();
            
        }

        #region Event Handlers
        
        /// <summary>
        /// Wired to the connection picker's SelectedIndexChanged: reruns SyncUI so the page enables
        /// or disables with the selection, then revalidates.
        /// </summary>
        private void ddlXmlOutputOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (UIInitialising) return;

            try
            {
                SyncUI();
                ValidateUI();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Wired to rbStaticHeaderFooter.CheckedChanged, which fires whichever way the two-button
        /// group switches. The pickers are reloaded only when column mode is now selected, and the
        /// panels are swapped in either case.
        /// </summary>
        private void ddlHeaderFooter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (UIInitialising) return;

            try
            {
                LoadDetailRowHeaderFooterControls(DetailRowHeaderFooter);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// With reloadColumns true, both pickers are refilled from the main dataset's input. In
        /// every case exactly one of the column panel and the static panel is left visible.
        /// </summary>
        private void LoadDetailRowHeaderFooterControls(bool reloadColumns = false)
        {
            if (reloadColumns)
            {
                MapInfo map = mappingDesigner1.MapInfo;
                LoadHeaderFooterColumnCombo(map.MainDataset, headerRowDefCnt, map, _preConvertRowDefCntForRowHeader, HeaderText, PropKeys.RowHeader, PropKeys.DetailRowHeader, ref currentRow);
                LoadHeaderFooterColumnCombo(map.MainDataset, footerRowDefCnt, map, _preConvertRowDefCntForRowFooter, FooterText, PropKeys.RowFooter, PropKeys.DetailRowFooter, ref currentCol);
            }

            pnlColumnHeaderFooter.Visible = DetailRowHeaderFooter;
            pnlStaticHeaderFooter.Visible = !DetailRowHeaderFooter;
        }

        /// <summary>
        /// Writes the header/footer column choices onto every attached input. The main dataset's
        /// input gets the selected columns marked read-only through SetUsageType, with the returned
        /// lineage IDs stored under RowHeader/RowFooter and the Tag text under
        /// DetailRowHeader/DetailRowFooter; every other input gets 0 for both columns.
        /// </summary>
        private void SaveRowHeaderFooterColumns()
        {
            // Pickers that were never loaded would read as 0, so they are first filled from the
            // stored properties.
            if (DetailRowHeaderFooter && currentRow == 0 && currentCol == 0)
                LoadDetailRowHeaderFooterControls(true);

            DatasetInfo mainDataset = mappingDesigner1.MapInfo.MainDataset;
            if (mainDataset == null) return;

            foreach (IDTSInput100 input in Metadata.InputCollection)
            {
                if (!input.IsAttached) continue;

                int inputId = GetInputIdFromIInput(input);
                int headerLineageId = 0;
                int footerLineageId = 0;
                if (mainDataset.InputId == inputId)
                {
                    headerLineageId = _preConvertRowDefCntForRowHeader;
                    footerLineageId = _preConvertRowDefCntForRowFooter;
                    try
                    {
                        IDTSVirtualInput100 virtualInput = input.GetVirtualInput();
                        // A value of 0 is the <None> item, so no usage type is set and 0 is
                        // stored. A failure here is shown to the user, but the loop carries on and
                        // saves whatever ids it has.
                        if (headerLineageId > 0)
                            headerLineageId = DesigntimeComponent.SetUsageType(input.ID, virtualInput, headerLineageId, DTSUsageType.UT_READONLY).LineageID;
                        if (footerLineageId > 0)
                            footerLineageId = DesigntimeComponent.SetUsageType(input.ID, virtualInput, footerLineageId, DTSUsageType.UT_READONLY).LineageID;
                    }
                    catch (Exception ex)
                    {
                        ShowException(ex);
                    }

                    SsisHelper.SetPropertySafe(PropKeys.DetailRowHeader, HeaderText, input.CustomPropertyCollection);
                    SsisHelper.SetPropertySafe(PropKeys.DetailRowFooter, FooterText, input.CustomPropertyCollection);
                }

                SsisHelper.SetPropertySafe(PropKeys.RowHeader, headerLineageId, input.CustomPropertyCollection);
                SsisHelper.SetPropertySafe(PropKeys.RowFooter, footerLineageId, input.CustomPropertyCollection);
            }
        }

        /// <summary>
        /// Returns the first attached input whose Map_Input_Id equals inputId, or null when none
        /// matches.
        /// </summary>
        private IDTSInput100 FindInputById(int inputId)
        {
            foreach (IDTSInput100 input in Metadata.InputCollection)
            {
                if (input.IsAttached && GetInputIdFromIInput(input) == inputId)
                    return input;
            }
            return null;
        }

        /// <summary>
        /// Refills the combo with &lt;None&gt; (value 0) followed by the main input's columns. On a
        /// combo's first load the selection comes from the input's stored column and text
        /// properties; on later loads the caller's current selection is kept. The final predicate
        /// picks the item whose Tag equals the text, and each call increments loadCount.
        /// </summary>
        private void LoadHeaderFooterColumnCombo(DatasetInfo dataset, ComboBox combo, MapInfo map, int selectedColumn, string selectedText, string columnPropName, string textPropName, ref int loadCount)
        {
            string text = selectedText;
            if (dataset == null) return;

            // Loading an empty list first clears the items from any earlier load, even if the
            // method returns early below.
            UIHelper.LoadComboFromListItem(combo, new List<ListItem>(), selectedColumn, -1);
            IDTSInput100 input = FindInputById(map.MainDataset.InputId);
            if (input == null) return;

            if (loadCount == 0)
            {
                IDTSCustomProperty100 columnProp = SsisHelper.GetCustPropFromCollection(input.CustomPropertyCollection, columnPropName);
                if (columnProp != null)
                    selectedColumn = (int)columnProp.Value;

                IDTSCustomProperty100 textProp = SsisHelper.GetCustPropFromCollection(input.CustomPropertyCollection, textPropName);
                if (textProp != null)
                    text = (string)textProp.Value;
            }

            List<ListItem> items = SsisHelper.GetAvailableInputColumnList(input);
            items.Insert(0, new ListItem("<None>", 0));
            UIHelper.LoadComboFromListItem(combo, items, selectedColumn, -1, item => item.Tag != null && item.Tag.ToString() == text);
            loadCount++;
        }

        /// <summary>
        /// Wired to tabControl1.SelectedIndexChanged: the pickers refresh only when the Header /
        /// Footer tab becomes selected, and only in column mode.
        /// </summary>
        private void rbMode_CheckedChanged(object sender, EventArgs e)
        {
            if (UIInitialising) return;

            try
            {
                if(tabControl1.SelectedTab == tpDatafilter)
                LoadDetailRowHeaderFooterControls(DetailRowHeaderFooter);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }


        /// <summary>
        /// Each help link opens a read-only text window built from resource strings, and any
        /// exception is discarded so that a help failure leaves the page as it was.
        /// </summary>
        private void lnkWhatAbout_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var form = UIHelper.ShowTextReadOnly(Properties.Resources.GenericToXMLControlMajPrefixLinkClicked, Properties.Resources.XmlTransformControlMinPrefix, Properties.Resources.ClientConnectionIDLinkClicked, false, this);
            }
            catch (Exception)
            {
            }
        }

        private void lnkJsonLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var form = UIHelper.ShowTextReadOnly(Properties.Resources.JsonGeneratorOptionHelpMsg, Properties.Resources.JsonGeneratorOptionHelpTitle, Properties.Resources.ClientConnectionIDLinkClicked, false, this);
            }
            catch (Exception)
            {
            }
        }

        private void lnkCsvLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                var form = UIHelper.ShowTextReadOnly(Properties.Resources.JsonGeneratorCSharpMsg, Properties.Resources.JsonGeneratorLinkMsg, Properties.Resources.ClientConnectionIDLinkClicked, false, this);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reruns SyncUI because this box enables cbTrimName. Unlike the selection handlers it does
        /// not check UIInitialising, and it discards any exception.
        /// </summary>
        private void cbOmitColHeader_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SyncUI();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reruns SyncUI because this box enables cbIgnoreStaticAttrNullChk.
        /// </summary>
        private void cbTrimName_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SyncUI();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Disposes the container-owned components, such as the tooltip, before the base control
        /// disposes its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree: ConnectionFrame docks at the top and frameClientConn fills the
        /// rest with the output-mode row and the five tabs. It also wires the events: output mode
        /// to PreviewFile, tab change to rbMode_CheckedChanged, the static radio button to
        /// ddlHeaderFooter_SelectedIndexChanged, the picker to
        /// ddlXmlOutputOptions_SelectedIndexChanged, plus the two checkboxes and three help links.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JsonGeneratorTransformPage));
            this.ddlOutputMode = new System.Windows.Forms.ComboBox();
            this.lblOutputMode = new System.Windows.Forms.Label();
            this.mappingDesigner1 = new TelriTor.Common.UI.Controls.MappingDesigner.MappingDesigner();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpMapping = new System.Windows.Forms.TabPage();
            this.tpOptions = new System.Windows.Forms.TabPage();
            this.cbIgnoreStaticAttrNullChk = new System.Windows.Forms.CheckBox();
            this.lblEncoding3 = new System.Windows.Forms.Label();
            this.lnkCsvLink = new System.Windows.Forms.LinkLabel();
            this.lblEncoding = new System.Windows.Forms.Label();
            this.lnkJsonLink = new System.Windows.Forms.LinkLabel();
            this.lblEncoding2 = new System.Windows.Forms.Label();
            this.cbSelfClose = new System.Windows.Forms.CheckBox();
            this.cbEncoding = new System.Windows.Forms.ComboBox();
            this.cbTrimName = new System.Windows.Forms.CheckBox();
            this.lblAttrCheckInfo = new System.Windows.Forms.Label();
            this.lblCultureInfo = new System.Windows.Forms.Label();
            this.lblCulture = new System.Windows.Forms.Label();
            this.cbCultures = new System.Windows.Forms.ComboBox();
            this.lblDateFormat = new System.Windows.Forms.Label();
            this.lblEncodingType = new System.Windows.Forms.Label();
            this.ddlEncTypes = new System.Windows.Forms.ComboBox();
            this.dateFormat = new System.Windows.Forms.ComboBox();
            this.cbOmitColHeader = new System.Windows.Forms.CheckBox();
            this.pnlXmlOptions = new System.Windows.Forms.Panel();
            this.ddlXmlStandalone = new System.Windows.Forms.ComboBox();
            this.lblXmlStandalone = new System.Windows.Forms.Label();
            this.lnkRootPrefixHelp = new System.Windows.Forms.LinkLabel();
            this.txtRootPrefix = new System.Windows.Forms.TextBox();
            this.lblRootPrefix = new System.Windows.Forms.Label();
            this.txtRootElement = new System.Windows.Forms.TextBox();
            this.lblRootElement = new System.Windows.Forms.Label();
            this.lblNamespaceInfo = new System.Windows.Forms.Label();
            this.txtNamespace = new TelriTor.Common.UI.Controls.WaterMarkTextBox();
            this.lblNamespace = new System.Windows.Forms.Label();
            this.cbOmitXmlDec = new System.Windows.Forms.CheckBox();
            this.gbCsvOptions = new System.Windows.Forms.GroupBox();
            this.lblColDelim = new System.Windows.Forms.Label();
            this.infoPanelCsv = new TelriTor.Common.UI.Controls.InfoPanel();
            this.ckAlwaysQuote = new System.Windows.Forms.CheckBox();
            this.ckColHeader = new System.Windows.Forms.CheckBox();
            this.lblRowDelim = new System.Windows.Forms.Label();
            this.TxtColDelim = new System.Windows.Forms.ComboBox();
            this.TxtRowDelim = new System.Windows.Forms.ComboBox();
            this.ckQuoteAroundVals = new System.Windows.Forms.CheckBox();
            this.tpDatafilter = new System.Windows.Forms.TabPage();
            this.lnkWhatAbout = new System.Windows.Forms.LinkLabel();
            this.rbColRowHeaderFooter = new System.Windows.Forms.RadioButton();
            this.rbStaticHeaderFooter = new System.Windows.Forms.RadioButton();
            this.lblHeaderFooterInfo = new System.Windows.Forms.Label();
            this.pnlStaticHeaderFooter = new System.Windows.Forms.Panel();
            this.lblRowFooter = new System.Windows.Forms.Label();
            this.lblRowHeader = new System.Windows.Forms.Label();
            this.infoPanelHeaderFooter = new TelriTor.Common.UI.Controls.InfoPanel();
            this.txtRowFooter = new TelriTor.Common.UI.Controls.PathTextBox();
            this.txtRowHeader = new TelriTor.Common.UI.Controls.PathTextBox();
            this.pnlColumnHeaderFooter = new System.Windows.Forms.Panel();
            this.footerRowDefCnt = new System.Windows.Forms.ComboBox();
            this.headerRowDefCnt = new System.Windows.Forms.ComboBox();
            this.lblHeaderColumn = new System.Windows.Forms.Label();
            this.lblFooterColumn = new System.Windows.Forms.Label();
            this.tpPlaceholders = new System.Windows.Forms.TabPage();
            this.infoPanel1 = new TelriTor.Common.UI.Controls.InfoPanel();
            this.cbTrimValues = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.indentedNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.lblRowDefCnt = new System.Windows.Forms.Label();
            this.frameClientConn = new System.Windows.Forms.Panel();
            this.ConnectionFrame = new System.Windows.Forms.Panel();
            this.cbFolderCreate = new System.Windows.Forms.CheckBox();
            this.cbOpenNextFile = new System.Windows.Forms.CheckBox();
            this.clientConnectionPicker1 = new TelriTor.PowerPack.Controls.ConnectionPicker();
            this.lblConnection = new System.Windows.Forms.Label();
            this.tpNotes = new System.Windows.Forms.TabPage();
            this.infoPanelNotes = new TelriTor.Common.UI.Controls.InfoPanel();
            this.tabControl1.SuspendLayout();
            this.tpMapping.SuspendLayout();
            this.tpOptions.SuspendLayout();
            this.pnlXmlOptions.SuspendLayout();
            this.gbCsvOptions.SuspendLayout();
            this.tpDatafilter.SuspendLayout();
            this.pnlStaticHeaderFooter.SuspendLayout();
            this.pnlColumnHeaderFooter.SuspendLayout();
            this.tpPlaceholders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.indentedNumericUpDown)).BeginInit();
            this.frameClientConn.SuspendLayout();
            this.ConnectionFrame.SuspendLayout();
            this.tpNotes.SuspendLayout();
            this.SuspendLayout();
            // 
            // ddlOutputMode
            // 
            this.ddlOutputMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlOutputMode.DropDownWidth = 370;
            this.ddlOutputMode.FormattingEnabled = true;
            this.ddlOutputMode.Location = new System.Drawing.Point(88, 6);
            this.ddlOutputMode.Name = "ddlOutputMode";
            this.ddlOutputMode.Size = new System.Drawing.Size(228, 24);
            this.ddlOutputMode.TabIndex = 0;
            this.ddlOutputMode.SelectedIndexChanged += new System.EventHandler(this.PreviewFile);
            // 
            // lblOutputMode
            // 
            this.lblOutputMode.AutoSize = true;
            this.lblOutputMode.Location = new System.Drawing.Point(4, 9);
            this.lblOutputMode.Name = "lblOutputMode";
            this.lblOutputMode.Size = new System.Drawing.Size(84, 16);
            this.lblOutputMode.TabIndex = 1;
            this.lblOutputMode.Text = "Output Mode";
            // 
            // mappingDesigner1
            // 
            this.mappingDesigner1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mappingDesigner1.Location = new System.Drawing.Point(3, 3);
            this.mappingDesigner1.MappInfoText = "";
            this.mappingDesigner1.Name = "mappingDesigner1";
            this.mappingDesigner1.ShowMappingCodePreview = true;
            this.mappingDesigner1.ShowPreviewPanels = true;
            this.mappingDesigner1.ShowSamplePreview = true;
            this.mappingDesigner1.Size = new System.Drawing.Size(588, 352);
            this.mappingDesigner1.TabIndex = 2;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tpMapping);
            this.tabControl1.Controls.Add(this.tpOptions);
            this.tabControl1.Controls.Add(this.tpDatafilter);
            this.tabControl1.Controls.Add(this.tpPlaceholders);
            this.tabControl1.Controls.Add(this.tpNotes);
            this.tabControl1.Location = new System.Drawing.Point(5, 33);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(602, 387);
            this.tabControl1.TabIndex = 3;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.rbMode_CheckedChanged);
            // 
            // tpMapping
            // 
            this.tpMapping.Controls.Add(this.mappingDesigner1);
            this.tpMapping.Location = new System.Drawing.Point(4, 25);
            this.tpMapping.Name = "tpMapping";
            this.tpMapping.Padding = new System.Windows.Forms.Padding(3);
            this.tpMapping.Size = new System.Drawing.Size(594, 358);
            this.tpMapping.TabIndex = 0;
            this.tpMapping.Text = "Mapping";
            this.tpMapping.UseVisualStyleBackColor = true;
            // 
            // tpOptions
            // 
            this.tpOptions.Controls.Add(this.cbIgnoreStaticAttrNullChk);
            this.tpOptions.Controls.Add(this.lblEncoding3);
            this.tpOptions.Controls.Add(this.lnkCsvLink);
            this.tpOptions.Controls.Add(this.lblEncoding);
            this.tpOptions.Controls.Add(this.lnkJsonLink);
            this.tpOptions.Controls.Add(this.lblEncoding2);
            this.tpOptions.Controls.Add(this.cbSelfClose);
            this.tpOptions.Controls.Add(this.cbEncoding);
            this.tpOptions.Controls.Add(this.cbTrimName);
            this.tpOptions.Controls.Add(this.lblAttrCheckInfo);
            this.tpOptions.Controls.Add(this.lblCultureInfo);
            this.tpOptions.Controls.Add(this.lblCulture);
            this.tpOptions.Controls.Add(this.cbCultures);
            this.tpOptions.Controls.Add(this.lblDateFormat);
            this.tpOptions.Controls.Add(this.lblEncodingType);
            this.tpOptions.Controls.Add(this.ddlEncTypes);
            this.tpOptions.Controls.Add(this.dateFormat);
            this.tpOptions.Controls.Add(this.cbOmitColHeader);
            this.tpOptions.Controls.Add(this.pnlXmlOptions);
            this.tpOptions.Controls.Add(this.gbCsvOptions);
            this.tpOptions.Location = new System.Drawing.Point(4, 25);
            this.tpOptions.Name = "tpOptions";
            this.tpOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tpOptions.Size = new System.Drawing.Size(594, 358);
            this.tpOptions.TabIndex = 1;
            this.tpOptions.Text = "Options";
            this.tpOptions.UseVisualStyleBackColor = true;
            // 
            // cbIgnoreStaticAttrNullChk
            // 
            this.cbIgnoreStaticAttrNullChk.AutoSize = true;
            this.cbIgnoreStaticAttrNullChk.Enabled = false;
            this.cbIgnoreStaticAttrNullChk.Location = new System.Drawing.Point(57, 145);
            this.cbIgnoreStaticAttrNullChk.Name = "cbIgnoreStaticAttrNullChk";
            this.cbIgnoreStaticAttrNullChk.Size = new System.Drawing.Size(224, 20);
            this.cbIgnoreStaticAttrNullChk.TabIndex = 129;
            this.cbIgnoreStaticAttrNullChk.Text = "Ignore static attributes in check";
            this.cbIgnoreStaticAttrNullChk.UseVisualStyleBackColor = true;
            // 
            // lblEncoding3
            // 
            this.lblEncoding3.AutoSize = true;
            this.lblEncoding3.ForeColor = System.Drawing.Color.Maroon;
            this.lblEncoding3.Location = new System.Drawing.Point(276, 58);
            this.lblEncoding3.Name = "lblEncoding3";
            this.lblEncoding3.Size = new System.Drawing.Size(355, 16);
            this.lblEncoding3.TabIndex = 128;
            this.lblEncoding3.Text = "(Encoding name takes precedence over encoding type)";
            // 
            // lnkCsvLink
            // 
            this.lnkCsvLink.AutoSize = true;
            this.lnkCsvLink.Location = new System.Drawing.Point(267, 144);
            this.lnkCsvLink.Name = "lnkCsvLink";
            this.lnkCsvLink.Size = new System.Drawing.Size(23, 16);
            this.lnkCsvLink.TabIndex = 124;
            this.lnkCsvLink.TabStop = true;
            this.lnkCsvLink.Text = "(?)";
            this.lnkCsvLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCsvLink_LinkClicked);
            // 
            // lblEncoding
            // 
            this.lblEncoding.AutoSize = true;
            this.lblEncoding.ForeColor = System.Drawing.Color.Maroon;
            this.lblEncoding.Location = new System.Drawing.Point(150, 78);
            this.lblEncoding.Name = "lblEncoding";
            this.lblEncoding.Size = new System.Drawing.Size(50, 16);
            this.lblEncoding.TabIndex = 127;
            this.lblEncoding.Text = "OR";
            // 
            // lnkJsonLink
            // 
            this.lnkJsonLink.AutoSize = true;
            this.lnkJsonLink.Location = new System.Drawing.Point(398, 124);
            this.lnkJsonLink.Name = "lnkJsonLink";
            this.lnkJsonLink.Size = new System.Drawing.Size(23, 16);
            this.lnkJsonLink.TabIndex = 123;
            this.lnkJsonLink.TabStop = true;
            this.lnkJsonLink.Text = "(?)";
            this.lnkJsonLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkJsonLink_LinkClicked);
            // 
            // lblEncoding2
            // 
            this.lblEncoding2.AutoSize = true;
            this.lblEncoding2.Location = new System.Drawing.Point(198, 58);
            this.lblEncoding2.Name = "lblEncoding2";
            this.lblEncoding2.Size = new System.Drawing.Size(89, 16);
            this.lblEncoding2.TabIndex = 126;
            this.lblEncoding2.Text = "Encoding Name";
            // 
            // cbSelfClose
            // 
            this.cbSelfClose.AutoSize = true;
            this.cbSelfClose.Location = new System.Drawing.Point(14, 143);
            this.cbSelfClose.Name = "cbSelfClose";
            this.cbSelfClose.Size = new System.Drawing.Size(296, 20);
            this.cbSelfClose.TabIndex = 118;
            this.cbSelfClose.Text = "Self-close empty elements";
            this.cbSelfClose.UseVisualStyleBackColor = true;
            // 
            // cbEncoding
            // 
            this.cbEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEncoding.DropDownWidth = 358;
            this.cbEncoding.FormattingEnabled = true;
            this.cbEncoding.Items.AddRange(new object[] {
            "utf-8",
            "utf-16"});
            this.cbEncoding.Location = new System.Drawing.Point(201, 75);
            this.cbEncoding.Name = "cbEncoding";
            this.cbEncoding.Size = new System.Drawing.Size(176, 24);
            this.cbEncoding.TabIndex = 125;
            // 
            // cbTrimName
            // 
            this.cbTrimName.AutoSize = true;
            this.cbTrimName.Location = new System.Drawing.Point(35, 123);
            this.cbTrimName.Name = "cbTrimName";
            this.cbTrimName.Size = new System.Drawing.Size(436, 20);
            this.cbTrimName.TabIndex = 117;
            this.cbTrimName.Text = "Trim whitespace";
            this.cbTrimName.UseVisualStyleBackColor = true;
            this.cbTrimName.CheckedChanged += new System.EventHandler(this.cbTrimName_CheckedChanged);
            // 
            // lblAttrCheckInfo
            // 
            this.lblAttrCheckInfo.AutoSize = true;
            this.lblAttrCheckInfo.ForeColor = System.Drawing.Color.Maroon;
            this.lblAttrCheckInfo.Location = new System.Drawing.Point(235, 104);
            this.lblAttrCheckInfo.Name = "lblAttrCheckInfo";
            this.lblAttrCheckInfo.Size = new System.Drawing.Size(306, 16);
            this.lblAttrCheckInfo.TabIndex = 115;
            this.lblAttrCheckInfo.Text = "(Applies to XML output only)";
            this.lblAttrCheckInfo.Visible = false;
            // 
            // lblCultureInfo
            // 
            this.lblCultureInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCultureInfo.ForeColor = System.Drawing.Color.Maroon;
            this.lblCultureInfo.Location = new System.Drawing.Point(308, 13);
            this.lblCultureInfo.Name = "lblCultureInfo";
            this.lblCultureInfo.Size = new System.Drawing.Size(277, 35);
            this.lblCultureInfo.TabIndex = 114;
            this.lblCultureInfo.Text = "Culture is used to format numbers and dates.";
            // 
            // lblCulture
            // 
            this.lblCulture.AutoSize = true;
            this.lblCulture.Location = new System.Drawing.Point(161, 13);
            this.lblCulture.Name = "lblCulture";
            this.lblCulture.Size = new System.Drawing.Size(52, 16);
            this.lblCulture.TabIndex = 113;
            this.lblCulture.Text = "Culture";
            // 
            // cbCultures
            // 
            this.cbCultures.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCultures.FormattingEnabled = true;
            this.cbCultures.Location = new System.Drawing.Point(161, 29);
            this.cbCultures.Name = "cbCultures";
            this.cbCultures.Size = new System.Drawing.Size(141, 24);
            this.cbCultures.TabIndex = 112;
            // 
            // lblDateFormat
            // 
            this.lblDateFormat.AutoSize = true;
            this.lblDateFormat.Location = new System.Drawing.Point(11, 13);
            this.lblDateFormat.Name = "lblDateFormat";
            this.lblDateFormat.Size = new System.Drawing.Size(151, 16);
            this.lblDateFormat.TabIndex = 111;
            this.lblDateFormat.Text = "Date Format";
            // 
            // lblEncodingType
            // 
            this.lblEncodingType.AutoSize = true;
            this.lblEncodingType.Location = new System.Drawing.Point(11, 58);
            this.lblEncodingType.Name = "lblEncodingType";
            this.lblEncodingType.Size = new System.Drawing.Size(68, 16);
            this.lblEncodingType.TabIndex = 113;
            this.lblEncodingType.Text = "Encoding";
            // 
            // ddlEncTypes
            // 
            this.ddlEncTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlEncTypes.FormattingEnabled = true;
            this.ddlEncTypes.Location = new System.Drawing.Point(14, 75);
            this.ddlEncTypes.Name = "ddlEncTypes";
            this.ddlEncTypes.Size = new System.Drawing.Size(124, 24);
            this.ddlEncTypes.TabIndex = 112;
            // 
            // dateFormat
            // 
            this.dateFormat.FormattingEnabled = true;
            this.dateFormat.Items.AddRange(new object[] {
            "yyyy-MM-dd",
            "yyyy-MM-ddTHH:mm:ss",
            "yyyy-MM-ddTHH:mm:ss.fff",
            "yyyy-MM-ddTHH:mm:ss.fffK",
            "yyyy-MM-dd HH:mm:ss",
            Defaults.dateTimeFormat,
            "yyyy-MM-dd HH:mm:ss.fff",
            "MM/dd/yyyy",
            "MM/dd/yyyy HH:mm:ss",
            "dd/MM/yyyy",
            "dd/MM/yyyy HH:mm:ss",
            "dd-MMM-yyyy",
            "yyyyMMdd",
            "yyyyMMddHHmmss",
            "HH:mm:ss",
            "yyyy-MM-ddTHH:mm:ssK"});
            this.dateFormat.Location = new System.Drawing.Point(14, 29);
            this.dateFormat.Name = "dateFormat";
            this.dateFormat.Size = new System.Drawing.Size(141, 24);
            this.dateFormat.TabIndex = 110;
            // 
            // cbOmitColHeader
            // 
            this.cbOmitColHeader.AutoSize = true;
            this.cbOmitColHeader.Location = new System.Drawing.Point(14, 103);
            this.cbOmitColHeader.Name = "cbOmitColHeader";
            this.cbOmitColHeader.Size = new System.Drawing.Size(260, 20);
            this.cbOmitColHeader.TabIndex = 0;
            this.cbOmitColHeader.Text = "Do not output null properties";
            this.cbOmitColHeader.UseVisualStyleBackColor = true;
            this.cbOmitColHeader.CheckedChanged += new System.EventHandler(this.cbOmitColHeader_CheckedChanged);
            // 
            // pnlXmlOptions
            // 
            this.pnlXmlOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlXmlOptions.Controls.Add(this.ddlXmlStandalone);
            this.pnlXmlOptions.Controls.Add(this.lblXmlStandalone);
            this.pnlXmlOptions.Controls.Add(this.lnkRootPrefixHelp);
            this.pnlXmlOptions.Controls.Add(this.txtRootPrefix);
            this.pnlXmlOptions.Controls.Add(this.lblRootPrefix);
            this.pnlXmlOptions.Controls.Add(this.txtRootElement);
            this.pnlXmlOptions.Controls.Add(this.lblRootElement);
            this.pnlXmlOptions.Controls.Add(this.lblNamespaceInfo);
            this.pnlXmlOptions.Controls.Add(this.txtNamespace);
            this.pnlXmlOptions.Controls.Add(this.lblNamespace);
            this.pnlXmlOptions.Controls.Add(this.cbOmitXmlDec);
            this.pnlXmlOptions.Location = new System.Drawing.Point(1, 160);
            this.pnlXmlOptions.Name = "pnlXmlOptions";
            this.pnlXmlOptions.Size = new System.Drawing.Size(587, 183);
            this.pnlXmlOptions.TabIndex = 109;
            this.pnlXmlOptions.Visible = false;
            // 
            // ddlXmlStandalone
            // 
            this.ddlXmlStandalone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlXmlStandalone.FormattingEnabled = true;
            this.ddlXmlStandalone.Items.AddRange(new object[] {
            "",
            "yes",
            "no"});
            this.ddlXmlStandalone.Location = new System.Drawing.Point(465, 3);
            this.ddlXmlStandalone.Name = "ddlXmlStandalone";
            this.ddlXmlStandalone.Size = new System.Drawing.Size(76, 24);
            this.ddlXmlStandalone.TabIndex = 124;
            // 
            // lblXmlStandalone
            // 
            this.lblXmlStandalone.AutoSize = true;
            this.lblXmlStandalone.Location = new System.Drawing.Point(392, 6);
            this.lblXmlStandalone.Name = "lblXmlStandalone";
            this.lblXmlStandalone.Size = new System.Drawing.Size(83, 16);
            this.lblXmlStandalone.TabIndex = 123;
            this.lblXmlStandalone.Text = "Standalone";
            // 
            // lnkRootPrefixHelp
            // 
            this.lnkRootPrefixHelp.AutoSize = true;
            this.lnkRootPrefixHelp.Location = new System.Drawing.Point(234, 94);
            this.lnkRootPrefixHelp.Name = "lnkRootPrefixHelp";
            this.lnkRootPrefixHelp.Size = new System.Drawing.Size(23, 16);
            this.lnkRootPrefixHelp.TabIndex = 122;
            this.lnkRootPrefixHelp.TabStop = true;
            this.lnkRootPrefixHelp.Text = "(?)";
            this.toolTip1.SetToolTip(this.lnkRootPrefixHelp, resources.GetString("lnkRootPrefixHelp.ToolTip"));
            // 
            // txtRootPrefix
            // 
            this.txtRootPrefix.Location = new System.Drawing.Point(139, 111);
            this.txtRootPrefix.Name = "txtRootPrefix";
            this.txtRootPrefix.Size = new System.Drawing.Size(114, 22);
            this.txtRootPrefix.TabIndex = 117;
            // 
            // lblRootPrefix
            // 
            this.lblRootPrefix.AutoSize = true;
            this.lblRootPrefix.Location = new System.Drawing.Point(136, 94);
            this.lblRootPrefix.Name = "lblRootPrefix";
            this.lblRootPrefix.Size = new System.Drawing.Size(121, 16);
            this.lblRootPrefix.TabIndex = 116;
            this.lblRootPrefix.Text = "Root Element Prefix";
            // 
            // txtRootElement
            // 
            this.txtRootElement.Location = new System.Drawing.Point(11, 111);
            this.txtRootElement.Name = "txtRootElement";
            this.txtRootElement.Size = new System.Drawing.Size(114, 22);
            this.txtRootElement.TabIndex = 115;
            // 
            // lblRootElement
            // 
            this.lblRootElement.AutoSize = true;
            this.lblRootElement.Location = new System.Drawing.Point(8, 94);
            this.lblRootElement.Name = "lblRootElement";
            this.lblRootElement.Size = new System.Drawing.Size(91, 16);
            this.lblRootElement.TabIndex = 114;
            this.lblRootElement.Text = "Root Element";
            // 
            // lblNamespaceInfo
            // 
            this.lblNamespaceInfo.AutoSize = true;
            this.lblNamespaceInfo.ForeColor = System.Drawing.Color.Maroon;
            this.lblNamespaceInfo.Location = new System.Drawing.Point(9, 74);
            this.lblNamespaceInfo.Name = "lblNamespaceInfo";
            this.lblNamespaceInfo.Size = new System.Drawing.Size(667, 16);
            this.lblNamespaceInfo.TabIndex = 113;
            this.lblNamespaceInfo.Text = "Separate multiple namespaces with a space.";
            // 
            // txtNamespace
            // 
            this.txtNamespace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.txtNamespace.Location = new System.Drawing.Point(12, 50);
            this.txtNamespace.Name = "txtNamespace";
            this.txtNamespace.Size = new System.Drawing.Size(529, 20);
            this.txtNamespace.TabIndex = 112;
            this.txtNamespace.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtNamespace.WaterMarkText = "prefix=namespace-uri";
            // 
            // lblNamespace
            // 
            this.lblNamespace.AutoSize = true;
            this.lblNamespace.Location = new System.Drawing.Point(8, 31);
            this.lblNamespace.Name = "lblNamespace";
            this.lblNamespace.Size = new System.Drawing.Size(101, 16);
            this.lblNamespace.TabIndex = 111;
            this.lblNamespace.Text = "Namespaces";
            // 
            // cbOmitXmlDec
            // 
            this.cbOmitXmlDec.AutoSize = true;
            this.cbOmitXmlDec.Location = new System.Drawing.Point(13, 5);
            this.cbOmitXmlDec.Name = "cbOmitXmlDec";
            this.cbOmitXmlDec.Size = new System.Drawing.Size(398, 20);
            this.cbOmitXmlDec.TabIndex = 106;
            this.cbOmitXmlDec.Text = "Do not output XML declaration";
            this.cbOmitXmlDec.UseVisualStyleBackColor = true;
            // 
            // gbCsvOptions
            // 
            this.gbCsvOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCsvOptions.Controls.Add(this.lblColDelim);
            this.gbCsvOptions.Controls.Add(this.infoPanelCsv);
            this.gbCsvOptions.Controls.Add(this.ckAlwaysQuote);
            this.gbCsvOptions.Controls.Add(this.ckColHeader);
            this.gbCsvOptions.Controls.Add(this.lblRowDelim);
            this.gbCsvOptions.Controls.Add(this.TxtColDelim);
            this.gbCsvOptions.Controls.Add(this.TxtRowDelim);
            this.gbCsvOptions.Controls.Add(this.ckQuoteAroundVals);
            this.gbCsvOptions.Location = new System.Drawing.Point(8, 104);
            this.gbCsvOptions.Name = "gbCsvOptions";
            this.gbCsvOptions.Size = new System.Drawing.Size(577, 153);
            this.gbCsvOptions.TabIndex = 116;
            this.gbCsvOptions.TabStop = false;
            this.gbCsvOptions.Text = "CSV Options";
            this.gbCsvOptions.Visible = false;
            // 
            // lblColDelim
            // 
            this.lblColDelim.AutoSize = true;
            this.lblColDelim.Location = new System.Drawing.Point(15, 25);
            this.lblColDelim.Name = "lblColDelim";
            this.lblColDelim.Size = new System.Drawing.Size(109, 16);
            this.lblColDelim.TabIndex = 97;
            this.lblColDelim.Text = "Column Delimiter";
            // 
            // infoPanelCsv
            // 
            this.infoPanelCsv.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoPanelCsv.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanelCsv.EnableLite3DStyle = true;
            this.infoPanelCsv.ImageKey = "";
            this.infoPanelCsv.Location = new System.Drawing.Point(18, 48);
            this.infoPanelCsv.Message = resources.GetString("infoPanelCsv.Message");
            this.infoPanelCsv.MessageBackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanelCsv.MessageForeColor = System.Drawing.Color.Maroon;
            this.infoPanelCsv.Name = "infoPanelCsv";
            this.infoPanelCsv.ReadMoreLink = "";
            this.infoPanelCsv.Size = new System.Drawing.Size(547, 39);
            this.infoPanelCsv.TabIndex = 106;
            // 
            // ckAlwaysQuote
            // 
            this.ckAlwaysQuote.AutoSize = true;
            this.ckAlwaysQuote.Location = new System.Drawing.Point(39, 120);
            this.ckAlwaysQuote.Name = "ckAlwaysQuote";
            this.ckAlwaysQuote.Size = new System.Drawing.Size(497, 20);
            this.ckAlwaysQuote.TabIndex = 105;
            this.ckAlwaysQuote.Text = "Always quote values regardless of data type";
            this.ckAlwaysQuote.UseVisualStyleBackColor = true;
            // 
            // ckColHeader
            // 
            this.ckColHeader.AutoSize = true;
            this.ckColHeader.Location = new System.Drawing.Point(383, 24);
            this.ckColHeader.Name = "ckColHeader";
            this.ckColHeader.Size = new System.Drawing.Size(151, 20);
            this.ckColHeader.TabIndex = 100;
            this.ckColHeader.Text = "Output column names";
            this.ckColHeader.UseVisualStyleBackColor = true;
            // 
            // lblRowDelim
            // 
            this.lblRowDelim.AutoSize = true;
            this.lblRowDelim.Location = new System.Drawing.Point(199, 25);
            this.lblRowDelim.Name = "lblRowDelim";
            this.lblRowDelim.Size = new System.Drawing.Size(91, 16);
            this.lblRowDelim.TabIndex = 96;
            this.lblRowDelim.Text = "Row Delimiter";
            // 
            // TxtColDelim
            // 
            this.TxtColDelim.DropDownWidth = 120;
            this.TxtColDelim.FormattingEnabled = true;
            this.TxtColDelim.Items.AddRange(new object[] {
            "{TAB}",
            "{SPACE}",
            "{CR}",
            "{LF}",
            "{CR}{LF}",
            Defaults.RowDelimiter,
            "{NONE}",
            "||",
            ",",
            ";",
            "|",
            "^"});
            this.TxtColDelim.Location = new System.Drawing.Point(109, 22);
            this.TxtColDelim.Name = "TxtColDelim";
            this.TxtColDelim.Size = new System.Drawing.Size(77, 24);
            this.TxtColDelim.TabIndex = 99;
            this.TxtColDelim.Text = Defaults.ColumnDelimiter;
            // 
            // TxtRowDelim
            // 
            this.TxtRowDelim.DropDownWidth = 120;
            this.TxtRowDelim.FormattingEnabled = true;
            this.TxtRowDelim.Items.AddRange(new object[] {
            "{TAB}",
            "{SPACE}",
            "{CR}",
            "{LF}",
            "{CR}{LF}",
            Defaults.RowDelimiter,
            "{NONE}",
            "||",
            "|",
            "^"});
            this.TxtRowDelim.Location = new System.Drawing.Point(283, 22);
            this.TxtRowDelim.Name = "TxtRowDelim";
            this.TxtRowDelim.Size = new System.Drawing.Size(86, 24);
            this.TxtRowDelim.TabIndex = 98;
            this.TxtRowDelim.Text = Defaults.RowDelimiter;
            // 
            // ckQuoteAroundVals
            // 
            this.ckQuoteAroundVals.AutoSize = true;
            this.ckQuoteAroundVals.Location = new System.Drawing.Point(18, 97);
            this.ckQuoteAroundVals.Name = "ckQuoteAroundVals";
            this.ckQuoteAroundVals.Size = new System.Drawing.Size(492, 20);
            this.ckQuoteAroundVals.TabIndex = 102;
            this.ckQuoteAroundVals.Text = "Put quotes around values";
            this.ckQuoteAroundVals.UseVisualStyleBackColor = true;
            // 
            // tpDatafilter
            // 
            this.tpDatafilter.Controls.Add(this.lnkWhatAbout);
            this.tpDatafilter.Controls.Add(this.rbColRowHeaderFooter);
            this.tpDatafilter.Controls.Add(this.rbStaticHeaderFooter);
            this.tpDatafilter.Controls.Add(this.lblHeaderFooterInfo);
            this.tpDatafilter.Controls.Add(this.pnlStaticHeaderFooter);
            this.tpDatafilter.Controls.Add(this.pnlColumnHeaderFooter);
            this.tpDatafilter.Location = new System.Drawing.Point(4, 25);
            this.tpDatafilter.Name = "tpDatafilter";
            this.tpDatafilter.Padding = new System.Windows.Forms.Padding(3);
            this.tpDatafilter.Size = new System.Drawing.Size(594, 358);
            this.tpDatafilter.TabIndex = 2;
            this.tpDatafilter.Text = "Header / Footer";
            this.tpDatafilter.UseVisualStyleBackColor = true;
            // 
            // lnkWhatAbout
            // 
            this.lnkWhatAbout.AutoSize = true;
            this.lnkWhatAbout.Location = new System.Drawing.Point(500, 8);
            this.lnkWhatAbout.Name = "lnkWhatAbout";
            this.lnkWhatAbout.Size = new System.Drawing.Size(76, 16);
            this.lnkWhatAbout.TabIndex = 120;
            this.lnkWhatAbout.TabStop = true;
            this.lnkWhatAbout.Text = "What is this?";
            this.lnkWhatAbout.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkWhatAbout_LinkClicked);
            // 
            // rbColRowHeaderFooter
            // 
            this.rbColRowHeaderFooter.AutoSize = true;
            this.rbColRowHeaderFooter.Location = new System.Drawing.Point(16, 55);
            this.rbColRowHeaderFooter.Name = "rbColRowHeaderFooter";
            this.rbColRowHeaderFooter.Size = new System.Drawing.Size(462, 20);
            this.rbColRowHeaderFooter.TabIndex = 117;
            this.rbColRowHeaderFooter.Text = "Take row header and footer from input columns";
            this.rbColRowHeaderFooter.UseVisualStyleBackColor = true;
            // 
            // rbStaticHeaderFooter
            // 
            this.rbStaticHeaderFooter.AutoSize = true;
            this.rbStaticHeaderFooter.Checked = true;
            this.rbStaticHeaderFooter.Location = new System.Drawing.Point(16, 32);
            this.rbStaticHeaderFooter.Name = "rbStaticHeaderFooter";
            this.rbStaticHeaderFooter.Size = new System.Drawing.Size(535, 20);
            this.rbStaticHeaderFooter.TabIndex = 116;
            this.rbStaticHeaderFooter.TabStop = true;
            this.rbStaticHeaderFooter.Text = "Use static text for row header and footer";
            this.rbStaticHeaderFooter.UseVisualStyleBackColor = true;
            this.rbStaticHeaderFooter.CheckedChanged += new System.EventHandler(this.ddlHeaderFooter_SelectedIndexChanged);
            // 
            // lblHeaderFooterInfo
            // 
            this.lblHeaderFooterInfo.ForeColor = System.Drawing.Color.Maroon;
            this.lblHeaderFooterInfo.Location = new System.Drawing.Point(13, 8);
            this.lblHeaderFooterInfo.Name = "lblHeaderFooterInfo";
            this.lblHeaderFooterInfo.Size = new System.Drawing.Size(571, 21);
            this.lblHeaderFooterInfo.TabIndex = 115;
            this.lblHeaderFooterInfo.Text = "Header and footer are written around each row.";
            // 
            // pnlStaticHeaderFooter
            // 
            this.pnlStaticHeaderFooter.Controls.Add(this.lblRowFooter);
            this.pnlStaticHeaderFooter.Controls.Add(this.lblRowHeader);
            this.pnlStaticHeaderFooter.Controls.Add(this.infoPanelHeaderFooter);
            this.pnlStaticHeaderFooter.Controls.Add(this.txtRowFooter);
            this.pnlStaticHeaderFooter.Controls.Add(this.txtRowHeader);
            this.pnlStaticHeaderFooter.Location = new System.Drawing.Point(6, 84);
            this.pnlStaticHeaderFooter.Name = "pnlStaticHeaderFooter";
            this.pnlStaticHeaderFooter.Size = new System.Drawing.Size(578, 155);
            this.pnlStaticHeaderFooter.TabIndex = 118;
            // 
            // lblRowFooter
            // 
            this.lblRowFooter.AutoSize = true;
            this.lblRowFooter.Location = new System.Drawing.Point(15, 46);
            this.lblRowFooter.Name = "lblRowFooter";
            this.lblRowFooter.Size = new System.Drawing.Size(87, 16);
            this.lblRowFooter.TabIndex = 114;
            this.lblRowFooter.Text = "Row Footer";
            // 
            // lblRowHeader
            // 
            this.lblRowHeader.AutoSize = true;
            this.lblRowHeader.Location = new System.Drawing.Point(15, 14);
            this.lblRowHeader.Name = "lblRowHeader";
            this.lblRowHeader.Size = new System.Drawing.Size(94, 16);
            this.lblRowHeader.TabIndex = 113;
            this.lblRowHeader.Text = "Row Header";
            // 
            // infoPanelHeaderFooter
            // 
            this.infoPanelHeaderFooter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoPanelHeaderFooter.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanelHeaderFooter.EnableLite3DStyle = true;
            this.infoPanelHeaderFooter.ImageKey = "";
            this.infoPanelHeaderFooter.Location = new System.Drawing.Point(11, 74);
            this.infoPanelHeaderFooter.Message = resources.GetString("infoPanelHeaderFooter.Message");
            this.infoPanelHeaderFooter.MessageBackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanelHeaderFooter.MessageForeColor = System.Drawing.Color.Maroon;
            this.infoPanelHeaderFooter.Name = "infoPanelHeaderFooter";
            this.infoPanelHeaderFooter.ReadMoreLink = "";
            this.infoPanelHeaderFooter.Size = new System.Drawing.Size(557, 68);
            this.infoPanelHeaderFooter.TabIndex = 112;
            // 
            // txtRowFooter
            // 
            this.txtRowFooter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRowFooter.Location = new System.Drawing.Point(115, 42);
            this.txtRowFooter.Name = "txtRowFooter";
            this.txtRowFooter.Size = new System.Drawing.Size(420, 25);
            this.txtRowFooter.SupportPlaceHolders = false;
            this.txtRowFooter.TabIndex = 111;
            this.txtRowFooter.WaterMarkText = "Text written after each row";
            // 
            // txtRowHeader
            // 
            this.txtRowHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRowHeader.Location = new System.Drawing.Point(115, 9);
            this.txtRowHeader.Name = "txtRowHeader";
            this.txtRowHeader.Size = new System.Drawing.Size(420, 25);
            this.txtRowHeader.SupportPlaceHolders = false;
            this.txtRowHeader.TabIndex = 110;
            this.txtRowHeader.WaterMarkText = "Text written before each row";
            // 
            // pnlColumnHeaderFooter
            // 
            this.pnlColumnHeaderFooter.Controls.Add(this.footerRowDefCnt);
            this.pnlColumnHeaderFooter.Controls.Add(this.headerRowDefCnt);
            this.pnlColumnHeaderFooter.Controls.Add(this.lblHeaderColumn);
            this.pnlColumnHeaderFooter.Controls.Add(this.lblFooterColumn);
            this.pnlColumnHeaderFooter.Location = new System.Drawing.Point(6, 84);
            this.pnlColumnHeaderFooter.Name = "pnlColumnHeaderFooter";
            this.pnlColumnHeaderFooter.Size = new System.Drawing.Size(578, 155);
            this.pnlColumnHeaderFooter.TabIndex = 119;
            // 
            // footerRowDefCnt
            // 
            this.footerRowDefCnt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.footerRowDefCnt.FormattingEnabled = true;
            this.footerRowDefCnt.Location = new System.Drawing.Point(14, 79);
            this.footerRowDefCnt.Name = "footerRowDefCnt";
            this.footerRowDefCnt.Size = new System.Drawing.Size(325, 24);
            this.footerRowDefCnt.TabIndex = 11;
            // 
            // headerRowDefCnt
            // 
            this.headerRowDefCnt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.headerRowDefCnt.FormattingEnabled = true;
            this.headerRowDefCnt.Location = new System.Drawing.Point(13, 25);
            this.headerRowDefCnt.Name = "headerRowDefCnt";
            this.headerRowDefCnt.Size = new System.Drawing.Size(325, 24);
            this.headerRowDefCnt.TabIndex = 10;
            // 
            // lblHeaderColumn
            // 
            this.lblHeaderColumn.AutoSize = true;
            this.lblHeaderColumn.Location = new System.Drawing.Point(10, 9);
            this.lblHeaderColumn.Name = "lblHeaderColumn";
            this.lblHeaderColumn.Size = new System.Drawing.Size(370, 16);
            this.lblHeaderColumn.TabIndex = 7;
            this.lblHeaderColumn.Text = "Input column holding the row header";
            // 
            // lblFooterColumn
            // 
            this.lblFooterColumn.AutoSize = true;
            this.lblFooterColumn.Location = new System.Drawing.Point(10, 63);
            this.lblFooterColumn.Name = "lblFooterColumn";
            this.lblFooterColumn.Size = new System.Drawing.Size(350, 16);
            this.lblFooterColumn.TabIndex = 9;
            this.lblFooterColumn.Text = "Input column holding the row footer";
            // 
            // tpPlaceholders
            // 
            this.tpPlaceholders.Controls.Add(this.infoPanel1);
            this.tpPlaceholders.Location = new System.Drawing.Point(4, 25);
            this.tpPlaceholders.Name = "tpPlaceholders";
            this.tpPlaceholders.Padding = new System.Windows.Forms.Padding(3);
            this.tpPlaceholders.Size = new System.Drawing.Size(594, 358);
            this.tpPlaceholders.TabIndex = 3;
            this.tpPlaceholders.Text = "Tips";
            this.tpPlaceholders.UseVisualStyleBackColor = true;
            // 
            // infoPanel1
            // 
            this.infoPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoPanel1.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanel1.EnableLite3DStyle = true;
            this.infoPanel1.ImageKey = "";
            this.infoPanel1.Location = new System.Drawing.Point(6, 6);
            this.infoPanel1.Message = resources.GetString("infoPanel1.Message");
            this.infoPanel1.MessageBackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanel1.MessageForeColor = System.Drawing.Color.Maroon;
            this.infoPanel1.Name = "infoPanel1";
            this.infoPanel1.ReadMoreLink = "";
            this.infoPanel1.Size = new System.Drawing.Size(582, 107);
            this.infoPanel1.TabIndex = 0;
            // 
            // cbTrimValues
            // 
            this.cbTrimValues.AutoSize = true;
            this.cbTrimValues.Location = new System.Drawing.Point(462, 8);
            this.cbTrimValues.Name = "cbTrimValues";
            this.cbTrimValues.Size = new System.Drawing.Size(176, 20);
            this.cbTrimValues.TabIndex = 4;
            this.cbTrimValues.Text = "Trim values";
            this.cbTrimValues.UseVisualStyleBackColor = true;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 50000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            // 
            // indentedNumericUpDown
            // 
            this.indentedNumericUpDown.Location = new System.Drawing.Point(394, 6);
            this.indentedNumericUpDown.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.indentedNumericUpDown.Name = "indentedNumericUpDown";
            this.indentedNumericUpDown.Size = new System.Drawing.Size(58, 22);
            this.indentedNumericUpDown.TabIndex = 5;
            this.toolTip1.SetToolTip(this.indentedNumericUpDown, "Number of spaces used to indent the output");
            // 
            // lblRowDefCnt
            // 
            this.lblRowDefCnt.AutoSize = true;
            this.lblRowDefCnt.Location = new System.Drawing.Point(323, 9);
            this.lblRowDefCnt.Name = "lblRowDefCnt";
            this.lblRowDefCnt.Size = new System.Drawing.Size(71, 16);
            this.lblRowDefCnt.TabIndex = 6;
            this.lblRowDefCnt.Text = "Indent";
            this.toolTip1.SetToolTip(this.lblRowDefCnt, "Number of spaces used to indent the output");
            // 
            // frameClientConn
            // 
            this.frameClientConn.Controls.Add(this.lblRowDefCnt);
            this.frameClientConn.Controls.Add(this.indentedNumericUpDown);
            this.frameClientConn.Controls.Add(this.lblOutputMode);
            this.frameClientConn.Controls.Add(this.cbTrimValues);
            this.frameClientConn.Controls.Add(this.ddlOutputMode);
            this.frameClientConn.Controls.Add(this.tabControl1);
            this.frameClientConn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.frameClientConn.Location = new System.Drawing.Point(0, 63);
            this.frameClientConn.Name = "frameClientConn";
            this.frameClientConn.Size = new System.Drawing.Size(608, 452);
            this.frameClientConn.TabIndex = 5;
            // 
            // ConnectionFrame
            // 
            this.ConnectionFrame.Controls.Add(this.cbFolderCreate);
            this.ConnectionFrame.Controls.Add(this.cbOpenNextFile);
            this.ConnectionFrame.Controls.Add(this.clientConnectionPicker1);
            this.ConnectionFrame.Controls.Add(this.lblConnection);
            this.ConnectionFrame.Dock = System.Windows.Forms.DockStyle.Top;
            this.ConnectionFrame.Location = new System.Drawing.Point(0, 0);
            this.ConnectionFrame.Name = "ConnectionFrame";
            this.ConnectionFrame.Size = new System.Drawing.Size(608, 63);
            this.ConnectionFrame.TabIndex = 6;
            // 
            // cbFolderCreate
            // 
            this.cbFolderCreate.AutoSize = true;
            this.cbFolderCreate.Location = new System.Drawing.Point(280, 37);
            this.cbFolderCreate.Name = "cbFolderCreate";
            this.cbFolderCreate.Size = new System.Drawing.Size(109, 20);
            this.cbFolderCreate.TabIndex = 7;
            this.cbFolderCreate.Text = "Create folder";
            this.cbFolderCreate.UseVisualStyleBackColor = true;
            // 
            // cbOpenNextFile
            // 
            this.cbOpenNextFile.AutoSize = true;
            this.cbOpenNextFile.Location = new System.Drawing.Point(88, 37);
            this.cbOpenNextFile.Name = "cbOpenNextFile";
            this.cbOpenNextFile.Size = new System.Drawing.Size(186, 20);
            this.cbOpenNextFile.TabIndex = 6;
            this.cbOpenNextFile.Text = "Always create new file";
            this.cbOpenNextFile.UseVisualStyleBackColor = true;
            // 
            // clientConnectionPicker1
            // 
            this.clientConnectionPicker1.AddCreateNew = false;
            this.clientConnectionPicker1.ConnectionTypes = "";
            this.clientConnectionPicker1.DropDownWidth = 400;
            this.clientConnectionPicker1.Location = new System.Drawing.Point(88, 6);
            this.clientConnectionPicker1.Name = "clientConnectionPicker1";
            this.clientConnectionPicker1.Size = new System.Drawing.Size(290, 25);
            this.clientConnectionPicker1.TabIndex = 3;
            this.clientConnectionPicker1.SelectedIndexChanged += new System.EventHandler(this.ddlXmlOutputOptions_SelectedIndexChanged);
            // 
            // lblConnection
            // 
            this.lblConnection.AutoSize = true;
            this.lblConnection.Location = new System.Drawing.Point(4, 12);
            this.lblConnection.Name = "lblConnection";
            this.lblConnection.Size = new System.Drawing.Size(75, 16);
            this.lblConnection.TabIndex = 2;
            this.lblConnection.Text = "Connection";
            // 
            // tpNotes
            // 
            this.tpNotes.Controls.Add(this.infoPanelNotes);
            this.tpNotes.Location = new System.Drawing.Point(4, 25);
            this.tpNotes.Name = "tpNotes";
            this.tpNotes.Padding = new System.Windows.Forms.Padding(3);
            this.tpNotes.Size = new System.Drawing.Size(594, 358);
            this.tpNotes.TabIndex = 4;
            this.tpNotes.Text = "Notes";
            this.tpNotes.UseVisualStyleBackColor = true;
            // 
            // infoPanelNotes
            // 
            this.infoPanelNotes.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanelNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.infoPanelNotes.EnableLite3DStyle = true;
            this.infoPanelNotes.ImageKey = "";
            this.infoPanelNotes.Location = new System.Drawing.Point(3, 3);
            this.infoPanelNotes.Message = resources.GetString("infoPanelNotes.Message");
            this.infoPanelNotes.MessageBackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.infoPanelNotes.MessageForeColor = System.Drawing.Color.Maroon;
            this.infoPanelNotes.Name = "infoPanelNotes";
            this.infoPanelNotes.ReadMoreLink = "";
            this.infoPanelNotes.Size = new System.Drawing.Size(588, 352);
            this.infoPanelNotes.TabIndex = 1;
            // 
            // JsonGeneratorTransformPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.frameClientConn);
            this.Controls.Add(this.ConnectionFrame);
            this.Name = "JsonGeneratorTransformPage";
            this.Size = new System.Drawing.Size(608, 515);
            this.tabControl1.ResumeLayout(false);
            this.tpMapping.ResumeLayout(false);
            this.tpOptions.ResumeLayout(false);
            this.tpOptions.PerformLayout();
            this.pnlXmlOptions.ResumeLayout(false);
            this.pnlXmlOptions.PerformLayout();
            this.gbCsvOptions.ResumeLayout(false);
            this.gbCsvOptions.PerformLayout();
            this.tpDatafilter.ResumeLayout(false);
            this.tpDatafilter.PerformLayout();
            this.pnlStaticHeaderFooter.ResumeLayout(false);
            this.pnlStaticHeaderFooter.PerformLayout();
            this.pnlColumnHeaderFooter.ResumeLayout(false);
            this.pnlColumnHeaderFooter.PerformLayout();
            this.tpPlaceholders.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.indentedNumericUpDown)).EndInit();
            this.frameClientConn.ResumeLayout(false);
            this.frameClientConn.PerformLayout();
            this.ConnectionFrame.ResumeLayout(false);
            this.ConnectionFrame.PerformLayout();
            this.tpNotes.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
