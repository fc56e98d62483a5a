// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.SqlServer.Dts.Pipeline.Design, the designer side of
// a data-flow component; only the members the project calls.
using System;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;

namespace Microsoft.SqlServer.Dts.Pipeline.Design
{
    /// <summary>
    /// A data-flow component's editor, named by the component's DtsPipelineComponent attribute
    /// (UITypeName). The designer creates it, calls Initialize with the component's metadata and
    /// its services, then Edit with the package's variables and connections; Edit returns true
    /// when the user confirmed the dialog.
    /// </summary>
    public interface IDtsComponentUI
    {
        void Initialize(IDTSComponentMetaData100 dtsComponentMetadata, IServiceProvider serviceProvider);
        bool Edit(IWin32Window parentWindow, Variables variables, Connections connections);
    }
}
