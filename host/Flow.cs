// Host example, `flow <flow.xml>`: does what SSIS does for a data flow of sources, transforms and
// destinations. It creates each component class by name with its metadata, calls
// ProvideComponentProperties, sets the custom properties of the file, attaches the paths (output ->
// input), calls ReinitializeMetaData (a downstream input then reads every upstream column) and
// Validate; then AcquireConnections, PreExecute, and in the file's order for each component:
// PrimeOutput into a new buffer per asynchronous output, ProcessInput with the buffer of each
// attached input's upstream output (a synchronous output adds its columns to that buffer and hands
// it on); then PostExecute and Cleanup, and prints the rows of each output.
// Flow file: <Flow><Connections/><Variables/> (as in the task settings file)
//   <Component Name="Src" ComponentClassID="Namespace.Class"><Property Name="Prop">value</Property>
//     <RuntimeConnection Name="Connection" ConnectionManager="(connection name)" /></Component>
//   <Path From="Src" To="Dest" /></Flow>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;

namespace TelriTor.Host
{
    public static class Flow
    {
        public static int Run(string flowPath)
        {
            var doc = new XmlDocument();
            doc.Load(flowPath);
            var root = doc.DocumentElement;
            var connections = Program.ReadConnections(root);
            var variables = new Variables();
            Program.ReadVariables(root, variables);

            var components = Design(root, connections);
            foreach (var component in components)
            {
                try
                {
                    Reinitialize(component);
                }
                catch (Exception ex)
                {
                    // A component that reads its columns from its service connects here, and the
                    // connection manager checks its licence first.
                    Console.WriteLine(component.ComponentMetaData.Name + ": ReinitializeMetaData stopped: " + ex.GetType().Name + ": " + ex.Message);
                    return 1;
                }
                var status = component.Validate();
                Console.WriteLine(component.ComponentMetaData.Name + ": Validate " + status);
                if (status != DTSValidationStatus.VS_ISVALID) return 1;
            }

            // Run time: what the data-flow engine does.
            var bufferManager = new DtsBufferManager(components.Select(c => c.ComponentMetaData).ToList());
            var dispenser = new VariableDispenser(variables);
            var stage = "PreExecute";
            try
            {
                foreach (var component in components)
                {
                    component.BufferManager = bufferManager;
                    component.VariableDispenser = dispenser;
                    component.AcquireConnections(null);
                }
                foreach (var component in components)
                    component.PreExecute();

                stage = "Execute";
                var buffers = new Dictionary<IDTSOutput100, PipelineBuffer>();
                foreach (var component in components)
                {
                    var all = component.ComponentMetaData.OutputCollection.Cast<IDTSOutput100>().ToList();
                    var outputs = all.Where(o => o.SynchronousInputID == 0).ToList();
                    foreach (var o in outputs)
                        buffers[o] = bufferManager.CreateBuffer(o.Buffer);
                    if (outputs.Count > 0)
                        component.PrimeOutput(outputs.Count, outputs.Select(o => o.ID).ToArray(), outputs.Select(o => buffers[o]).ToArray());
                    foreach (DtsInput input in component.ComponentMetaData.InputCollection)
                    {
                        if (!input.IsAttached) continue;
                        var buffer = buffers[input.Upstream];
                        buffer.CurrentRow = -1;
                        component.ProcessInput(input.ID, buffer);
                        foreach (var o in all.Where(o => o.SynchronousInputID == input.ID))
                            buffers[o] = buffer;
                    }
                    foreach (var o in all.Where(o => buffers.ContainsKey(o) && !(o.IsErrorOut && o.SynchronousInputID > 0)))
                        PrintRows(component.ComponentMetaData.Name, o, buffers[o], bufferManager);
                }

                stage = "PostExecute";
                foreach (var component in components)
                    component.PostExecute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(stage + " stopped: " + ex.GetType().Name + ": " + ex.Message);
                return 1;
            }
            finally
            {
                foreach (var component in components)
                {
                    component.Cleanup();
                    component.ReleaseConnections();
                }
            }
            Console.WriteLine("Execute: Success");
            return 0;
        }

        /// <summary>
        /// Design time, what the designer does as the package is built: creates the components of the
        /// flow file with their custom properties and runtime connections, and attaches the paths.
        /// </summary>
        internal static List<PipelineComponent> Design(XmlElement root, Connections connections)
        {
            var events = new FlowEvents();
            var components = new List<PipelineComponent>();
            var byName = new Dictionary<string, PipelineComponent>();
            foreach (XmlElement c in root.SelectNodes("Component"))
            {
                var type = Program.FindType(c.GetAttribute("ComponentClassID")) ?? throw new TypeLoadException("No part holds " + c.GetAttribute("ComponentClassID"));
                var component = (PipelineComponent)Activator.CreateInstance(type);
                component.ComponentMetaData = new DtsComponentMetaData { Name = c.GetAttribute("Name"), ComponentClassID = type.FullName, Events = events };
                component.ProvideComponentProperties();
                component.ComponentMetaData.Name = c.GetAttribute("Name");
                foreach (XmlElement p in c.SelectNodes("Property"))
                    SetProperty(component.ComponentMetaData.CustomPropertyCollection[p.GetAttribute("Name")], p.InnerText);
                foreach (XmlElement rc in c.SelectNodes("RuntimeConnection"))
                {
                    // A package holds the connection's ID (which the editors read); the run, the object.
                    var runtimeConnection = component.ComponentMetaData.RuntimeConnectionCollection[rc.GetAttribute("Name")];
                    runtimeConnection.ConnectionManager = connections[rc.GetAttribute("ConnectionManager")];
                    runtimeConnection.ConnectionManagerID = connections[rc.GetAttribute("ConnectionManager")].ID;
                }
                components.Add(component);
                byName.Add(component.ComponentMetaData.Name, component);
            }

            foreach (XmlElement p in root.SelectNodes("Path"))
            {
                var from = byName[p.GetAttribute("From")];
                var to = byName[p.GetAttribute("To")];
                var output = from.ComponentMetaData.OutputCollection.Cast<IDTSOutput100>().First(o => !o.IsErrorOut);
                var input = (DtsInput)to.ComponentMetaData.InputCollection[0];
                input.AttachTo(output);
                to.OnInputPathAttached(input.ID);
            }
            return components;
        }

        /// <summary>
        /// ReinitializeMetaData; an attached input that selects no column then reads every upstream one.
        /// </summary>
        internal static void Reinitialize(PipelineComponent component)
        {
            component.ReinitializeMetaData();
            foreach (IDTSInput100 input in component.ComponentMetaData.InputCollection)
                if (input.IsAttached && input.InputColumnCollection.Count == 0)
                {
                    var vInput = input.GetVirtualInput();
                    foreach (IDTSVirtualInputColumn100 vc in vInput.VirtualInputColumnCollection)
                        component.SetUsageType(input.ID, vInput, vc.LineageID, DTSUsageType.UT_READONLY);
                }
        }

        /// <summary>
        /// Sets a custom property from the file's text, as the type of the value the component gave
        /// it (an enum by name or number, a bool, a number or text).
        /// </summary>
        static void SetProperty(IDTSCustomProperty100 prop, string text)
        {
            var current = prop.Value;
            if (current is Enum)
                prop.Value = Enum.Parse(current.GetType(), text);
            else if (current != null && !(current is string))
                prop.Value = Convert.ChangeType(text, current.GetType(), CultureInfo.InvariantCulture);
            else
                prop.Value = text;
        }

        static void PrintRows(string component, IDTSOutput100 output, PipelineBuffer buffer, DtsBufferManager bufferManager)
        {
            var cols = output.OutputColumnCollection.Cast<IDTSOutputColumn100>().ToList();
            Console.WriteLine(component + " / " + output.Name + ": " + buffer.RowCount + " row(s)");
            if (buffer.RowCount == 0) return;
            Console.WriteLine("  " + string.Join(" | ", cols.Select(c => c.Name)));
            var idx = cols.Select(c => bufferManager.FindColumnByLineageID(output.Buffer, c.LineageID)).ToList();
            buffer.CurrentRow = -1;
            while (buffer.NextRow())
                Console.WriteLine("  " + string.Join(" | ", idx.Select((i, n) => Format(buffer[i], cols[n].DataType))));
        }

        static string Format(object value, DataType type)
        {
            if (value == null) return "NULL";
            if (value is BlobColumn blob)
            {
                if (blob.IsNull) return "NULL";
                var bytes = blob.GetBlobData(0, (int)blob.Length);
                return type == DataType.DT_NTEXT ? System.Text.Encoding.Unicode.GetString(bytes) : type == DataType.DT_TEXT ? System.Text.Encoding.ASCII.GetString(bytes) : Convert.ToBase64String(bytes);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The components' events, printed as SSIS shows them in its progress output.
        /// </summary>
        class FlowEvents : IDTSComponentEvents100
        {
            public void FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext, out bool cancel)
            {
                cancel = false;
                Console.WriteLine("[Error] " + subComponent + ": " + description);
            }

            public void FireWarning(int warningCode, string subComponent, string description, string helpFile, int helpContext)
            {
                Console.WriteLine("[Warning] " + subComponent + ": " + description);
            }

            public void FireInformation(int informationCode, string subComponent, string description, string helpFile, int helpContext, ref bool fireAgain)
            {
                Console.WriteLine("[Information] " + subComponent + ": " + description);
            }
        }
    }
}
