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
        /// <summary>
        /// Shows the designer's new-variable dialog on the container; null when it is cancelled.
        /// </summary>
        Variable PromptAndCreateVariable(IWin32Window parentWindow, DtsContainer container, string name = null, string nameSpace = null, Type dataType = null);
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

    /// <summary>
    /// A connection manager's editor, named by its DtsConnection attribute (UITypeName). The
    /// designer calls Initialize with the connection manager and its services, then New (a new
    /// connection) or Edit; each returns true when the user confirmed the dialog.
    /// </summary>
    public interface IDtsConnectionManagerUI
    {
        void Initialize(ConnectionManager connectionManager, IServiceProvider serviceProvider);
        bool New(IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg);
        bool Edit(IWin32Window parentWindow, Connections connections, ConnectionManagerUIArgs connectionUIArg);
        void Delete(IWin32Window parentWindow);
    }
}
