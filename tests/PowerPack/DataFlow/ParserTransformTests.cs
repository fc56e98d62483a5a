using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Transform.CsvParserTransform;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow
{
    public class ParserTransformTests
    {
        [Fact]
        public void CsvParserTransform_OutputAllUpstreamColumns_CarriesTheUpstreamValuesBesideTheParsedRows()
        {
            var flow = new FlowHarness();
            var source = flow.Add<JsonSource>("Source", "AccessMode", FileValueAccessMode.DirectValue, "DirectValue", "{\"Rows\":[{\"Doc\":\"id,item\\r\\n1,pen\\r\\n2,ink\",\"Store\":\"North\"}]}", "Filter", "$.Rows[*]");
            // The sample document (StreamRequestData) gives the parsed columns at design time.
            var csv = flow.Add<CsvParserTransform>("Csv", "OutputAllUpstreamColumns", true, "StreamRequestData", "id,item\r\n0,box");
            flow.Connect(source, csv);
            csv.ReinitializeMetaData(); // with the upstream columns now selected

            var output = csv.ComponentMetaData.OutputCollection[0];
            var rows = FlowHarness.Rows(output, flow.Transform(csv, flow.Prime(source)), (DtsBufferManager)csv.BufferManager);

            Assert.Equal(new[] { "1|pen|North", "2|ink|North" }, rows.Select(r => r["id"] + "|" + r["item"] + "|" + r["Store"]).ToArray());
        }
    }
}
