/*
 * Supplies the SSIS design-time editor for the DynamoDB execute task, built on TaskUIBase and
 * implementing IDtsTaskUI and ISupportExamples. The host calls Initialize (or InitializeDebug,
 * which also passes connections and variables), then GetView builds the editor form holding one
 * ExecuteSqlTaskPage. The example support offers a fixed list of sample commands. Each sample can
 * be applied to that page, and the page's own UI can be reloaded through ResetExamples.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.AWS.Storage;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using IServiceProvider = System.IServiceProvider;

namespace TelriTor.PowerPack.Task.AmazonDynamoDbExecuteSqlTask
{
    /// <summary>
    /// Adds ISupportExamples to the usual task UI, so the examples methods below receive the page
    /// object built in GetPages as their untyped ui argument.
    /// </summary>
    public class AmazonDynamoDbExecuteSqlTaskUI : TaskUIBase, IDtsTaskUI, ISupportExamples
    {
        public AmazonDynamoDbExecuteSqlTaskUI()
        {

        }

        /// <summary>
        /// Form derives from ContainerControl, so the form from InitView is returned unchanged,
        /// with the debug flag left at false.
        /// </summary>
        public ContainerControl GetView()
        {
            return InitView();
        }

        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            // Connections and variables go in as null here. InitializeDebug supplies real ones,
            // and it is the only other caller of InitializeInternal.
            InitializeInternal(taskHost, serviceProvider, null, null, A.a.go(144943), false);
        }

        private List<IDTSPage> GetPages()
        {
            // GetPages is handed to InitForm as a delegate rather than called here, so a new page
            // list is built whenever InitForm invokes it.
            return new List<IDTSPage>()
            {
                new ExecuteSqlTaskPage(this)
            };
        }

        Form InitView(bool forDebugMode=false)
        {
            // Widens the editor by 100 and raises its height by 35 beyond DefaultWidth and
            // DefaultHeight. For example, a default of 600 by 400 would give a 700 by 435 form.
            return InitForm(this, GetPages, A.a.go(145000), A.a.go(145063), A.a.go(145197), A.a.go(145611), forDebugMode, DefaultWidth + 100, DefaultHeight + 35);
        }

        /// <summary>
        /// InitializeInternal has to run before InitView, because the form is built only after the
        /// host, services, connections and variables have been stored.
        /// </summary>
        public Form InitializeDebug(TaskHost host, Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100 meta, IServiceProvider serviceProvider,
            Connections connections, Variables variables)
        {
            InitializeInternal(host, serviceProvider, connections, variables, A.a.go(144943), false);
            return InitView(true);
        }

        /// <summary>
        /// New and Delete are empty, so creating or deleting the task needs no extra work from this
        /// UI.
        /// </summary>
        public void New(IWin32Window parentWindow) { }
        public void Delete(IWin32Window parentWindow) { }

        /// <summary>
        /// Restores the page from its stored settings by calling LoadUI, which discards any example
        /// text the user applied but did not save.
        /// </summary>
        public void ResetExamples(object ui)
        {
           // A direct cast is used here, so an argument that is not an ExecuteSqlTaskPage throws
           // InvalidCastException before LoadUI is reached.
           var ui2=(ExecuteSqlTaskPage)ui;
           ui2.LoadUI();
        }
        public List<ExampleInfo> GetExamples(object ui)
        {
            // Each UISetter lambda below captures ui2, so every setter writes into this same page
            // instance.
            var ui2 = ui as ExecuteSqlTaskPage;
            // Builds 20 entries. Each one formats a title with its DynamoDbCommandType, takes the
            // sample text from a DynamoDbExamples method, adds a description string, and sets a
            // UISetter that calls the same method again and passes the result to SetExample.
            // Several command types get more than one sample: TableToMetaDataWithStats has four,
            // and UpdateTable, UpdateRecord, SelectQuery and CreateTable have two each.
            // ExTableCreate also serves CreateTableIfNotExists, and ExTableDrop also serves
            // DropTableIfExists.
            return new List<ExampleInfo>()
            {
                new ExampleInfo(string.Format(A.a.go(145779), DynamoDbCommandType.CreateTable),
                    DynamoDbExamples.ExTableCreate(), A.a.go(145826)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExTableCreate()); }},

                 new ExampleInfo(string.Format(A.a.go(146482), DynamoDbCommandType.CreateTable),
                     DynamoDbExamples.ExTableCreateWithLocalSecondaryIndex(), A.a.go(145826)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExTableCreateWithLocalSecondaryIndex()); }},

                 new ExampleInfo(string.Format(A.a.go(146583), DynamoDbCommandType.CreateTableIfNotExists),
                     DynamoDbExamples.ExTableCreate(), A.a.go(146660)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExTableCreate()); }},

                 new ExampleInfo(string.Format(A.a.go(147460), DynamoDbCommandType.UpdateTable),
                     DynamoDbExamples.ExUpdateTableThroughput(), A.a.go(147559)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExUpdateTableThroughput()); }},

                 new ExampleInfo(string.Format(A.a.go(148025), DynamoDbCommandType.UpdateTable),
                     DynamoDbExamples.ExUpdateTableGlobalSecondaryIndex(), A.a.go(148120)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExUpdateTableGlobalSecondaryIndex()); }},

                 new ExampleInfo(string.Format(A.a.go(148578), DynamoDbCommandType.DropTable), DynamoDbExamples.ExTableDrop(),
                    A.a.go(148617)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExTableDrop()); }},

                 new ExampleInfo(string.Format(A.a.go(149251), DynamoDbCommandType.DropTableIfExists), DynamoDbExamples.ExTableDrop(),
                    A.a.go(149314)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExTableDrop()); }},

                 new ExampleInfo(string.Format(A.a.go(150108), DynamoDbCommandType.Custom), DynamoDbExamples.ExTableList(),
                    A.a.go(150145)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExTableList()); }},

                 new ExampleInfo(string.Format(A.a.go(150403), DynamoDbCommandType.TableToMetaDataWithStats), DynamoDbExamples.ExGetTableInfo(),
                    A.a.go(150482)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExGetTableInfo()); }},
                 new ExampleInfo(string.Format(A.a.go(150800), DynamoDbCommandType.TableToMetaDataWithStats), DynamoDbExamples.ExGetTableInfo_Count(),
                    A.a.go(150885)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExGetTableInfo_Count()); }},
                 new ExampleInfo(string.Format(A.a.go(151361), DynamoDbCommandType.TableToMetaDataWithStats), DynamoDbExamples.ExGetTableInfo_TableSize(),
                    A.a.go(151454)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExGetTableInfo_TableSize()); }},
                 new ExampleInfo(string.Format(A.a.go(151928), DynamoDbCommandType.TableToMetaDataWithStats), DynamoDbExamples.ExGetTableInfo_IndexSize(),
                    A.a.go(152021)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExGetTableInfo_IndexSize()); }},

                 new ExampleInfo(string.Format(A.a.go(152483), DynamoDbCommandType.InsertRecord), DynamoDbExamples.ExPutItem(),
                    A.a.go(152566)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExPutItem()); }},

                 new ExampleInfo(string.Format(A.a.go(152870), DynamoDbCommandType.DeleteRecord),
                    DynamoDbExamples.ExDeleteItem(), A.a.go(152959)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExDeleteItem()); }},

                 new ExampleInfo(string.Format(A.a.go(153269), DynamoDbCommandType.UpdateRecord),
                     DynamoDbExamples.ExUpdateItem(), A.a.go(153376)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExUpdateItem()); }},

                 new ExampleInfo(string.Format(A.a.go(153646), DynamoDbCommandType.UpdateRecord),
                     DynamoDbExamples.ExUpdateItemWithReservedWord(), A.a.go(153771)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExUpdateItemWithReservedWord()); }},

                 new ExampleInfo(string.Format(A.a.go(154143), DynamoDbCommandType.BatchInsertRecords),
                     DynamoDbExamples.ExBatchInsertRecords(), A.a.go(154222)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExBatchInsertRecords()); }},
                 new ExampleInfo(string.Format(A.a.go(154464), DynamoDbCommandType.BatchDeleteRecords),
                     DynamoDbExamples.ExBatchDeleteRecords(), A.a.go(154543)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExBatchDeleteRecords()); }},

                 new ExampleInfo(string.Format(A.a.go(154965), DynamoDbCommandType.SelectQuery),
                     DynamoDbExamples.ExQueryInScanMode(), A.a.go(155040)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExQueryInScanMode()); }},
                 new ExampleInfo(string.Format(A.a.go(155720), DynamoDbCommandType.SelectQuery), DynamoDbExamples.ExQueryInQueryMode(),
                    A.a.go(155797)){UISetter = () => { ui2.SetExample(DynamoDbExamples.ExQueryInQueryMode()); }},
            };
        }
    }
}
