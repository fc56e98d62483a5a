/*
 * Supplies the SSIS design-time editor for the Redshift cluster task, built on TaskUIBase. The
 * host calls Initialize (or InitializeDebug with connections and variables), then GetView builds a
 * form holding one AmazonRedshiftClusterTaskPage.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using IServiceProvider = System.IServiceProvider;

namespace TelriTor.PowerPack.Task.AmazonRedshiftClusterTask
{
    public class AmazonRedshiftClusterTaskUI : TaskUIBase, IDtsTaskUI
    {
        public AmazonRedshiftClusterTaskUI()
        {

        }

        public ContainerControl GetView()
        {
            return InitView();
        }

        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            // Connections and variables are passed as null here. Only InitializeDebug supplies
            // them.
            InitializeInternal(taskHost, serviceProvider, null, null, A.a.go(144116), false);
        }

        private List<IDTSPage> GetPages()
        {
            return new List<IDTSPage>()
            {
                new AmazonRedshiftClusterTaskPage(this)
            };
        }

        Form InitView(bool forDebugMode=false)
        {
            // This form is larger than the DynamoDB editor: 180 wider and 200 taller than the
            // defaults. For example, 600 by 400 would become 780 by 600.
            return InitForm(this, GetPages, A.a.go(144167), A.a.go(144224), A.a.go(144351), A.a.go(144781), forDebugMode, DefaultWidth + 180, DefaultHeight + 200);
        }

        public Form InitializeDebug(TaskHost host, Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100 meta, IServiceProvider serviceProvider,
            Connections connections, Variables variables)
        {
            // Initialization has to come first, so that InitView builds the debug form from the
            // stored host and collections.
            InitializeInternal(host, serviceProvider, connections, variables, A.a.go(144116), false);
            return InitView(true);
        }

        public void New(IWin32Window parentWindow) { }
        public void Delete(IWin32Window parentWindow) { }
    }
}
