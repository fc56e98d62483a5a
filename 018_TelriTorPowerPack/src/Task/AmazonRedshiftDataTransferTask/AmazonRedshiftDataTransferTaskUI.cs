/*
 * Provides the design-time editor for the Redshift transfer task. Initialize and InitializeDebug
 * both pass the task host and service provider to the inherited InitializeInternal. Initialize
 * passes null connections and variables. InitializeDebug passes real ones and returns the built
 * form at once.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using A;

namespace TelriTor.PowerPack.Task.AmazonRedshiftDataTransferTask
{
    public class AmazonRedshiftDataTransferTaskUI : TaskUIBase, IDtsTaskUI
    {
        public AmazonRedshiftDataTransferTaskUI()
        {
        }

        public ContainerControl GetView()
        {
            return GetView(false);
        }

        public void Initialize(TaskHost taskHost, System.IServiceProvider serviceProvider)
        {
            InitializeInternal(taskHost, serviceProvider, null, null, a.go(135556), false);
        }

        /// <summary>
        /// Passed to InitForm as a delegate rather than a list. Each call builds one new page bound
        /// to this UI object.
        /// </summary>
        List<IDTSPage> Pages()
        {
            return new List<IDTSPage>
            {
                 new AmazonRedshiftDataTransferTaskPage(this),
            };
        }

        Form GetView(bool d)
        {
            // The form is 200 wider and 250 taller than the base defaults. d is true only on the
            // InitializeDebug path.
            return InitForm(this, Pages, a.go(135617), a.go(135684), a.go(135822), a.go(136088), d, DefaultWidth + 200, DefaultHeight + 250);
        }

        public Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(host, serviceProvider, connections, variables, a.go(135556), false);
            return GetView(true);
        }

        /// <summary>
        /// New and Delete have no task-specific work.
        /// </summary>
        public void New(IWin32Window parentWindow)
        {
        }

        public void Delete(IWin32Window parentWindow)
        {
        }
    }
}
