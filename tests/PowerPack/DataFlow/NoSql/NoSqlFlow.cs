using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;

namespace TelriTor.Tests.PowerPack.DataFlow.NoSql
{
    /// <summary>
    /// A NoSQL source or destination with its runtime connection, run as host/Flow.cs runs it:
    /// design-time metadata, AcquireConnections, then what PreExecute does behind the licence
    /// check, PrimeOutput or ProcessInput.
    /// </summary>
    class NoSqlFlow : FlowHarness
    {
        public static ConnectionManager Connection(DtsBaseConnection manager, string connStr)
        {
            var cm = new ConnectionManager(manager.GetType().Name) { Name = "Conn", InnerObject = manager };
            cm.ConnectionString = connStr;
            return cm;
        }

        public T Add<T>(ConnectionManager cm, params object[] propNameValues) where T : PipelineComponent, new()
        {
            var c = Add<T>(typeof(T).Name, propNameValues);
            c.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = cm;
            return c;
        }

        // PreExecute of the NoSQL base (what follows the component's licence check).
        static void PreExecute(PipelineComponent c)
        {
            c.AcquireConnections(null);
            Call(c, "ResetData");
            Call(c, "LoadPropsAndInitContext");
        }

        public List<Dictionary<string, object>> Read(PipelineComponent source)
        {
            source.ReinitializeMetaData();
            var bm = Start();
            PreExecute(source);
            var outputs = source.ComponentMetaData.OutputCollection.Cast<IDTSOutput100>().ToList();
            var buffers = outputs.Select(o => bm.CreateBuffer(o.Buffer)).ToArray();
            source.PrimeOutput(outputs.Count, outputs.Select(o => o.ID).ToArray(), buffers);
            return Rows(outputs[0], buffers[0], bm);
        }

        // The path, then the designer's mapping: each input column to the external column of its name.
        public void ConnectAndMap(PipelineComponent source, PipelineComponent destination)
        {
            Connect(source, destination);
            var input = destination.ComponentMetaData.InputCollection[0];
            foreach (IDTSInputColumn100 col in input.InputColumnCollection)
                foreach (IDTSExternalMetadataColumn100 ext in input.ExternalMetadataColumnCollection)
                    if (ext.Name == col.Name)
                        col.ExternalMetadataColumnID = ext.ID;
        }

        // The source's rows through the destination's ProcessInput.
        public void Write(PipelineComponent source, PipelineComponent destination)
        {
            ConnectAndMap(source, destination);
            var bm = Start();
            PreExecute(source);
            PreExecute(destination);
            var outputs = source.ComponentMetaData.OutputCollection.Cast<IDTSOutput100>().ToList();
            var buffers = outputs.Select(o => bm.CreateBuffer(o.Buffer)).ToArray();
            source.PrimeOutput(outputs.Count, outputs.Select(o => o.ID).ToArray(), buffers);
            buffers[0].CurrentRow = -1;
            destination.ProcessInput(destination.ComponentMetaData.InputCollection[0].ID, buffers[0]);
            destination.PostExecute();
        }

        static void Call(object target, string method)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(target, null); } catch (TargetInvocationException ex) { throw ex.InnerException; }
                return;
            }
            throw new MissingMethodException(method);
        }
    }
}
