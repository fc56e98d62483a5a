using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Adapter.TrashDestination;
using TelriTor.PowerPack.Common;

namespace TelriTor.Tests.PowerPack.DataFlow
{
    /// <summary>
    /// Does the host's part for a data flow of one source and one destination, as host/Flow.cs does:
    /// the design-time steps through the stand-in metadata, then the run-time steps each
    /// component's PreExecute takes behind its licence check, PrimeOutput and ProcessInput.
    /// </summary>
    class FlowHarness
    {
        public readonly Events Events = new Events();
        public readonly Variables Variables = new Variables();
        public readonly Connections Connections = new Connections();
        readonly List<PipelineComponent> _components = new List<PipelineComponent>();

        public T Add<T>(string name, params object[] propNameValues) where T : PipelineComponent, new()
        {
            var c = new T();
            c.ComponentMetaData = new DtsComponentMetaData { ComponentClassID = typeof(T).FullName, Events = Events };
            c.ProvideComponentProperties();
            c.ComponentMetaData.Name = name;
            for (int i = 0; i < propNameValues.Length; i += 2)
                c.ComponentMetaData.CustomPropertyCollection[(string)propNameValues[i]].Value = propNameValues[i + 1];
            _components.Add(c);
            return c;
        }

        // Attaches the path, refreshes the metadata, selects every upstream column and maps each to
        // the external (destination) column of its name, as the designer's mapping page does.
        public void Connect(PipelineComponent source, PipelineComponent destination)
        {
            source.ReinitializeMetaData();
            var input = (DtsInput)destination.ComponentMetaData.InputCollection[0];
            input.AttachTo(source.ComponentMetaData.OutputCollection[0]);
            destination.OnInputPathAttached(input.ID);
            destination.ReinitializeMetaData();
            var vInput = input.GetVirtualInput();
            foreach (IDTSVirtualInputColumn100 vc in vInput.VirtualInputColumnCollection)
                destination.SetUsageType(input.ID, vInput, vc.LineageID, DTSUsageType.UT_READONLY);
            foreach (IDTSInputColumn100 ic in input.InputColumnCollection)
                foreach (IDTSExternalMetadataColumn100 ec in input.ExternalMetadataColumnCollection)
                    if (ec.Name == ic.Name)
                        ic.ExternalMetadataColumnID = ec.ID;
        }

        public DtsBufferManager Start()
        {
            var bm = new DtsBufferManager(_components.Select(c => c.ComponentMetaData).ToList());
            foreach (var c in _components)
            {
                c.BufferManager = bm;
                c.VariableDispenser = new VariableDispenser(Variables);
            }
            return bm;
        }

        // JsonSource.PreExecute after CheckLicense, then PrimeOutput into a buffer per output;
        // gives the data output's buffer.
        public PipelineBuffer Prime(JsonParserBase source)
        {
            var bm = Start();
            Invoke(source, typeof(JsonParserBase), "ResetData");
            Invoke(source, typeof(JsonParserBase), "LoadProps", false);
            source.LoadOutputCols();
            return PrimeOutput(source, bm);
        }

        // PrimeOutput of a source into a buffer per output; gives the data output's buffer.
        public static PipelineBuffer PrimeOutput(PipelineComponent source, DtsBufferManager bm)
        {
            var outputs = source.ComponentMetaData.OutputCollection.Cast<IDTSOutput100>().ToList();
            var buffers = outputs.Select(o => bm.CreateBuffer(o.Buffer)).ToArray();
            source.PrimeOutput(outputs.Count, outputs.Select(o => o.ID).ToArray(), buffers);
            return buffers[0];
        }

        // What a component's PreExecute does after its licence check: its base class's PreExecute
        // (the override's base call), then the component's own private steps.
        public static void PreExecuteBehindCheck(PipelineComponent component, Type baseType, params string[] steps)
        {
            BaseCall(component, baseType, "PreExecute")();
            foreach (var step in steps)
                Invoke(component, component.GetType(), step);
        }

        // A component (named by its class) given the connection manager (its connection's
        // InnerObject) on its first runtime connection, as the designer does when one is picked.
        public T AddConnected<T>(ConnectionManagerBase connection, params object[] propNameValues) where T : PipelineComponent, new()
        {
            var c = Add<T>(typeof(T).Name, propNameValues);
            c.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = Connection(c.ComponentMetaData.RuntimeConnectionCollection[0].Name, connection, null);
            return c;
        }

        // A JSON Source giving the rows of the JSON array (single quotes stand for double ones),
        // connected to the destination.
        public JsonSource RowsInto(PipelineComponent destination, string jsonArray)
        {
            var source = Add<JsonSource>("Rows", "AccessMode", FileValueAccessMode.DirectValue, "DirectValue", "{ \"R\": " + jsonArray.Replace('\'', '"') + " }", "Filter", "$.R[*]");
            Connect(source, destination);
            return source;
        }

        // A source behind its licence check: its columns (ReinitializeMetaData), AcquireConnections
        // and PreExecute after the check, PrimeOutput; gives the rows of its output.
        public List<Dictionary<string, object>> ReadBehindCheck(PipelineComponent source, Type baseType, params string[] steps)
        {
            source.ReinitializeMetaData();
            var bm = Start();
            source.AcquireConnections(null);
            PreExecuteBehindCheck(source, baseType, steps);
            return Rows(source.ComponentMetaData.OutputCollection[0], PrimeOutput(source, bm), bm);
        }

        // The JSON Source's rows through the destination behind its licence check; gives the buffer
        // of the rows (where each went).
        public PipelineBuffer WriteBehindCheck(JsonSource rows, PipelineComponent destination, Type baseType, params string[] steps)
        {
            var buffer = Prime(rows);
            destination.AcquireConnections(null);
            PreExecuteBehindCheck(destination, baseType, steps);
            buffer.CurrentRow = -1;
            destination.ProcessInput(destination.ComponentMetaData.InputCollection[0].ID, buffer);
            return buffer;
        }

        // A connection of the package whose CreationName is a connection manager's type, made as
        // the host makes it.
        public static ConnectionManager Connection(string creationName, object connectionManager, string connectionString)
        {
            return new ConnectionManager(creationName) { Name = creationName, InnerObject = connectionManager, ConnectionString = connectionString };
        }

        // A parser transform's PreExecute after CheckLicense, PrimeOutput, then ProcessInput of the
        // upstream buffer; gives the transform's output buffer.
        public PipelineBuffer Transform(JsonParserBase transform, PipelineBuffer input)
        {
            var bm = (DtsBufferManager)transform.BufferManager;
            Invoke(transform, typeof(JsonParserBase), "ResetData");
            Invoke(transform, typeof(JsonParserBase), "LoadProps", false);
            Invoke(transform, typeof(PipelineComponentBase), "LoadInputCols", null, false);
            transform.LoadOutputCols();
            var output = transform.ComponentMetaData.OutputCollection[0];
            var buffer = bm.CreateBuffer(output.Buffer);
            transform.PrimeOutput(1, new[] { output.ID }, new[] { buffer });
            input.CurrentRow = -1;
            transform.ProcessInput(transform.ComponentMetaData.InputCollection[0].ID, input);
            return buffer;
        }

        // TrashDestination.PreExecute after CheckLicenseDts with "Save Data To File" on: loads the
        // input columns and settings and opens the file new; then ProcessInput of the buffer.
        public void Consume(TrashDestination trash, PipelineBuffer buffer, string file)
        {
            Invoke(trash, typeof(TrashDestination), "LoadInputCols", null, false);
            Invoke(trash, typeof(TrashDestination), "ResetVars");
            Invoke(trash, typeof(TrashDestination), "LoadProperties");
            typeof(TrashDestination).GetField("_file", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(trash, new System.IO.StreamWriter(file, false));
            buffer.CurrentRow = -1;
            trash.ProcessInput(trash.ComponentMetaData.InputCollection[0].ID, buffer);
            trash.PostExecute();
        }

        // What the host does for a component downstream of a source (host/Flow.cs): AcquireConnections,
        // the part of its PreExecute behind the licence check (behindCheck), PrimeOutput of a buffer
        // per asynchronous output, ProcessInput of the upstream buffer, PostExecute. Gives the first
        // output's buffer (the input's one for a synchronous output), null without outputs.
        public PipelineBuffer Run(PipelineComponent c, PipelineBuffer input, Action behindCheck)
        {
            var bm = (DtsBufferManager)c.BufferManager;
            c.AcquireConnections(null);
            behindCheck();
            var outputs = c.ComponentMetaData.OutputCollection.Cast<IDTSOutput100>().Where(o => o.SynchronousInputID == 0).ToList();
            var buffers = outputs.Select(o => bm.CreateBuffer(o.Buffer)).ToArray();
            if (outputs.Count > 0)
                c.PrimeOutput(outputs.Count, outputs.Select(o => o.ID).ToArray(), buffers);
            input.CurrentRow = -1;
            c.ProcessInput(c.ComponentMetaData.InputCollection[0].ID, input);
            c.PostExecute();
            return buffers.Length > 0 ? buffers[0] : c.ComponentMetaData.OutputCollection.Count > 0 ? input : null;
        }

        // The text of one column of each row of the output (a text blob decoded).
        public List<string> Texts(IDTSOutput100 output, PipelineBuffer buffer, string column)
        {
            return Rows(output, buffer, (DtsBufferManager)_components[0].BufferManager).Select(r => r[column] is BlobColumn b ? System.Text.Encoding.Unicode.GetString(b.GetBlobData(0, (int)b.Length)) : Convert.ToString(r[column])).ToList();
        }

        public static List<Dictionary<string, object>> Rows(IDTSOutput100 output, PipelineBuffer buffer, DtsBufferManager bm)
        {
            var rows = new List<Dictionary<string, object>>();
            buffer.CurrentRow = -1;
            while (buffer.NextRow())
                rows.Add(output.OutputColumnCollection.Cast<IDTSOutputColumn100>().ToDictionary(c => c.Name, c => buffer[bm.FindColumnByLineageID(output.Buffer, c.LineageID)]));
            return rows;
        }

        // The method as the type declares it, not its override, called on the target: a component's
        // PreExecute that runs behind the licence check its override makes first.
        public static Action BaseCall(object target, Type type, string method)
        {
            var dm = new DynamicMethod(method, null, new[] { type }, typeof(FlowHarness).Module, true);
            var il = dm.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, type.GetMethod(method, Type.EmptyTypes));
            il.Emit(OpCodes.Ret);
            return (Action)dm.CreateDelegate(typeof(Action), target);
        }

        internal static void Invoke(object target, Type type, string method, params object[] args)
        {
            var m = type.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).First(x => x.Name == method && x.GetParameters().Length == args.Length);
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }

    class Events : IDTSComponentEvents100
    {
        public readonly List<string> Errors = new List<string>();
        public readonly List<string> Warnings = new List<string>();
        public readonly List<string> Infos = new List<string>();

        public void FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext, out bool cancel)
        {
            cancel = false;
            Errors.Add(description);
        }

        public void FireWarning(int warningCode, string subComponent, string description, string helpFile, int helpContext)
        {
            Warnings.Add(description);
        }

        public void FireInformation(int informationCode, string subComponent, string description, string helpFile, int helpContext, ref bool fireAgain)
        {
            Infos.Add(description);
        }
    }
}
