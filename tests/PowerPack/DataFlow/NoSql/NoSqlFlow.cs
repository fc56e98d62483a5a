using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Adapter.JsonSource;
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
        // Azurite's development account, blob/queue/table on 127.0.0.1:10000-10002.
        public const string AzureConnStr = "AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;BlobEndPoint=http://127.0.0.1:10000/devstoreaccount1;QueueEndPoint=http://127.0.0.1:10001/devstoreaccount1;TableEndPoint=http://127.0.0.1:10002/devstoreaccount1;DefaultEndpointsProtocol=http";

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

        // The component's PreExecute after its licence check: its base's PreExecute, then (queue
        // components) its own InitComponentForRuntime.
        static void PreExecute(PipelineComponent c)
        {
            c.AcquireConnections(null);
            BaseCall(c, c.GetType().BaseType, "PreExecute")();
            if (c.GetType().GetMethod("InitComponentForRuntime", BindingFlags.NonPublic | BindingFlags.Instance) != null)
                Invoke(c, c.GetType(), "InitComponentForRuntime");
        }

        public List<Dictionary<string, object>> Read(PipelineComponent source)
        {
            source.ReinitializeMetaData();
            var bm = Start();
            var outputs = source.ComponentMetaData.OutputCollection.Cast<IDTSOutput100>().ToList();
            var buffers = PrimeOutput(source, bm);
            // DT_NTEXT values as their text.
            var rows = Rows(outputs[0], buffers[0], bm);
            foreach (var row in rows)
                foreach (var col in row.Keys.ToList())
                    if (row[col] is BlobColumn blob)
                        row[col] = System.Text.Encoding.Unicode.GetString(blob.GetBlobData(0, (int)blob.Length));
            return rows;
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

        // A JSON Source of the rows of a JSON array attached and mapped to the destination's input.
        public JsonSource Upstream(PipelineComponent destination, string jsonRows)
        {
            var source = Add<JsonSource>("Rows", "AccessMode", FileValueAccessMode.DirectValue, "DirectValue", "{ \"rows\": " + jsonRows + " }", "Filter", "$.rows[*]");
            ConnectAndMap(source, destination);
            return source;
        }

        PipelineBuffer[] PrimeOutput(PipelineComponent source, DtsBufferManager bm)
        {
            PreExecute(source);
            var outputs = source.ComponentMetaData.OutputCollection.Cast<IDTSOutput100>().ToList();
            var buffers = outputs.Select(o => bm.CreateBuffer(o.Buffer)).ToArray();
            source.PrimeOutput(outputs.Count, outputs.Select(o => o.ID).ToArray(), buffers);
            return buffers;
        }

        // The rows of a JSON array through the destination's ProcessInput.
        public void Write(PipelineComponent destination, string jsonRows)
        {
            Process(destination, Prime(Upstream(destination, jsonRows)));
        }

        // The rows the source reads through the destination's ProcessInput.
        public void Write(PipelineComponent destination, PipelineComponent source)
        {
            ConnectAndMap(source, destination);
            Process(destination, PrimeOutput(source, Start())[0]);
        }

        void Process(PipelineComponent destination, PipelineBuffer buffer)
        {
            PreExecute(destination);
            buffer.CurrentRow = -1;
            destination.ProcessInput(destination.ComponentMetaData.InputCollection[0].ID, buffer);
            destination.PostExecute();
        }
    }
}
