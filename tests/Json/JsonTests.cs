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
            var rows = new List<Dictionary<string, object>>();
            Dictionary<string, object> current = null;
            var cols = columns.ToDictionary(c => c, c => (IColumnInfo)new ColumnInfoBaseGeneric(c, SsisDataType.DT_WSTR, 100));
            var p = new JsonProcessor(new JsonFilterInfo(filter), new StringReader(doc),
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
    }
}
