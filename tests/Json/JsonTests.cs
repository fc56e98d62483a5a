using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Json;
using Xunit;

namespace TelriTor.Tests.Json
{
    public class JsonTests
    {
        const string Orders = "{\"data\":{\"orders\":[{\"id\":1,\"cust\":{\"name\":\"Ann\"}},{\"id\":2,\"cust\":{\"name\":\"Bob\"}}]}}";

        // Runs the streaming reader the JSON source uses: a row is added, then its columns are set.
        static List<Dictionary<string, object>> Read(string doc, string filter, params string[] columns)
        {
            return Read(doc, new JsonFilterInfo(filter), columns);
        }

        static List<Dictionary<string, object>> Read(string doc, JsonFilterInfo filterInfo, params string[] columns)
        {
            var rows = new List<Dictionary<string, object>>();
            Dictionary<string, object> current = null;
            var cols = columns.ToDictionary(c => c, c => (IColumnInfo)new ColumnInfoBaseGeneric(c, SsisDataType.DT_WSTR, 100));
            var p = new JsonProcessor(filterInfo, new StringReader(doc),
                () => { current = new Dictionary<string, object>(); rows.Add(current); return true; },
                null, 0, (val, col, name, path) => current[col?.Name ?? name] = val, cols);
            p.Process();
            return rows;
        }

        [Fact]
        public void JsonPathFilterGivesOneRowPerArrayItem()
        {
            var rows = Read(Orders, "$.data.orders[*]", "id", "cust.name");

            Assert.Equal(2, rows.Count);
            Assert.Equal("Bob", rows[1]["cust.name"]);
        }

        [Fact]
        public void MalformedJsonRaisesMalformedDocumentException()
        {
            Assert.ThrowsAny<MalformedDocumentException>(() => Read("{\"a\":[{\"x\":1},", "$.a[*]", "x"));
        }

        [Fact]
        public void JsonEntityFlattensNestedObjectsByPath()
        {
            var e = new JsonEntity("{\"a\":{\"b\":5},\"tags\":[1,2]}", null);

            Assert.Equal(5L, e.GetValueSafe("a.b"));
            Assert.Equal("[1,2]", e.GetValueSafe("tags"));
        }

        [Fact]
        public void StepOfOneKeepsEveryRow()
        {
            // Performance mode streams the rows, so the window and step are applied per row.
            var fi = new JsonFilterInfo("$") { EnablePerformanceMode = true };
            fi.SetFilter("$.data.orders[0:2:1]");

            var rows = Read(Orders, fi, "id");

            Assert.Equal(2, rows.Count);
        }

        [Fact]
        public void FilteredValueOfATopLevelArrayUsesTheRootPath()
        {
            Assert.Equal("Bob", JsonHelper.GetFilteredJsonValue("[{\"name\":\"Ann\"},{\"name\":\"Bob\"}]", "$[1].name"));
        }

        [Fact]
        public void XmlStreamKeepsContentAfterGroupedRowsInItsOwnParent()
        {
            var xml = "<root><o><p><row><v>1</v></row><row><v>2</v></row></p><q>3</q></o><z>4</z></root>";

            var doc = Newtonsoft.Json.Linq.JToken.ReadFrom(new Newtonsoft.Json.JsonTextReader(new XmlToJsonStream(new StringReader(xml), new JsonFilterInfo("$"), 0, new[] { "row" })));

            Assert.Equal("{\"root\":{\"o\":{\"p\":{\"row\":[{\"v\":\"1\"},{\"v\":\"2\"}]},\"q\":\"3\"},\"z\":\"4\"}}", doc.ToString(Newtonsoft.Json.Formatting.None));
        }
    }
}
