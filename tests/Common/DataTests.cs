using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Data.Loader;
using TelriTor.Common.Data.MapFile;
using TelriTor.Common.NoSql;
using TelriTor.Common.Ssis;
using Xunit;

namespace TelriTor.Tests.Common
{
    public class DataTests
    {
        // ---- type guessing ----

        [Theory]
        [InlineData("123", typeof(int))]
        [InlineData("12345678901", typeof(long))]
        [InlineData("1.5", typeof(double))]
        [InlineData("2020-01-31", typeof(DateTime))]
        [InlineData("abc", typeof(string))]
        [InlineData(null, typeof(string))]
        public void GuessDataType_TakesNarrowestFittingType(string value, Type expected)
        {
            Assert.Equal(expected, DataHelper.GuessDataType(value));
        }

        [Fact]
        public void GuessDataType_NumbersAsStringAndOffsetMode()
        {
            Assert.Equal(typeof(string), DataHelper.GuessDataType("123", alwaysTreatNumAsStr: true));
            Assert.Equal(typeof(DateTimeOffset), DataHelper.GuessDataType("2020-01-31T10:00:00+02:00", DateParseHandling.DateTimeOffset));
            Assert.Equal(typeof(string), DataHelper.GuessDataType("2020-01-31", DateParseHandling.None));
        }

        [Fact]
        public void StringColumnType_LongTextIsNtextAndEmptyGets20()
        {
            int len = 0;
            Assert.Equal(SsisDataType.DT_NTEXT, NoSQLColumnBase.GetSsisDataTypeForString(new string('x', 4001), ref len));
            Assert.Equal(SsisDataType.DT_WSTR, NoSQLColumnBase.GetSsisDataTypeForString("", ref len));
            Assert.Equal(20, len);
        }

        [Fact]
        public void ScanRows_MixedIntAndTextWidensToString()
        {
            var r1 = new GenericNoSqlEntity();
            r1.AddProperty("a", 1, SsisDataType.DT_I4);
            var r2 = new GenericNoSqlEntity();
            r2.AddProperty("a", "text", SsisDataType.DT_WSTR, 4);

            var cols = NoSqlUtil.PopulateOutputColumnsFromNoSQLRowsGeneric(false, new INoSQLEntity[] { r1, r2 });

            Assert.Equal(SsisDataType.DT_WSTR, cols.Single(c => c.Name == "a").DataTypeBase);
        }

        [Theory]
        [InlineData(MetaDataScanMode.Guess2x, 300, SsisDataType.DT_WSTR, 600)]
        [InlineData(MetaDataScanMode.Guess2x, 2100, SsisDataType.DT_NTEXT, 0)]
        [InlineData(MetaDataScanMode.TreatStringAsMaxLength, 10, SsisDataType.DT_WSTR, 4000)]
        [InlineData(MetaDataScanMode.Strict, 300, SsisDataType.DT_WSTR, 300)]
        public void MetaScanOptions_AdjustStringColumns(MetaDataScanMode mode, int length, SsisDataType type, int newLength)
        {
            var col = new ColumnInfoBaseGeneric("c", SsisDataType.DT_WSTR, length);
            NoSqlUtil.ApplyMetaScanOptionForList(new List<IColumnInfo> { col }, new MetaDataScanOptions { ScanMode = mode });
            Assert.Equal(type, col.DataTypeBase);
            Assert.Equal(newLength, col.Length);
        }

        [Fact]
        public void ColumnInfo_TypeChangeDropsSettingsTheTypeHasNot()
        {
            var col = new ColumnInfoBaseGeneric("c", SsisDataType.DT_STR, 50);
            Assert.Equal(50, col.Length);
            Assert.True(col.CodePage > 0);

            col.DataType = SsisDataType.DT_I4;
            Assert.Equal(0, col.Length);
            Assert.Equal(0, col.CodePage);
        }

        // ---- type conversion ----

        [Theory]
        [InlineData(DateTimeConversionMode.None, DateTimeKind.Utc, DateTimeKind.Utc)]
        [InlineData(DateTimeConversionMode.UtcToLocal, DateTimeKind.Utc, DateTimeKind.Local)]
        [InlineData(DateTimeConversionMode.LocalToUtc, DateTimeKind.Local, DateTimeKind.Utc)]
        public void ConvertDateTime_ConvertsByMode(DateTimeConversionMode mode, DateTimeKind inputKind, DateTimeKind expectedKind)
        {
            var utc = new DateTime(2020, 1, 31, 10, 0, 0, DateTimeKind.Utc);
            var input = inputKind == DateTimeKind.Utc ? utc : utc.ToLocalTime();
            var result = DataHelper.ConvertDateTimeToDateTimeStrict(input, mode);
            Assert.Equal(expectedKind, result.Kind);
            Assert.Equal(utc, result.ToUniversalTime());
        }

        [Fact]
        public void ConvertDateTimeToString_IsoOfUtcEndsWithZ()
        {
            var arg = new DateTimeConversionArg { Input = new DateTime(2020, 1, 31, 10, 0, 0, 5, DateTimeKind.Utc), Mode = DateTimeConversionMode.FormatISO };
            Assert.Equal("2020-01-31T10:00:00.005Z", DataHelper.ConvertDateTimeToString(arg));
        }

        [Theory]
        [InlineData("Provider=SQLOLEDB;Data Source=.", DriverType.OLEDB)]
        [InlineData("Driver={SQL Server};Server=.", DriverType.ODBC)]
        [InlineData("DSN=mydsn", DriverType.ODBC)]
        [InlineData("Server=.;Database=db", DriverType.ADONET_MSSQL)]
        public void GuessDriverType_FromConnectionString(string conn, DriverType expected)
        {
            Assert.Equal(expected, DataHelper.GuessDriverTypeFromConnStr(conn));
        }

        [Fact]
        public void RandomData_FollowsColumnType()
        {
            var gen = new RandomGen(true, true, true, false);
            Assert.Equal(5, ((string)DataGeneratorHelper.GetRandomData(gen, new ColumnInfoBaseGeneric("s", SsisDataType.DT_WSTR, 5), false)).Length);
            Assert.IsType<int>(DataGeneratorHelper.GetRandomData(gen, new ColumnInfoBaseGeneric("i", SsisDataType.DT_I4), false));
            Assert.Null(DataGeneratorHelper.GetRandomData(gen, new ColumnInfoBaseGeneric("b", SsisDataType.DT_BYREF_I4), false));
            Assert.Throws<ArgumentOutOfRangeException>(() => DataGeneratorHelper.GetRandomData(gen, new ColumnInfoBaseGeneric("v", SsisDataType.DT_VARIANT), false));
        }

        [Fact]
        public void SampleDataCache_TakesSampleDataNotProviderType()
        {
            var col = new ColumnInfoBaseGeneric("j", SsisDataType.DT_WSTR, 50);
            col.Properties.Add("UnderlyingProviderType", new TelriTor.Common.Connectivity.ColumnPropInfoBase("UnderlyingProviderType", "json"));
            col.Properties.Add(DataGenConsts.COL_PROP_SAMPLEDATA, new TelriTor.Common.Connectivity.ColumnPropInfoBase(DataGenConsts.COL_PROP_SAMPLEDATA, "a,___NULL___"));
            bool hasJson = false, hasXml = false;
            var cache = new List<object[]>();

            DataGeneratorHelper.InsertSampleDataToCache(col, ref hasJson, ref hasXml, cache);

            Assert.Equal(new object[] { "a", null }, cache.Single());
            Assert.True(hasJson);
        }

        // ---- bulk load modes ----

        [Fact]
        public void BulkLoaderArg_ActionOverridesFlags()
        {
            var arg = new SqlBulkLoaderArg { Insert = true, Update = false, Delete = true, Action = MergeMode.Insert };
            Assert.False(arg.Delete);
            arg.Action = MergeMode.Delete;
            Assert.True(arg.Delete);
            Assert.False(arg.Update);
            Assert.False(arg.Insert);
        }

        // ---- map file ----

        const string Map = @"<root Format='Json'>
  <Dataset TableName='orders' IsMain='True'>select * from orders</Dataset>
  <Dataset TableName='items'>select * from items</Dataset>
  <Relationships ParentDatasetId='orders' ChildDatasetId='items' JoinColumns='OrderId' />
  <Mapping InputTo='Id' OutputAs='id' />
  <Mapping InputTo='*' OutputAs='items' DatasetId='items' ParentDatasetId='orders' />
</root>";

        [Fact]
        public void MapLoader_ReadsDatasetsRelationsAndColumns()
        {
            MapInfo map = new MapFileLoader().LoadMap(Map);

            Assert.IsType<JsonMapInfo>(map);
            Assert.Equal("orders", map.MainDataset.Id);
            var rel = map.Relations.Single();
            Assert.Equal("items", rel.ChildDataset.Id);
            Assert.Equal("OrderId", rel.JoinKeys.Single().ChildColumn);
            Assert.Equal("Id", map.ColumnMaps[0].SourceColumn);
            Assert.Equal(MapType.DocArray, map.ColumnMaps[1].MapType);
            Assert.Same(rel, map.ColumnMaps[1].Relation);
        }

        [Theory]
        [InlineData("<root><Dataset TableName='t' IsMain='True'></Dataset></root>")]
        [InlineData("<root><Dataset TableName='t' IsMain='True'>select 1</Dataset><Mapping InputTo='a' MapType='Bad' /></root>")]
        public void MapLoader_RejectsBadMaps(string xml)
        {
            Assert.ThrowsAny<Exception>(() => new MapFileLoader().LoadMap(xml));
        }

        // ---- export ----

        static string Export(FileFormat format)
        {
            var dt = new DataTable();
            dt.Columns.Add("id", typeof(int));
            dt.Columns.Add("name", typeof(string));
            dt.Rows.Add(1, "AA");
            dt.Rows.Add(2, "BB");

            string output = null;
            var arg = new CsvGenArgs
            {
                Format = format,
                SQLQuery = "select * from t",
                Columndelimiter = ",",
                QuotesAroundValue = false,
                DestinationFile = "",
                CustomDataReader = dt.CreateDataReader(),
                OutputSetter = s => output = s
            };
            DataExportHelper.DumpSqlQueryToFile(arg);
            return output;
        }

        [Fact]
        public void Export_CsvHasHeaderAndRows()
        {
            Assert.Equal("id,name\n1,AA\n2,BB", Export(FileFormat.Csv));
        }

        [Fact]
        public void Export_JsonIsArrayOfObjects()
        {
            Assert.Equal("[{\"id\":1,\"name\":\"AA\"},{\"id\":2,\"name\":\"BB\"}]", Export(FileFormat.Json));
        }

        [Fact]
        public void Export_CsvWithTabKeywordEscapesTabsOnly()
        {
            var dt = new DataTable();
            dt.Columns.Add("name", typeof(string));
            dt.Rows.Add("a\tb");
            dt.Rows.Add("table");

            string output = null;
            DataExportHelper.DumpSqlQueryToFile(new CsvGenArgs
            {
                SQLQuery = "select * from t", Columndelimiter = "tab", EnableEscapeSequence = true, QuotesAroundValue = false,
                DestinationFile = "", CustomDataReader = dt.CreateDataReader(), OutputSetter = s => output = s
            });
            Assert.Equal("name\na\\\tb\ntable", output);
        }

        [Fact]
        public void QualifiedNames_BracketedPartsAndEmptySchema()
        {
            string db, schema;
            Assert.Equal("Orders", DataHelper.ParseDbSchemaTable("[dbo].[Orders]", out db, out schema));
            Assert.Equal("dbo", schema);
            Assert.Equal("[Orders]", DataHelper.GetQualifiedName("", "Orders"));
        }

        [Fact]
        public void JsonEscapedString_EscapesBackslash()
        {
            Assert.Equal(@"C:\\temp\\new", DataExportHelper.GetJsonEscapedString(@"C:\temp\new"));
        }

        [Fact]
        public void HtmlTable_DefaultTagAndTotalRowWithDateColumn()
        {
            var dt = new DataTable();
            dt.Columns.Add("name", typeof(string));
            dt.Columns.Add("created", typeof(DateTime));
            dt.Rows.Add("a", new DateTime(2024, 3, 5));

            Assert.StartsWith("<table ", HtmlTableStyleHelper.GetHtmlTableFromDataTable(dt));
            Assert.DoesNotContain("ERR", HtmlTableStyleHelper.GetHtmlTableFromDataTable(dt, true, new HtmlTableConfig { ShowTotalRow = true }));
        }
    }
}
