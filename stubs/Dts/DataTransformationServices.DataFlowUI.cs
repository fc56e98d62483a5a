// Stand-in for the SSIS assemblies (Microsoft.SqlServer.Dts.*, Microsoft.DataTransformationServices.*),
// which no registry serves. This file: Microsoft.DataTransformationServices.DataFlowUI, the data-flow
// designer's column helpers; only the members the project calls.
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;

namespace Microsoft.DataTransformationServices.DataFlowUI
{
    /// <summary>
    /// An object of a data flow (input, output, column) as the designer lists it: its name and
    /// the object itself (Tag).
    /// </summary>
    public class DataFlowObject
    {
        public DataFlowObject(string name, object tag)
        {
            Name = name;
            Tag = tag;
        }

        public string Name { get; set; }

        public object Tag { get; set; }
    }

    /// <summary>
    /// A component's virtual input: the columns its upstream components offer.
    /// </summary>
    public class VirtualInputWrapper
    {
        readonly IDTSVirtualInput100 _virtualInput;

        public VirtualInputWrapper(IDTSVirtualInput100 virtualInput)
        {
            _virtualInput = virtualInput;
        }

        public DataFlowObject[] AvailableInputColumns =>
            _virtualInput.VirtualInputColumnCollection.Cast<IDTSVirtualInputColumn100>().Select(c => new DataFlowObject(c.Name, c)).ToArray();
    }
}
