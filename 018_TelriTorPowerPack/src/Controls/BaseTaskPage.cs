/*
 * Two WinForms base controls for SSIS designer pages: one hosted by a task form, the other by a
 * connection manager form. Each constructor adjusts scaling and then builds the layout. Initialize
 * then copies the UIBase's task host, variables, connections and designer services into public
 * properties, and page code reads those properties afterwards. The task page adds a lazily built
 * placeholder map, variable read and write, placeholder substitution, example-menu loading and
 * exception display. Both pages forward SetError to the parent form set by Initialize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.UI;
using TelriTor.Common.UI.Controls;
using TelriTor.PowerPack.Common;
using Connections = Microsoft.SqlServer.Dts.Runtime.Connections;
using Variables = Microsoft.SqlServer.Dts.Runtime.Variables;

namespace TelriTor.PowerPack.Controls
{
    public class BaseTaskPage : UserControl, IDTSPage
    {
        public BaseTaskPage()
        {
            // Scaling is set up ahead of InitializeComponent; this overload passes no parent
            // window.
            UIHelper.EnableDisableScalingBeforeInit(this, ProductCode.SSISPowerPack);
            InitializeComponent();
            this.Title = "Settings";
        }

        public BaseTaskPage(UIBase ui, string title = "Settings")
        {
            // The null-conditional lets ui be null here, but the constructor does not set UIInst,
            // so Initialize must still be called before the page uses any service.
            UIHelper.EnableDisableScalingBeforeInit(this, ProductCode.SSISPowerPack, ui?.ParentAppWindow);
            InitializeComponent();
            this.Title = title;
        }

        public UIBase UIInst { get; set; }
        public BaseTaskForm ParentDTSForm { get; set; }
        public Connections Connections { get; set; }
        public Variables Variables { get; set; }
        public TaskHost Task { get; set; }
        public IDtsVariableService VariableService { get; set; }
        public IDtsConnectionService ConnectionService { get; set; }
        public IServiceProvider ServiceProvider { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Not virtual, so derived pages cannot override it; LeavingPage is the hook that
        /// subclasses can replace.
        /// </summary>
        public void ShowingPage()
        {
            
        }

        public virtual void LeavingPage() { }

        /// <summary>
        /// ParentDTSForm is assigned only in Initialize, so calling this earlier dereferences null.
        /// </summary>
        public void SetError(string msg) 
        {
            this.ParentDTSForm.SetError(msg);    
        }

        /// <summary>
        /// The cast throws InvalidCastException unless baseForm is a BaseTaskForm. Each value is
        /// read from ui once, so later reassignments on ui are not seen by the page.
        /// </summary>
        public void Initialize(UIBase ui, BaseForm baseForm)
        {
            this.UIInst = ui;
            this.ParentDTSForm = (BaseTaskForm) baseForm;
            this.Task = ui.TaskHost;
            this.ServiceProvider = ui.ServiceProvider;
            this.Variables = ui.Variables;
            this.Connections = ui.Connections;
            this.ConnectionService = ui.ConnectionService;
            this.VariableService = ui.VariableService;
        }

        /// <summary>
        /// Stays null until the Placeholders getter first runs.
        /// </summary>
        Dictionary<string, string> _placeholders;
        protected Dictionary<string, string> Placeholders
        {
            get
            {
                // The map is built from Variables on first access and then reused. Nothing resets
                // it, so variables added later do not appear.
                if (_placeholders != null) return _placeholders;
                LoadPlaceholders();
                return _placeholders;
            }
        }

        void LoadPlaceholders()
        {
            _placeholders = SsisHelper.GetVariablePlaceholders(Variables);
        }

        protected object ReadVariable(string name)
        {
            return SsisHelper.GetVariableValue(Variables, name);
        }
        /// <summary>
        /// Unlike ReadVariable, this writes through the collection indexer directly instead of
        /// going through SsisHelper.
        /// </summary>
        protected void WriteVariable(string name, object value)
        {
            Variables[name].Value = value;
        }

        /// <summary>
        /// Its body is empty, so calls to it have no effect.
        /// </summary>
        protected void FireInformation(string obj)
        {
            
        }

        /// <summary>
        /// Its body is empty; it is passed below as the warning callback for placeholder
        /// replacement.
        /// </summary>
        protected void FireWarning(string obj)
        {
            
        }

        /// <summary>
        /// Uses the defaults: no recordset support and no table style.
        /// </summary>
        protected string ReplacePlaceHoldersSimple(string text)
        {
            return ReplacePlaceHolders(text);
        }
        protected string ReplacePlaceHolders(string text, bool supportRecordset = false, TableStyle styleInfo = null)
        {
           // The method group FireWarning becomes the callback that SsisHelper gets for warnings
           // during substitution.
           return SsisHelper.ReplacePlaceHolders(text, Variables, FireWarning, supportRecordset, styleInfo);
        }

        /// <summary>
        /// The examples menu appears only when UIInst implements ISupportExamples; otherwise it is
        /// hidden and the other arguments are not touched.
        /// </summary>
        protected void LoadExamples(MenuStrip menuExamples2, ToolStripMenuItem mnuItemSelectLabel2, Control txtSql)
        {
            var supportsExamples = UIInst as ISupportExamples;
            if (supportsExamples != null)
            {
                menuExamples2.Visible = true;
                // The page itself is passed in, so the UI can return examples specific to this
                // page.
                var list = supportsExamples.GetExamples(this);

                var exampleSetter = new ExampleLoader();
                // ExampleLoader fills mnuItemSelectLabel2 with the returned list and targets
                // txtSql with the selection.
                exampleSetter.LoadExamples(list,mnuItemSelectLabel2,txtSql, "Select from below sample menu", "");
            }
            else
                menuExamples2.Visible = false;
        }

        protected Exception GetSsisExceptionIfNeeded(Exception ex)
        {
            // Extension call that passes the page's UIBase along with the exception.
            return ex.GetSsisExceptionIfNeeded(this.UIInst);  
        }

        protected void ShowException(Exception exception)
        {
            // Shows the exception with this page as the caller; the overload below lets another
            // object be passed instead.
            UIHelper.ShowException(exception,this);
        }

        protected void ShowException(Exception exception, object caller)
        {
            UIHelper.ShowException(exception, caller);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base class handles the control
            // itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseTaskPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "BaseTaskPage";
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Mirrors BaseTaskPage for connection manager editors, without the variable and placeholder
    /// helpers.
    /// </summary>
    public class BaseConnectionManagerPage : UserControl, IDTSPage
    {
        public BaseConnectionManagerPage()
        {
            UIHelper.EnableDisableScalingBeforeInit(this, ProductCode.SSISPowerPack);
            InitializeComponent();
            this.Title = "Settings";
        }

        public BaseConnectionManagerPage(UIBase ui, string title = "Settings")
        {
            UIHelper.EnableDisableScalingBeforeInit(this, ProductCode.SSISPowerPack, ui?.ParentAppWindow);
            InitializeComponent();
            this.Title = title;
        }

        public UIBase UIInst { get; set; }
        public BaseConnectionManagerForm ParentDTSForm { get; set; }
        public Connections Connections { get; set; }
        public Variables Variables { get; set; }
        public TaskHost Task { get; set; }
        public IDtsVariableService VariableService { get; set; }
        public IDtsConnectionService ConnectionService { get; set; }
        public IServiceProvider ServiceProvider { get; set; }
        public string Title { get; set; }

        public void ShowingPage()
        {
            
        }

        public virtual void LeavingPage() { }

        public void SetError(string msg) 
        {
            // Same precondition as the task page: Initialize must have set ParentDTSForm.
            this.ParentDTSForm.SetError(msg);    
        }

        public void Initialize(UIBase ui, BaseForm baseForm)
        {
            this.UIInst = ui;
            // Throws InvalidCastException unless baseForm is a BaseConnectionManagerForm.
            this.ParentDTSForm = (BaseConnectionManagerForm) baseForm;
            this.Task = ui.TaskHost;
            Variables = ui.Variables;
            Connections = ui.Connections;
            ServiceProvider = ui.ServiceProvider;
            ConnectionService = ui.ConnectionService;
            VariableService = ui.VariableService;
        }

        protected void ShowException(Exception ex)
        {
            // Reports the exception with this page as the caller.
            UIHelper.ShowException(ex, this);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Same disposal rule as the task page, written with nested checks.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseTaskPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "BaseTaskPage";
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
