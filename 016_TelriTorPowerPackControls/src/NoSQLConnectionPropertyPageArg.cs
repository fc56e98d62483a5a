/*
 * Bundles a connection-type string, a table-listing callback and several preview callbacks that
 * return a DataTable, plus a few flags, into one argument object. The constructor fills only three
 * fields, so callers assign the rest afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelriTor.PowerPack.Adapter.JsonSource;
using TelriTor.Common.Util;

namespace TelriTor.PowerPack.Controls
{
    public class NoSQLConnectionPropertyPageArg
    {
        public bool JsonSupport;
        public string ConnTypes;
        public string ExampleSQL = "SELECT * FROM HelloWorld";
        public Func<string, List<string>> GetTablesFunc;
        public Func<string, string, JsonColumnOutputMode, int, DataTable> GetPreviewDataFunc;
        public Func<string, string, JsonColumnOutputMode, int, DataTable> GetPreviewDataForRawDoc;
        public Func<JsonDataPreviewArgs, DataTable> GetPreviewDataForJsonFunc;
        public Func<string, string> ConvertToJsonFun;

        /// <summary>
        /// Defaults to true, and the constructor leaves it unchanged.
        /// </summary>
        public bool ReinitializeMetadataOnSave = true;

        /// <summary>
        /// JsonSupport stays false and the other delegates stay null unless they are set after
        /// construction.
        /// </summary>
        public NoSQLConnectionPropertyPageArg(string connTypes, Func<string, List<string>> getTablesFunc, Func<string, string, JsonColumnOutputMode, int, DataTable> getPreviewDataFunc)
        {
            ConnTypes = connTypes;
            GetTablesFunc = getTablesFunc;
            GetPreviewDataFunc = getPreviewDataFunc;
        }
    }
}
