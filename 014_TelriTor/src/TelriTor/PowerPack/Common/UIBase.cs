/*
 * Holds the state that a designer dialog for a task or data flow component shares with its pages:
 * the task host, component metadata, designer services, variables, connections and callbacks into
 * the hosting form. InitializeUI fills this state in one pass, taking what it is given and
 * deriving the rest from the host and the service provider. The status methods forward to
 * ParentDTSForm, which has to be assigned before any of them runs, while ShowExpressionEdit is
 * static and works from a task host alone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DataTransformationServices.Controls; 
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Design;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Adapter;            
using TelriTor.PowerPack.Controls;

using TelriTor.Common.UI;
using TaskEditing;

namespace TelriTor.PowerPack.Common
{
    public class UIBase 
    {

        public MetaDataScanOptions ScanOptions = new MetaDataScanOptions();
        public NoSQLFactory NoSQLFactory = new NoSQLFactory();

        /// <summary>
        /// Stays null until it is assigned from outside; nothing in this class sets or calls it, so
        /// callers must check for null before invoking it.
        /// </summary>
        public Func<List<IColumnInfo>> GetCurrentOutputColumns;

        private string _version;
        /// <summary>
        /// InitializeUI fills this from GetAssemblyFileVersion, which returns this value once it is
        /// non-empty, so a value set beforehand survives initialization.
        /// </summary>
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        private DateTime _startTime;
        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        // ReSharper disable once InconsistentNaming
        public Action<Image> SetImageFun = null;

        // ReSharper disable once InconsistentNaming
        public Action<string> SetTitleFun = null;

        // ReSharper disable once InconsistentNaming
        public Action<string> SetDescFun = null;

        // ReSharper disable once InconsistentNaming
        public IWin32Window ParentAppWindow;

        // ReSharper disable once InconsistentNaming
        public List<IDTSPage> Pages = null;
        // ReSharper disable once InconsistentNaming
        public BaseForm ParentDTSForm = null;

        /// <summary>
        /// True only when the runtime type of the object implements ISupportMetaScanOptions;
        /// ScanOptions is created either way.
        /// </summary>
        public bool HasScanOptions
        {
            get
            {
                return this is ISupportMetaScanOptions;
            }
        }

        private TaskHost _taskHost;
        public TaskHost TaskHost
        {
            get { return _taskHost; }
            private set { _taskHost = value; }
        }

        private IDTSComponentMetaData100 _metadata;
        public IDTSComponentMetaData100 Metadata
        {
            get { return _metadata; }
            private set { _metadata = value; }
        }

        private IServiceProvider _serviceProvider;
        public IServiceProvider ServiceProvider
        {
            get { return _serviceProvider; }
            private set { _serviceProvider = value; }
        }

        private Variables _variables;
        public Variables Variables
        {
            get { return _variables; }
            protected set { _variables = value; }
        }

        private Connections _connections;
        public Connections Connections
        {
            get { return _connections; }
            protected set { _connections = value; }
        }

        private IDtsVariableService _variableService;
        public IDtsVariableService VariableService
        {
            get { return _variableService; }
            private set { _variableService = value; }
        }

        private IDtsConnectionService _connectionService;
        public IDtsConnectionService ConnectionService
        {
            get { return _connectionService; }
            private set { _connectionService = value; }
        }


        private IErrorCollectionService _errorCollectionService;
        public IErrorCollectionService ErrorCollectionService
        {
            get { return _errorCollectionService; }
            private set { _errorCollectionService = value; }
        }

        private IDTSDesigntimeComponent100 _designtimeComponent;
        public IDTSDesigntimeComponent100 DesigntimeComponent
        {
            get { return _designtimeComponent; }
            private set { _designtimeComponent = value; }
        }

        public object ErrorReportingService = null;

        private Package _package = null;
        public Package Package
        {
            get { return _package; }
            private set { _package = value; }
        }

        private bool _testMode = false;
        public bool TestMode
        {
            get { return _testMode; }
            set { _testMode = value; }
        }

        public MainPipe MainPipe = null;

        public string ClassName;
        public string FeatureName;
        public bool IsFree;
        public int DefaultWidth = 550;
        public int DefaultHeight = 480;
        /// <summary>
        /// Joins the two names with no separator, so ClassName "Flat" and FeatureName "Source" give
        /// "FlatSource"; a null part adds nothing.
        /// </summary>
        public string GetFeatureName()
        {
            return ClassName + FeatureName;
        }

        public string SsisVersion
        {
            get
            {
                return GlobalConsts.FriendlyVersion;
            }
        }

        private bool _testConnectionErrorFlag = false;

        /// <summary>
        /// Falls back to the file version of the assembly that holds UIBase itself, even when a
        /// subclass in another assembly makes the call.
        /// </summary>
        public string GetAssemblyFileVersion()
        {
            if (!string.IsNullOrEmpty(Version))
                return Version;

            return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        }

        internal void ShowLoadingMessage(string str)
        {
            BaseForm.ShowLoading(str, "", null);
        }

        // ReSharper disable once InconsistentNaming
        protected void InitializeUI(TaskHost taskHost, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables, string className, bool isFree = false)
        {

            this.StartTime = DateTime.Now;
            this.Version = GetAssemblyFileVersion();
            this.IsFree = isFree;
            this.ClassName = className;
            this.TaskHost = taskHost;
            this.Metadata = meta;

            // The design-time component is created only when metadata is given; for a plain task
            // it stays null.
            if (Metadata != null)
                this.DesigntimeComponent = Metadata.Instantiate();

            this.Connections = connections;
            this.Variables = variables;
            this.ServiceProvider = serviceProvider;


            // With both metadata and a service provider, the host assigned above is overwritten by
            // the result of TaskHostFactory.ResolveTaskHost; otherwise the passed host is kept.
            if (Metadata != null && serviceProvider != null)
            {
                // ReSharper disable once UseMethodOrPropertyAsExtensionMethod
                this.TaskHost = TaskHostFactory.ResolveTaskHost(taskHost, serviceProvider);
            }


            if (TaskHost != null)
            {
                // The as cast yields null for any host whose inner object is not a MainPipe, and
                // variables given by the caller win over the host's own.
                this.MainPipe = TaskHost.InnerObject as MainPipe;

                if (this.Variables == null)
                    this.Variables = TaskHost.Variables;
            }

            // Without a service provider the three services stay null and Connections stays as
            // passed, possibly null.
            if (serviceProvider == null)
                return;

            this.ErrorCollectionService = serviceProvider.GetService(typeof(IErrorCollectionService)) as IErrorCollectionService;
            this.ConnectionService = serviceProvider.GetService(typeof(IDtsConnectionService)) as IDtsConnectionService;
            // Reads the ServiceProvider property, which holds the right object only because it was
            // assigned earlier in this method; moving that assignment below this line makes this
            // call throw.
            this.VariableService = ServiceProvider.GetService(typeof(IDtsVariableService)) as IDtsVariableService;

            // Connections passed by the caller are kept; otherwise they come from the connection
            // service when the designer supplies one.
            if (Connections == null && ConnectionService != null)
                this.Connections = ConnectionService.GetConnections();

        }

        public bool IsPackageOffline()
        {
            if (Package == null)
                return true;

            return Package.OfflineMode;
        }

        /// <summary>
        /// The base version ignores initObject and returns an empty request, and subclasses
        /// override it.
        /// </summary>
        public virtual SqlDataRequest CreateDataRequest(object initObject)
        {
            return new SqlDataRequest();
        }

        /// <summary>
        /// Opens the expression builder on the host's variables, starting from txtExpressionText.
        /// On OK both ref values are rewritten with the new expression and with its evaluated value
        /// or the error's message; on cancel neither changes, and other failures go to a message
        /// box.
        /// </summary>
        protected static void ShowExpressionEdit(TaskHost taskHost, ref string txtExpressionText, ref string lblExpressionEvaluatedText)
        {
            try
            {
                Type type = System.Type.GetType(ResourceStrings.GetString(202583));

                using (Microsoft.DataTransformationServices.Controls.ExpressionBuilder exb = Microsoft.DataTransformationServices.Controls.ExpressionBuilder.Instantiate(taskHost.Variables, taskHost.VariableDispenser, type, txtExpressionText))
                {
                    if (exb.ShowDialog() == DialogResult.OK)
                    {
                        // The edited expression and its evaluated text go back through the ref
                        // parameters.
                        txtExpressionText = exb.Expression;

                        // Cleared first so that a previous result does not survive an evaluation
                        // that returns null without throwing.
                        lblExpressionEvaluatedText = "";

                        Microsoft.SqlServer.Dts.Runtime.Wrapper.ExpressionEvaluator evaluator = new Microsoft.SqlServer.Dts.Runtime.Wrapper.ExpressionEvaluatorClass();
                        evaluator.Expression = txtExpressionText;

                        object result = null;
                        try
                        {
                            // The evaluator comes from the COM wrapper namespace, so the managed
                            // variable dispenser is passed through
                            // DtsConvert.GetExtendedInterface.
                            evaluator.Evaluate(Microsoft.SqlServer.Dts.Runtime.DtsConvert.GetExtendedInterface(taskHost.VariableDispenser), out result, false);
                        }
                        catch (Exception ex)
                        {
                            lblExpressionEvaluatedText = ex.Message;
                        }

                        // After a caught exception, result is still null and the error message
                        // stays; otherwise the value's ToString replaces the empty text, so 42
                        // becomes "42".
                        if (result != null)
                            lblExpressionEvaluatedText = result.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                var dr = MessageBox.Show(ex.Message, ResourceStrings.GetString(68437));
            }
        }

        /// <summary>
        /// Does nothing once a window is known. It tries the first open form of this process, then
        /// UIHelper's active window; if that throws, the error only goes to debug output and the
        /// field stays null.
        /// </summary>
        public void InitParentAppWindow()
        {
            if (ParentAppWindow == null)
            {
                ParentAppWindow = GetCurrentProcessWindow();

                if (ParentAppWindow == null)
                {
                    try
                    {
                        ParentAppWindow = TelriTor.Common.UI.UIHelper.GetCurrentActiveWindow();
                    }
                    catch (Exception ex)
                    {
                        Debug.Print("FAIL TO GET PARENT WINDOW:" + ex.Message);
                    }
                }
            }
        }

        public static IWin32Window GetCurrentProcessWindow()
        {
            if (System.Windows.Forms.Application.OpenForms.Count > 0)
            {
                // ReSharper disable once PossibleNullReferenceException
                return (IWin32Window)Application.OpenForms[0];
            }
            return null;
        }

        /// <summary>
        /// The flag is cleared only after ParentDTSForm shows the message, so with no form assigned
        /// the call throws before successFlag is set.
        /// </summary>
        public void SetErrorAndFlag(string msg, out bool successFlag)
        {
            this.ParentDTSForm.SetError(msg);
            successFlag = false;
        }
        /// <summary>
        /// This method and the two below pass the message straight to ParentDTSForm, which must be
        /// assigned first.
        /// </summary>
        public void SetError(string msg)
        {
            this.ParentDTSForm.SetError(msg);
        }
        public void SetWait(string msg)
        {
            this.ParentDTSForm.SetWait(msg);
        }
        public void SetSuccess(string msg)
        {
            this.ParentDTSForm.SetSuccess(msg);
        }

    }
}
