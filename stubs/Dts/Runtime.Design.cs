// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.SqlServer.Dts.Runtime.Design, the designer services
// a task editor asks its site for; only the members the project calls.
using System;
using System.Windows.Forms;

namespace Microsoft.SqlServer.Dts.Runtime.Design
{
    /// <summary>
    /// The designer's connection service (lists and creates connection managers).
    /// </summary>
    public interface IDtsConnectionService
    {
        /// <summary>
        /// The connections of the package being edited.
        /// </summary>
        Connections GetConnections();
    }

    /// <summary>
    /// The designer's variable service (lists and creates variables).
    /// </summary>
    public interface IDtsVariableService
    {
    }

    /// <summary>
    /// What the designer hands a connection manager's editor when it opens it.
    /// </summary>
    public class ConnectionManagerUIArgs
    {
    }

    /// <summary>
    /// A task's editor, named by the task's DtsTask attribute (UITypeName). The designer creates
    /// it, calls Initialize with the task's host and the designer's services, and shows the
    /// window that GetView gives as a dialog.
    /// </summary>
    public interface IDtsTaskUI
    {
        void Initialize(TaskHost taskHost, IServiceProvider serviceProvider);
        ContainerControl GetView();
        void New(IWin32Window parentWindow);
        void Delete(IWin32Window parentWindow);
    }
}
