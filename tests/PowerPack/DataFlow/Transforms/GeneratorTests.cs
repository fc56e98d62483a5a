using System;
using System.IO;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Adapter.JsonFileDestination;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Adapter.XmlFileDestination;
using TelriTor.PowerPack.Transform.CsvGeneratorTransform;
using TelriTor.PowerPack.Transform.GeneratorTransform;
using TelriTor.PowerPack.Transform.JsonGeneratorTransform;
using TelriTor.PowerPack.Transform.XmlGeneratorTransform;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.Transforms
{
    public class GeneratorTests
    {
        const string Orders = "{ \"Orders\": [ { \"OrderID\": 1001, \"Customer\": { \"Name\": \"Ada Byron\" }, \"Total\": 120.5 }, { \"OrderID\": 1002, \"Customer\": { \"Name\": \"Alan <Kay>\" }, \"Total\": 99.25 } ] }";
        // The layout (the editors' map): OrderID as id, Customer.Name nested as customer.name.
        const string Layout = "<root Format='{0}'><Dataset TableName='Orders' IsMain='True' ReadFromInput='True' InputId='{1}' /><Mapping InputTo='OrderID' OutputAs='id' /><Mapping OutputAs='customer'><Column InputTo='Customer.Name' OutputAs='name' /></Mapping></root>";
        static readonly string NL = Environment.NewLine;
        const string Ada = "{\"id\":1001,\"customer\":{\"name\":\"Ada Byron\"}}";
        const string Alan = "{\"id\":1002,\"customer\":{\"name\":\"Alan <Kay>\"}}";
        const string XmlRows = "<row><id>1001</id><customer><name>Ada Byron</name></customer></row><row><id>1002</id><customer><name>Alan &lt;Kay&gt;</name></customer></row>";

        // The JSON Source's orders through the generator behind its licence check: the generated
        // documents (one per output row), or for a file destination the text of the file it wrote.
        static string[] Generate<T>(string format, string json, string file, params object[] props) where T : GeneratorTransformBase, new()
        {
            var flow = new FlowHarness();
            var source = flow.Add<JsonSource>("Source", "AccessMode", FileValueAccessMode.DirectValue, "DirectValue", json, "Filter", "$.Orders[*]");
            var gen = flow.Add<T>("Generator", props);
            if (file != null)
            {
                flow.Connections.Add(new ConnectionManager("FLATFILE") { Name = "File", ConnectionString = file });
                gen.ComponentMetaData.RuntimeConnectionCollection[0].ConnectionManager = flow.Connections["File"];
            }
            flow.Connect(source, gen);
            gen.ComponentMetaData.CustomPropertyCollection["Layout"].Value = string.Format(Layout, format, gen.ComponentMetaData.InputCollection[0].ID);
            Assert.Equal(DTSValidationStatus.VS_ISVALID, gen.Validate());

            var buffer = flow.Run(gen, flow.Prime(source), () => FlowHarness.Invoke(gen, typeof(GeneratorTransformBase), "PrepareExecute"));

            if (file != null)
                return new[] { File.ReadAllText(file) };
            var output = gen.ComponentMetaData.OutputCollection[0];
            return flow.Texts(output, buffer, output.OutputColumnCollection[0].Name).ToArray();
        }

        [Fact]
        public void JsonGenerator_OneDocumentPerRow_ShapedByTheLayout()
        {
            Assert.Equal(new[] { Ada + NL, Alan + NL }, Generate<JsonGeneratorTransform>("Json", Orders, null));
        }

        [Theory]
        [InlineData(JsonOutputMode.SingleFileMultiContentFormat, 0, new[] { "HDR" + Ada + "\n" + Alan + "\nFTR" })]
        [InlineData(JsonOutputMode.SingleFileArrayFormat, 0, new[] { "HDR[" + Ada + "," + Alan + "]FTR" })]
        [InlineData(JsonOutputMode.SingleFileArrayFormat, 1, new[] { "HDR[" + Ada + "]FTR", "HDR[" + Alan + "]FTR" })]
        public void JsonGenerator_SingleModes_OneDocumentPerBatchWithHeaderAndFooter(JsonOutputMode mode, int batchSize, string[] documents)
        {
            var docs = Generate<JsonGeneratorTransform>("Json", Orders, null, "Output Mode", mode, "BatchSize", batchSize, "Document Header", "HDR", "Document Footer", "FTR");
            Assert.Equal(documents.Select(d => d.Replace("\n", NL)), docs);
        }

        [Fact]
        public void JsonGenerator_EscapesQuotesAndBackslashes()
        {
            var json = Orders.Replace("Ada Byron", "Ada \\\"B\\\" C:\\\\dir");
            Assert.Equal("{\"id\":1001,\"customer\":{\"name\":\"Ada \\\"B\\\" C:\\\\dir\"}}" + NL, Generate<JsonGeneratorTransform>("Json", json, null)[0]);
        }

        [Theory]
        [InlineData(CsvOutputMode.MultiFileFormat, new[] { "\"OrderID\",\"Customer.Name\",\"Total\"\r\n1001,\"Ada Byron\",120.5", "\"OrderID\",\"Customer.Name\",\"Total\"\r\n1002,\"Alan <Kay>\",99.25" })]
        [InlineData(CsvOutputMode.SingleFileFormat, new[] { "\"OrderID\",\"Customer.Name\",\"Total\"\r\n1001,\"Ada Byron\",120.5\r\n1002,\"Alan <Kay>\",99.25" })]
        public void CsvGenerator_OneDocumentPerRowOrForAll(CsvOutputMode mode, string[] documents)
        {
            Assert.Equal(documents, Generate<CsvGeneratorTransform>("Csv", Orders, null, "Output Mode", mode));
        }

        [Fact]
        public void XmlGenerator_OneDocumentUnderTheRootElement_ShapedByTheLayout_EscapesText()
        {
            Assert.Equal(new[] { "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + NL + "<Orders>" + XmlRows + "</Orders>" },
                Generate<XmlGeneratorTransform>("Xml", Orders, null, "Output Mode", XmlOutputMode.SingleFileFormat, "RootElementName", "Orders"));
        }

        [Fact]
        public void JsonFileDestination_WritesOneDocumentPerRowToTheFile()
        {
            string file = Path.GetTempFileName();
            try
            {
                Assert.Equal(new[] { Ada + NL + Alan + NL }, Generate<JsonFileDestination>("Json", Orders, file, "Overwrite If Exists", true));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void XmlFileDestination_WritesAllRowsIntoOneDocument_ShapedByTheLayout()
        {
            string file = Path.GetTempFileName();
            try
            {
                Assert.Equal(new[] { "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + NL + "<Root>" + XmlRows + "</Root>" },
                    Generate<XmlFileDestination>("Xml", Orders, file, "Overwrite If Exists", true));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
