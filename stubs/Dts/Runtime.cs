// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.SqlServer.Dts.Runtime, only the members the project
// calls; plain classes that let the project's code run, no SSIS host behind them.
using System;
using System.ComponentModel;

namespace Microsoft.SqlServer.Dts.Runtime
{
    /// <summary>
    /// A container of a package (task host, sequence, package). The designer sites it, and its
    /// Site hands out the designer services.
    /// </summary>
    public abstract class DtsContainer : IComponent
    {
        public string Name { get; set; }

        public ISite Site { get; set; }

        public event EventHandler Disposed;

        public void Dispose()
        {
            Disposed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The container that hosts one task.
    /// </summary>
    public class TaskHost : DtsContainer
    {
    }
}
