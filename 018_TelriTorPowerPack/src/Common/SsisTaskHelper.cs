using System;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TaskEditing;
using TelriTor.Common.UI;

namespace TelriTor.PowerPack.Common
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    /// <summary>
    /// The editors' buttons that act on the task host itself.
    /// </summary>
    public static class SsisTaskHelper
    {
        /// <summary>
        /// Shows all properties of the hosted task in a property grid (those marked
        /// NonEssential only on request); edits go straight to the task.
        /// </summary>
        public static void ViewParameters(TaskHost taskHost, IWin32Window owner)
        {
            if (taskHost == null)
                throw new ArgumentNullException(nameof(taskHost));
            using (var dlg = new BaseTaskDialog("Parameters | " + taskHost.Name, (string)null, null, null, taskHost))
            {
                var grid = new FilteredPropertyGrid { Dock = DockStyle.Fill, TargetObject = taskHost.InnerObject ?? taskHost };
                dlg.Controls.Add(grid);
                grid.BringToFront();
                dlg.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Shows an error of an editor's button to the user.
        /// </summary>
        public static void LogErrorEx(Exception ex, IWin32Window owner)
        {
            UIHelper.ShowException(ex, owner);
        }

        /// <summary>
        /// The designer's flow that creates a connection manager without its editor (for
        /// example from a copy). This host has none, so nothing is created here and the caller
        /// opens the editor.
        /// </summary>
        public static bool ExecuteCreateNewFlow(ConnectionManager connectionManager, IServiceProvider serviceProvider, Connections connections, string stringCreateNew, ConnectionManagerUIArgs connectionUIArg)
        {
            return false;
        }
    }
}
