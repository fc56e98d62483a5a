/*
 * Bundles connection settings and delegate callbacks that list tables and build preview
 * DataTables, so a caller can hand data-source behavior over as one object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.XPath;
using Microsoft.SqlServer.Dts.Runtime.Design;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.PowerPack.Adapter.OData;
using DataTable = System.Data.DataTable;


namespace TelriTor.PowerPack.Controls
{
    public class NoSQLConnectionPropertyPageArg
    {
        public bool JsonSupport;
        public string ConnTypes;
        /// <summary>
        /// Starts as true unless a caller sets it to false.
        /// </summary>
        public bool ReinitializeMetadataOnSave = true;
        public Func<string, List<string>> GetTablesFunc;
        public Func<string, string, Common.Util.JsonColumnOutputMode, int, DataTable> GetPreviewDataFunc;
        /// <summary>
        /// Has the same signature as GetPreviewDataFunc but is a separate field that the
        /// constructor never sets.
        /// </summary>
        public Func<string, string, Common.Util.JsonColumnOutputMode, int, DataTable> GetPreviewDataForRawDoc;
        public Func<JsonDataPreviewArgs, DataTable> GetPreviewDataForJsonFunc;
        public Func<string, string> ConvertToJsonFun;
        /// <summary>
        /// Default sample query text, which can be replaced on each instance.
        /// </summary>
        public string ExampleSQL = @"select * from SheetName";

        /// <summary>
        /// Only ConnTypes, GetTablesFunc and GetPreviewDataFunc are set here; the other delegates
        /// stay null and JsonSupport stays false until assigned.
        /// </summary>
        public NoSQLConnectionPropertyPageArg(string connTypes, Func<string, List<string>> getTablesFunc, Func<string, string, Common.Util.JsonColumnOutputMode, int, DataTable> getPreviewDataFunc)
        {
            this.ConnTypes = connTypes;
            this.GetTablesFunc = getTablesFunc;
            this.GetPreviewDataFunc = getPreviewDataFunc;
        }
    }
}
