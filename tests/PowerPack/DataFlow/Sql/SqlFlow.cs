using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Npgsql;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager;
using TelriTor.PowerPack.ConnectionManager.PostgreSqlConnectionManager;

namespace TelriTor.Tests.PowerPack.DataFlow.Sql
{
    /// <summary>
    /// The SQL components' flows against the local PostgreSQL (127.0.0.1:5432, started by .ci/run;
    /// it also stands in for Redshift): a PostgreSQL or Redshift connection manager on the
    /// component's runtime connection, and the run-time steps each PreExecute takes behind its
    /// licence check.
    /// </summary>
    class SqlFlow : FlowHarness
    {
        const string PgConnStr = TelriTor.Tests.PowerPack.Sql.TaskHost.PgConnStr;

        /// <summary>
        /// A property name the component knows only as a hidden string (its opaque token).
        /// </summary>
        public static string Hidden(int id) =>
            (string)typeof(PipelineComponentBase).Assembly.GetType("A.a").GetMethod("dc", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { id });

        public T AddSql<T>(string name, bool redshift, params object[] propNameValues) where T : PipelineComponent, new()
        {
            var c = Add<T>(name, propNameValues);
            var cm = redshift
                ? new ConnectionManager("ZS-AWS-REDSHIFT") { Name = "Redshift", InnerObject = new AmazonRedshiftConnectionManager() }
                : new ConnectionManager("ZS-POSTGRESQL") { Name = "Pg", InnerObject = new PostgreSqlConnectionManager() };
            cm.ConnectionString = PgConnStr;
            c.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = cm;
            return c;
        }

        // Connect (each input column mapped to the external column of its name), then the
        // metadata refreshed again.
        public void ConnectMapped(PipelineComponent source, PipelineComponent destination)
        {
            Connect(source, destination);
            destination.ReinitializeMetaData();
        }

        // AcquireConnections, then what PreExecute does after the licence check.
        public void PreExecute(PipelineComponent c)
        {
            c.AcquireConnections(null);
            var t = c.GetType();
            while (t.GetMethod("PreExecuteAfterCheck", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly) == null)
                t = t.BaseType;
            Invoke(c, t, "PreExecuteAfterCheck");
        }

        // PrimeOutput of each asynchronous output; gives the buffers by output name.
        public Dictionary<string, PipelineBuffer> Prime(PipelineComponent c, DtsBufferManager bm)
        {
            var outputs = c.ComponentMetaData.OutputCollection.Cast<IDTSOutput100>().Where(o => o.SynchronousInputID == 0).ToList();
            var buffers = outputs.Select(o => bm.CreateBuffer(o.Buffer)).ToArray();
            c.PrimeOutput(outputs.Count, outputs.Select(o => o.ID).ToArray(), buffers);
            return outputs.Select((o, i) => new { o.Name, Buffer = buffers[i] }).ToDictionary(x => x.Name, x => x.Buffer);
        }

        // The source's rows through the destination: both behind their checks, the destination's
        // own outputs primed (as the engine does for asynchronous ones), then PostExecute.
        public void Run(PipelineComponent source, PipelineComponent destination)
        {
            var bm = Start();
            PreExecute(source);
            PreExecute(destination);
            if (destination.ComponentMetaData.OutputCollection.Cast<IDTSOutput100>().Any(o => o.SynchronousInputID == 0))
                Prime(destination, bm);
            var buffer = Prime(source, bm).Values.First();
            buffer.CurrentRow = -1;
            destination.ProcessInput(destination.ComponentMetaData.InputCollection[0].ID, buffer);
            destination.PostExecute();
        }

        public static void Sql(string sql, params object[] values)
        {
            using (var conn = new NpgsqlConnection(PgConnStr))
            using (var cmd = new NpgsqlCommand(sql, conn))
            {
                conn.Open();
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("p" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
        }

        // The table's rows, ordered by its first column, each as its values joined by spaces.
        public static string[] Rows(string table)
        {
            var rows = new List<string>();
            using (var conn = new NpgsqlConnection(PgConnStr))
            using (var cmd = new NpgsqlCommand("SELECT * FROM " + table + " ORDER BY 1", conn))
            {
                conn.Open();
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                        rows.Add(string.Join(" ", Enumerable.Range(0, r.FieldCount).Select(i => Convert.ToString(r.GetValue(i), System.Globalization.CultureInfo.InvariantCulture))));
            }
            return rows.ToArray();
        }

        // A new table of the columns, dropped by the action's end.
        public static void WithTable(string columns, Action<string> action)
        {
            string table = "t16_" + Guid.NewGuid().ToString("N").Substring(0, 10);
            Sql("CREATE TABLE " + table + " (" + columns + ")");
            try
            {
                action(table);
            }
            finally
            {
                Sql("DROP TABLE " + table);
            }
        }
    }
}
