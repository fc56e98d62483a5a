using System.IO;
using TelriTor.Common.Data;
using TelriTor.Json;
using Xunit;

namespace TelriTor.Tests.Json
{
    public class CsvTests
    {
        static CsvParserLite Parser(string csv, CsvGenArgs args)
        {
            return new CsvParserLite(new StringReader(csv), new JsonFilterInfo("") { IsCsvMode = true, CsvOptions = args }, 0);
        }

        [Fact]
        public void CsvTextGivesRecordsUnderItsHeader()
        {
            using (var p = Parser("id,name\r\n1,\"Smith, Ann\"\r\n2,Bob\r\n", new CsvGenArgs { Columndelimiter = ",", CsvQuoteChar = "\"" }))
            {
                Assert.True(p.Read());
                Assert.Equal(new[] { "id", "name" }, p.FieldHeaders);
                Assert.Equal("Smith, Ann", p.GetField(1));
                Assert.True(p.Read());
                Assert.False(p.Read());
            }
        }

        [Fact]
        public void ColumnCountChangeIsReportedWhenAsked()
        {
            using (var p = Parser("a,b\r\n1,2\r\n3\r\n", new CsvGenArgs { Columndelimiter = ",", CsvThrowErrorOnColumnMismatch = true }))
            {
                Assert.True(p.Read());
                Assert.Throws<CsvHelper.CsvBadDataException>(() => p.Read());
            }
        }
    }
}
