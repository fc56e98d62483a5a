/*
 * Adds the task-editor path to UIBase: InitializeInternal stores the host and services without
 * component metadata, and InitForm then builds the pages and wraps them in a titled, DPI-scaled
 * BaseTaskForm. InitForm reads TaskHost.Name, so InitializeInternal has to run first.
 */
using System;
using System.Collections.Generic;
using Microsoft.DataTransformationServices.Controls;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Design;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.Windows.Forms;
using TelriTor.PowerPack.Controls;
using TaskEditing;
using Exception = System.Exception;

namespace TelriTor.PowerPack.Common
{
    public class TaskUIBase : UIBase
    {
        public TaskUIBase() : base() { }

        protected void InitializeInternal(TaskHost th, IServiceProvider serviceProvider,
            Connections connections = null, Variables variables = null, string className = null, bool isFree = false)
        {
            // Null metadata makes UIBase skip creating a design-time component and resolving the
            // host, so th is kept as passed.
            InitializeUI(th, null, serviceProvider, connections, variables, className,isFree);
        }

        protected Form InitForm(UIBase ui, Func<List<IDTSPage>> getPages, string title, string iconfile, string description,
            string helplink, bool testmode, int width, int height)
        {
            if (ui != null)
                ui.InitParentAppWindow();

            // The list is stored on this object, not on ui, and the form gets that same list.
            this.Pages = getPages.Invoke();

            var baseTaskForm = new BaseTaskForm(ui, Pages, title, iconfile, description, helplink, testmode) { Size = new System.Drawing.Size(width, height) };

            string title2 = title + ResourceStrings.GetString(202280) + this.TaskHost.Name + ResourceStrings.GetString(202287) + this.GetAssemblyFileVersion() + ResourceStrings.GetString(202308);
            baseTaskForm.Text = title2;

            TelriTor.Common.UI.UIHelper.ScaleByDpi(baseTaskForm, TelriTor.Common.ProductCode.PowerPack, false);
            
            // Closes the loading display that ShowLoadingMessage may have opened before the form
            // was built.
            BaseForm.HideLoading();

            return baseTaskForm;
        }

    }

}
