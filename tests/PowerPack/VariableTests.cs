using System;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.PowerPack.Common;
using Xunit;

namespace TelriTor.Tests.PowerPack
{
    public class VariableTests
    {
        [Theory]
        [InlineData(0, "42", 42)]
        [InlineData(0d, "1.5", 1.5)]
        [InlineData(false, "True", true)]
        [InlineData("", 12, "12")]
        public void SetVariable_ConvertsToTheVariablesTypeThroughTheDispenser(object initial, object written, object expected)
        {
            var vars = new Variables();
            vars.Add("V", false, "User", initial);
            var disp = new VariableDispenser(vars);

            SsisHelper.SetVariable(disp, "User::V", written);

            Assert.Equal(expected, SsisHelper.ReadVariable(disp, "User::V"));
        }

        [Fact]
        public void ReadAndSetVariable_RefuseAVariableThePackageLacks()
        {
            var disp = new VariableDispenser(new Variables());

            Assert.Contains("User::Nope Not Found", Assert.Throws<Exception>(() => SsisHelper.ReadVariable(disp, "User::Nope")).Message);
            Assert.Contains("User::Nope Not Found", Assert.Throws<Exception>(() => SsisHelper.SetVariable(disp, "User::Nope", 1)).Message);
        }

        [Fact]
        public void InputColumnInfoFromPlaceholders_GivesEachColumnsNameAndLineageId()
        {
            var cols = SsisHelper.GetInputColumnInfoFromPlaceholders(new System.Collections.Generic.Dictionary<string, string>
            {
                { "{COLUMN:Order_Id_12}", "" },
                { "{COLUMN:Amount_-42}", "" }
            });

            Assert.Equal(new[] { "Order_Id=12", "Amount=-42" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(cols, c => c.Name + "=" + c.LineageId)));
        }

        // A DT_TEXT column's text is held in the ANSI code page its columns are given; accented
        // characters read back as they were.
        [Fact]
        public void BufferValue_ReadsDtTextInItsCodePage()
        {
            var buffer = new PipelineBuffer(new[] { DataType.DT_TEXT });
            buffer.AddRow();
            buffer.AddBlobData(0, System.Text.Encoding.GetEncoding(TelriTor.Common.StringHelper.GetDefaultCodePage()).GetBytes("Café Zürich"));

            Assert.Equal("Café Zürich", SsisHelper.GetBufferValue(DataType.DT_TEXT, 0, buffer, false));
        }
    }
}
