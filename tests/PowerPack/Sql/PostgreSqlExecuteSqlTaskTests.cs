using System.Data;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.ConnectionManager.PostgreSqlConnectionManager;
using TelriTor.PowerPack.Task;
using TelriTor.PowerPack.Task.PostgreSqlExecuteSqlTask;
using Xunit;

namespace TelriTor.Tests.PowerPack.Sql
{
    /// <summary>
    /// The PostgreSQL Execute SQL Task against the local PostgreSQL (started by .ci/run), through
    /// its PostgreSQL connection manager.
    /// </summary>
    public class PostgreSqlExecuteSqlTaskTests
    {
        static Connections Postgres()
        {
            var conns = new Connections();
            conns.Add(TaskHost.Connection("Postgres", "ZS-POSTGRESQL", new PostgreSqlConnectionManager(), TaskHost.PgConnStr));
            return conns;
        }

        /// <summary>
        /// The connection name is a parameter so one test can name a connection the package lacks.
        /// </summary>
        static PostgreSqlExecuteSqlTask Task(string connection, string resultType, string sql) =>
            TaskHost.Load<PostgreSqlExecuteSqlTask>("<PostgreSqlExecuteSqlTask Connection=\"" + connection + "\" SqlStatementSourceType=\"DirectValue\" SqlStatementSource=\"" + sql +
                "\" ResultsetType=\"" + resultType + "\" ResultsetVariable=\"User::Rows\" Timeout=\"30\" LogLevel=\"None\" />");

        static Variables NewVariables()
        {
            var vars = new Variables();
            vars.Add("TaskName", true, "System", "PostgreSQL SQL");
            vars.Add("Rows", false, "User", null);
            return vars;
        }

        [Fact]
        public void FullResultset_ReturnsTheRowsIntoAnObjectVariable()
        {
            var vars = NewVariables();
            var events = new Events();

            // generate_series(1, 3) gives 3 rows of 2 columns. Rows[2] is g = 3, hence "row3".
            TaskHost.RunBehindCheck(Task("Postgres", "FullResultset", "select g as id, 'row' || g as name from generate_series(1, 3) g order by g"), typeof(ExecuteSqlTaskBase), "PerformAction", Postgres(), vars, events);

            var table = Assert.IsType<DataTable>(vars["User::Rows"].Value);
            Assert.Equal(3, table.Rows.Count);
            Assert.Equal("row3", table.Rows[2]["name"]);
            Assert.Contains("Stored SQL Result to variable: User::Rows. No Of Rows Returned by SQL: 3. No of columns returned by SQL: 2", events.Infos);
        }

        [Fact]
        public void Validate_WithAConnectionThePackageLacks_ReportsIt()
        {
            var events = new Events();

            // "Elsewhere" is not among the connections, so Validate fails and reports the missing
            // ID.
            var result = Task("Elsewhere", "FullResultset", "select 1").Validate(Postgres(), new VariableDispenser(NewVariables()), events, null);

            Assert.Equal(DTSExecResult.Failure, result);
            Assert.Contains("Please select a valid connection - This is not valid connection ID=Elsewhere", events.Errors);
        }
    }
}
