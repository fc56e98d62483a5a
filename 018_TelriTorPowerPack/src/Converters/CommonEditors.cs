/*
 * Property-grid converters that fill a drop-down with names read live from a component's
 * connection. ListEditorBase does all the work; its four empty subclasses only decide, through
 * `this is` tests in GetStuff, whether queues, tables, write-capable tables or key columns are
 * listed. The list comes from the connection manager bound to the component's first runtime
 * connection, acquired anew on each drop-down. Any failure is shown to the user and yields an
 * empty list.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System.Globalization;
using TelriTor.Common.UI.Controls;
using TelriTor.Common.UI;
using TelriTor.Common;
using System.Collections;
using TelriTor.PowerPack.Common;
using TelriTor.Common.Data.Queue;
using TelriTor.Common.Connectivity;
using TelriTor.PowerPack.Attributes;


namespace TelriTor.PowerPack.Converters
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    public class QueueEditor : ListEditorBase
    {
    }
    public class TableWriteEditor : ListEditorBase  //Table or View which support insert/update/delete/merge
    {
    }
    public class TableEditor : ListEditorBase
    {
    }
    public class KeyColumnsEditor : ListEditorBase
    {
    }

    /// <summary>
    /// When used directly, no branch in GetStuff matches, so the list is always empty.
    /// </summary>
    public class ListEditorBase : System.ComponentModel.TypeConverter
    {
        public ListEditorBase()
        {
        }

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            return true;
        }

        /// <summary>
        /// Converts the picked value to the edited property's type, so "5" for an Int32 property
        /// gives 5. Values that Convert.ChangeType cannot handle throw. This needs a context with a
        /// PropertyDescriptor.
        /// </summary>
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            return System.Convert.ChangeType(value, context.PropertyDescriptor.PropertyType.UnderlyingSystemType, culture);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(GetStuff(context));

        }

        /// <summary>
        /// Returning true makes the grid offer a fixed drop-down list rather than an editable text
        /// box.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        private object[] GetStuff(ITypeDescriptorContext context)
        {
            ArrayList vars = new ArrayList();

            using (var bm = new BWWaitCursor()) //Set WAIT cursor on
            {
                try
                {
                    var helper = (DTSComponentHelper.PipelineComponentHelper)DTSComponentHelper.GetComponentHelper(context);

                    IDTSComponentMetaData100 dtsComp = (IDTSComponentMetaData100)ValidationHelper.CheckNotNull(helper.PropertyDescriptor_GetInstance(null), "helper.Component");
                    // Only the first runtime connection is consulted. A component without one
                    // fails here and ends in the catch below.
                    IDTSRuntimeConnection100 runConn = dtsComp.RuntimeConnectionCollection[0];

                    // Looks the manager up by ID among the package's connections, obtained from
                    // the designer's connection service.
                    ConnectionManager cm = ((IDtsConnectionService)helper.ServiceProvider.GetService(typeof(IDtsConnectionService))).GetConnections()[runConn.ConnectionManagerID];

                    object o = null;

                    try
                    {
                        TelriTor.Common.UI.UIHelper.ShowLoading();
                        // Passing null acquires the connection outside any transaction.
                        o = cm.AcquireConnection(null);


                        if (this is QueueEditor)
                        {
                            IQueueConnection q = o as IQueueConnection;
                            if (q != null)
                            {
                                vars = new ArrayList(q.GetQueueList());
                            }
                        }


                        // Checks run in the order ISupportTableList, ISupportMetadataQuery,
                        // IDbConnection, and the first interface the connection implements decides
                        // the source. A TableWriteEditor on an ISupportTableList connection
                        // therefore gets the full GetTables list.
                        if (this is TableEditor || this is TableWriteEditor)
                        {
                            ISupportTableList tblConn = o as ISupportTableList;
                            if (tblConn != null)
                                vars = tblConn.GetTables();
                            else
                            {
                                ISupportMetadataQuery metaQConn = o as ISupportMetadataQuery;
                                if (metaQConn != null)
                                {
                                    if (this is TableWriteEditor)
                                    {
                                        // On this path the connection must also implement
                                        // ISupportTableWriteList; otherwise the null cast result
                                        // throws and the catch shows the error.
                                        vars = new ArrayList((o as ISupportTableWriteList).GetTablesWithWriteSupport());
                                    }
                                    else
                                    {
                                        vars = new ArrayList(metaQConn.GetTables());
                                    }
                                }
                                else
                                {
                                    IDbConnection dbConn = o as IDbConnection;
                                    if (dbConn != null)
                                        vars = new ArrayList(DataHelper.GetTables(null, null, dbConn, false, true, true, false));
                                }
                            }
                        }
                        else if (this is KeyColumnsEditor)
                        {
                            ISupportMetadataQuery conn = o as ISupportMetadataQuery;
                            if (conn != null)
                            {
                                // A missing TableOrViewName property, or a value that is not a
                                // string, sends an empty table name to GetKeyFields.
                                IDTSCustomProperty100 tblProp = SsisHelper.GetCustPropFromCollection(dtsComp.CustomPropertyCollection, "TableOrViewName");
                                string tblName = tblProp == null ? string.Empty : tblProp.Value as string;
                                vars = new ArrayList(conn.GetKeyFields(tblName));
                            }
                        }
                    }
                    finally
                    {
                        // Runs even when a branch throws, so the loading indicator shown above is
                        // always hidden.
                        TelriTor.Common.UI.UIHelper.HideLoading();
                    }
                }
                catch (Exception ex)
                {
                    UIHelper.ShowException(ex, this);
                }
            }

            return vars.ToArray();
        }

    }

}
