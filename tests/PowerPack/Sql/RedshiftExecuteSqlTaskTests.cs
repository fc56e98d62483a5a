using System;
using System.Data;
using Microsoft.SqlServer.Dts.Runtime;
using Npgsql;
using TelriTor.PowerPack.ConnectionManager.AmazonRedshiftConnectionManager;
using TelriTor.PowerPack.Task;
using TelriTor.PowerPack.Task.AmazonRedshiftExecuteSqlTask;
using Xunit;

namespace TelriTor.Tests.PowerPack.Sql
{
    /// <summary>
    /// The Redshift Execute SQL Task against PostgreSQL on 127.0.0.1 (standing in for Redshift,
    /// started by .ci/run), through its Redshift connection manager.
    /// </summary>
    public class RedshiftExecuteSqlTaskTests
    {
        static Connections Redshift()
        {
            var conns = new Connections();
            conns.Add(TaskHost.Connection("Redshift", "ZS-AWS-REDSHIFT", new AmazonRedshiftConnectionManager(), TaskHost.PgConnStr));
            return conns;
        }

        /// <summary>
        /// The SSIS Variables.Add signature is (name, readOnly, namespace, value). Count is an
        /// Int32, so a PostgreSQL bigint count(*) of 3 has to be converted before Assert.Equal(3,
        /// ...) holds, since a boxed long never equals a boxed int. Rows starts out null so that it
        /// can hold a DataTable.
        /// </summary>
        static Variables NewVariables()
        {
            var vars = new Variables();
            vars.Add("TaskName", true, "System", "Redshift SQL");
            vars.Add("Count", false, "User", 0);
            vars.Add("Rows", false, "User", null);
            vars.Add("Sql", false, "User", "");
            vars.Add("Name", false, "User", "Ada");
            return vars;
        }

        /// <summary>
        /// sqlVar only matters when the source type is Variable.
        /// </summary>
        static AmazonRedshiftExecuteSqlTask Task(string source, string resultType, string sql, string resultVar, string sqlVar = "") =>
            TaskHost.Load<AmazonRedshiftExecuteSqlTask>("<AmazonRedshiftExecuteSqlTask Connection=\"Redshift\" SqlStatementSourceType=\"" + source + "\" SqlStatementSource=\"" + sql +
                "\" SqlStatementVariable=\"" + sqlVar + "\" ResultsetType=\"" + resultType + "\" ResultsetVariable=\"" + resultVar + "\" Timeout=\"30\" LogLevel=\"None\" />");

        /// <summary>
        /// PerformAction is declared on ExecuteSqlTaskBase. A private method of a base type is not
        /// found through the derived type, so the lookup uses the base type.
        /// </summary>
        static void Run(AmazonRedshiftExecuteSqlTask task, Variables vars, Events events) =>
            TaskHost.RunBehindCheck(task, typeof(ExecuteSqlTaskBase), "PerformAction", Redshift(), vars, events);

        [Fact]
        public void SingleValue_IsConvertedToTheResultVariablesType()
        {
            var vars = NewVariables();
            var events = new Events();

            Run(Task("DirectValue", "SingleValue", "select count(*) from (values (1),(2),(3)) v(x)", "User::Count"), vars, events);

            Assert.Equal(3, vars["User::Count"].Value);
            Assert.Contains("Stored SQL Result to variable: User::Count", events.Infos);
        }

        // No row: the variable keeps its value instead of receiving the empty table.
        [Fact]
        public void SingleValue_NoRow_LeavesTheResultVariable()
        {
            var vars = NewVariables();
            var events = new Events();

            // "where false" returns no row at all, which is not the same as a NULL value.
            Run(Task("DirectValue", "SingleValue", "select 1 where false", "User::Count"), vars, events);

            // 0 is the value NewVariables seeded.
            Assert.Equal(0, vars["User::Count"].Value);
            Assert.Contains("SQL result is NULL. Nothing to save.", events.Infos);
        }

        [Fact]
        public void FullResultset_FromAStatementInAVariable_FillsAnObjectVariableWithItsPlaceholdersReplaced()
        {
            var vars = NewVariables();
            // The placeholder inside the variable's statement is replaced too, so row 2 gets 'Ada'
            // || 2 = "Ada2".
            vars["User::Sql"].Value = "select g as id, '<#=User::Name#>' || g as name from generate_series(1, 2) g order by g";

            Run(Task("Variable", "FullResultset", "", "User::Rows", "User::Sql"), vars, new Events());

            var table = Assert.IsType<DataTable>(vars["User::Rows"].Value);
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("Ada2", table.Rows[1]["name"]);
        }

        [Fact]
        public void None_RunsTheStatementAndKeepsNoResult()
        {
            // The random name keeps this table from clashing with other runs.
            string table = "h23_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var vars = NewVariables();

            // Two statements are sent in one command. An empty result variable is valid for None,
            // as the first Validate row shows.
            Run(Task("DirectValue", "None", "create table " + table + " (id int); insert into " + table + " values (7)", ""), vars, new Events());

            using (var conn = new NpgsqlConnection(TaskHost.PgConnStr))
            {
                conn.Open();
                Assert.Equal(7, new NpgsqlCommand("select id from " + table, conn).ExecuteScalar());
                new NpgsqlCommand("drop table " + table, conn).ExecuteNonQuery();
            }
            // Count is untouched, because None stores nothing.
            Assert.Equal(0, vars["User::Count"].Value);
        }

        [Fact]
        public void ServerError_ReachesTheCaller()
        {
            var ex = Assert.ThrowsAny<Exception>(() => Run(Task("DirectValue", "SingleValue", "select * from h23_no_such_table", "User::Count"), NewVariables(), new Events()));

            // 42P01 is PostgreSQL's SQLSTATE for an undefined table.
            Assert.Contains("42P01", ex.Message);
        }

        /// <summary>
        /// A result variable is required only for SingleValue and FullResultset. A statement, or
        /// the variable holding it, must exist.
        /// </summary>
        [Theory]
        [InlineData("DirectValue", "None", "select 1", "", "", true)]
        [InlineData("DirectValue", "SingleValue", "select 1", "", "", false)]
        [InlineData("DirectValue", "SingleValue", "", "User::Count", "", false)]
        [InlineData("Variable", "FullResultset", "", "User::Rows", "User::Nope", false)]
        [InlineData("DirectValue", "SingleValue", "select 1", "User::Count", "", true)]
        public void Validate_NeedsAStatementAndAResultVariableOnlyWhenAResultIsKept(string source, string resultType, string sql, string resultVar, string sqlVar, bool valid)
        {
            var task = Task(source, resultType, sql, resultVar, sqlVar);
            var events = new Events();

            var result = task.Validate(Redshift(), new VariableDispenser(NewVariables()), events, null);

            Assert.Equal(valid ? DTSExecResult.Success : DTSExecResult.Failure, result);
        }
    }
}
