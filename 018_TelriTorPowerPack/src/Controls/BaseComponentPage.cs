/*
 * Provides a base Windows Forms page for an SSIS component editor. Initialize copies the metadata,
 * design-time component, variables, connections and services from a shared UIBase and records the
 * hosting form, and most helpers then read or write through those members. Custom properties are
 * read through typed GetProperty overloads that share a lazily built lookup, which is reset
 * whenever Metadata is reassigned. They are written with SetProperty, which writes straight into
 * the custom property collection when the design-time call throws. The dirty flags and
 * MetaDataLoaded decide whether output columns are rebuilt from external columns, reloaded from
 * the output, or kept as they are, and static helpers turn pipeline data types into SQL column
 * type strings with length, precision and scale suffixes for create-table scripts.
 */
#region Usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Design;
using TelriTor.Common.Web;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;
using TelriTor.Common.UI;
using TelriTor.Common.Data;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.Connectivity;
using Microsoft.DataTransformationServices.Design;

#endregion

namespace TelriTor.PowerPack.Controls
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    /// <summary>
    /// Implements IDTSPage so an editor form can host it; subclasses extend it through the virtual
    /// ShowingPage, LeavingPage, Initialize and ExtraPlaceholders members.
    /// </summary>
    public class BaseComponentPage : UserControl, IDTSPage
	{
        /// <summary>
        /// Set by PopulateMetadataOffline after its first load, so later calls return early unless
        /// they pass force.
        /// </summary>
        bool isMetaDataLoaded;
        bool isDirtyOutput;
        /// <summary>
        /// Read by ShouldSkipExtColsRefresh and ProvideOutputColumns: while true, output columns
        /// are rebuilt from the external columns instead of being reloaded from the output.
        /// </summary>
        bool isDirty;
        /// <summary>
        /// The scaling setup runs ahead of InitializeComponent, so controls are created after it is
        /// applied; with no UIBase there is no parent window to pass.
        /// </summary>
        public BaseComponentPage()
        {
            UIHelper.EnableDisableScalingBeforeInit(this, ProductCode.PowerPack, null);
            InitializeComponent();
            Title = "Settings";
        }

        /// <summary>
        /// Takes the parent window from ui for scaling, passing null when ui is null, and lets the
        /// caller set the page title.
        /// </summary>
        public BaseComponentPage(UIBase ui, string title = "Settings")
        {
            UIHelper.EnableDisableScalingBeforeInit(this, ProductCode.PowerPack, ui == null ? null : ui.ParentAppWindow);
            InitializeComponent();
            Title = title;
        }

        protected bool MetaDataLoaded
        {
            get { return isMetaDataLoaded; }
            set { isMetaDataLoaded = value; }
        }

        public void SetDirtyFlagForOutput(bool flag)
        {
            IsDirtyOutput = flag;
        }

        public bool GetDirtyFlagForOutput()
        {
            return IsDirtyOutput;
        }

        /// <summary>
        /// When no UIBase is attached, or it has no scan options, the call does nothing, so it can
        /// be made before Initialize without throwing.
        /// </summary>
        public void SetSilentFlag(bool flag)
        {
            //Don't ask unnecessary question while closing UI
            if (UIInst != null && UIInst.ScanOptions != null)
                UIInst.ScanOptions.SilentScan = flag;
        }

        public void SetDirtyFlag(bool flag)
        {
            IsDirty = flag;
        }

        public bool GetDirtyFlag()
        {
            return IsDirty;
        }

        protected bool IsDirtyOutput
        {
            get { return isDirtyOutput; }
            set { isDirtyOutput = value; }
        }

        protected bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }

        /// <summary>
        /// Assigned only by Initialize, by casting the BaseForm it receives; SetError forwards
        /// here, so it needs Initialize to have run.
        /// </summary>
        protected BaseComponentForm ParentDTSForm;

        UIBase uiInstance;

        public UIBase UIInst
        {
            get { return uiInstance; }
            set { uiInstance = value; }
        }

        /// <summary>
        /// Fallback list that GetConnections returns only when no connection service was supplied.
        /// </summary>
        public Connections Connections;
        public Variables Variables;

        IDTSComponentMetaData100 metadata;

        /// Holds metadata for this component
        public IDTSComponentMetaData100 Metadata
        {
            get { return metadata; }
            set { metadata = value; 
                // Clearing the cached property lookup makes MetadataPropLookup rebuild it from the
                // new component on its next read.
                metaProps=null;
                }
        }

        public IDTSDesigntimeComponent100 DesigntimeComponent;
		public IDtsVariableService VariableService;
		public IDtsConnectionService ConnectionService;
        public IServiceProvider ServiceProvider;
        object errorReporter;
        /// <summary>
        /// RetrieveError returns the bare exception message while this is null.
        /// </summary>
        IErrorCollectionService errorCollector;

        string title;

		public string Title
		{
			get { return title; }
			set { title = value; }
		}

        /// <summary>
        /// Called when page is gonna show
        /// </summary>
        public virtual void ShowingPage()
        {
            
        }

        /// <summary>
        /// Called when page is gonna hide
        /// </summary>
        public virtual void LeavingPage()
        {
            
        }

        public void SetError(string msg)
        {
            // Forwards to the hosting form set in Initialize.
            ParentDTSForm.SetError(msg);
        }

        /// <summary>
        /// The live connection service, when present, wins over the Connections field copied from
        /// the UIBase.
        /// </summary>
        public Connections GetConnections()
        {
            if (ConnectionService != null)
                return ConnectionService.GetConnections();

            return Connections;
        }

        /// <summary>
        /// Showing a tab that is already present or hiding one that is absent does nothing, so
        /// callers can apply the wanted state repeatedly; an added tab goes to the end of the
        /// collection, not back to its earlier position.
        /// </summary>
        protected void AddRemoveTab(TabControl tabControl, TabPage tabPage, bool show)
        {
            if (!show)
            {
                if (tabControl.TabPages.Contains(tabPage))
                    tabControl.TabPages.Remove(tabPage);
            }
            if (show)
            {
                if (!tabControl.TabPages.Contains(tabPage))
                    tabControl.TabPages.Add(tabPage);
            }
        }

        protected void ClearError()
        {
            // The UI error text is cleared first, so it is reset even when IsDesktopApp causes the
            // collector to be left alone.
            UIInst.SetError("");
            if (IsDesktopApp) return;
            errorCollector.ClearErrors();
        }

        protected string GetErrorMessage()
        {
            return errorCollector.GetErrorMessage();
        }

        protected void ReportError(Exception ex)
        {
            // When IsDesktopApp is true the call has no effect.
            if (IsDesktopApp) return;

            UIInst.SetError(ex.Message);
        }

        /// <summary>
        /// Joins the exception message and any errors the collection service gathered with "; ",
        /// e.g. "Timeout" plus collected text gives "Timeout; &lt;collected text&gt;". With no
        /// collector it returns only the message; with a collector and IsDesktopApp true it returns
        /// an empty string.
        /// </summary>
        protected string RetrieveError(Exception ex)
        {
            if (errorCollector == null) return ex.Message;
            StringBuilder sb=new StringBuilder();
            if (!IsDesktopApp)
            {
                sb.Append(ex.Message);
                if (errorCollector.GetErrors().Count > 0)
                    sb.Append("; " + errorCollector.GetErrorMessage());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Starts false and nothing in this class assigns it; when true, error output through the
        /// collector and the UI is skipped.
        /// </summary>
        bool IsDesktopApp = false;
        /// <summary>
        /// Copies every service and collection from ui. Assigning Metadata through its property
        /// also resets the cached property lookup, and the cast of baseForm throws
        /// InvalidCastException when the form is not a BaseComponentForm. Overrides need this base
        /// call before using the helpers.
        /// </summary>
        public virtual void Initialize(UIBase ui, BaseForm baseForm)
		{
            UIInst = ui;
            ParentDTSForm = (BaseComponentForm)baseForm;
            Metadata = ui.Metadata;
            DesigntimeComponent = ui.DesigntimeComponent;
            ServiceProvider = ui.ServiceProvider;
            Variables = ui.Variables;
			Connections = ui.Connections;
            ConnectionService = ui.ConnectionService;

			VariableService = ui.VariableService;
			errorCollector = ui.ErrorCollectionService;
			errorReporter = ui.ErrorReportingService;
		}


        public object GetProperty(string propName)
        {
            // Returns the raw value through PipelineUtils without going through the
            // MetadataPropLookup cache.
            return PipelineUtils.GetComponentPropertyValue(Metadata, propName);
        }


        Dictionary<string, string> placeholdersCols;

        /// <summary>
        /// Built from the component's input columns on first read and never rebuilt, so input
        /// changes made after that first read do not show here.
        /// </summary>
        protected Dictionary<string, string> PlaceholdersCols
        {
            get
            {
                if (placeholdersCols != null) return placeholdersCols;

                GetPlaceHolderCols();
                
                return placeholdersCols;
            }
        }

        void GetPlaceHolderCols()
        {
            placeholdersCols = SsisHelper.GetInputColumnsPlaceholders(Metadata);
        }

        Dictionary<string, string> placeholders;

        /// <summary>
        /// Both placeholder-function fields must be set before Placeholders is first read, because
        /// they are passed only when that cache is built.
        /// </summary>
        public string DefaultDateTypePlaceholderFunction;
        public string DefaultStringTypePlaceholderFunction;

        /// <summary>
        /// Lazily built from the package variables plus ExtraPlaceholders, then cached for the
        /// page's lifetime.
        /// </summary>
        public Dictionary<string, string> Placeholders
        {
            get
            {
                if (placeholders != null) return placeholders;

                GetPlaceHolders();
                
                return placeholders;
            }
        }

        void GetPlaceHolders()
        {
            placeholders = SsisHelper.GetVariablePlaceholders(Variables, true, DefaultStringTypePlaceholderFunction, DefaultDateTypePlaceholderFunction);

            // Dictionary.Add throws ArgumentException when an extra key duplicates a variable
            // placeholder key.
            if (ExtraPlaceholders != null)
            {
                foreach (KeyValuePair<string, string> extrah in ExtraPlaceholders)
                {
                    placeholders.Add(extrah.Key, extrah.Value);
                }
            }
        }

        /// <summary>
        /// Subclasses override this to add their own placeholder entries; null adds none.
        /// </summary>
        protected virtual Dictionary<string, string> ExtraPlaceholders { get { return null; } }

        /// <summary>
        /// Use  this Function to fetch property of current SSIS Component
        /// </summary>
        /// <param name="propName">Name of Property</param>
        /// <param name="defValue">Special case usage if you need to pass custom default value (Otherwiser you can also use GetProperty(propName))</param>
        /// <returns></returns>
        public string GetProperty(string propName, string defValue)
        {
            // Passes the cached lookup so repeated reads do not scan the custom property
            // collection each time.
            return SsisHelper.GetProp(metadata, propName, defValue,MetadataPropLookup);
        }

        /// <summary>
        /// The supplied lookup replaces the cache and stays in use until Metadata is reassigned.
        /// </summary>
        protected void SetPropertyLookup(Dictionary<string, IDTSCustomProperty100> lookup)
        {
            metaProps = lookup;
        }

        Dictionary<string, IDTSCustomProperty100> metaProps;

        /// <summary>
        /// Special Cached version of Metadata.CustomPropertyCollection for lookup
        /// This  is to increase performance if you need to access property multiple times (Dont refresh lookup again)
        /// </summary>
        protected Dictionary<string, IDTSCustomProperty100> MetadataPropLookup
        {
            // Returns null without a component; otherwise the lookup is built once and reused.
            get
            {
                if (Metadata == null) return null;

                if (metaProps == null)
                    metaProps = SsisHelper.GetMetaCustomPropertyLookup(Metadata);

                return metaProps;
            }

        }

        /// <summary>
        /// True when ReInitMetaFlag disagrees with the output state: the flag is true while
        /// non-error outputs exist, or false while none exist. Example: flag true with one output
        /// gives true; flag false with one output gives false. A missing property gives false.
        /// Metadata must be set, and the property value must be a bool or the cast throws.
        /// </summary>
        public bool ShouldReInitMeta
        {
            get
            {
                IDTSCustomProperty100 prop = SsisHelper.GetCustPropFromCollection(Metadata.CustomPropertyCollection, "ReInitMetaFlag");
                if (prop == null) return false;

                bool reInitMetaFlag = (bool)prop.Value;
                List<IDTSOutput100> outputs = GetOutputs(false);

                if (reInitMetaFlag && outputs.Count > 0)
                    return true;

                if (!reInitMetaFlag && outputs.Count == 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Use  this Function to fetch property of current SSIS Component
        /// </summary>
        /// <typeparam name="T">Can use any generic type</typeparam>
        /// <param name="propName">Name of Property</param>
        /// <param name="defValue">Default value to return if Property not found. That is inferring data type of property by passed data type</param>
        /// <returns></returns>
        public T GetProperty<T>(string propName, T defValue)
        {
            // Generic form for enums and other types, e.g. MetaDataScanMode in LoadUIBase.
            return SsisHelper.GetProp(metadata, propName, defValue,MetadataPropLookup);
        }

        /// <summary>
        /// To Get Number Property
        /// </summary>
        /// <param name="propName">Name of Property</param>
        /// <param name="defValue">Default value to return if Property not found. Note:</param>
        /// <returns></returns>
        public int GetProperty(string propName, int defValue)
        {
            // Non-generic overloads are preferred for literal int and bool defaults, so calls like
            // GetProperty("CustomLength", 1000) resolve here.
            return SsisHelper.GetProp<int>(metadata, propName, defValue, MetadataPropLookup);
        }

        /// <summary>
        /// To Get Boolean Property
        /// </summary>
        /// <param name="propName">Name of Property</param>
        /// <param name="defValue">Default value to return if Property not found. Note:</param>
        /// <returns></returns>
        public bool GetProperty(string propName, bool defValue)
        {
            return SsisHelper.GetProp<bool>(metadata, propName, defValue, MetadataPropLookup);
        }


        public IDTSOutput100 GetOutput()
        {
            // Returns only the output that SsisHelper.GetOutput selects; callers here use it as
            // the component's main output.
            return SsisHelper.GetOutput(Metadata);
        }
        protected List<IDTSOutput100> GetOutputs(bool includeErrOut=false)
        {
            // Error outputs are left out unless includeErrOut is true, which ShouldReInitMeta
            // relies on.
            return SsisHelper.GetOutputs(Metadata, includeErrOut);
        }

        protected IDTSOutput100 GetErrorOutput()
        {
            return SsisHelper.GetErrorOutput(Metadata);
        }

        protected void LoadResponseErrorHandlingUI(HttpErrorHandlingOptionsControl control)
        {
            // Reads the stored settings and pushes them into the control in one step.
            HttpErrorHandlingOptions errHandling = LoadHttpErrorHandlingOptions();
            control.LoadUI(errHandling);
        }

        public HttpErrorHandlingOptions LoadHttpErrorHandlingOptions()
        {
            // When a property is absent the defaults apply: every switch false, status code 404,
            // empty regex and substring.
            return new HttpErrorHandlingOptions()
            {
                ContineOn404Error = GetProperty("ContineOn404Error", false),
                ContineOnAnyError = GetProperty("ContineOnAnyError", false),
                ContineOnErrorForStatusCode = GetProperty("ContineOnErrorForStatusCode", false),
                ContineOnErrorForMessage = GetProperty("ContineOnErrorForMessage", false),
                ErrorStatusCodeToMatch = GetProperty("ErrorStatusCodeToMatch", 404),
                ErrorStatusCodeToMatchRegex = GetProperty("ErrorStatusCodeToMatchRegex", ""),
                ErrorSubstringToMatch = GetProperty("ErrorSubstringToMatch", ""),
                ConsumeResponseOnError = GetProperty("ConsumeResponseOnError", false)
            };
        }

        public void SaveResponseErrorHandlingUI(HttpErrorHandlingOptionsControl control)
        {
            // Takes the control's current settings, passing true to GetSettings, and stores them
            // through the overload below.
            var errHandling = control.GetSettings(true);
            SaveResponseErrorHandlingUI(errHandling);
        }
        /// <summary>
        /// The eight keys must stay spelled exactly as in LoadHttpErrorHandlingOptions, or saved
        /// values will not be read back.
        /// </summary>
        public void SaveResponseErrorHandlingUI(HttpErrorHandlingOptions errHandling)
        {
            SetProperty("ContineOn404Error", errHandling.ContineOn404Error);
            SetProperty("ContineOnAnyError", errHandling.ContineOnAnyError);
            SetProperty("ContineOnErrorForStatusCode", errHandling.ContineOnErrorForStatusCode);
            SetProperty("ContineOnErrorForMessage", errHandling.ContineOnErrorForMessage);
            SetProperty("ErrorStatusCodeToMatch", errHandling.ErrorStatusCodeToMatch);
            SetProperty("ErrorStatusCodeToMatchRegex", errHandling.ErrorStatusCodeToMatchRegex);
            SetProperty("ErrorSubstringToMatch", errHandling.ErrorSubstringToMatch);
            SetProperty("ConsumeResponseOnError", errHandling.ConsumeResponseOnError);
        }


        /// <summary>
        /// Writes through the design-time component first; any exception from it is caught and the
        /// value is written straight into the custom property collection instead, so the caller
        /// never sees that exception.
        /// </summary>
        public void SetProperty(string propName, object value)
        {
            try
            {
               DesigntimeComponent.SetComponentProperty(propName, value);
            }
            catch (Exception)
            {
               SsisHelper.SetPropertySafe(propName, value, Metadata.CustomPropertyCollection);
            }
        }

        public string GetConnection()
        {
            // An empty default means callers get an empty string when no connection is bound.
            return GetConnection("");
        }

        /// <summary>
        /// Looks only at runtime connection slot 0 and returns null when there is none, when its
        /// manager ID is empty, or when no connection in GetConnections has that ID.
        /// </summary>
        public ConnectionManager GetConnectionManager()
        {
            ConnectionManager cmgr = null;

            if (Metadata.RuntimeConnectionCollection.Count <= 0) return null;

            IDTSRuntimeConnection100 runtimeCon = Metadata.RuntimeConnectionCollection[0];

            if (!string.IsNullOrEmpty(runtimeCon.ConnectionManagerID))
            {

                ConnectionEnumerator allConn = GetConnections().GetEnumerator();
                while (allConn.MoveNext())
                {
                    ConnectionManager cmDef = allConn.Current;
                    if (cmDef.ID == runtimeCon.ConnectionManagerID)
                    {
                        cmgr = cmDef;
                        break;
                    }
                }
            }

            return cmgr;
        }

        /// <summary>
        /// Returns the bound manager's name, not its ID. Example: slot 0 refers to a manager named
        /// "Api", so "Api" is returned; with no slot, empty ID or no match, defaultConnNameOrId
        /// comes back unchanged.
        /// </summary>
        public string GetConnection(string defaultConnNameOrId)
        {

            string connID = defaultConnNameOrId;

            if (Metadata.RuntimeConnectionCollection.Count <= 0) return connID;

            IDTSRuntimeConnection100 runtimeCon = Metadata.RuntimeConnectionCollection[0];

            if (!string.IsNullOrEmpty(runtimeCon.ConnectionManagerID))
            {

                ConnectionEnumerator allConn = GetConnections().GetEnumerator();
                while (allConn.MoveNext())
                {
                    ConnectionManager cmDef = allConn.Current;
                    if (cmDef.ID == runtimeCon.ConnectionManagerID)
                    {
                        connID = cmDef.Name;
                        break;
                    }
                }
            }

            return connID;
        }

        /// <summary>
        /// The first manager whose name or ID equals connNameOrId wins; slot 0 of the runtime
        /// connections is then bound to it, with createMissing, name and description passed
        /// through.
        /// </summary>
        public void SetConnection(string connNameOrId, bool createMissing = false, string runtimeConnName = "",string runtimeConnDesc="")
        {
            string connId = string.Empty;
            Connections allConnections = GetConnections();
            ConnectionEnumerator allConn = allConnections.GetEnumerator();
            while (allConn.MoveNext())
            {
                ConnectionManager cmDef = allConn.Current;
                if (cmDef.Name == connNameOrId || cmDef.ID == connNameOrId)
                {
                    connId = cmDef.ID;
                    break;
                }
            }

            // With no match connId is still empty, so the collection is indexed with an empty
            // string.
            SsisHelper.SetRuntimeConnection(0, Metadata, allConnections[connId], createMissing, runtimeConnName,runtimeConnDesc);
        }

        /// <summary>
        /// Only for UIs that declare scan options; it replaces any earlier options object with one
        /// loaded from the properties, defaulting to Default mode, length 1000 and ASCII off.
        /// </summary>
        protected void LoadUIBase()
        {
            if (UIInst.HasScanOptions)
            {
                UIInst.ScanOptions = new MetaDataScanOptions();
                UIInst.ScanOptions.ScanMode = GetProperty<MetaDataScanMode>("ScanMode",MetaDataScanMode.Default);
                UIInst.ScanOptions.CustomLength = GetProperty("CustomLength", 1000);
                UIInst.ScanOptions.TreatStringAsAscii = GetProperty("TreatStringAsAscii", false);
            }
        }

        /// <summary>
        /// Writes the same three keys LoadUIBase reads, so the two must change together.
        /// </summary>
        public void SaveUIBase()
        {
            if (UIInst.HasScanOptions)
            {
                SetProperty("ScanMode", UIInst.ScanOptions.ScanMode);
                SetProperty("CustomLength", UIInst.ScanOptions.CustomLength);
                SetProperty("TreatStringAsAscii", UIInst.ScanOptions.TreatStringAsAscii);
            }
        }

        /// <summary>
        /// Skips only when none of these hold: forced load, dirty page, or missing or empty
        /// external columns. Example: not forced, not dirty and five external columns gives true.
        /// </summary>
        public bool ShouldSkipExtColsRefresh(ComponentInfo info)
        {
            return !(info.ForceLoad || IsDirty == true || info.ExternalColumns == null || info.ExternalColumns.Count == 0);
        }

        /// <summary>
        /// ExternalColumns is passed by ref, so the loader can replace the list on info.
        /// </summary>
        public void PopulateMetadataOffline(ComponentInfo info, bool force = false)
        {
            if (MetaDataLoaded && force == false) return;
            info.OutputColumns = SsisHelper.LoadOutputColumns((IDTSOutput100)GetOutput(), ref info.ExternalColumns, true, false);
            MetaDataLoaded = true;
        }

        /// <summary>
        /// Three paths: not forced, clean and already holding columns keeps them; dirty or forced
        /// rebuilds from info.ExternalColumns; otherwise columns are reloaded from the output
        /// metadata.
        /// </summary>
        public void ProvideOutputColumns(ComponentInfo info)
        {
            if (info.ForceLoad == false)
            {
                if (IsDirty == false && info.OutputColumns != null && info.OutputColumns.Count > 0)
                    return;
            }

            if (IsDirty || info.ForceLoad)
            {
                info.OutputColumns = new List<IColumnInfo>();
                // On the rebuild path ExternalColumns must not be null, since it is enumerated
                // directly.
                foreach (IColumnInfo col in info.ExternalColumns)
                {
                    ColumnInfoBase newCol;

					// A locked column keeps its earlier settings and only gets the new external
					// column attached, unless scan options exist and OverwriteExistingLock is
					// true, in which case it is rebuilt like any other.
					if (info.LockedColumns != null && info.LockedColumns.ContainsKey(col.Name))
					{
						if (!UIInst.HasScanOptions || UIInst.ScanOptions.OverwriteExistingLock == false)
						{
							IColumnInfo lockedCol = info.LockedColumns[col.Name]; //preseved from earlier build

							lockedCol.ExternalColumn = col;

							info.OutputColumns.Add(lockedCol);

							continue;
						}
					}

                    // A ColumnInfoBase is cloned so edits to the output column do not change the
                    // external column; other types are rebuilt from their raw name, type, length,
                    // precision, scale and code page.
                    if (col is ColumnInfoBase)
                    {
                        newCol = (ColumnInfoBase)((ColumnInfoBase)col).Clone();
                    }
                    else
                    {
                        newCol = new ColumnInfoBase(col.Name, SsisHelper.ToDtsType(col.DataTypeBase), col.Length, col.Precision,
                            col.Scale, col.CodePage, null);

                    }
                    newCol.ExternalColumn = col;
                    info.OutputColumns.Add(newCol);
                }

                // Locked columns whose names are no longer among the external columns are added at
                // the end. Example: externals A and B, locks B and C, gives output A, locked B,
                // then C.
                if (info.LockedColumns != null && info.LockedColumns.Count > 0)
                {
					foreach (IColumnInfo colLocked in info.LockedColumns.Values)
					{
						if (!info.OutputColumns.Any(colGeneric => colGeneric.Name == colLocked.Name))
						{
							info.OutputColumns.Add(colLocked);
						}
					}
                }
            }
            else
            {
                // Clean and not forced with no existing columns: reload from the output, letting
                // the loader refresh ExternalColumns by ref.
                info.OutputColumns = SsisHelper.LoadOutputColumns((IDTSOutput100)GetOutput(), ref info.ExternalColumns, false, false);
            }
        }


        public void AssociateExtMetaId(IDTSInput100 input, ComponentInfo info)
        {
            AssociateExtMetaId(input.ExternalMetadataColumnCollection, info);
        }

        public void AssociateExtMetaId(IDTSOutput100 output, ComponentInfo info)
        {
            AssociateExtMetaId(output.ExternalMetadataColumnCollection, info);
        }

        /// <summary>
        /// Copies external metadata column IDs onto info's external columns by exact name; columns
        /// with no match keep their current Id.
        /// </summary>
        protected void AssociateExtMetaId(IDTSExternalMetadataColumnCollection100 extlMetadataColumnCollection, ComponentInfo info)
        {
            if (info.ExternalColumns != null && info.ExternalColumns.Count > 0)
            {
                Dictionary<string, IDTSExternalMetadataColumn100> dctColsToMap = new Dictionary<string, IDTSExternalMetadataColumn100>();

                // Dictionary.Add throws if two external metadata columns share a name.
                foreach (IDTSExternalMetadataColumn100 col in extlMetadataColumnCollection)
                    dctColsToMap.Add(col.Name, col);

                foreach (IColumnInfo col in info.ExternalColumns)
                {

                    if (dctColsToMap.ContainsKey(col.Name))
                        col.Id = dctColsToMap[col.Name].ID;
                }
            }
        }

        /// <summary>
        /// Both Fire helpers only write to the console; ReplacePlaceHolders passes FireWarning as
        /// its warning callback.
        /// </summary>
        protected void FireInformation(string msg)
        {
            Console.WriteLine(msg);
        }

        protected void FireWarning(string msg)
        {
            Console.WriteLine(msg);
        }

        public object ReadVariable(string varname)
        {
            // Reads from the Variables copied by Initialize, not from the variable service.
            return SsisHelper.GetVariableValue(Variables, varname);
        }

        protected string ReplacePlaceHolders(string text,
            bool supportRecordset = false)
        {

            // Warnings raised while resolving placeholders go to FireWarning.
            return SsisHelper.ReplacePlaceHolders(text, Variables, FireWarning, supportRecordset, null, null, true);
        }

        /// <summary>
        /// Get SSIS Exception instead of 3013 Exception for some common errors (Wrongly configured Package/Not enouh priviliges)
        /// UIInst->Pass entire object for access to Ssis Objects (Connections/Variables)
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        protected Exception GetSsisExceptionIfNeeded(Exception ex)
        {
            return SsisCommonUtil.UpdateWithSsisException(ex, UIInst);
        }
        protected void ShowException(Exception ex)
        {
            // Passes GetSsisExceptionIfNeeded so the shown error can be swapped for the SSIS
            // exception it returns.
            UIHelper.ShowException(ex, this,  GetSsisExceptionIfNeeded);
        }

        public IDTSInput100 GetInput()
        {
            // Unlike GetInputByIndex, a missing first input is not caught here.
            return Metadata.InputCollection[0]; // Get InputCollection
        }

        /// <summary>
        /// Fills the combo with "&lt;Select Column&gt;" (value 0) followed by one item per upstream
        /// virtual column, labelled "Name (Source: component)" with its lineage ID as value. With
        /// extMetaColName set, the column mapped to that external column is preselected; otherwise
        /// the first selected input column is.
        /// </summary>
        protected static void LoadInputColumnCombo(IDTSComponentMetaData100 metadata, ComboBox comboColumns, bool loadOnlyStringCols = true, string extMetaColName = "")
        {
            IDTSInput100 input = metadata.InputCollection[0]; // Get InputCollection
            IDTSInputColumnCollection100 inputCol = input.InputColumnCollection;

            int filterLineageId = 0;
            int filterExtMetaColID = 0;

            // Keyed by lineage ID so each virtual column can be checked for a selected input
            // column and its external metadata mapping.
            var allLINIDAndMetaMap =
                inputCol.Cast<IDTSInputColumn100>().ToDictionary(c => c.LineageID, c => c);

            // Without an external column name the filter is the first selected input column's
            // lineage ID; with a name, the matching external column's ID is used instead.
            if (string.IsNullOrEmpty(extMetaColName))
            {
                if (inputCol != null && inputCol.Count > 0)
                    filterLineageId = inputCol[0].LineageID;
            }
            else
            {
                foreach (IDTSExternalMetadataColumn100 extCol in input.ExternalMetadataColumnCollection)
                {
                    if (extCol.Name == extMetaColName)
                    {
                        filterExtMetaColID = extCol.ID;
                        break;
                    }
                }
            }

            var comboInputCol = comboColumns;
            comboInputCol.Items.Clear();

            IDTSVirtualInput100 vInput = input.GetVirtualInput();
            
            IDTSVirtualInputColumnCollection100 vinputCol = vInput.VirtualInputColumnCollection;

            int firstItem = comboInputCol.Items.Add(new ListItem("<Select Column>", 0));
            // Index 0 is the placeholder item, which stays selected when nothing matches.
            comboInputCol.SelectedIndex = 0;

            foreach (IDTSVirtualInputColumn100 vCol in vinputCol)
            {
                // Non-string columns are skipped before being added, so with loadOnlyStringCols
                // they can never be preselected.
                if (loadOnlyStringCols && SsisCommonUtil.IsStringDataType(SsisHelper.ToDtsTypeGen(vCol.DataType)) == false) continue;
                comboInputCol.Items.Add(new ListItem(
                    string.Format("{0} (Source: {1})", vCol.Name, vCol.SourceComponent),
                    vCol.LineageID));

                bool isSelected = false;
                if (filterExtMetaColID > 0)
                {
                    if (allLINIDAndMetaMap.ContainsKey(vCol.LineageID))
                    {
                        if (allLINIDAndMetaMap[vCol.LineageID].ExternalMetadataColumnID == filterExtMetaColID)
                        {
                            isSelected = true;
                        }
                    }
                }
                else if (vCol.LineageID == filterLineageId)
                {
                    isSelected = true;
                }


                // Items.Count - 1 is the item just added; if several match, the last one stays
                // selected.
                if (isSelected == true)
                    comboInputCol.SelectedIndex = comboInputCol.Items.Count - 1;
            }
        }



        protected ColumnsEditPage GetColumnsEditPage()
        {
            // Returns the first page of that type among the UI's pages, or null when there is
            // none.
            foreach (IDTSPage uiPage in UIInst.Pages)
            {
                ColumnsEditPage p = uiPage as ColumnsEditPage;
                if (p != null) return p;
            }
            return null;
        }


        protected bool ValidateColumnPlaceholders(string requestData,string propName)
        {
            // Validation errors go to FireErrorGeneric, which sets them on the UI.
            return SsisHelper.ValidateColumnPlaceholders(Metadata, requestData, propName, FireErrorGeneric);
        }


        #region ColumnUtil

        protected Dictionary<int, int> UseColumns(string expression, bool addAsExtColAndMap = false)
        {
            // With addAsExtColAndMap the columns used by the expression may also be added as
            // external columns and mapped.
            return SsisHelper.UseColumns(metadata, DesigntimeComponent, expression, addAsExtColAndMap);
        }

        #endregion


        #region Suporting Functions to Fetch Create Table Script

        /// <summary>
        /// Returns an empty array with no metadata or no inputs; otherwise the first input's
        /// available columns.
        /// </summary>
        Microsoft.DataTransformationServices.DataFlowUI.DataFlowObject[] GetAvailableInputColumns()
        {
            if (Metadata == null) return new Microsoft.DataTransformationServices.DataFlowUI.DataFlowObject[0];
            // Get input's ProviderInfos
            Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSInputCollection100 inputs = this.Metadata.InputCollection;

            // Get dataflow objects representing available input columns
            if (inputs.Count > 0)
                return GetAvailableInputColumns(inputs[0].ID);
            else
                return new Microsoft.DataTransformationServices.DataFlowUI.DataFlowObject[0];
        }

        // Load the input column collection (reflects all available columns, which vary with each connected
        // component).
        public void LoadAvailableInputColumns(IDTSVirtualInput100 virtualInput)
        {
            // Clearing first means only the current virtual input is cached; a null virtualInput
            // leaves the cache empty.
            virtualInputsDictionary.Clear();
            IDTSInput100 input = GetInputByIndex(0);

            if (input == null) return;

            if (virtualInput != null)
            {
                Microsoft.DataTransformationServices.DataFlowUI.VirtualInputWrapper virtualInputWrapper = new Microsoft.DataTransformationServices.DataFlowUI.VirtualInputWrapper(virtualInput);
                virtualInputsDictionary.Add(input.ID, virtualInputWrapper);

            }
        }


        /// <summary>
        /// Any failure in the lookup, such as an index out of range, is swallowed and reported as
        /// null.
        /// </summary>
        protected IDTSInput100 GetInputByIndex(int inputIndex)
        {
            if (Metadata == null) return null;
            try
            {
                return Metadata.InputCollection[inputIndex];
            }
            catch { }
            return null;
        }


        /// <summary>
        /// Maps an input ID to its VirtualInputWrapper; filled by LoadAvailableInputColumns.
        /// </summary>
        protected Hashtable virtualInputsDictionary = new Hashtable();
        Microsoft.DataTransformationServices.DataFlowUI.DataFlowObject[] GetAvailableInputColumns(int inputID)
        {
            // An empty cache is loaded on demand from the first input's virtual input; an ID not
            // in the cache gives an empty array.
            if (virtualInputsDictionary == null || virtualInputsDictionary.Count <= 0)
                LoadAvailableInputColumns(GetInput().GetVirtualInput());

            if (virtualInputsDictionary != null)
            {
                if (virtualInputsDictionary.ContainsKey(inputID))
                {
                    return ((Microsoft.DataTransformationServices.DataFlowUI.VirtualInputWrapper)virtualInputsDictionary[inputID]).AvailableInputColumns;
                }
            }
            return new Microsoft.DataTransformationServices.DataFlowUI.DataFlowObject[0];
        }

        /// <summary>
        /// Converts each available column whose Tag is a virtual input column into a mapping-file
        /// column entry; entries with any other Tag are skipped.
        /// </summary>
        Microsoft.DataTransformationServices.Controls.ProviderInfos.ColumnInfoCollection GetOutputColumns()
        {
            Microsoft.DataTransformationServices.Controls.ProviderInfos.ColumnInfoCollection list = new Microsoft.DataTransformationServices.Controls.ProviderInfos.ColumnInfoCollection();
            Microsoft.DataTransformationServices.DataFlowUI.DataFlowObject[] inputColumns = GetAvailableInputColumns();

            if (inputColumns != null)
            {
                foreach (Microsoft.DataTransformationServices.DataFlowUI.DataFlowObject col in inputColumns)
                {
                    IDTSVirtualInputColumn100 virtCol = col.Tag as IDTSVirtualInputColumn100;
                    if (virtCol == null) continue;

                    Microsoft.DataTransformationServices.Controls.ProviderInfos.ColumnInfo colInfo = PipelineUtils.GetMappingFilesColumnInfoFromVirtualColumn(virtCol, col.Name);

                    list.Add(colInfo);
                }
            }
            return list;
        }

        protected string GetCreateTableScript(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connectionManager, string quotePrefix, string quoteSuffix, string tableName = "")
        {

            // An empty table name defaults to the component's name.
            if (string.IsNullOrEmpty(tableName)) tableName = Metadata.Name;

            try
            {
                return PipelineUtils.GetCreateTableStringUsingMappingFiles(connectionManager, this.UIInst.ServiceProvider, tableName, GetOutputColumns(), quotePrefix, quoteSuffix);

            }
            catch (Exception ex)
            {
                // Any failure is shown to the user and reported as an empty script instead of
                // being thrown.
                UIHelper.ShowException("Error while trying to fetch create table script. Error=>" + ex.Message);
                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Catches only COMException, showing the description that Metadata gives for its error
        /// code; other exceptions reach the caller. The name defaulting happens after the columns
        /// are gathered.
        /// </summary>
        protected String GetCreateTableScript_old(Microsoft.SqlServer.Dts.Runtime.ConnectionManager connectionManager, string quotePrefix, string quoteSuffix, string tableName = "")
        {
            try
            {
                Microsoft.DataTransformationServices.Controls.ProviderInfos.ColumnInfoCollection outputCols = GetOutputColumns();

                if (string.IsNullOrEmpty(tableName)) tableName = Metadata.Name;
                return PipelineUtils.GetCreateTableStringUsingMappingFiles(connectionManager, UIInst.ServiceProvider, tableName, outputCols, quotePrefix, quoteSuffix);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                UIHelper.ShowException("Error while trying to fetch create table script. Error=>" + Metadata.GetErrorDescription(ex.ErrorCode));
                return "";
            }
        }

        #region Suporting Global Functions

        /// <summary>
        /// Uses alwaysUnicode false. Examples: DT_STR of length 50 gives VARCHAR(50), DT_WSTR of
        /// length 5000 gives NVARCHAR(4000), DT_NUMERIC with precision 18 and scale 2 gives
        /// NUMERIC(18,2).
        /// </summary>
        public static string ConvertColumnTypeToNative(DataType dataType, int length, int precision, int scale, bool sqlServer)
        {

            string baseType = ConvertColumnTypeToNative(dataType, sqlServer, false);
            string parms = ComposeCreateParamsString(baseType, length, precision, scale);
            return baseType + parms;

        }

        /// <summary>
        /// Unmapped types return an empty string, for which ComposeCreateParamsString also returns
        /// empty. sqlServer switches DT_FILETIME, DT_UI1 and DT_UI8 to SQL Server names, and
        /// alwaysUnicode turns DT_STR and DT_TEXT into their Unicode forms.
        /// </summary>
        public static string ConvertColumnTypeToNative(DataType dataType, bool sqlServer, bool alwaysUnicode)
        {
            string nativeColType = string.Empty;

            switch (dataType)
            {
                case DataType.DT_BOOL:
                    nativeColType = "BIT";
                    break;
                case DataType.DT_BYTES:
                    nativeColType = "BINARY";
                    break;
                case DataType.DT_CY:
                    nativeColType = "MONEY";
                    break;
                case DataType.DT_DATE:
                case DataType.DT_DBTIMESTAMP:
                    nativeColType = "DATETIME";
                    break;
                case DataType.DT_DBDATE:
                    nativeColType = "DATE";
                    break;
                case DataType.DT_DBTIME:
                case DataType.DT_DBTIME2:
                    nativeColType = "TIME";
                    break;
                case DataType.DT_DBTIMESTAMP2:
                    nativeColType = "DATETIME2";
                    break;
                case DataType.DT_DBTIMESTAMPOFFSET:
                    nativeColType = "DATETIMEOFFSET";
                    break;
                case DataType.DT_DECIMAL:
                    nativeColType = "DECIMAL";
                    break;
                case DataType.DT_FILETIME:
                    nativeColType = !sqlServer ? "TIMESTAMP" : "DATETIME";
                    break;
                case DataType.DT_GUID:
                    nativeColType = "UNIQUEIDENTIFIER";
                    break;
                // DT_I1 is widened to SMALLINT here.
                case DataType.DT_I1:
                    nativeColType = "SMALLINT";
                    break;
                case DataType.DT_I2:
                    nativeColType = "SMALLINT";
                    break;
                case DataType.DT_I4:
                    nativeColType = "INT";
                    break;
                case DataType.DT_I8:
                    nativeColType = "BIGINT";
                    break;
                case DataType.DT_IMAGE:
                    nativeColType = "IMAGE";
                    break;
                case DataType.DT_NTEXT:
                    nativeColType = "NTEXT";
                    break;
                case DataType.DT_NUMERIC:
                    nativeColType = "NUMERIC";
                    break;
                case DataType.DT_R4:
                    nativeColType = "REAL";
                    break;
                case DataType.DT_R8:
                    nativeColType = "FLOAT";
                    break;
                case DataType.DT_STR:
                    nativeColType = alwaysUnicode ? "NVARCHAR" : "VARCHAR";
                    break;
                case DataType.DT_TEXT:
                    nativeColType = alwaysUnicode ? "NTEXT" : "TEXT";
                    break;
                case DataType.DT_UI1:
                    nativeColType = !sqlServer ? "SMALLINT" : "TINYINT";
                    break;
                // Unsigned types map to the next wider signed type so their full range fits;
                // DT_UI8 uses NUMERIC(20,0) for SQL Server, and DT_UI1 uses TINYINT there.
                case DataType.DT_UI2:
                    nativeColType = "INT";
                    break;
                case DataType.DT_UI4:
                    nativeColType = "BIGINT";
                    break;
                case DataType.DT_UI8:
                    nativeColType = !sqlServer ? "BIGINT" : "NUMERIC(20,0)";
                    break;
                case DataType.DT_WSTR:
                    nativeColType = "NVARCHAR";
                    break;
                default:
                    break;
            }
            return nativeColType;
        }

        /// <summary>
        /// Matches the type name case-insensitively and returns an empty string for types that take
        /// no suffix or when the name is null or empty.
        /// </summary>
        public static string ComposeCreateParamsString(string nativeDataType, int length, int precision, int scale)
        {
            string parms = string.Empty; ;

            if ((nativeDataType == null) || (nativeDataType.Length == 0))
                return parms;

            switch (nativeDataType.ToUpper())
            {
                case "BINARY":
                    parms = RenderStringCapLength(length);
                    break;
                case "DECIMAL":
                    // Precision is always 38 and scale 0 adds no suffix; e.g. scale 4 gives
                    // (38,4).
                    if (scale > 0)
                        parms = string.Format(CultureInfo.InvariantCulture, "(38,{0})", scale);
                    break;
                case "TIME":
                case "DATETIME2":
                case "DATETIMEOFFSET":
                    // A scale outside 0 to 7 adds no suffix, leaving the type's default precision.
                    if ((scale >= 0) && (scale <= 7))
                        parms = string.Format(CultureInfo.InvariantCulture, "({0})", scale);
                    break;
                case "VARBINARY":
                case "NVARCHAR":
                    // The cap applies only above 4000, so -1 still renders as (max); e.g. 6000
                    // gives (4000). BINARY is passed on without a cap.
                    if (length > 4000) length = 4000;
                    parms = RenderStringCapLength(length);
                    break;
                case "NUMBER":
                case "NUMERIC":
                    // Scale is written only with a positive precision; e.g. precision 10 and scale
                    // 0 gives (10).
                    if ((precision > 0) && (scale > 0))
                        parms = string.Format(CultureInfo.InvariantCulture, "({0},{1})", precision, scale);
                    else if (precision > 0)
                        parms = string.Format(CultureInfo.InvariantCulture, "({0})", precision);
                    break;
                case "VARCHAR":
                case "CHAR":
                case "VARCHAR2":
                    // Capped at 8000, so 9000 gives (8000) while -1 still gives (max).
                    if (length > 8000) length = 8000;
                    parms = RenderStringCapLength(length);
                    break;
                default:
                    break;
            }
            return parms;
        }

        private static string RenderStringCapLength(int length)
        {
            // -1 means the maximum size; every other value, including 0, is written as given.
            if (length == -1)
                return "(max)";
            else
                return string.Format(CultureInfo.InvariantCulture, "({0})", length);
        }

        #endregion


        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseComponentPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "BaseComponentPage";
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Sets the message and error flag on the UI; the cancel result is discarded.
        /// </summary>
        private void FireErrorGeneric(string rc)
        {
            bool cancel;
            UIInst.SetErrorAndFlag(rc, out cancel);
            
        }
    }
}
