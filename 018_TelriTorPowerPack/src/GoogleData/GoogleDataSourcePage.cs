/*
 * Implements the editor page for a Google Analytics data source inside an SSIS component dialog.
 * It loads stored component properties into the controls, keeps layout and validation in step with
 * the chosen connection and query mode, and writes the values back on save. Browse buttons open
 * tree pickers for views, dimensions, metrics, sort order and segments, plus a filter builder, all
 * fed by GoogleAnalyticsRestHelper through the selected connection. UpdateForm is the hub that
 * change handlers call: it toggles panels, refreshes the cached connection in mConn through
 * ValidateProfileProps and reruns ValidateUI. Preview and external-column discovery both build the
 * same GoogleDataRequest from the resolved control values.
 */
using Microsoft.DataTransformationServices.Controls;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.UI.Controls;
using TelriTor.GoogleData.GoogleAnalytics;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.UI;
using TelriTor.GoogleData.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using TelriTor.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GaColumnHeader = TelriTor.GoogleData.GoogleAnalytics.ColumnHeader;

namespace TelriTor.PowerPack.GoogleData
{
    public class GoogleDataSourcePage : BaseComponentPage, IDTSPersistSupport
    {

        /// <summary>
        /// Page arguments: SaveUI reads ReinitializeMetadataOnSave and the preview reads
        /// GetPreviewDataFunc. The constructor rejects a null value.
        /// </summary>
        private GoogleDataPropertyPageArg Args;
        /// <summary>
        /// Profile id, with placeholders resolved, that was used for the last column lookup. When
        /// the next lookup sees a different id, the column cache is reset and this value is
        /// replaced.
        /// </summary>
        string mLastUsedProfileId;
        /// <summary>
        /// While true, every guarded change handler returns at once, so filling controls in code
        /// neither marks the page dirty nor reruns UpdateForm. The constructor, LoadUI and
        /// ValidateProfileProps set it and then put it back.
        /// </summary>
        private bool _startupInitialization = false;
        /// <summary>
        /// Connection resolved from the picker by the last ValidateProfileProps run. Each run sets
        /// it to null first, so it stays null when no valid connection is selected. Pickers, the
        /// filter builder, the profile formatter and the query mode handler read it to choose
        /// between GA4 and UA behaviour.
        /// </summary>
        private GoogleDataConnection mConn;

        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private IContainer components;
        private Button btnPreview;
        private ConnectionPicker cmbAnalyticsConnection;
        private Label lblConnection;
        private Label lblProfileId;
        private NumericUpDown txtMaximumThreadCount;
        private Label lblMaxResults;
        private PathTextBox txtProfileId;
        private PathTextBox txtDimensions;
        private Label lblDimensions;
        private PathTextBox txtMetrics;
        private Label lblMetrics;
        private Label lblFilters;
        private PathTextBox txtSorting;
        private Label lblSorting;
        private PathTextBox txtStartDate;
        private Label lblStartDate;
        private PathTextBox txtEndDate;
        private Label lblEndDate;
        private ComboBox cmbQueryMode;
        private Label lblQueryMode;
        private Panel panParameters;
        private Panel panManualQuery;
        private Label lblQueryUrl;
        private PathTextBox txtQueryManual;
        private Panel panQueryTemplate;
        private ComboBox cmbQueryTemplate;
        private Label lblTemplate;
        private TabControl tabControl1;
        private TabPage tabQueryParameters;
        private PathTextBox txtSegment;
        private Label lblSegment;
        private Label lblSamplingLevel;
        private ComboBox cmbSamplingLevel;
        private PathTextBox txtFilters;
        private Label lblDateRangeNote;
        private TabPage tabDiscover;
        private LinkLabel lnkDiscover;
        private Label lblDiscover;
        private TabPage tabWhatIsGA;
        private Label lblWhatIsGA;
        private LinkLabel lnkWhatIsGA;
        private TabPage tabUsingSA;
        private Label lblUsingSA;
        private LinkLabel lnkUsingSA;
        private TabPage tabQueryReference;
        private Label lblQueryReference;
        private LinkLabel lnkQueryReference;
        private Label lblDateRange;
        private ComboBox cmbDateRange;
        private Panel panDateRangeSettings;
        private LinkLabel lnkTemplateInfo;
        private LinkLabel lnkSegmentInfo;
        private Label lblMaxRows;
        private NumericUpDown nupMaxRows;
        private Label lblMaxRowsNote;
        private LinkLabel lnkLoadHirarchyCacheInfo;
        private Panel grpManual;
        private Label lblBody;
        private SyntaxEditor txtBody;


        /// <summary>
        /// Builds the controls and wires the picker actions with change handlers muted, so nothing
        /// here marks the page dirty. The controls stay empty until LoadUI fills them.
        /// </summary>
        public GoogleDataSourcePage(UIBase ui, GoogleDataPropertyPageArg args)
            : base(ui, "GA")
        {
            this.Args = args;
            // Args is assigned before the check, but throwing here still aborts construction
            // before any control exists.
            if (args == null)
                throw new ArgumentNullException("args");

            // Keeps change events raised while the controls are created and wired from reaching
            // the handlers before LoadUI has run.
            _startupInitialization = true;
            InitializeComponent();

            RegisterControlChanged();
            _startupInitialization = false;

        }

        /// <summary>
        /// Adds change handlers that InitializeComponent does not wire and attaches the browse
        /// action of each picker text box. txtDimensions, txtMetrics and cmbQueryMode also have
        /// handlers from InitializeComponent, so a change to them runs both. Each browse lambda
        /// runs only when its button is clicked, so the connection is acquired at that moment and
        /// not here.
        /// </summary>
        private void RegisterControlChanged()
        {
            txtQueryManual.TextBoxValueChanged += new EventHandler(ctrl_Changed);
            txtBody.TextChanged += new EventHandler(ctrl_Changed);
            cmbQueryTemplate.SelectedIndexChanged += new EventHandler(ctrl_Changed);
            cmbQueryMode.SelectedIndexChanged += new EventHandler(ctrl_Changed);
            
            txtDimensions.TextBoxValueChanged += ctrl_Changed;
            txtMetrics.TextBoxValueChanged += ctrl_Changed;
            //
            //Input Boxes
            //
            txtProfileId.SetBrowseActionForTreeViewSelect(() => {
                // The profile tree is filtered by the current box text. It returns the accounts,
                // properties and views string built by GetCheckedItemsStringForProfile.
                var input = new BrowseFormInputArgItemSelectionTree(GetHirarchyForProfile(txtProfileId.Text),BuildProfileTreeViewInfo(false)) { Title = "Select Analytics View (Profile)" }; //Profile
                input.Owner = this;
                return input;
            });
            txtDimensions.SetBrowseActionForTreeViewSelect(()=>
            {
                // Dimensions allow at most 7 checked items and metrics, in the next lambda, at
                // most 10. Each asks only for columns of its own type.
                var input = new BrowseFormInputArgItemSelectionTree(GetHirarchyForColumns(txtDimensions.Text, "DIMENSION", "", false),BuildDimListPickerTreeViewInfo(7)) { Title = "Select Dimensions (10)" }; //Dimensions
                input.Owner = this;
                return input;
            });
            txtMetrics.SetBrowseActionForTreeViewSelect(() =>
            {
                var input = new BrowseFormInputArgItemSelectionTree(GetHirarchyForColumns(txtMetrics.Text, "METRIC", "", false), BuildDimListPickerTreeViewInfo(10)) { Title = "Select Metrics (10)" }; //Metrics
                input.Owner = this;
                return input;
            });
            txtSorting.SetBrowseActionForTreeViewSelect(() =>
            {
                // Sorting lists both metrics and dimensions, narrowed by the current dimension and
                // metric text joined with a comma, and shows blank entries only for a GA4
                // connection. The returned keys carry a leading minus for columns marked
                // descending, through GetCheckedItemsString.
                bool isGa4 = mConn != null && mConn.IsGa4;
                TreeViewInfo treeInfo = BuildDimListPickerTreeViewInfo(0);
                treeInfo.ReturnMode = TreeViewReturnMode.NodeLevel2;
                treeInfo.CustomGetCheckedItemsString = GetCheckedItemsString;
                var input = new BrowseFormInputArgItemSelectionTree(GetHirarchyForColumns(txtSorting.Text, "METRIC,DIMENSION", string.Join(",", StringHelper.ToArray(txtDimensions.Text, txtMetrics.Text)), isGa4), treeInfo) { Title = "Select Ascending or Descending" }; //Sorting
                input.Owner = this;
                return input;
            });
            txtFilters.SetBrowseActionForGeneric(() =>
            {
                // Filters open a custom form instead of a tree. The editor input carries the
                // current filter text, a live connection and the page placeholders.
                var input = new BrowseFormInputArgGeneric(BuildFilterEditorArg(), typeof(GoogleAnalyticsFilterForm));
                input.Owner = this;
                return input;
            });

            txtSegment.SetBrowseActionForTreeViewSelect(() =>
            {
                // The segment picker returns only the first selected key.
                var input = new BrowseFormInputArgItemSelectionTree(GetHirarchyForSegments(txtSegment.Text), BuildCheckboxTreeViewInfo(true)) { Title = "Select Segment" };
                input.Owner = this;
                return input;
            });

            // Dates and the manual query are typed directly, so their browse buttons are hidden.
            txtStartDate.BrowseButton.Visible = false;
            txtEndDate.BrowseButton.Visible = false;
            txtQueryManual.BrowseButton.Visible = false;
        }

        //For filters
        private GoogleDataFilterEditorInput BuildFilterEditorArg()
        {
            // Shows the loading indicator only when column metadata is not cached yet. It is
            // hidden in finally only if it was shown, so an exception from acquiring the
            // connection still clears it.
            bool isShown = false;
            try
            {
                if (!GoogleAnalyticsRestHelper.HasColumnsCached)
                {
                    isShown = true;
                    UIHelper.ShowLoading("", "", null, this);
                }
                return new GoogleDataFilterEditorInput(txtFilters.Text) { Connection = AcquireAnalyticsConnection(), Placeholders = Placeholders };
            }
            finally
            {
                if (isShown)
                    UIHelper.HideLoading();
            }
        }
 

        //for profiles
        private List<TreeNodeInfo> GetHirarchyForProfile(string filterText)
        {
            try
            {
                // Profile lookups show the loading indicator every time, unlike the column and
                // segment lookups, which show it only on a cache miss.
                UIHelper.ShowLoading();
                return GoogleAnalyticsRestHelper.GetHirarchyForProfile(AcquireAnalyticsConnection(), filterText);
            }
            finally
            {
                UIHelper.HideLoading();
            }
        }
        //for Dimensions and metrics
        private List<TreeNodeInfo> GetHirarchyForColumns(string filterText,string columnType,string columnGroup = "", bool displayBlank = false)
        {
            // Before the lookup, compares the current profile, with placeholders resolved, to
            // mLastUsedProfileId. On the first call or on a change it records the new id and asks
            // the helper to reset its cache. Example: opening with profile "123" and then with
            // "456" resets once, on the switch to "456"; opening again with "456" reuses the
            // cache.
            bool IsHidden = false;
            try
            {
                if (!GoogleAnalyticsRestHelper.HasColumnsCached)
                {
                    IsHidden = true;
                    UIHelper.ShowLoading("", "", null, this);
                }
                GoogleDataConnection myConnection = AcquireAnalyticsConnection();

                try
                {
                    // Placeholders are resolved first, so two profile texts that resolve to the
                    // same id share the cache.
                    string currentProfile = SelectedProfileIdWithoutPlaceholder;
                    if (string.IsNullOrEmpty(mLastUsedProfileId) || currentProfile != mLastUsedProfileId)
                    {
                        mLastUsedProfileId = currentProfile;
                        // A failure anywhere in this step is swallowed by the empty catch below,
                        // so the picker still opens with whatever is cached.
                        GoogleAnalyticsRestHelper.ResetCacheIfNeeded(myConnection);
                    }
                }
                catch (Exception)
                {

                }

                // The connection is told which profile to query columns for. It gets the
                // remembered id, which matches the current one unless the step above threw before
                // updating it.
                myConnection.DefaultProfileId = mLastUsedProfileId;
                return GoogleAnalyticsRestHelper.GetHirarchyForColumns(myConnection, filterText, columnType,columnGroup, displayBlank);
            }
            finally
            {
                if(IsHidden)
                    UIHelper.HideLoading();
            }
        }
        //for segments
        private List<TreeNodeInfo> GetHirarchyForSegments(string filterText)
        {
            bool isHidden = false;
            try
            {
                // Same show-on-cache-miss pattern as the column lookup, keyed on the segment
                // cache.
                if (!GoogleAnalyticsRestHelper.HasSegmentsCached)
                {
                    isHidden = true;
                    UIHelper.ShowLoading("", "", null, this);
                }
                return GoogleAnalyticsRestHelper.GetHirarchyForSegments(AcquireAnalyticsConnection(), filterText);
            }
            finally
            {
                if (isHidden)
                    UIHelper.HideLoading();
            }
        }
        // for segments
        private TreeViewInfo BuildCheckboxTreeViewInfo(bool setSelectionInfo=false)
        {
            // Single-pick tree for segments. It returns level-2 nodes and formats the choice with
            // GetCheckedItemsString2, which keeps only the first key.
            return new TreeViewInfo ()
            {
                CheckBoxes = false, ExpandAll = false,
                EnsureSelectedItemsVisible = true, AllowNoSelection = false, AllowOnlyChildSelection = false,
                ReturnMode = TreeViewReturnMode.NodeLevel2, CustomGetCheckedItemsString = GetCheckedItemsString2,
                ShowFooter = true, ShowSelectionInfo = setSelectionInfo
            };
        }
        //Dimensions and Metrics Formatting
        private StringBuilder GetCheckedItemsString(List<TreeNodeInfo> arg)
        {
            // Joins the picked keys with commas and prefixes a minus when a node's tag is a
            // GoogleAnalyticsColumn marked desc. Example: "ga:date" ascending and "ga:sessions"
            // descending give "ga:date,-ga:sessions". Nodes with any other tag are written without
            // a prefix. An empty list gives an empty builder.
            var sb = new StringBuilder();
            int colCount = 0;
            foreach (TreeNodeInfo info in arg)
            {
                if (colCount > 0)
                    sb.Append(",");

                string descString = "";

                if (info.Tag is GoogleAnalyticsColumn && ((GoogleAnalyticsColumn)info.Tag).desc)
                    descString = "-"; //Add minus to show it descending order 

                sb.Append(descString + info.Key); 
                colCount++;
            }

            return sb;
        }

        //First selected item only
        private StringBuilder GetCheckedItemsString2(List<TreeNodeInfo> arg)
        {
            // Appends the first key and stops. An empty list yields an empty string.
            var sb = new StringBuilder();
            foreach (TreeNodeInfo info in arg)
            {
                
                sb.Append(info.Key);
                break;
            }

            return sb;
        }

        // for profiles
        private TreeViewInfo BuildProfileTreeViewInfo(bool setSelectionInfo = false)
        {
            // The profile tree uses checkboxes so several accounts, properties or views can be
            // picked. GetCheckedItemsStringForProfile formats the result.
            return new TreeViewInfo()
            {
                CheckBoxes = true, ExpandAll = false,
                EnsureSelectedItemsVisible = true, AllowNoSelection = false, AllowOnlyChildSelection = false,
                ReturnMode = TreeViewReturnMode.NodeLevel2, CustomGetCheckedItemsString = GetCheckedItemsStringForProfile,
                ShowFooter = true, ShowSelectionInfo = setSelectionInfo
            };
        }

        //Accounts, properties and views selected in profile tree
        private StringBuilder GetCheckedItemsStringForProfile(List<TreeNodeInfo> arg)
        {
            // Turns picked profile nodes into a compact selector. A level 0 node is an account
            // unless its key starts with a minus, which marks an "All" node; level 1 is a property
            // and level 2 a view. Keys are gathered per level as comma lists, trimmed and wrapped
            // as accounts(...), properties(...) and views(...), in that order with no separator.
            // Example: account "11", property "22" and view "33" give
            // "accounts(11)properties(22)views(33)".
            var sb = new StringBuilder();
            string accounts = "";
            string properties = "";
            string views = "";
            bool allAccounts = false;
            bool allProperties = false;
            bool allViews = false;
            string ignored = "";

            foreach (TreeNodeInfo info in arg)
            {
                // Only level 0 nodes are tested for the All marker here. A minus-keyed view is
                // handled in the view branch below.
                bool isAllNode = info.Level == 0 && info.Key.ToString().StartsWith("-");
                bool isAccount = info.Level == 0 && !info.Key.ToString().StartsWith("-");
                bool isProperty = info.Level == 1;
                bool isView = info.Level == 2;

                if (isAllNode)
                {
                    // The All node's text decides which levels it covers, matched
                    // case-insensitively on the words account, property and view. Its key becomes
                    // that level's value and replaces anything gathered before it.
                    bool hasAccounts = info.Text.IndexOf("account", 0, StringComparison.OrdinalIgnoreCase) >= 0;
                    bool hasProperties = info.Text.IndexOf("property", 0, StringComparison.OrdinalIgnoreCase) >= 0;
                    bool hasViews = info.Text.IndexOf("view", 0, StringComparison.OrdinalIgnoreCase) >= 0;
                    allAccounts |= hasAccounts;
                    allProperties |= hasProperties;
                    allViews = allProperties | hasViews;
                    if (hasAccounts)
                        accounts = info.Key.ToString();
                    if (hasProperties)
                        properties = info.Key.ToString();
                    if (hasViews)
                        views = info.Key.ToString();
                }

                // Once an All choice covers a level, later nodes at that level are listed as
                // ignored instead of added. Nodes are handled in list order, so items that come
                // before the All node are overwritten by its key.
                if (isAccount)
                {
                    if (allAccounts)
                    {
                        ignored = ignored + "- Account ignored: " + info.Text + "\r\n";
                        continue;
                    }
                    accounts = accounts + "," + info.Key;
                }

                if (isProperty)
                {
                    if (allProperties)
                    {
                        ignored = ignored + "- Property ignored: " + info.Text + "\r\n";
                        continue;
                    }
                    properties = properties + "," + info.Key;
                }

                // A view whose key starts with a minus is added and then blocks every later view,
                // which is reported as ignored.
                if (isView)
                {
                    if (allViews)
                    {
                        ignored = ignored + "- View ignored: " + info.Text + "\r\n";
                    }
                    else
                    {
                        views = views + "," + info.Key;
                        if (info.Key.ToString().StartsWith("-"))
                            allViews = true;
                    }
                }
            }

            // All ignored items are reported in one warning after the loop, and the selection is
            // still returned.
            if (!string.IsNullOrEmpty(ignored))
                UIHelper.ShowWarning("Some selected items were ignored because an 'All' option was selected for the same level.\r\n\r\n" + ignored, false, this);

            char[] separators = ",".ToCharArray();
            // Each list starts with a comma from the append pattern, so leading and trailing
            // commas are trimmed here. An empty level stays empty and is left out of the result.
            accounts = accounts.Trim(separators);
            properties = properties.Trim(separators);
            views = views.Trim(separators);

            if (!string.IsNullOrEmpty(accounts))
                sb.Append("accounts(" + accounts + ")");

            if (!string.IsNullOrEmpty(properties))
            {
                // For a GA4 connection with no accounts picked, a single property is written bare,
                // for example "22", and only several become "properties(22,23)". Every other case
                // wraps the list. mConn comes from the last UpdateForm, so a null connection takes
                // the wrapping path.
                if (mConn != null && mConn.IsGa4 && string.IsNullOrEmpty(accounts))
                {
                    if (properties.Contains(","))
                        sb.Append("properties(" + properties + ")");
                    else
                        sb.Append(properties);
                }
                else
                {
                    sb.Append("properties(" + properties + ")");
                }
            }

            if (!string.IsNullOrEmpty(views))
                sb.Append("views(" + views + ")");

            return sb;
        }

        //For Dimension & Metrics & Sorting
        private TreeViewInfo BuildDimListPickerTreeViewInfo(int maxCheckedItems=0)
        {
            // Shared tree settings for dimensions, metrics and sorting: only leaf items may be
            // checked, and a header states the column limits. maxCheckedItems is passed through as
            // given, which is 7, 10 or 0 from the callers.
            return new TreeViewInfo()
            {
                CheckBoxes = true, ExpandAll = false,
                EnsureSelectedItemsVisible = true, AllowNoSelection = false, AllowOnlyChildSelection = true,
                ShowFooter = true, ShowSelectionInfo = true,
                MaxCheckedItems = maxCheckedItems,
            ShowHeader = true, ShowHeaderLink = true, 
                Header = "   There is a maximum limit of 10 metrics and 7 dimensions.",
                HeaderLinkText="[+ Click here for more information]",HeaderLinkUrl="https://developers.google.com/analytics/devguides/reporting/core/dimsmets"
            };
           
        }

       /// <summary>
       /// General change handler: marks the page dirty and refreshes layout and validation, and
       /// shows any error to the user. It does nothing while _startupInitialization is set.
       /// </summary>
       private void ctrl_Changed(object sender, EventArgs e)
        {
            if (_startupInitialization) return;
            try
            {
                IsDirty = true;
                UpdateForm();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

       /// <summary>
       /// Works like ctrl_Changed, but any exception is dropped without a message.
       /// </summary>
       private void cmbAnalyticsConnection_SelectedIndexChanged(object sender, EventArgs e)
       {
           if (_startupInitialization) return;
           try
           {
               IsDirty = true;
               UpdateForm();
           }
           catch (Exception)
           {
           }
       }

       /// <summary>
       /// These properties unbox the combo's SelectedValue to the enum, so they are only usable
       /// after LoadUI has filled the combos. A null SelectedValue throws.
       /// </summary>
       private DateRangeType DateRangeType
       {
           get { return (DateRangeType)cmbDateRange.SelectedValue; }
       }

       private GoogleDataQueryMode QueryMode
       {
           get { return (GoogleDataQueryMode)cmbQueryMode.SelectedValue; }
       }

       private GoogleDataQueryTemplate QueryTemplate
       {
           get { return (GoogleDataQueryTemplate)cmbQueryTemplate.SelectedValue; }
       }

       private GoogleDataSamplingLevel SamplingLvl
       {
           get { return (GoogleDataSamplingLevel)cmbSamplingLevel.SelectedValue; }
       }

        /// <summary>
        /// Max rows as entered; the note label beside the box describes 0 as all rows.
        /// </summary>
        private int MaxRows
        {
           get { return (int)nupMaxRows.Value; }
        }

        /// <summary>
        /// Central refresh that runs after changes. It sets which query panels show, enables input
        /// only once a profile is entered, then re-resolves the connection and revalidates. It must
        /// call ValidateProfileProps, because that is what refreshes mConn, which the pickers, the
        /// filter builder and the query mode handler read later.
        /// </summary>
        private void UpdateForm()
       {
            // Parameters are shown for FromTemplate and Guided modes and the tab control only for
            // Guided. A template whose name starts with "Real" hides the parameters panel again.
            GoogleDataQueryMode queryMode = QueryMode;
            // FromTemplate shows the template and parameter panels, Guided shows the parameters
            // and the tab control, and DirectUrl shows only the manual URL panel.
            panParameters.Visible = queryMode == GoogleDataQueryMode.FromTemplate || queryMode == GoogleDataQueryMode.Guided;
            panQueryTemplate.Visible = queryMode == GoogleDataQueryMode.FromTemplate;
            panManualQuery.Visible = queryMode == GoogleDataQueryMode.DirectUrl;
            tabControl1.Visible = queryMode == GoogleDataQueryMode.Guided;

            if (queryMode == GoogleDataQueryMode.FromTemplate)
            {
                if ((QueryTemplate.ToString()).StartsWith("Real"))
                    panParameters.Visible = false;
                else
                    panParameters.Visible = true;
            }

            //==== date range 

            panDateRangeSettings.Visible = DateRangeType == DateRangeType.None;

            //Which tab to enable/disable
            bool hasProfile = txtProfileId.Text.Trim().Length > 0;

            // Every query input and the preview button stay disabled while the profile box is
            // blank or whitespace. The profile box and the connection picker stay enabled, so the
            // user can leave that state.
            tabControl1.Enabled = hasProfile;
            panParameters.Enabled = hasProfile;
            panDateRangeSettings.Enabled = hasProfile;
            panQueryTemplate.Enabled = hasProfile;
            panManualQuery.Enabled = hasProfile;
            cmbQueryMode.Enabled = hasProfile;

            btnPreview.Enabled = hasProfile;

            ValidateProfileProps();
            ValidateUI();
        }

        /// <summary>
        /// Re-resolves mConn from the picker and adapts the controls that apply only to GA4 or only
        /// to UA. A GA4 connection shows the JSON body panel in DirectUrl mode and disables segment
        /// and sampling level. Any exception is swallowed, so mConn keeps whatever was assigned
        /// before the failure. The startup flag is restored to its entry value in finally.
        /// </summary>
        private void ValidateProfileProps()
        {
            bool wasInit = _startupInitialization;
            try
            {
                mConn = null;
                if (cmbAnalyticsConnection.IsSelectionValid)
                {
                    var myUIBase = UIInst as GoogleDataSourceUIBase;
                    if (myUIBase != null)
                    {
                        // The connection comes from GoogleDataSourceUIBase. With any other UI
                        // type, mConn stays null and no GA4 adjustments are made.
                        var myConnection = myUIBase.GetConnection(cmbAnalyticsConnection.SelectedConnectionId);
                        mConn = myConnection;

                        GoogleAnalyticsRestHelper.ResetCacheIfNeeded(myConnection);

                        if (myConnection != null)
                        {
                            if (!myConnection.IsGa4)
                            {
                                txtQueryManual.WaterMarkText = "Example: https://www.googleapis.com/analytics/v3/data/ga?ids=ga:2251271595&start-date=2014-07-30&end-date=2014-07-31&metrics=ga:uniquePageviews&dimensions=ga:pagePath&sort=-ga:uniquePageviews";
                            }
                            else
                            {
                                // The flag mutes change handlers while the GA4 watermark is set.
                                // The finally block puts back the value it had on entry.
                                _startupInitialization = true;
                                txtQueryManual.WaterMarkText = "Example: GET https://analyticsdata.googleapis.com/v1beta/properties/{property_id}:runReport?\r\n{ \"Json Body\"} \r\n(Refer : https://developers.google.com/analytics/devguides/reporting/data/v1/rest/v1beta/properties/runReport)";
                            }

                            // grpManual covers the parameters area, so it shows only for GA4 in
                            // DirectUrl mode, where the JSON body is entered.
                            grpManual.Visible = myConnection.IsGa4 && QueryMode == GoogleDataQueryMode.DirectUrl;
                            txtSegment.Enabled = !myConnection.IsGa4;
                            cmbSamplingLevel.Enabled = !myConnection.IsGa4;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                _startupInitialization = wasInit;
            }
        }
   

      

        #region UI Load


        /// <summary>
        /// Fills every control from stored properties with change handlers muted, then calls
        /// UpdateForm once so that layout, mConn and validation match the loaded values. The page
        /// is marked clean first, and the flag is cleared in finally even if loading throws. It
        /// returns true on success; exceptions propagate.
        /// </summary>
        public bool LoadUI()
        {

            IsDirty = false;
            _startupInitialization = true;
            try
            {
                cmbAnalyticsConnection.LoadConnections("GOOGLEDATA", ConnectionService, Connections, GetConnection(),
                                                       true, true);

                // Each combo falls back to a default when its property is missing. Date range
                // defaults to ThisMonth and query mode to Guided.
                UIHelper.LoadComboFromEnum(cmbQueryMode, typeof(GoogleDataQueryMode), GetProperty("QueryMode", GoogleDataQueryMode.Guided));
                // When the QueryTemplate property is missing, the template falls back to the
                // Consts default.
                UIHelper.LoadComboFromEnum(cmbQueryTemplate, typeof(GoogleDataQueryTemplate), GetProperty("QueryTemplate", Consts.PROP_QUERY_TEMPLATE_DEFAULT));
                UIHelper.LoadComboFromEnum(cmbSamplingLevel, typeof(GoogleDataSamplingLevel), GetProperty("SamplingLevel", GoogleDataSamplingLevel.DEFAULT));
                UIHelper.LoadComboFromEnum(cmbDateRange, typeof(DateRangeType), GetProperty("DateRangeType", DateRangeType.ThisMonth));

                txtProfileId.Text = GetProperty("ProfileId", "");
                // Missing text properties fall back to defaults: a 30-day window ending yesterday,
                // two UA metrics, and empty dimensions, filters, segment and sort.
                txtStartDate.Text = GetProperty("ReportStartDate", "30DaysAgo");
                txtEndDate.Text = GetProperty("ReportEndDate", "Yesterday");
                txtQueryManual.Text = GetProperty("QueryUrl", "");
                txtBody.Text = GetProperty("QueryBody", "");
                txtMetrics.Text = GetProperty("Metrics", "ga:sessions,ga:users");
                txtDimensions.Text = GetProperty("Dimensions", "");
                txtFilters.Text = GetProperty("Filters", "");
                txtSegment.Text = GetProperty("Segment", "");
                txtSorting.Text = GetProperty("SortBy", "");
                
                // Page size defaults to 10000 and max rows to 0. Both boxes have a maximum of
                // 1000000000, set in InitializeComponent.
                txtMaximumThreadCount.Value = GetProperty("MaxResults", 10000);
                nupMaxRows.Value = GetProperty("MaxRows", 0);

                // The text boxes get the page placeholders and a variable reader.
                txtProfileId.SetPlaceholders(Placeholders, ReadVariable);
                txtStartDate.SetPlaceholders(Placeholders, ReadVariable);
                txtEndDate.SetPlaceholders(Placeholders, ReadVariable);
                txtQueryManual.SetPlaceholders(Placeholders, ReadVariable);

                // The body editor instead gets package variable placeholders with their own read
                // function, labelled with the "User::" image name.
                txtBody.LoadPlaceholders(SsisHelper.GetVariablePlaceholders(Variables,true,null,null), readVariable: SsisHelper.ReadVariableFunction(Variables), label: "PackageVariables", imageName: "User::");
                txtDimensions.SetPlaceholders(Placeholders, ReadVariable);
                txtMetrics.SetPlaceholders(Placeholders, ReadVariable);
                txtFilters.SetPlaceholders(Placeholders, ReadVariable);
                txtSorting.SetPlaceholders(Placeholders, ReadVariable);
                txtSegment.SetPlaceholders(Placeholders, ReadVariable);

                UpdateForm();
            }
            finally
            {


                _startupInitialization = false;
            }

            return true;
        }

        /// <summary>
        /// Writes the connection first, then each control value, with text trimmed and enum values
        /// stored as enums. When the page args ask for it, the design-time component is created if
        /// missing and its metadata is reinitialized before SaveUIBase runs. It returns true and
        /// does not run the validation again.
        /// </summary>
        public bool SaveUI()
        {

            string conName = cmbAnalyticsConnection.SelectedConnectionName;

            //Connections Stuff- DONOT CHANGE
            SetConnection(conName, false);

            // Text values are trimmed on save, so " 123 " is stored as "123".
            SetProperty("ProfileId", txtProfileId.Text.Trim());
            SetProperty("QueryMode", QueryMode);
            SetProperty("QueryTemplate", QueryTemplate);

            SetProperty("QueryUrl", txtQueryManual.Text.Trim());
            SetProperty("QueryBody", txtBody.Text.Trim());
            
            SetProperty("DateRangeType", DateRangeType);

            SetProperty("ReportStartDate", txtStartDate.Text.Trim());
            SetProperty("ReportEndDate", txtEndDate.Text.Trim());
            SetProperty("Dimensions", txtDimensions.Text.Trim());
            SetProperty("Metrics", txtMetrics.Text.Trim());
            SetProperty("SortBy", txtSorting.Text.Trim());
            SetProperty("Filters", txtFilters.Text.Trim());
            SetProperty("Segment", txtSegment.Text.Trim());

            SetProperty("SamplingLevel", SamplingLvl);
            SetProperty("MaxResults", (int)txtMaximumThreadCount.Value);
            SetProperty("MaxRows", (int)nupMaxRows.Value);


            if (Args.ReinitializeMetadataOnSave)
            {
                //Reinitialize AQE Component based on new options selected
                if (DesigntimeComponent == null)
                    DesigntimeComponent = Metadata.Instantiate();
                DesigntimeComponent.ReinitializeMetaData();
            }
            SaveUIBase();
            return true;
        }

        /// <summary>
        /// Each failing check sets an error and clears propagate. The error is cleared only when
        /// every check passes, and Guided mode needs dimensions or metrics.
        /// </summary>
        public bool ValidateUI()
        {
            bool propagate = true;
            if (!cmbAnalyticsConnection.IsSelectionValid)
                UIInst.SetErrorAndFlag("Service Account Connection must be selected", out propagate);
            if (txtProfileId.Text.Trim().Length <= 0)
                UIInst.SetErrorAndFlag("Analytics View (Profile) must be entered", out propagate);
            // Only Guided mode requires columns; template and direct URL modes pass with both
            // boxes empty.
            if (QueryMode == GoogleDataQueryMode.Guided)
            {
                if (txtDimensions.Text.Trim().Length <= 0 && txtMetrics.Text.Trim().Length <= 0)
                    UIInst.SetErrorAndFlag("Dimensions or Metrics is required for to continue", out propagate);
            }

            // The error text is cleared only when every check passed, so a failed run leaves its
            // message in place.
            if (propagate)
                UIInst.SetError("");

            return propagate;
        }

        #endregion

        //for profiles
        public string SelectedProfileId
        {
            get
            {
                return txtProfileId.Text;
            }
        }
        /// <summary>
        /// Profile id with placeholders resolved. It is used to detect profile changes for the
        /// column cache and to check the id before a preview.
        /// </summary>
        public string SelectedProfileIdWithoutPlaceholder
        {
            get
            {
                return ReplacePlaceHolders(SelectedProfileId);
            }
        }

        /// <summary>
        /// Returns false at once when the refresh should be skipped, and true when the user
        /// declines the refresh. Otherwise it rebuilds the columns from a live request, links the
        /// output to the new metadata and returns false.
        /// </summary>
        public bool ProvideExternalColumns(ComponentInfo info)
        {
            if (ShouldSkipExtColsRefresh(info))
                return false;

            if (!ComponentUIHelper.ConfirmMetadataRefresh(info))
                return true;

            IDTSOutput100 output = GetOutput();
            PopulateExternalColumns(info, output);

            AssociateExtMetaId(output, info);
            return false;
        }

        private void PopulateExternalColumns(ComponentInfo info, IDTSOutput100 output)
        {
            // Runs a real request with the same settings as the preview, limited to
            // info.MaxScanLimit. If no rows come back, one sample row built from the headers is
            // used, so column types can still be derived.
            GoogleResponseBase response = GoogleAnalyticsRestHelper.GetDataResponse(AcquireAnalyticsConnection(), GetRequestInfo(info.MaxScanLimit));
            List<string> jsonRows = response.GetJsonTable();
            if (jsonRows == null || jsonRows.Count == 0)
                jsonRows = BuildSampleRows(response);

            info.ExternalColumns = SsisHelper.PopulateOutputColumnsFromJson(jsonRows, false, output, null, 255, GoogleDataComponentBase.GetDataTypeListPreset(), null, null);
        }

        //Builds one sample row from column headers when no data rows returned
        private List<string> BuildSampleRows(GoogleResponseBase response)
        {
            var ga4Response = response as GoogleDataResponse4;
            var uaResponse = response as GoogleDataResponse;

            if (ga4Response != null)
            {
                ga4Response.Reset();
                ga4Response.rows = new List<Ga4Row>();
                var row = new Ga4Row();
                row.dimensionValues = new List<Ga4Value>();
                row.metricValues = new List<Ga4Value>();
                AddSampleValues(row.dimensionValues, ga4Response.dimensionHeaders);
                AddSampleValues(row.metricValues, ga4Response.metricHeaders);
                ga4Response.rows.Add(row);
                return response.GetJsonTable();
            }

            if (uaResponse != null)
            {
                uaResponse.Reset();
                uaResponse.rows = new List<List<string>>();
                var row = new List<string>();
                AddSampleValues(row, uaResponse.columnHeaders);
                uaResponse.rows.Add(row);
                return response.GetJsonTable();
            }

            return new List<string>();
        }

        private void AddSampleValues(List<string> values, List<GaColumnHeader> headers)
        {
            foreach (GaColumnHeader header in headers)
            {
                string dataType = header.dataType;
                string type = header.type;
                if (string.IsNullOrEmpty(dataType))
                    dataType = type;
                if (dataType == null)
                    dataType = "";

                dataType = dataType.Replace("TYPE_", "");

                if (header.name == "date" || header.name == "ga:date")
                    values.Add("2020-01-01");
                else if (dataType == "STRING")
                    values.Add("abc");
                else if (dataType == "INTEGER" || dataType == "FLOAT" || dataType == "CURRENCY" || dataType == "PERCENT" || dataType == "TIME")
                    values.Add("1");
                else
                    values.Add("abc");
            }
        }

        private void AddSampleValues(List<Ga4Value> values, List<GaColumnHeader> headers)
        {
            foreach (GaColumnHeader header in headers)
            {
                if (header.name == "date" || header.name == "ga:date")
                {
                    values.Add(new Ga4Value() { value = "2020-01-01" });
                    continue;
                }

                string type = header.type;
                if (type == "TYPE_STRING" || type == "STRING")
                {
                    values.Add(new Ga4Value() { value = "abc" });
                }
                else if (type == "TYPE_INTEGER" || type == "TYPE_FLOAT" || type == "TYPE_SECONDS" || type == "TYPE_MILLISECONDS"
                    || type == "TYPE_MINUTES" || type == "TYPE_HOURS" || type == "TYPE_STANDARD" || type == "TYPE_CURRENCY"
                    || type == "TYPE_FEET" || type == "TYPE_MILES" || type == "FLOAT" || type == "CURRENCY"
                    || type == "PERCENT" || type == "TIME")
                {
                    values.Add(new Ga4Value() { value = "1" });
                }
                else
                {
                    values.Add(new Ga4Value() { value = "abc" });
                }
            }
        }

        /// <summary>
        /// Gets the live connection object from the selected manager. A null result throws with a
        /// message asking for a valid connection, and an object of any other type fails the cast.
        /// </summary>
        private GoogleDataConnection AcquireAnalyticsConnection()
        {
            object connection = cmbAnalyticsConnection.SelectedConnectionManager.AcquireConnection(null);
            if (connection == null)
                throw new ArgumentNullException("Connection could not be acquired. Please select a valid connection.");

            return (GoogleDataConnection)connection;
        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            try
            {

                // Checks the resolved profile id for signs of a pasted query string. A comma, more
                // than one equals sign, the words metrics or dimensions, or a minus anywhere
                // triggers a warning. Examples: "ga:1,ga:2" or "ids=1&metrics=x". The preview
                // still opens after the warning.
                string prfId = SelectedProfileIdWithoutPlaceholder;



                if (!string.IsNullOrEmpty(prfId))
                {

                    bool hasComma = prfId.Occurrences(',') >= 1;
                    bool more2EqualSigns = prfId.Occurrences('=') > 1;
                    bool hasMetrics = prfId.IndexOf("metrics") >= 0;
                    bool hasDimensions = prfId.IndexOf("dimensions") >= 0;
                    bool startsWithMinus = prfId.IndexOf("-") >= 0;

                    if (hasComma || more2EqualSigns || hasMetrics || hasDimensions || startsWithMinus)
                    {
                        UIHelper.ShowWarning("This query parameter does not look like a valid view id." +
                                             "\r\n\r\nPlease check if you have parameters like 'metrics=' or 'dimentions=' in " +
                                             "query or View id looks like '5156541'");
                    }
                }
                // The preview requests up to 100 rows through FetchDataForPreview. Errors from
                // building or showing it go to the exception dialog.
                DataPreviewForm myForm = new DataPreviewForm(FetchDataForPreview, 100);
                myForm.SetNotes("We have moved Required Columns & Sort By options into a separate drop down to ensure backward compatibility of functionality. "+
                    "These options now belong with query mode. You can still find them in properties of the data source at the end.  ");
                var ret = myForm.ShowDialog(this);

            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex,this);
            }
        }


        /// <summary>
        /// Marks the page clean after the base class has run, so merely showing the page never
        /// counts as an edit.
        /// </summary>
        public override void ShowingPage()
        {
            base.ShowingPage();
            IsDirty = false;
        }

        public override void LeavingPage()
        {
            base.LeavingPage();
        }

        /// <summary>
        /// Fetches preview rows through the delegate in the page args. It returns null when no
        /// delegate is set and throws when the delegate returns null. The loading indicator is
        /// hidden in finally.
        /// </summary>
        private DataTable FetchDataForPreview(int maxLimit)
        {
            try
            {
                if (Args.GetPreviewDataFunc != null)
                {
                    UIHelper.ShowLoading();
                    // The delegate receives the connection name and a request built with the
                    // preview limit, not the live connection object.
                    var result = Args.GetPreviewDataFunc.Invoke(new GoogleDataFetchSettings()
                    {
                        ConnectionName = cmbAnalyticsConnection.SelectedConnectionName,
                        RequestInfo = GetRequestInfo(maxLimit)
                    });
                    if (result == null)
                        throw new Exception("No data found");

                    return result;
                }
            }
            finally
            {
                UIHelper.HideLoading();
            }
            return null;
        }

        /// <summary>
        /// Builds the request shared by preview and external-column discovery. Each text value has
        /// its placeholders resolved, and the filters are first converted through
        /// BuildFilterValues. maxLimit becomes MaxResults and the Max Rows box becomes MaxRows; the
        /// Page Size box is not read here, although SaveUI stores it as MaxResults.
        /// </summary>
        private GoogleDataRequest GetRequestInfo(int maxLimit)
        {
            return new GoogleDataRequest()
            {
                QueryMode = QueryMode,
                QueryUrl = ReplacePlaceHolders(txtQueryManual.Text),
                QueryBody = ReplacePlaceHolders(txtBody.Text),
                Template = QueryTemplate,
                ProfileId = ReplacePlaceHolders(txtProfileId.Text),
                DateRangeType = DateRangeType,
                StartDate = ReplacePlaceHolders(txtStartDate.Text),
                EndDate = ReplacePlaceHolders(txtEndDate.Text),
                Metrics = ReplacePlaceHolders(txtMetrics.Text),
                Dimensions = ReplacePlaceHolders(txtDimensions.Text),
                Segment = ReplacePlaceHolders(txtSegment.Text),
                Sort = ReplacePlaceHolders(txtSorting.Text),
                Filters = ReplacePlaceHolders(BuildFilterValues.ToString()),
                MaxResults = maxLimit,
                MaxRows = MaxRows,
                SamplingLevel = SamplingLvl.ToString(),
                PrettyPrint = "false",
                PreviewMode = true,
            };
        }

        /// <summary>
        /// Parses the trimmed filter text for the property type of mConn. GetRequestInfo turns the
        /// result back into a string before resolving placeholders.
        /// </summary>
        private GaFilter BuildFilterValues
        {
            get
            {
                // Without a resolved connection, filters are built as UA.
                GoogleAnalyticsPropertyType propertyType = GoogleAnalyticsPropertyType.UA_ALL;
                if (mConn != null)
                {
                    propertyType = mConn.PropertyType;
                }
                return GaFilter.CreateFilterInfo(txtFilters.Text.Trim(),propertyType);
            }
        }

        /// <summary>
        /// Each link handler opens a fixed help page and shows any failure in the exception dialog.
        /// </summary>
        private void lnkDiscover_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessHelper.OpenLink("https://support.google.com/analytics/answer/9143382");
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        private void lnkWhatIsGA_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessHelper.OpenLink("https://support.google.com/analytics/answer/9143382");
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        private void lnkUsingSA_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessHelper.OpenLink("https://support.google.com/analytics/answer/7490102");
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        private void lnkQueryReference_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessHelper.OpenLink("http://developers.google.com/analytics/devguides/reporting/core/v3/reference");
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        /// <summary>
        /// Refreshes the layout, but unlike the other handlers it neither marks the page dirty nor
        /// checks the startup flag. It therefore also runs when code changes the selection during
        /// loading.
        /// </summary>
        private void dateRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateForm();
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        /// <summary>
        /// Wired to the "?" link beside the template combo in InitializeComponent.
        /// </summary>
        private void lblRealtimeReportPossibleValuesInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessHelper.OpenLink("https://developers.google.com/analytics/devguides/reporting/realtime/v3/reference/data/realtime#metricsAndDimensions");
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

        private void lnkSegmentInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                ProcessHelper.OpenLink("https://developers.google.com/analytics/devguides/reporting/core/v3/segments");
            }
            catch (Exception ex)
            {
                UIHelper.ShowException(ex, this);
            }
        }

       /// <summary>
       /// Text box handlers wired in InitializeComponent: each marks the page dirty through
       /// SetDirtyFlag and refreshes the form, and skips all work during startup.
       /// </summary>
       private void txtProfileId_TextBoxValueChanged(object sender, EventArgs e)
       {
           if (_startupInitialization) return;
           try
           {
               SetDirtyFlag(true);
               UpdateForm();
           }
           catch (Exception ex)
           {
               UIHelper.ShowException(ex, this);
           }
       }

       private void txtDimensions_TextBoxValueChanged(object sender, EventArgs e)
       {
           if (_startupInitialization) return;
           try
           {
               SetDirtyFlag(true);
               UpdateForm();
           }
           catch (Exception ex)
           {
               UIHelper.ShowException(ex, this);
           }
       }

       private void txtMetrics_TextBoxValueChanged(object sender, EventArgs e)
       {
           if (_startupInitialization) return;
           try
           {
               SetDirtyFlag(true);
               UpdateForm();
           }
           catch (Exception ex)
           {
               UIHelper.ShowException(ex, this);
           }
       }

       private void txtFilters_TextBoxValueChanged(object sender, EventArgs e)
       {
           if (_startupInitialization) return;
           try
           {
               SetDirtyFlag(true);
               UpdateForm();
           }
           catch (Exception ex)
           {
               UIHelper.ShowException(ex, this);
           }
       }

       private void txtSorting_TextBoxValueChanged(object sender, EventArgs e)
       {
           if (_startupInitialization) return;
           try
           {
               SetDirtyFlag(true);
               UpdateForm();
           }
           catch (Exception ex)
           {
               UIHelper.ShowException(ex, this);
           }
       }

       private void txtSegment_TextBoxValueChanged(object sender, EventArgs e)
       {
           if (_startupInitialization) return;
           try
           {
               SetDirtyFlag(true);
               UpdateForm();
           }
           catch (Exception ex)
           {
               UIHelper.ShowException(ex, this);
           }
       }

       private void txtStartDate_TextBoxValueChanged(object sender, EventArgs e)
       {
           if (_startupInitialization) return;
           try
           {
               SetDirtyFlag(true);
               UpdateForm();
           }
           catch (Exception ex)
           {
               UIHelper.ShowException(ex, this);
           }
       }

       private void txtEndDate_TextBoxValueChanged(object sender, EventArgs e)
       {
           if (_startupInitialization) return;
           try
           {
               SetDirtyFlag(true);
               UpdateForm();
           }
           catch (Exception ex)
           {
               UIHelper.ShowException(ex, this);
           }
       }

       private void cmbQueryTemplate_SelectedIndexChanged(object sender, EventArgs e)
       {
           if (_startupInitialization) return;
           try
           {
               SetDirtyFlag(true);
               UpdateForm();
           }
           catch (Exception ex)
           {
               UIHelper.ShowException(ex, this);
           }
       }

      /// <summary>
      /// Marks the page dirty and shows GA4 guidance for the new mode. It does not call UpdateForm
      /// itself; ctrl_Changed, also attached to this combo, does that. Because this handler is
      /// wired first, mConn here still comes from the previous refresh. Any exception is dropped
      /// silently.
      /// </summary>
      private void cmbQueryMode_SelectedIndexChanged(object sender, EventArgs e)
      {
          if (_startupInitialization) return;
          try
          {
              SetDirtyFlag(true);
              // Both prompts apply only to GA4 connections. FromTemplate mode warns about the profile
              // id format, and DirectUrl mode shows a sample endpoint with a placeholder property id
              // and a body example.
              if (mConn != null)
              {
                  if (mConn.IsGa4)
                  {
                      // For GA4 in FromTemplate mode, a warning reminds the user that the profile
                      // id must hold a property id. The warning only informs, and the mode change
                      // stands.
                      if (QueryMode == GoogleDataQueryMode.FromTemplate)
                      {
                          var wip = UIHelper.ShowWarning("As you selected GA4 - Please make sure Profile Id contains Property Id (with or without prefix). Or create connection manager string as 4/12345678 where 4 is GA4 and any id after / must be Property Id.");
                      }
                  }
              }

              if (mConn != null)
              {
                  if (mConn.IsGa4)
                  {
                      if (QueryMode == GoogleDataQueryMode.DirectUrl)
                      {
                          // The sample URL comes from the connection, with the property id token
                          // replaced by a fixed digit string so that it reads as a complete
                          // address.
                          var req = mConn.GetRequestUrl().Replace("{property_id}", "123456789");
                          DialogResult result = UIHelper.ShowTextReadOnly("Sample Base Url Endpoint:\r\n" +
                                                      "-------------------------------\r\n" +
                                                      req +
                                                      "\r\n\r\n" +
                                            "Post Body Example (without endpoint url):\r\n" +
                                            "https://developers.google.com/analytics/devguides/reporting/data/v1/rest/v1beta/properties/runReport\r\n" +
                                            @"{ ""dateRanges"" : [{ ""startDate"" : ""2015-01-01"", ""endDate"": ""2015-01-02""}],
        ""metrics"": [{ ""name"" : ""activeUsers"" }],
        ""dimensions"" : [{ ""name"" : ""country"" }],
        ""dimensionFilter"": {
""andGroup"": {
    ""expressions"":[
      {
	  ""filter"": { ""fieldName"":""country"",""inListFilter"": { ""values"":[""India""]}
	  }},
      {""filter"":{""fieldName"":""activeUsers"",""numericFilter"":{""operation"":""GREATER_THAN"",""value"": {""int64Value"":""2000""}}}}]
	}},
  ""dimensionFilter"": {
    ""andGroup"": {
      ""expressions"": [
        {
          ""notExpression"": {
            ""filter"": {
              ""fieldName"": ""sessionMedium"",
              ""stringFilter"": {
                ""matchType"": ""FULL_REGEXP"",
                ""value"": "".*cp.*"",
                ""caseSensitive"": true
              }
            }
          }
        },
        {
          ""notExpression"": {
            ""filter"": {
              ""fieldName"": ""country"",
              ""stringFilter"": {
                ""matchType"": ""ENDS_WITH"",
                ""value"": ""a"",
                ""caseSensitive"": true
              }
            }
          }
        },
}}
        }}"
            +
                                            "\r\n\r\nWant to see a sample Body with composite request. You can also open the wizard to see how it looks?", "Sample JSON Body (Click Yes to Open Example Wizard)", "Sample Body", false, this);
                      }
                  }
              }
          }
          catch (Exception)
          {
          }
      }

      /// <summary>
      /// Shows the accepted profile filter patterns in a read-only text dialog. Any error is
      /// ignored.
      /// </summary>
      private void lnkLoadHirarchyCacheInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
          try
          {
              var result = UIHelper.ShowTextReadOnly(
                    "Generally property look like UA-<Account ID>-<Numeric Property ID> ex. UA-123456-6789"
                  + Environment.NewLine + "OR "
                  + Environment.NewLine + "'GA-'<Profile ID>-<Account ID>-<Numeric Property ID> ex. 'GA-137678937-123456-6789'"
                  + Environment.NewLine
                  + Environment.NewLine + "NOTE: You can also enter 'v3' or 'v4' to get everything for that api"
                  + Environment.NewLine + "OR "
                  + Environment.NewLine + "Wildcard (star *) is supported."
                  + Environment.NewLine + "- 'ga:x*' Returns ALL columns (with or without 'ga:' prefix)"
                  + Environment.NewLine + "- '*' Returns ALL columns (same as above)"
                  + Environment.NewLine + "- 'segment:*' Returns ALL Segments"
                  + Environment.NewLine + "- '***' Returns ALL combined (Columns/Segments/Profiles)"
                  + Environment.NewLine
                  + Environment.NewLine + "NOTE: If you need to refresh cache then simply click this link again."
                  , "Allowed Filter Pattern", "Allowed Filter Pattern", true, this);
          }
          catch (Exception)
          {
          }
      }

        /// <summary>
        /// Releases the designer container when disposing, then lets the base class finish.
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
        /// Designer layout. panManualQuery and panQueryTemplate share one location and grpManual
        /// starts hidden, so UpdateForm and ValidateProfileProps decide which of them the user
        /// sees. The handlers wired here come in addition to those added by RegisterControlChanged.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GoogleDataSourcePage));
            this.btnPreview = new Button();
            this.cmbAnalyticsConnection = new ConnectionPicker();
            this.lblConnection = new Label();
            this.lblProfileId = new Label();
            this.txtMaximumThreadCount = new NumericUpDown();
            this.lblMaxResults = new Label();
            this.txtProfileId = new PathTextBox();
            this.txtDimensions = new PathTextBox();
            this.lblDimensions = new Label();
            this.txtMetrics = new PathTextBox();
            this.lblMetrics = new Label();
            this.lblFilters = new Label();
            this.txtSorting = new PathTextBox();
            this.lblSorting = new Label();
            this.txtStartDate = new PathTextBox();
            this.lblStartDate = new Label();
            this.txtEndDate = new PathTextBox();
            this.lblEndDate = new Label();
            this.cmbQueryMode = new ComboBox();
            this.lblQueryMode = new Label();
            this.panParameters = new Panel();
            this.cmbDateRange = new ComboBox();
            this.lblDateRange = new Label();
            this.panDateRangeSettings = new Panel();
            this.lblDateRangeNote = new Label();
            this.panManualQuery = new Panel();
            this.lblQueryUrl = new Label();
            this.txtQueryManual = new PathTextBox();
            this.panQueryTemplate = new Panel();
            this.lnkTemplateInfo = new LinkLabel();
            this.cmbQueryTemplate = new ComboBox();
            this.lblTemplate = new Label();
            this.tabControl1 = new TabControl();
            this.tabQueryParameters = new TabPage();
            this.lnkSegmentInfo = new LinkLabel();
            this.lblSegment = new Label();
            this.txtSegment = new PathTextBox();
            this.lblSamplingLevel = new Label();
            this.cmbSamplingLevel = new ComboBox();
            this.txtFilters = new PathTextBox();
            this.tabDiscover = new TabPage();
            this.lnkDiscover = new LinkLabel();
            this.lblDiscover = new Label();
            this.tabWhatIsGA = new TabPage();
            this.lnkWhatIsGA = new LinkLabel();
            this.lblWhatIsGA = new Label();
            this.tabUsingSA = new TabPage();
            this.lnkUsingSA = new LinkLabel();
            this.lblUsingSA = new Label();
            this.tabQueryReference = new TabPage();
            this.lnkQueryReference = new LinkLabel();
            this.lblQueryReference = new Label();
            this.lblMaxRows = new Label();
            this.nupMaxRows = new NumericUpDown();
            this.lblMaxRowsNote = new Label();
            this.lnkLoadHirarchyCacheInfo = new LinkLabel();
            this.grpManual = new Panel();
            this.txtBody = new SyntaxEditor();
            this.lblBody = new Label();
            ((ISupportInitialize)(this.txtMaximumThreadCount)).BeginInit();
            this.panParameters.SuspendLayout();
            this.panDateRangeSettings.SuspendLayout();
            this.panManualQuery.SuspendLayout();
            this.panQueryTemplate.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabQueryParameters.SuspendLayout();
            this.tabDiscover.SuspendLayout();
            this.tabWhatIsGA.SuspendLayout();
            this.tabUsingSA.SuspendLayout();
            this.tabQueryReference.SuspendLayout();
            ((ISupportInitialize)(this.nupMaxRows)).BeginInit();
            this.grpManual.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPreview
            // 
            this.btnPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnPreview.Location = new Point(7, 428);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new Size(97, 23);
            this.btnPreview.TabIndex = 20;
            this.btnPreview.Text = "Preview Data";
            this.btnPreview.UseVisualStyleBackColor = true;
            this.btnPreview.Click += new EventHandler(this.btnPreview_Click);
            // 
            // cmbAnalyticsConnection
            // 
            this.cmbAnalyticsConnection.AddCreateNew = false;
            this.cmbAnalyticsConnection.ConnectionTypes = "";
            this.cmbAnalyticsConnection.DropDownWidth = 400;
            this.cmbAnalyticsConnection.Location = new Point(111, 5);
            this.cmbAnalyticsConnection.Name = "cmbAnalyticsConnection";
            this.cmbAnalyticsConnection.Size = new Size(286, 25);
            this.cmbAnalyticsConnection.TabIndex = 27;
            this.cmbAnalyticsConnection.SelectedIndexChanged += new EventHandler(this.cmbAnalyticsConnection_SelectedIndexChanged);
            // 
            // lblConnection
            // 
            this.lblConnection.AutoSize = true;
            this.lblConnection.Location = new Point(8, 10);
            this.lblConnection.Name = "lblConnection";
            this.lblConnection.Size = new Size(101, 13);
            this.lblConnection.TabIndex = 26;
            this.lblConnection.Text = "Google Connection:";
            // 
            // lblProfileId
            // 
            this.lblProfileId.AutoSize = true;
            this.lblProfileId.Location = new Point(8, 40);
            this.lblProfileId.Name = "lblProfileId";
            this.lblProfileId.Size = new Size(99, 13);
            this.lblProfileId.TabIndex = 30;
            this.lblProfileId.Text = "View ID (Profile):";
            // 
            // txtMaximumThreadCount
            // 
            this.txtMaximumThreadCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.txtMaximumThreadCount.Location = new Point(217, 429);
            this.txtMaximumThreadCount.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.txtMaximumThreadCount.Name = "txtMaximumThreadCount";
            this.txtMaximumThreadCount.Size = new Size(76, 20);
            this.txtMaximumThreadCount.TabIndex = 33;
            // 
            // lblMaxResults
            // 
            this.lblMaxResults.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lblMaxResults.AutoSize = true;
            this.lblMaxResults.Location = new Point(150, 433);
            this.lblMaxResults.Name = "lblMaxResults";
            this.lblMaxResults.Size = new Size(61, 13);
            this.lblMaxResults.TabIndex = 34;
            this.lblMaxResults.Text = "Page Size:";
            // 
            // txtProfileId
            // 
            this.txtProfileId.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtProfileId.Location = new Point(111, 36);
            this.txtProfileId.Name = "txtProfileId";
            this.txtProfileId.Size = new Size(253, 24);
            this.txtProfileId.SupportPlaceHolders = true;
            this.txtProfileId.TabIndex = 63;
            this.txtProfileId.WaterMarkText = "Enter view id or click [...] to select";
            this.txtProfileId.TextBoxValueChanged += new EventHandler(this.txtProfileId_TextBoxValueChanged);
            // 
            // txtDimensions
            // 
            this.txtDimensions.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtDimensions.Location = new Point(119, 9);
            this.txtDimensions.Name = "txtDimensions";
            this.txtDimensions.Size = new Size(375, 24);
            this.txtDimensions.SupportPlaceHolders = true;
            this.txtDimensions.TabIndex = 67;
            this.txtDimensions.WaterMarkText = "Comma separated dimensions (click [...] to select)";
            this.txtDimensions.TextBoxValueChanged += new EventHandler(this.txtDimensions_TextBoxValueChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.Location = new Point(11, 13);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new Size(102, 13);
            this.lblDimensions.TabIndex = 66;
            this.lblDimensions.Text = "Dimensions:";
            // 
            // txtMetrics
            // 
            this.txtMetrics.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtMetrics.Location = new Point(119, 36);
            this.txtMetrics.Name = "txtMetrics";
            this.txtMetrics.Size = new Size(375, 24);
            this.txtMetrics.SupportPlaceHolders = true;
            this.txtMetrics.TabIndex = 69;
            this.txtMetrics.WaterMarkText = "Comma separated metrics (click [...] to select)";
            this.txtMetrics.TextBoxValueChanged += new EventHandler(this.txtMetrics_TextBoxValueChanged);
            // 
            // lblMetrics
            // 
            this.lblMetrics.AutoSize = true;
            this.lblMetrics.Location = new Point(11, 40);
            this.lblMetrics.Name = "lblMetrics";
            this.lblMetrics.Size = new Size(95, 13);
            this.lblMetrics.TabIndex = 68;
            this.lblMetrics.Text = "Metrics:";
            // 
            // lblFilters
            // 
            this.lblFilters.AutoSize = true;
            this.lblFilters.Location = new Point(11, 67);
            this.lblFilters.Name = "lblFilters";
            this.lblFilters.Size = new Size(34, 13);
            this.lblFilters.TabIndex = 70;
            this.lblFilters.Text = "Filters";
            // 
            // txtSorting
            // 
            this.txtSorting.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtSorting.Location = new Point(119, 90);
            this.txtSorting.Name = "txtSorting";
            this.txtSorting.Size = new Size(374, 24);
            this.txtSorting.SupportPlaceHolders = true;
            this.txtSorting.TabIndex = 73;
            this.txtSorting.WaterMarkText = "Sort columns (prefix with - for descending order)";
            this.txtSorting.TextBoxValueChanged += new EventHandler(this.txtSorting_TextBoxValueChanged);
            // 
            // lblSorting
            // 
            this.lblSorting.AutoSize = true;
            this.lblSorting.Location = new Point(11, 94);
            this.lblSorting.Name = "lblSorting";
            this.lblSorting.Size = new Size(41, 13);
            this.lblSorting.TabIndex = 72;
            this.lblSorting.Text = "Sort By";
            // 
            // txtStartDate
            // 
            this.txtStartDate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtStartDate.Location = new Point(106, 3);
            this.txtStartDate.Name = "txtStartDate";
            this.txtStartDate.Size = new Size(397, 24);
            this.txtStartDate.SupportPlaceHolders = true;
            this.txtStartDate.TabIndex = 75;
            this.txtStartDate.WaterMarkText = "yyyy-MM-dd or relative date (e.g. 30daysAgo)";
            this.txtStartDate.TextBoxValueChanged += new EventHandler(this.txtStartDate_TextBoxValueChanged);
            // 
            // lblStartDate
            // 
            this.lblStartDate.AutoSize = true;
            this.lblStartDate.Location = new Point(3, 7);
            this.lblStartDate.Name = "lblStartDate";
            this.lblStartDate.Size = new Size(97, 13);
            this.lblStartDate.TabIndex = 74;
            this.lblStartDate.Text = "Start Date:";
            // 
            // txtEndDate
            // 
            this.txtEndDate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtEndDate.Location = new Point(106, 29);
            this.txtEndDate.Name = "txtEndDate";
            this.txtEndDate.Size = new Size(397, 24);
            this.txtEndDate.SupportPlaceHolders = true;
            this.txtEndDate.TabIndex = 77;
            this.txtEndDate.WaterMarkText = "yyyy-MM-dd or relative date (e.g. yesterday)";
            this.txtEndDate.TextBoxValueChanged += new EventHandler(this.txtEndDate_TextBoxValueChanged);
            // 
            // lblEndDate
            // 
            this.lblEndDate.AutoSize = true;
            this.lblEndDate.Location = new Point(3, 33);
            this.lblEndDate.Name = "lblEndDate";
            this.lblEndDate.Size = new Size(94, 13);
            this.lblEndDate.TabIndex = 76;
            this.lblEndDate.Text = "End Date:";
            // 
            // cmbQueryMode
            // 
            this.cmbQueryMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbQueryMode.FormattingEnabled = true;
            this.cmbQueryMode.Items.AddRange(new object[] { "Item1", "Item2", "Item3", "Item4", "Item5", "Item6" });
            this.cmbQueryMode.Location = new Point(111, 64);
            this.cmbQueryMode.Name = "cmbQueryMode";
            this.cmbQueryMode.Size = new Size(253, 21);
            this.cmbQueryMode.TabIndex = 78;
            this.cmbQueryMode.SelectedIndexChanged += new EventHandler(this.cmbQueryMode_SelectedIndexChanged);
            // 
            // lblQueryMode
            // 
            this.lblQueryMode.AutoSize = true;
            this.lblQueryMode.Location = new Point(8, 68);
            this.lblQueryMode.Name = "lblQueryMode";
            this.lblQueryMode.Size = new Size(65, 13);
            this.lblQueryMode.TabIndex = 79;
            this.lblQueryMode.Text = "Query Mode:";
            // 
            // panParameters
            // 
            this.panParameters.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panParameters.Controls.Add(this.cmbDateRange);
            this.panParameters.Controls.Add(this.lblDateRange);
            this.panParameters.Controls.Add(this.panDateRangeSettings);
            this.panParameters.Location = new Point(4, 112);
            this.panParameters.Name = "panParameters";
            this.panParameters.Size = new Size(509, 114);
            this.panParameters.TabIndex = 80;
            // 
            // cmbDateRange
            // 
            this.cmbDateRange.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDateRange.FormattingEnabled = true;
            this.cmbDateRange.Items.AddRange(new object[] { "Item1", "Item2", "Item3", "Item4", "Item5", "Item6" });
            this.cmbDateRange.Location = new Point(106, 8);
            this.cmbDateRange.Name = "cmbDateRange";
            this.cmbDateRange.Size = new Size(254, 21);
            this.cmbDateRange.TabIndex = 80;
            this.cmbDateRange.SelectedIndexChanged += new EventHandler(this.dateRange_SelectedIndexChanged);
            // 
            // lblDateRange
            // 
            this.lblDateRange.AutoSize = true;
            this.lblDateRange.Location = new Point(3, 13);
            this.lblDateRange.Name = "lblDateRange";
            this.lblDateRange.Size = new Size(90, 13);
            this.lblDateRange.TabIndex = 79;
            this.lblDateRange.Text = "Date Range:";
            // 
            // panDateRangeSettings
            // 
            this.panDateRangeSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panDateRangeSettings.Controls.Add(this.lblStartDate);
            this.panDateRangeSettings.Controls.Add(this.txtEndDate);
            this.panDateRangeSettings.Controls.Add(this.lblEndDate);
            this.panDateRangeSettings.Controls.Add(this.lblDateRangeNote);
            this.panDateRangeSettings.Controls.Add(this.txtStartDate);
            this.panDateRangeSettings.Location = new Point(0, 32);
            this.panDateRangeSettings.Name = "panDateRangeSettings";
            this.panDateRangeSettings.Size = new Size(507, 79);
            this.panDateRangeSettings.TabIndex = 81;
            // 
            // lblDateRangeNote
            // 
            this.lblDateRangeNote.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblDateRangeNote.ForeColor = Color.Maroon;
            this.lblDateRangeNote.Location = new Point(3, 53);
            this.lblDateRangeNote.Name = "lblDateRangeNote";
            this.lblDateRangeNote.Size = new Size(508, 31);
            this.lblDateRangeNote.TabIndex = 78;
            this.lblDateRangeNote.Text = "Dates can be entered as yyyy-MM-dd or as relative values such as today, yesterday or NdaysAgo.";
            // 
            // panManualQuery
            // 
            this.panManualQuery.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panManualQuery.Controls.Add(this.lblQueryUrl);
            this.panManualQuery.Controls.Add(this.txtQueryManual);
            this.panManualQuery.Location = new Point(4, 87);
            this.panManualQuery.Name = "panManualQuery";
            this.panManualQuery.Size = new Size(509, 31);
            this.panManualQuery.TabIndex = 81;
            // 
            // lblQueryUrl
            // 
            this.lblQueryUrl.AutoSize = true;
            this.lblQueryUrl.Location = new Point(4, 9);
            this.lblQueryUrl.Name = "lblQueryUrl";
            this.lblQueryUrl.Size = new Size(58, 13);
            this.lblQueryUrl.TabIndex = 76;
            this.lblQueryUrl.Text = "Query Url:";
            // 
            // txtQueryManual
            // 
            this.txtQueryManual.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtQueryManual.Location = new Point(106, 5);
            this.txtQueryManual.Name = "txtQueryManual";
            this.txtQueryManual.Size = new Size(398, 22);
            this.txtQueryManual.SupportPlaceHolders = true;
            this.txtQueryManual.TabIndex = 77;
            this.txtQueryManual.WaterMarkText = "Example: https://www.googleapis.com/analytics/v3/data/ga?ids=ga:2251271595&start-date=2014-07-30&end-date=2014-07-31&metrics=ga:uniquePageviews&dimensions=ga:pagePath&sort=-ga:uniquePageviews";
            // 
            // panQueryTemplate
            // 
            this.panQueryTemplate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panQueryTemplate.Controls.Add(this.lnkTemplateInfo);
            this.panQueryTemplate.Controls.Add(this.cmbQueryTemplate);
            this.panQueryTemplate.Controls.Add(this.lblTemplate);
            this.panQueryTemplate.Location = new Point(4, 87);
            this.panQueryTemplate.Name = "panQueryTemplate";
            this.panQueryTemplate.Size = new Size(509, 31);
            this.panQueryTemplate.TabIndex = 82;
            // 
            // lnkTemplateInfo
            // 
            this.lnkTemplateInfo.AutoSize = true;
            this.lnkTemplateInfo.Location = new Point(50, 9);
            this.lnkTemplateInfo.Name = "lnkTemplateInfo";
            this.lnkTemplateInfo.Size = new Size(19, 13);
            this.lnkTemplateInfo.TabIndex = 78;
            this.lnkTemplateInfo.TabStop = true;
            this.lnkTemplateInfo.Text = "?";
            this.lnkTemplateInfo.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lblRealtimeReportPossibleValuesInfo_LinkClicked);
            // 
            // cmbQueryTemplate
            // 
            this.cmbQueryTemplate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbQueryTemplate.FormattingEnabled = true;
            this.cmbQueryTemplate.Items.AddRange(new object[] { "Item1", "Item2", "Item3", "Item4", "Item5", "Item6" });
            this.cmbQueryTemplate.Location = new Point(107, 6);
            this.cmbQueryTemplate.Name = "cmbQueryTemplate";
            this.cmbQueryTemplate.Size = new Size(355, 21);
            this.cmbQueryTemplate.TabIndex = 77;
            this.cmbQueryTemplate.SelectedIndexChanged += new EventHandler(this.cmbQueryTemplate_SelectedIndexChanged);
            // 
            // lblTemplate
            // 
            this.lblTemplate.AutoSize = true;
            this.lblTemplate.Location = new Point(4, 9);
            this.lblTemplate.Name = "lblTemplate";
            this.lblTemplate.Size = new Size(43, 13);
            this.lblTemplate.TabIndex = 76;
            this.lblTemplate.Text = "Report";
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl1.Controls.Add(this.tabQueryParameters);
            this.tabControl1.Controls.Add(this.tabDiscover);
            this.tabControl1.Controls.Add(this.tabWhatIsGA);
            this.tabControl1.Controls.Add(this.tabUsingSA);
            this.tabControl1.Controls.Add(this.tabQueryReference);
            this.tabControl1.Location = new Point(7, 228);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(511, 195);
            this.tabControl1.TabIndex = 83;
            // 
            // tabQueryParameters
            // 
            this.tabQueryParameters.Controls.Add(this.lnkSegmentInfo);
            this.tabQueryParameters.Controls.Add(this.lblSegment);
            this.tabQueryParameters.Controls.Add(this.lblFilters);
            this.tabQueryParameters.Controls.Add(this.txtSegment);
            this.tabQueryParameters.Controls.Add(this.lblSamplingLevel);
            this.tabQueryParameters.Controls.Add(this.cmbSamplingLevel);
            this.tabQueryParameters.Controls.Add(this.txtFilters);
            this.tabQueryParameters.Controls.Add(this.lblDimensions);
            this.tabQueryParameters.Controls.Add(this.txtDimensions);
            this.tabQueryParameters.Controls.Add(this.lblMetrics);
            this.tabQueryParameters.Controls.Add(this.txtMetrics);
            this.tabQueryParameters.Controls.Add(this.txtSorting);
            this.tabQueryParameters.Controls.Add(this.lblSorting);
            this.tabQueryParameters.Location = new Point(4, 22);
            this.tabQueryParameters.Name = "tabQueryParameters";
            this.tabQueryParameters.Padding = new Padding(3);
            this.tabQueryParameters.Size = new Size(503, 169);
            this.tabQueryParameters.TabIndex = 0;
            this.tabQueryParameters.Text = "Query Parameters";
            this.tabQueryParameters.UseVisualStyleBackColor = true;
            // 
            // lnkSegmentInfo
            // 
            this.lnkSegmentInfo.AutoSize = true;
            this.lnkSegmentInfo.Location = new Point(61, 122);
            this.lnkSegmentInfo.Name = "lnkSegmentInfo";
            this.lnkSegmentInfo.Size = new Size(19, 13);
            this.lnkSegmentInfo.TabIndex = 87;
            this.lnkSegmentInfo.TabStop = true;
            this.lnkSegmentInfo.Text = "?";
            this.lnkSegmentInfo.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkSegmentInfo_LinkClicked);
            // 
            // lblSegment
            // 
            this.lblSegment.AutoSize = true;
            this.lblSegment.Location = new Point(11, 122);
            this.lblSegment.Name = "lblSegment";
            this.lblSegment.Size = new Size(49, 13);
            this.lblSegment.TabIndex = 83;
            this.lblSegment.Text = "Segment";
            // 
            // txtSegment
            // 
            this.txtSegment.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtSegment.Location = new Point(119, 117);
            this.txtSegment.Name = "txtSegment";
            this.txtSegment.Size = new Size(374, 23);
            this.txtSegment.SupportPlaceHolders = true;
            this.txtSegment.TabIndex = 84;
            this.txtSegment.WaterMarkText = "Segment (click [...] to select)";
            this.txtSegment.TextBoxValueChanged += new EventHandler(this.txtSegment_TextBoxValueChanged);
            // 
            // lblSamplingLevel
            // 
            this.lblSamplingLevel.AutoSize = true;
            this.lblSamplingLevel.Location = new Point(11, 149);
            this.lblSamplingLevel.Name = "lblSamplingLevel";
            this.lblSamplingLevel.Size = new Size(73, 13);
            this.lblSamplingLevel.TabIndex = 86;
            this.lblSamplingLevel.Text = "Sampling Level";
            // 
            // cmbSamplingLevel
            // 
            this.cmbSamplingLevel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbSamplingLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSamplingLevel.FormattingEnabled = true;
            this.cmbSamplingLevel.Items.AddRange(new object[] { "Item1", "Item2", "Item3", "Item4", "Item5", "Item6" });
            this.cmbSamplingLevel.Location = new Point(119, 145);
            this.cmbSamplingLevel.Name = "cmbSamplingLevel";
            this.cmbSamplingLevel.Size = new Size(318, 21);
            this.cmbSamplingLevel.TabIndex = 85;
            // 
            // txtFilters
            // 
            this.txtFilters.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtFilters.Location = new Point(119, 63);
            this.txtFilters.Name = "txtFilters";
            this.txtFilters.Size = new Size(375, 24);
            this.txtFilters.SupportPlaceHolders = true;
            this.txtFilters.TabIndex = 71;
            this.txtFilters.WaterMarkText = "Filter expression (click [...] to build)";
            this.txtFilters.TextBoxValueChanged += new EventHandler(this.txtFilters_TextBoxValueChanged);
            // 
            // tabDiscover
            // 
            this.tabDiscover.Controls.Add(this.lnkDiscover);
            this.tabDiscover.Controls.Add(this.lblDiscover);
            this.tabDiscover.Location = new Point(4, 22);
            this.tabDiscover.Name = "tabDiscover";
            this.tabDiscover.Padding = new Padding(3);
            this.tabDiscover.Size = new Size(503, 169);
            this.tabDiscover.TabIndex = 1;
            this.tabDiscover.Text = "Discover";
            this.tabDiscover.UseVisualStyleBackColor = true;
            // 
            // lnkDiscover
            // 
            this.lnkDiscover.AutoSize = true;
            this.lnkDiscover.Dock = DockStyle.Top;
            this.lnkDiscover.Location = new Point(3, 41);
            this.lnkDiscover.Name = "lnkDiscover";
            this.lnkDiscover.Padding = new Padding(5);
            this.lnkDiscover.Size = new Size(220, 23);
            this.lnkDiscover.TabIndex = 0;
            this.lnkDiscover.TabStop = true;
            this.lnkDiscover.Text = "Click here to learn more";
            this.lnkDiscover.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkDiscover_LinkClicked);
            // 
            // lblDiscover
            // 
            this.lblDiscover.Dock = DockStyle.Top;
            this.lblDiscover.ForeColor = Color.Maroon;
            this.lblDiscover.Location = new Point(3, 3);
            this.lblDiscover.Name = "lblDiscover";
            this.lblDiscover.Padding = new Padding(5);
            this.lblDiscover.Size = new Size(497, 38);
            this.lblDiscover.TabIndex = 79;
            this.lblDiscover.Text = "Find out which dimensions and metrics are available for your reports.";
            // 
            // tabWhatIsGA
            // 
            this.tabWhatIsGA.Controls.Add(this.lnkWhatIsGA);
            this.tabWhatIsGA.Controls.Add(this.lblWhatIsGA);
            this.tabWhatIsGA.Location = new Point(4, 22);
            this.tabWhatIsGA.Name = "tabWhatIsGA";
            this.tabWhatIsGA.Padding = new Padding(3);
            this.tabWhatIsGA.Size = new Size(503, 169);
            this.tabWhatIsGA.TabIndex = 2;
            this.tabWhatIsGA.Text = "Overview";
            this.tabWhatIsGA.UseVisualStyleBackColor = true;
            // 
            // lnkWhatIsGA
            // 
            this.lnkWhatIsGA.AutoSize = true;
            this.lnkWhatIsGA.Dock = DockStyle.Top;
            this.lnkWhatIsGA.Location = new Point(3, 41);
            this.lnkWhatIsGA.Name = "lnkWhatIsGA";
            this.lnkWhatIsGA.Padding = new Padding(5);
            this.lnkWhatIsGA.Size = new Size(219, 23);
            this.lnkWhatIsGA.TabIndex = 80;
            this.lnkWhatIsGA.TabStop = true;
            this.lnkWhatIsGA.Text = "Click here to learn more";
            this.lnkWhatIsGA.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkWhatIsGA_LinkClicked);
            // 
            // lblWhatIsGA
            // 
            this.lblWhatIsGA.Dock = DockStyle.Top;
            this.lblWhatIsGA.ForeColor = Color.Maroon;
            this.lblWhatIsGA.Location = new Point(3, 3);
            this.lblWhatIsGA.Name = "lblWhatIsGA";
            this.lblWhatIsGA.Padding = new Padding(5);
            this.lblWhatIsGA.Size = new Size(497, 38);
            this.lblWhatIsGA.TabIndex = 81;
            this.lblWhatIsGA.Text = "Learn how the analytics service collects and reports website data.";
            // 
            // tabUsingSA
            // 
            this.tabUsingSA.Controls.Add(this.lnkUsingSA);
            this.tabUsingSA.Controls.Add(this.lblUsingSA);
            this.tabUsingSA.Location = new Point(4, 22);
            this.tabUsingSA.Name = "tabUsingSA";
            this.tabUsingSA.Padding = new Padding(3);
            this.tabUsingSA.Size = new Size(503, 169);
            this.tabUsingSA.TabIndex = 3;
            this.tabUsingSA.Text = "Service Account";
            this.tabUsingSA.UseVisualStyleBackColor = true;
            // 
            // lnkUsingSA
            // 
            this.lnkUsingSA.AutoSize = true;
            this.lnkUsingSA.Dock = DockStyle.Top;
            this.lnkUsingSA.Location = new Point(3, 41);
            this.lnkUsingSA.Name = "lnkUsingSA";
            this.lnkUsingSA.Padding = new Padding(5);
            this.lnkUsingSA.Size = new Size(240, 23);
            this.lnkUsingSA.TabIndex = 82;
            this.lnkUsingSA.TabStop = true;
            this.lnkUsingSA.Text = "Click here to learn more";
            this.lnkUsingSA.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkUsingSA_LinkClicked);
            // 
            // lblUsingSA
            // 
            this.lblUsingSA.Dock = DockStyle.Top;
            this.lblUsingSA.ForeColor = Color.Maroon;
            this.lblUsingSA.Location = new Point(3, 3);
            this.lblUsingSA.Name = "lblUsingSA";
            this.lblUsingSA.Padding = new Padding(5);
            this.lblUsingSA.Size = new Size(497, 38);
            this.lblUsingSA.TabIndex = 83;
            this.lblUsingSA.Text = "Make sure the service account has access to the selected view or property.";
            // 
            // tabQueryReference
            // 
            this.tabQueryReference.Controls.Add(this.lnkQueryReference);
            this.tabQueryReference.Controls.Add(this.lblQueryReference);
            this.tabQueryReference.Location = new Point(4, 22);
            this.tabQueryReference.Name = "tabQueryReference";
            this.tabQueryReference.Padding = new Padding(3);
            this.tabQueryReference.Size = new Size(503, 169);
            this.tabQueryReference.TabIndex = 4;
            this.tabQueryReference.Text = "Query Reference";
            this.tabQueryReference.UseVisualStyleBackColor = true;
            // 
            // lnkQueryReference
            // 
            this.lnkQueryReference.AutoSize = true;
            this.lnkQueryReference.Dock = DockStyle.Top;
            this.lnkQueryReference.Location = new Point(3, 41);
            this.lnkQueryReference.Name = "lnkQueryReference";
            this.lnkQueryReference.Padding = new Padding(5);
            this.lnkQueryReference.Size = new Size(324, 23);
            this.lnkQueryReference.TabIndex = 84;
            this.lnkQueryReference.TabStop = true;
            this.lnkQueryReference.Text = "Click here to open the query reference";
            this.lnkQueryReference.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkQueryReference_LinkClicked);
            // 
            // lblQueryReference
            // 
            this.lblQueryReference.Dock = DockStyle.Top;
            this.lblQueryReference.ForeColor = Color.Maroon;
            this.lblQueryReference.Location = new Point(3, 3);
            this.lblQueryReference.Name = "lblQueryReference";
            this.lblQueryReference.Padding = new Padding(5);
            this.lblQueryReference.Size = new Size(497, 38);
            this.lblQueryReference.TabIndex = 85;
            this.lblQueryReference.Text = resources.GetString("lblQueryReference.Text");
            // 
            // lblMaxRows
            // 
            this.lblMaxRows.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lblMaxRows.AutoSize = true;
            this.lblMaxRows.Location = new Point(309, 433);
            this.lblMaxRows.Name = "lblMaxRows";
            this.lblMaxRows.Size = new Size(60, 13);
            this.lblMaxRows.TabIndex = 85;
            this.lblMaxRows.Text = "Max Rows:";
            // 
            // nupMaxRows
            // 
            this.nupMaxRows.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.nupMaxRows.Location = new Point(372, 429);
            this.nupMaxRows.Maximum = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.nupMaxRows.Name = "nupMaxRows";
            this.nupMaxRows.Size = new Size(76, 20);
            this.nupMaxRows.TabIndex = 84;
            // 
            // lblMaxRowsNote
            // 
            this.lblMaxRowsNote.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lblMaxRowsNote.AutoSize = true;
            this.lblMaxRowsNote.Location = new Point(451, 433);
            this.lblMaxRowsNote.Name = "lblMaxRowsNote";
            this.lblMaxRowsNote.Size = new Size(62, 13);
            this.lblMaxRowsNote.TabIndex = 86;
            this.lblMaxRowsNote.Text = "(0 = All)";
            // 
            // lnkLoadHirarchyCacheInfo
            // 
            this.lnkLoadHirarchyCacheInfo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lnkLoadHirarchyCacheInfo.AutoSize = true;
            this.lnkLoadHirarchyCacheInfo.BackColor = Color.FromArgb(255, 255, 192);
            this.lnkLoadHirarchyCacheInfo.BorderStyle = BorderStyle.Fixed3D;
            this.lnkLoadHirarchyCacheInfo.Location = new Point(372, 40);
            this.lnkLoadHirarchyCacheInfo.Name = "lnkLoadHirarchyCacheInfo";
            this.lnkLoadHirarchyCacheInfo.Padding = new Padding(3);
            this.lnkLoadHirarchyCacheInfo.Size = new Size(97, 21);
            this.lnkLoadHirarchyCacheInfo.TabIndex = 87;
            this.lnkLoadHirarchyCacheInfo.TabStop = true;
            this.lnkLoadHirarchyCacheInfo.Text = "Filter Help";
            this.lnkLoadHirarchyCacheInfo.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkLoadHirarchyCacheInfo_LinkClicked);
            // 
            // grpManual
            // 
            this.grpManual.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grpManual.Controls.Add(this.txtBody);
            this.grpManual.Controls.Add(this.lblBody);
            this.grpManual.Location = new Point(5, 119);
            this.grpManual.Name = "grpManual";
            this.grpManual.Size = new Size(509, 301);
            this.grpManual.TabIndex = 88;
            this.grpManual.Visible = false;
            // 
            // txtBody
            // 
            this.txtBody.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtBody.IsReadOnly = false;
            this.txtBody.Language = default(Language);
            this.txtBody.Location = new Point(7, 32);
            this.txtBody.Name = "txtBody";
            this.txtBody.ShowPlaceholders = false;
            this.txtBody.Size = new Size(501, 263);
            this.txtBody.SyntaxBoxBackColor = SystemColors.Control;
            this.txtBody.SyntaxBoxText = "";
            this.txtBody.TabIndex = 81;
            this.txtBody.TextEditEnabled = true;
            // 
            // lblBody
            // 
            this.lblBody.AutoSize = true;
            this.lblBody.Location = new Point(3, 7);
            this.lblBody.Name = "lblBody";
            this.lblBody.Size = new Size(143, 13);
            this.lblBody.TabIndex = 80;
            this.lblBody.Text = "Request Body (JSON):";
            // 
            // GoogleDataSourcePage
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.grpManual);
            this.Controls.Add(this.lnkLoadHirarchyCacheInfo);
            this.Controls.Add(this.lblMaxRowsNote);
            this.Controls.Add(this.lblMaxRows);
            this.Controls.Add(this.nupMaxRows);
            this.Controls.Add(this.panQueryTemplate);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.lblQueryMode);
            this.Controls.Add(this.cmbQueryMode);
            this.Controls.Add(this.txtProfileId);
            this.Controls.Add(this.lblMaxResults);
            this.Controls.Add(this.txtMaximumThreadCount);
            this.Controls.Add(this.lblProfileId);
            this.Controls.Add(this.cmbAnalyticsConnection);
            this.Controls.Add(this.lblConnection);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.panManualQuery);
            this.Controls.Add(this.panParameters);
            this.Name = "GoogleDataSourcePage";
            this.Size = new Size(524, 488);
            ((ISupportInitialize)(this.txtMaximumThreadCount)).EndInit();
            this.panParameters.ResumeLayout(false);
            this.panParameters.PerformLayout();
            this.panDateRangeSettings.ResumeLayout(false);
            this.panDateRangeSettings.PerformLayout();
            this.panManualQuery.ResumeLayout(false);
            this.panManualQuery.PerformLayout();
            this.panQueryTemplate.ResumeLayout(false);
            this.panQueryTemplate.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabQueryParameters.ResumeLayout(false);
            this.tabQueryParameters.PerformLayout();
            this.tabDiscover.ResumeLayout(false);
            this.tabDiscover.PerformLayout();
            this.tabWhatIsGA.ResumeLayout(false);
            this.tabWhatIsGA.PerformLayout();
            this.tabUsingSA.ResumeLayout(false);
            this.tabUsingSA.PerformLayout();
            this.tabQueryReference.ResumeLayout(false);
            this.tabQueryReference.PerformLayout();
            ((ISupportInitialize)(this.nupMaxRows)).EndInit();
            this.grpManual.ResumeLayout(false);
            this.grpManual.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
