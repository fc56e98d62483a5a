/*
 * Gives the PostgreSQL execute SQL task its editor window and one example query. Initialize and
 * InitializeDebug pass the host and services to the base; the debug variant also passes
 * connections and variables. Edit(bool) then builds the form through InitForm from a factory that
 * yields one ExecuteSqlTaskPage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.Common;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;

namespace TelriTor.PowerPack.Task.PostgreSqlExecuteSqlTask
{
    /// <summary>
    /// Provides an SSIS task with a graphical user interface (GUI).
    /// </summary>
    [CLSCompliant(false)]
    public class PostgreSqlExecuteSqlTaskUI : TaskUIBase, IDtsTaskUI, ISupportExamples
    {
        public PostgreSqlExecuteSqlTaskUI()
            : base()
        { }

        public System.Windows.Forms.ContainerControl GetView()
        {
            return Edit(false);
        }

        /// <summary>
        /// Connections and variables stay null outside InitializeDebug.
        /// </summary>
        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            InitializeInternal(taskHost, serviceProvider, null, null, "PostgreSQL Execute SQL Task", false);
        }

        List<IDTSPage> Edit()
        {
            List<IDTSPage> pages = new List<IDTSPage> { new ExecuteSqlTaskPage(this) };
            return pages;
        }

        /// <summary>
        /// The window is 100 wider and 35 taller than the base defaults.
        /// </summary>
        Form Edit(bool isDebug)
        {
            return InitForm(this, () => Edit(), "ExecuteSqlTask-original", "PostgreSQL Execute SQL Task", "PostgreSqlExecuteSqlTaskUI", "PostgreSQL_400.png", isDebug, DefaultWidth + 100, DefaultHeight + 35);
        }

        public System.Windows.Forms.Form InitializeDebug(TaskHost host, IDTSComponentMetaData100 meta, IServiceProvider serviceProvider, Connections connections, Variables variables)
        {
            InitializeInternal(host, serviceProvider, connections, variables, "PostgreSQL Execute SQL Task", false);
            return Edit(true);
        }

        /// <summary>
        /// New and Delete are empty, so adding or removing the task triggers no UI work.
        /// </summary>
        public void New(System.Windows.Forms.IWin32Window parentWindow)
        {
        }

        public void Delete(System.Windows.Forms.IWin32Window parentWindow)
        {
        }


        /// <summary>
        /// Reloads the page's controls from the task. The argument must be an ExecuteSqlTaskPage,
        /// or the cast throws.
        /// </summary>
        public void ResetExamples(object ui)
        {
            ((ExecuteSqlTaskPage)ui).LoadUI();
        }

        public List<ExampleInfo> GetExamples(object ui)
        {
            return new List<ExampleInfo>
            {
                new ExampleInfo("Read Users As Dynamic Object",_1_select_all_sql_sq_qtype_recordset_userpropertyname_my_data_csv_store_csv_path_Path,"PostgreSqlExecuteSqlTask_001.png")
            };
        }



        /// <summary>
        /// Example body: a select statement, then tag lines setting qtype to recordset,
        /// userpropertyname to My Data, store to csv and csv_path to Path.
        /// </summary>
        string _1_select_all_sql_sq_qtype_recordset_userpropertyname_my_data_csv_store_csv_path_Path=@"select * from susers //sq>

<qtype>recordset</qtype>

<userpropertyname>My Data</userpropertyname>

<store>csv</store>

<csv_path>Path</csv_path>";

    }
}
