/*
 * Builds the two editor pages of a CRM source component: a property page and an output columns
 * page. The property page receives this class's table-listing and preview methods as callbacks.
 * The columns page is wired to the property page's dirty flag and column providers, so the two
 * pages share state through that page. Both callbacks look up a connection manager by name,
 * acquire its connection and reject anything that is not an ICrmConnection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Crm;
using TelriTor.PowerPack.Common;
using TelriTor.PowerPack.Controls;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
namespace TelriTor.PowerPack.CrmData
{
    public class CrmSourceUIBase<TAccessMode>:ComponentUIBase where TAccessMode:struct
    {
        public CrmSourceUIBase()
        {
        }

        /// <summary>
        /// The settings are copied onto the property page argument, and the optional ones default
        /// to false or null. The returned list always holds the property page first and the columns
        /// page second.
        /// </summary>
        protected List<TelriTor.PowerPack.Controls.IDTSPage> GetPages(string connTypes,TAccessMode defaultAccessMode,int defaultBatchSize,bool xmlBasedQuery,bool delayedDateParsing=false,Func<string,string> insertColFun=null,Func<CrmDataRequest> requestInstanceFunction=null)
        {
            TelriTor.PowerPack.Controls.CrmSourcePropertyPage<TAccessMode> crmSourcePropertyPage = new TelriTor.PowerPack.Controls.CrmSourcePropertyPage<TAccessMode>(this,new CrmSourcePropertyPageArg<TAccessMode>(new Func<string,List<string>>(this.GetTables),new Func<TelriTor.PowerPack.Controls.CrmDataFetchSettings,DataTable>(this.GetPreviewData))
                        {
                            ConnTypes=connTypes,DefaultAccessMode=defaultAccessMode,DefaultBatchSize=defaultBatchSize,XmlBasedQuery=xmlBasedQuery,
                    DelayedDateParsing=delayedDateParsing,GetInsertColumnFunction=insertColFun,GetCrmRequestInstanceFunction=requestInstanceFunction
                        });
            // The columns page reads and sets the property page's dirty flag and asks that page
            // for external and output columns. It therefore depends on the property page built
            // just above.
            TelriTor.PowerPack.Controls.ColumnsEditPage columnsEditPage=new TelriTor.PowerPack.Controls.ColumnsEditPage(this,new TelriTor.PowerPack.Controls.ColumnsEditPageArgs(new Func<bool>(crmSourcePropertyPage.GetDirtyFlag),new Action<bool>(crmSourcePropertyPage.SetDirtyFlag))
                                                      {
                PopulateExternalColumns=new Func<TelriTor.PowerPack.Controls.ComponentInfo,bool>(crmSourcePropertyPage.ProvideExternalColumns),
                PopulateOutputColumns=new Action<TelriTor.PowerPack.Controls.ComponentInfo>(crmSourcePropertyPage.ProvideOutputColumns),
                SupportAddNewColumn=true
            },"Output Columns");
            return new List<TelriTor.PowerPack.Controls.IDTSPage>()
            {
            crmSourcePropertyPage,
            columnsEditPage
            };
        }

        private DataTable GetPreviewData(TelriTor.PowerPack.Controls.CrmDataFetchSettings args)
        {
            string connectionName=args.ConnectionName;
            // A connection of any other type becomes null through the "as" cast and is rejected on
            // the next line.
            ICrmConnection icrmConnection=this.GetConnectionManager(connectionName).AcquireConnection(null) as ICrmConnection;
            if (icrmConnection == null)
            {
                throw new System.ArgumentNullException("Base connection not available");
            }
            DataTable result=icrmConnection.GetCrmDataTable(args.RequestInfo);
            // Tags the table with the request's raw text under the key "raw" before it goes back
            // to the property page.
            DataHelper.SetExtendedPropForDataColumn(result,"raw",args.RawData,0,true);
            return result;
        }

        private List<string> GetTables(string connectionName)
        {
            ICrmConnection icrmConnection=this.GetConnectionManager(connectionName).AcquireConnection(null) as ICrmConnection;
            if (icrmConnection == null)
            {
                throw new System.ArgumentNullException("Base connection not available");
            }
            // The cast requires the CRM connection to implement ISupportMetadataQuery; otherwise
            // it throws InvalidCastException.
            return ((ISupportMetadataQuery)icrmConnection).GetTables();
        }
    }
}
