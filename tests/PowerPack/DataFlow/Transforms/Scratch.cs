using System;
using System.Linq;
using System.Reflection;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Transform.GeneratorTransform;
using TelriTor.PowerPack.Transform.JsonGeneratorTransform;
using Xunit;
using Xunit.Abstractions;

namespace TelriTor.Tests.PowerPack.DataFlow.Transforms
{
    public class Scratch
    {
        readonly ITestOutputHelper _out;
        public Scratch(ITestOutputHelper o) { _out = o; }
        const string Orders = "{ \"Store\": \"North\", \"Orders\": [ { \"OrderID\": 1001, \"Customer\": { \"Name\": \"Ada Byron\" }, \"Total\": 120.5 }, { \"OrderID\": 1002, \"Customer\": { \"Name\": \"Alan Kay\" }, \"Total\": 99.25 } ] }";

        static void Inv(object t, Type type, string m, params object[] a)
        {
            var mi = type.GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).First(x => x.Name == m && x.GetParameters().Length == a.Length);
            try { mi.Invoke(t, a); } catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        [Fact]
        public void Gen()
        {
            var flow = new FlowHarness();
            var source = flow.Add<JsonSource>("Source", "AccessMode", FileValueAccessMode.DirectValue, "DirectValue", Orders, "Filter", "$.Orders[*]");
            var gen = flow.Add<JsonGeneratorTransform>("Gen");
            flow.Connect(source, gen);
            var input = gen.ComponentMetaData.InputCollection[0];
            gen.ComponentMetaData.CustomPropertyCollection["Layout"].Value = "<root><Dataset TableName='Orders' IsMain='True' ReadFromInput='True' InputId='" + input.ID + "' /><Mapping InputTo='OrderID' OutputAs='id' /><Mapping InputTo='Customer.Name' OutputAs='name' /></root>";
            _out.WriteLine("inputs " + gen.ComponentMetaData.InputCollection.Count + " validate " + gen.Validate());
            foreach (var e in flow.Events.Errors) _out.WriteLine("ERR " + e);
            var buffer = flow.Prime(source);
            var bm = (DtsBufferManager)source.BufferManager;
            Inv(gen, typeof(PipelineComponentBase), "LoadInputCols", null, false);
            Inv(gen, typeof(PipelineComponentBase), "LoadOutputCols", new object[] { null });
            Inv(gen, typeof(GeneratorTransformBase), "ResetData");
            Inv(gen, typeof(GeneratorTransformBase), "LoadInitValidate");
            var output = gen.ComponentMetaData.OutputCollection[0];
            var ob = bm.CreateBuffer(output.Buffer);
            gen.PrimeOutput(1, new[] { output.ID }, new[] { ob });
            buffer.CurrentRow = -1;
            gen.ProcessInput(input.ID, buffer);
            foreach (var r in FlowHarness.Rows(output, ob, bm)) _out.WriteLine(string.Join(" | ", r.Select(kv => kv.Key + "=" + (kv.Value is BlobColumn b ? System.Text.Encoding.Unicode.GetString(b.GetBlobData(0, (int)b.Length)) : kv.Value))));
        }
    }
}
