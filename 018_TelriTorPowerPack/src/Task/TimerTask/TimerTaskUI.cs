using TelriTor.PowerPack.Common;
using System;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.TimerTask
{

    public class TimerTaskUI : TaskUIBase, IDtsTaskUI
    {
        public TimerTaskUI()
            : base()
        {
        }

        /// <returns>A ContainerControl.</returns>
        public ContainerControl GetView()
        {
            return InternalGetView(false);
        }


        /// <summary>
        /// Initializes the UI with the TaskHost of the task being configured.
        /// </summary>
        /// <param name="taskHost">The <see cref="TaskHost"/> of the task being configured.</param>
        /// <param name="serviceProvider">The <see cref="IServiceProvider"/> of the designer.</param>
        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            // Connections and variables are passed as null here; InitializeDebug supplies them
            // explicitly instead.
            this.InitializeInternal(taskHost, serviceProvider, null, null, "TimerTask", true);
        }


        /// <summary>
        /// Creates the pages shown in the task editor.
        /// </summary>
        /// <returns>The list of pages.</returns>
        private System.Collections.Generic.List<IDTSPage> GetTaskPages()
        {
            // A single page makes up the editor; its LoadUI, ValidateUI and SaveUI drive the task
            // settings.
            return new System.Collections.Generic.List<IDTSPage>() { new TimerTaskPage(this) };
        }

        /// <summary>
        /// isDebug is forwarded to InitForm; the shared default width and height are used for the
        /// editor size.
        /// </summary>
        private Form InternalGetView(bool isDebug)
        {
            return InitForm(this, GetTaskPages, "Timer Task", "Timer Task", "/TimerTask", "Timer Task Editor", isDebug, DefaultWidth, DefaultHeight);
        }
    #region IDebugInfoSupport Members


    /// <summary>
    /// Initializes UI in debug mode (for testing and debugging purposes)
    /// </summary>
    /// <param name="host">TaskHost object same as one passed to raw class</param>
    /// <param name="meta">Metadata object same as one passed to raw class</param>
    /// <param name="serviceProvider">IServiceprovider object same as one passed to raw class</param>
    /// <param name="connections">Connections collection object same as one passed to raw class</param>
    /// <param name="variables">Variables collection object same as one passed to raw class</param>
    /// <returns>A ContainerControl.</returns>
    public Form InitializeDebug(TaskHost host, Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100 meta,  IServiceProvider serviceProvider , Connections connections, Variables variables)
    {
         // Same setup as Initialize but with the caller's connections and variables; meta is not
         // used.
         InitializeInternal(host, serviceProvider, connections, variables, "TimerTask", true);

        // Returns the editor form built in debug mode rather than the designer-hosted view.
        return InternalGetView(true);
    }


    #endregion

    #region IDtsTaskUI Members


    /// <summary>
    /// Initializes UI when New button is clicked in sql server package designer.
    /// </summary>
    /// <param name="parentWindow">Parent window of the UI</param>
    public void New(IWin32Window parentWindow)
    {

    }

    /// <summary>
    /// Initializes UI when Delete button is clicked in sql server package designer.
    /// </summary>
    /// <param name="parentWindow">Parent window of the UI</param>
    public void Delete(IWin32Window parentWindow)
    {

    }


    #endregion
  }
}
