using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Transform.TemplateTransform;
using Xunit;

namespace TelriTor.Tests.PowerPack.DataFlow.Transforms
{
    public class TemplateTransformTests
    {
        [Fact]
        public void EachRow_GetsTheTemplateWithItsColumnsAndTheVariables_NullAsEmpty()
        {
            const string orders = "{ \"Orders\": [ { \"OrderID\": 1001, \"Name\": \"Ada\" }, { \"OrderID\": 1002, \"Name\": null } ] }";
            var flow = new FlowHarness();
            flow.Variables.Add("Store", false, "User", "North");
            var source = flow.Add<JsonSource>("Source", "AccessMode", FileValueAccessMode.DirectValue, "DirectValue", orders, "Filter", "$.Orders[*]");
            var template = flow.Add<TemplateTransform>("Template", "TemplateText", "<o id=\"<%OrderID%>\" store=\"{{User::Store}}\"><%Name%></o>");
            flow.Connect(source, template);
            Assert.Equal(DTSValidationStatus.VS_ISVALID, template.Validate());

            // The template's PrepareExecute is called by name once the source is primed and before
            // the rows pass through the template.
            var buffer = flow.Run(template, flow.Prime(source), () => FlowHarness.Invoke(template, typeof(TemplateTransform), "PrepareExecute"));

            // The second order's null Name gives an empty element body, and User::Store is filled
            // in on both rows.
            Assert.Equal(new[] { "<o id=\"1001\" store=\"North\">Ada</o>", "<o id=\"1002\" store=\"North\"></o>" },
                flow.Texts(template.ComponentMetaData.OutputCollection[0], buffer, "TemplateOutput"));
        }
    }
}
