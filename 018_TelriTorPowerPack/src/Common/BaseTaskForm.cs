/*
 * Builds the editor dialog for a task. It adds a General page, shows only the expressions button
 * and applies DPI scaling around the designer setup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelriTor.PowerPack.Controls;
using TelriTor.Common.UI;
using TelriTor.Common;

namespace TelriTor.PowerPack.Common
{
    public class BaseTaskForm : BaseForm
    {
        private System.ComponentModel.IContainer components;
        public BaseTaskForm(UIBase ui, List<IDTSPage> pages, string title, string iconfile, string description, string helplink, bool testmode)
            : base(ui, pages, title, iconfile, description, helplink, testmode)
        {
            UIHelper.EnableDisableScalingBeforeInit(this, ProductCode.PowerPack, ui?.ParentAppWindow);
            InitializeComponent();
            AddPage(new TaskGeneralView("General"));
            UIHelper.EnableDisableScalingAfterInit(this, true, ProductCode.PowerPack);
            initExpressionView();
        }

        

        void initExpressionView()
        {
            // Only the first button flag is on, and the handler below opens the task's parameters.
            ShowHideButtons(true, false, false);
            ExpressionsClickedEvent += BaseTaskForm_ExpressionsClickedEvent;

        }

        void BaseTaskForm_ExpressionsClickedEvent(object sender, EventArgs e)
        {
            try
            {
                // Opens the parameters view for the task host. Any failure is logged through
                // LogErrorEx, and the click returns normally.
                SsisTaskHelper.ViewParameters(UIInst.TaskHost, this);
            }
            catch (Exception ex)
            {
                SsisTaskHelper.LogErrorEx(ex, this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on explicit disposal, not on the finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }







        void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseTaskForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(586, 437);
            this.Name = "BaseTaskForm";
            this.Text = "BaseTaskForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
