/*
 * Builds the property page and output columns page for a SQL data or queue source component, and
 * supplies the table-listing and preview callbacks those pages use. A flag set in GetPages decides
 * whether the callbacks treat the connection as an IQueueConnection or an ISqlDataConnection.
 * GetPages must therefore run before either callback is used. The columns page shares the property
 * page's dirty flag and column providers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Data.Queue;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
namespace TelriTor.PowerPack.SqlData
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    public class SqlDataSourceUIBase:ComponentUIBase
    {
        /// <summary>
        /// This flag is assigned only in GetPages. It stays false until then, so earlier callback
        /// calls take the SQL data path.
        /// </summary>
        private bool IsQueueUI;

        public SqlDataSourceUIBase()
        {
        }

        /// <summary>
        /// Setting queue to true puts both the property page and this class's callbacks into queue
        /// mode. defaultMaxScanRows, which is 300 unless given, becomes the columns page's default
        /// scan row count.
        /// </summary>
        protected List<TelriTor.PowerPack.Controls.IDTSPage> GetPages(string connTypes,SqlDataAccessMode defaultAccessMode,int defaultBatchSize,bool xmlBasedQuery,bool queue=false,bool supportBatchSize=true,string modes=null,int defaultMaxScanRows=300)
        {
            // Stored before the pages are built so that later GetTables and GetPreviewData calls
            // follow the same mode as the pages.
            this.IsQueueUI=queue;
            TelriTor.PowerPack.Controls.SqlDataSourcePropertyPage sqlDataSourcePropertyPage=new TelriTor.PowerPack.Controls.SqlDataSourcePropertyPage(this,new TelriTor.PowerPack.Controls.SqlDataSourcePropertyPageArg(new Func<string,List<string>>(this.GetTables),new Func<SqlDataFetchSettings,DataTable>(this.GetPreviewData),false
                                                                   )
                                                               {
                IsQueueUI=queue,ConnTypes=connTypes,DefaultAccessMode=defaultAccessMode,DefaultBatchSize=defaultBatchSize,
                SupportBatchSize=supportBatchSize,Modes=modes
            });
            // Wired to the property page's dirty flag and column providers, so edits on either
            // page affect the same state.
            TelriTor.PowerPack.Controls.ColumnsEditPage columnsEditPage=new TelriTor.PowerPack.Controls.ColumnsEditPage(this,new TelriTor.PowerPack.Controls.ColumnsEditPageArgs(new Func<bool>(sqlDataSourcePropertyPage.GetDirtyFlag),new Action<bool>(sqlDataSourcePropertyPage.SetDirtyFlag))
                                                      {
                PopulateExternalColumns=new Func<TelriTor.PowerPack.Controls.ComponentInfo,bool>(sqlDataSourcePropertyPage.ProvideExternalColumns),
                PopulateOutputColumns=new Action<TelriTor.PowerPack.Controls.ComponentInfo>(sqlDataSourcePropertyPage.ProvideOutputColumns),
                SupportAddNewColumn=true,
                DefaultScanRow=defaultMaxScanRows
            },"Output Columns");
            return new List<TelriTor.PowerPack.Controls.IDTSPage>()
            {
            sqlDataSourcePropertyPage,
            columnsEditPage
            };
        }

        protected DataTable GetPreviewData(SqlDataFetchSettings args)
        {
            string connectionName=args.ConnectionName;
            ConnectionManager connectionManager=this.GetConnectionManager(connectionName);
            DataTable result;
            // In queue mode the connection must be an IQueueConnection, and otherwise an
            // ISqlDataConnection. Any other type throws, and both paths pass the same RequestInfo.
            if (this.IsQueueUI)
            {
                IQueueConnection queueConnection=connectionManager.AcquireConnection(null) as IQueueConnection;
                if (queueConnection == null)
                {
                    throw new System.ArgumentNullException("Base connection not available");
                }
                result=queueConnection.GetDataTable(args.RequestInfo);
            } else
            {
                ISqlDataConnection sqlDataConnection=connectionManager.AcquireConnection(null) as ISqlDataConnection;
                if (sqlDataConnection == null)
                {
                    throw new System.ArgumentNullException("Base connection not available");
                }
                result=sqlDataConnection.GetDataTable(args.RequestInfo);
            }
            // Runs on both paths and tags the table with RawData under the key "raw".
            DataHelper.SetExtendedPropForDataColumn(result,"raw",args.RawData,0,true);
            return result;
        }

        /// <summary>
        /// The name is resolved to a connection manager on every call, so a changed connection name
        /// in the page takes effect on the next listing.
        /// </summary>
        protected List<string> GetTables(string connName)
        {
            ConnectionManager connectionManager=this.GetConnectionManager(connName);
            // In queue mode the returned list holds queue names instead of tables.
            if (this.IsQueueUI)
            {
                IQueueConnection queueConnection=connectionManager.AcquireConnection(null) as IQueueConnection;
                if (queueConnection == null)
                {
                    throw new System.ArgumentNullException("Base connection not available");
                }
                return queueConnection.GetQueueList();
            }
            ISqlDataConnection sqlDataConnection=connectionManager.AcquireConnection(null) as ISqlDataConnection;
            if (sqlDataConnection == null)
            {
                throw new System.ArgumentNullException("Base connection not available");
            }
            // Views are listed together with tables. The cast requires the SQL connection to
            // implement ISupportMetadataQuery; otherwise it throws InvalidCastException.
            return ((ISupportMetadataQuery)sqlDataConnection).GetTablesAndViews();
        }
    }
}
