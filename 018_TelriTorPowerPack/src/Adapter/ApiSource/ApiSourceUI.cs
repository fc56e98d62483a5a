/*
 * Supplies the design-time editor for a REST-style source component. It reports the component's
 * names, icon and help page, builds a two-page editor (general settings, then columns), and
 * fetches preview rows through a connection manager. Subclasses pass an ApiProvider to the
 * constructor and override GetUIInfo. GetClassName and InitializeDebug both read GetUIInfo, so
 * that one override changes the class name given to initialization and the form's title, icon,
 * description and help. InitializeDebug hands metadata, services, connections and variables to
 * InitializeInternal before it builds the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Design;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.ComponentModel.Design;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using TelriTor.PowerPack.Controls;
using Microsoft.SqlServer.Dts.Pipeline;
using TelriTor.PowerPack.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common;
using TelriTor.Common.UI;
using System.Data;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using System.Xml.XPath;


namespace TelriTor.PowerPack.Adapter.ApiSource
{
    public class ApiSourceUI : ApiComponentUIBase, IDtsComponentUI, IUITesting, ISupportExamples
    {
        public ApiSourceUI()
        {
        }

        /// <summary>
        /// Stores the provider in DefaultProvider, which GetPages copies onto the general page's
        /// argument. The parameterless constructor does not set it.
        /// </summary>
        public ApiSourceUI(ApiProvider provider)
        {
            DefaultProvider = provider;
        }
        
        /// <summary>
        /// Calls GetUIInfo and keeps only className, so a subclass override decides the name. The
        /// base version returns an empty string.
        /// </summary>
        protected string GetClassName()
        {
            string className, displayName, description, icoFile, helpFile;
            GetUIInfo(out className, out displayName, out description, out icoFile, out helpFile);
            return className;
        }

        /// <summary>
        /// Base values, replaced wholesale by subclass overrides. helpFile appends a relative page
        /// to helpPath, giving here helpPath + "/Sources/ApiSource.htm".
        /// </summary>
        public virtual void GetUIInfo(out string className, out string displayName, out string description, out string icoFile, out string helpFile)
        {
            className = "";
            displayName = "RestSource";
            description = "Advanced Rest source capable of downloading REST API based web data into SQL Server easily";
            icoFile = "TelriTor.PowerPack.Adapter.ApiSource.ico";
            helpFile = helpPath + "/Sources/ApiSource.htm";
        }

        public void Delete(IWin32Window parentWindow)
        {
        }

        public void Help(IWin32Window parentWindow)
        {
        }

        /// <summary>
        /// Entry used at design time. Connections and variables go to InitializeInternal as null
        /// here, whereas InitializeDebug passes real ones.
        /// </summary>
        public void Initialize(IDTSComponentMetaData100 meta, IServiceProvider serviceProvider)
        {
            InitializeInternal(meta, serviceProvider, null, null, GetClassName(), false);
        }

       /// <summary>
       /// Initializes with the supplied connections and variables, then builds the form in
       /// interactive mode.
       /// </summary>
       public Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(meta, serviceProvider, connections, variables, GetClassName(), false);

            return InitializeDebug(true);
            
        }

       /// <summary>
       /// Takes displayName, icoFile, description and helpFile from GetUIInfo. The form is sized
       /// 350 wider and 180 taller than DefaultWidth and DefaultHeight. Pages are handed over as a
       /// lambda, so InitForm's call builds them, not this method.
       /// </summary>
       private Form InitializeDebug(bool interractive)
       {
           string className, displayName, description, icoFile,helpFile;
           GetUIInfo(out className, out displayName, out description, out icoFile, out helpFile);
          

           return InitForm(this,
                       () => GetPages(), displayName, icoFile,
                       description, helpFile, interractive, DefaultWidth + 350, DefaultHeight + 180);
       }

        public void New(IWin32Window parentWindow)
        {
        }

        /// <summary>
        /// Delegates to the base Edit, giving it InitializeDebug as the way to build the form.
        /// </summary>
        public bool Edit(IWin32Window parentWindow, Variables variables, Connections connections)
        {
            

            return Edit(parentWindow, variables, connections, InitializeDebug);
        }

        



        /// <summary>
        /// connTypes defaults to all connection types including advanced ones. The column page uses
        /// the general page's dirty-flag getter and setter and takes external and output columns
        /// from it, so edits on either page share one dirty state.
        /// </summary>
        protected List<IDTSPage> GetPages(string connTypes = CommonConnectionTypes.AllWithAdvanced)
        {
           
            

            ApiSourcePropertyPage pageGeneral = new ApiSourcePropertyPage(this, new RestSourcePropertyPageArg(GetPreviewData)
            {
                ConnTypes = connTypes,
                Provider = DefaultProvider
            });
            ColumnsEditPage pageColumnsInExternal = new ColumnsEditPage(this, new ColumnsEditPageArgs(pageGeneral.GetDirtyFlag, pageGeneral.SetDirtyFlag)
            {
                PopulateExternalColumns = pageGeneral.ProvideExternalColumns,
                PopulateOutputColumns = pageGeneral.ProvideOutputColumns,
                SupportAddNewColumn = true
            }, HelpHelper.PreviewExternalCDAGuide);

            var pages = new List<IDTSPage>(){  
                pageGeneral,
                pageColumnsInExternal
                
            };

            return pages;
        }

        /// <summary>
        /// Looks up the connection manager named in args and acquires its connection. If the object
        /// is not an IRestConnection, "as" yields null and an ArgumentNullException is thrown.
        /// </summary>
        protected DataTable GetPreviewData(SqlDataFetchSettings args)
        {
            string connMgr = args.ConnectionName;
            IRestConnection conn = GetConnectionManager(connMgr).AcquireConnection(null) as IRestConnection;

            if (conn == null)
                throw new ArgumentNullException("No connection selected");

            // The table comes from the connection's GetDataTable for args.RequestInfo.
            // args.RawData is then attached to it as an extended column property before return.
            var dt = conn.GetDataTable(args.RequestInfo);
            //Override Raw xml data since we already have data in DataColumn
            DataHelper.SetExtendedPropForDataColumn(dt, CommonDataColumnProperies.RestApiSourceData, args.RawData, 0, true);
            return dt;
        }

        #region Register Examples (for UI)

        public void ResetExamples(object ui)
        {
        }

        /// <summary>
        /// Builds a new empty list on every call, so no examples are offered.
        /// </summary>
        public List<ExampleInfo> GetExamples(object ui)
        {
            return new List<ExampleInfo>();
        }

        #endregion
    }

    /// <summary>
    /// Passes the preview callback unchanged to the base argument class. GetPages builds one of
    /// these for the general page, with GetPreviewData as the callback.
    /// </summary>
    public class RestSourcePropertyPageArg : RestComponentPropertyPageArgBase
    {
        public RestSourcePropertyPageArg(Func<SqlDataFetchSettings, DataTable> getPreviewDataFunc): base(getPreviewDataFunc) { }
    }
}
