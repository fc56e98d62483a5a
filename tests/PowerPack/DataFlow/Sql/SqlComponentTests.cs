using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.PowerPack.Adapter.AmazonRedshiftDestination;
using TelriTor.PowerPack.Adapter.AmazonRedshiftSource;
using TelriTor.PowerPack.Adapter.PostgreSqlDestination;
using TelriTor.PowerPack.Adapter.PostgreSqlSource;
using TelriTor.PowerPack.Adapter.UpsertDestination;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.Sql
{
    /// <summary>
    /// The PostgreSQL and Amazon Redshift sources and destinations, each through its own connection
    /// manager, on the local PostgreSQL.
    /// </summary>
    public class SqlComponentTests
    {
        static PipelineComponent AddSql(SqlFlow flow, Type type, bool redshift, params object[] props) =>
            (PipelineComponent)typeof(SqlFlow).GetMethod("AddSql").MakeGenericMethod(type).Invoke(flow, new object[] { type.Name, redshift, props });

        [Theory]
        [InlineData(typeof(PostgreSqlSource), false, 0, new[] { "1", "2" })]
        [InlineData(typeof(AmazonRedshiftSource), true, 1, new[] { "1" })]
        public void Source_ReadsTheRowsOfAQueryInColumnsOfTheirTypes(Type type, bool redshift, int maxRows, string[] ids)
        {
            SqlFlow.WithTable("id int primary key, name varchar(20), amount numeric(10,2), created timestamp, active boolean, note text", table =>
            {
                SqlFlow.Sql("INSERT INTO " + table + " VALUES (1, @p0, 10.5, @p1, true, 'x'), (2, NULL, 2, @p1, false, NULL)", "Ada", new DateTime(2024, 1, 2));
                var flow = new SqlFlow();
                var source = AddSql(flow, type, redshift, "AccessMode", SqlDataAccessMode.Query, "Query", "select * from " + table + " order by id", "MaxRows", maxRows);
                source.ReinitializeMetaData();
                var bm = flow.Start();
                flow.PreExecute(source);
                var output = source.ComponentMetaData.OutputCollection[0];

                var rows = FlowHarness.Rows(output, flow.Prime(source, bm)[output.Name], bm);

                Assert.Equal(new[] { "id DT_I4", "name DT_WSTR 20", "amount DT_NUMERIC", "created DT_DBTIMESTAMP", "active DT_BOOL", "note DT_NTEXT" },
                    output.OutputColumnCollection.Cast<IDTSOutputColumn100>().Select(c => c.Name + " " + c.DataType + (c.Length > 0 ? " " + c.Length : "")));
                Assert.Equal(ids, rows.Select(r => r["id"].ToString()));
                Assert.Equal(new object[] { "Ada", 10.5m, new DateTime(2024, 1, 2), true }, new[] { "name", "amount", "created", "active" }.Select(c => rows[0][c]));
                Assert.True(rows.Skip(1).All(r => r["name"] == null));
            });
        }

        [Theory]
        [InlineData(typeof(PostgreSqlDestination), false)]
        [InlineData(typeof(AmazonRedshiftDestination), true)]
        public void Destination_InsertsTheRowsOfItsInput(Type type, bool redshift)
        {
            SqlFlow.WithTable("id int primary key, name varchar(20), amount numeric(10,2)", table =>
            {
                var flow = new SqlFlow();
                var source = flow.AddSql<PostgreSqlSource>("Source", false, "AccessMode", SqlDataAccessMode.Query, "Query", "select g as id, 'n' || g as name, g * 1.5 as amount from generate_series(1, 3) g");
                var dest = AddSql(flow, type, redshift, "TableName", table);
                flow.ConnectMapped(source, dest);
                Assert.Equal(DTSValidationStatus.VS_ISVALID, dest.Validate());

                flow.Run(source, dest);

                Assert.Equal(new[] { "1 n1 1.50", "2 n2 3.00", "3 n3 4.50" }, SqlFlow.Rows(table));
            });
        }

        [Fact]
        public void Destination_BatchThatFails_IsRolledBackAndRedirectedWhileTheOthersStay()
        {
            SqlFlow.WithTable("id int primary key, name varchar(2)", table =>
            {
                var flow = new SqlFlow();
                var source = flow.AddSql<PostgreSqlSource>("Source", false, "AccessMode", SqlDataAccessMode.Query, "Query", "select * from (values (1, 'a'), (2, 'b'), (3, 'ccc'), (4, 'd')) v(id, name)");
                var dest = flow.AddSql<PostgreSqlDestination>("Dest", false, "TableName", table, "BatchSize", 2);
                flow.ConnectMapped(source, dest);
                dest.ComponentMetaData.InputCollection[0].ErrorRowDisposition = DTSRowDisposition.RD_RedirectRow;

                flow.Run(source, dest);

                Assert.Equal(new[] { "1 a", "2 b" }, SqlFlow.Rows(table));
                Assert.Empty(flow.Events.Errors);
                Assert.Contains(flow.Events.Infos, i => i.Contains("rows = 4 , errors = 2"));
            });
        }

        [Fact]
        public void Validate_DestinationWithoutATable_IsBroken()
        {
            var flow = new SqlFlow();
            var dest = flow.AddSql<PostgreSqlDestination>("Dest", false);

            Assert.Equal(DTSValidationStatus.VS_ISBROKEN, dest.Validate());
            Assert.Contains("TableName is not found on metadata properties.", flow.Events.Errors);
        }

        [Theory]
        [InlineData(typeof(PostgreSqlSource))]
        [InlineData(typeof(PostgreSqlDestination))]
        [InlineData(typeof(AmazonRedshiftSource))]
        [InlineData(typeof(AmazonRedshiftDestination))]
        [InlineData(typeof(UpsertDestination))]
        public void PreExecute_WithoutLicence_RefusesWithTheChecksMessage(Type type)
        {
            var flow = new SqlFlow();
            var component = AddSql(flow, type, false);
            flow.Start();

            var ex = Assert.Throws<LicenseException>(() => component.PreExecute());
            Assert.NotEmpty(ex.Message);
        }
    }
}
