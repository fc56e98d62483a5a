using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Adapter.TrashDestination;
using Xunit;

namespace TelriTor.Tests.Host
{
    /// <summary>
    /// Runs the host's edit command in-process on a flow file and checks what the component editor
    /// receives.
    /// </summary>
    public class EditTests
    {
        [Fact]
        public void EditOfAComponent_RunsItsEditorOnTheFlowsMetadata_AndPrintsThePropertiesSavedOnOk()
        {
            string json = Path.GetTempFileName(), flow = Path.GetTempFileName();
            File.WriteAllText(json, "{ \"Orders\": [ { \"OrderID\": 1001, \"Total\": 120.5 } ] }");
            // The flow gives the editor a connection, a variable and an upstream JSON source, so
            // each can be checked on the editor's side.
            File.WriteAllText(flow, "<Flow><Connections><Connection Name='Out' CreationName='FILE' ConnectionString='out.csv' /></Connections>" +
                "<Variables><Variable Name='User::Top' Type='Int32' Value='5' /></Variables>" +
                "<Component Name='Src' ComponentClassID='TelriTor.PowerPack.Adapter.JsonSource.JsonSource'><Property Name='AccessMode'>DirectPath</Property>" +
                "<Property Name='DirectPath'>" + json + "</Property><Property Name='Filter'>$.Orders[*]</Property></Component>" +
                "<Component Name='Trash' ComponentClassID='" + typeof(EditedTrash).AssemblyQualifiedName + "' /><Path From='Src' To='Trash' /></Flow>");
            var output = new StringWriter();
            var console = Console.Out;
            // Console is process-wide. Output is captured here and restored in finally, so a
            // throwing Main leaves no redirection behind.
            Console.SetOut(output);
            try
            {
                // The arguments are the command, the component type, the flow file and the
                // component name to edit; 0 means success.
                Assert.Equal(0, TelriTor.Host.Program.Main(new[] { "edit", typeof(EditedTrash).AssemblyQualifiedName, flow, "Trash" }));
            }
            finally
            {
                Console.SetOut(console);
                File.Delete(json);
                File.Delete(flow);
            }

            // The host creates the editor itself from UITypeName, so the test can only reach it
            // through the static Last.
            var ui = RecordingUI.Last;
            Assert.Equal("Trash", ui.Meta.Name);
            // The input columns come from the source's output: the JSON fields plus a File Name
            // column.
            Assert.Equal(new[] { "OrderID", "Total", "File Name" }, ui.Meta.InputCollection[0].InputColumnCollection.Cast<IDTSInputColumn100>().Select(c => c.Name).ToArray());
            Assert.NotNull(ui.Services.GetService(typeof(IDtsConnectionService)));
            Assert.Equal(5, ui.Variables["User::Top"].Value);
            Assert.Equal("out.csv", ui.Connections["Out"].ConnectionString);
            // The property set inside Edit is printed, which shows it was saved on OK.
            Assert.Contains("Save Data To File = True", output.ToString());
        }

        /// <summary>
        /// A nested type is named as Outer+Nested followed by its assembly.
        /// </summary>
        [DtsPipelineComponent(UITypeName = "TelriTor.Tests.Host.EditTests+RecordingUI, TelriTor.Tests", ComponentType = ComponentType.DestinationAdapter)]
        public class EditedTrash : TrashDestination
        {
        }

        /// <summary>
        /// A component editor that keeps what the designer hands it and turns one setting on.
        /// </summary>
        public class RecordingUI : IDtsComponentUI
        {
            public static RecordingUI Last;
            public IDTSComponentMetaData100 Meta;
            public IServiceProvider Services;
            public Variables Variables;
            public Connections Connections;

            public void Initialize(IDTSComponentMetaData100 dtsComponentMetadata, IServiceProvider serviceProvider)
            {
                Last = this;
                Meta = dtsComponentMetadata;
                Services = serviceProvider;
            }

            public bool Edit(IWin32Window parentWindow, Variables variables, Connections connections)
            {
                Variables = variables;
                Connections = connections;
                Meta.CustomPropertyCollection["Save Data To File"].Value = true;
                // Returning true reports OK, so the host saves and prints the properties.
                return true;
            }
        }
    }
}
