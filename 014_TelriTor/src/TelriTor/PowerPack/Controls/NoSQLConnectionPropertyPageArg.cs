/*
 * Bundles the settings and callbacks for a NoSQL connection property page: a connection-type
 * string, a table-listing delegate and several preview delegates returning DataTables. The
 * constructor sets only the first three, and every other field is public and assigned afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelriTor.Common.Util;
using TelriTor.PowerPack.Adapter.JsonSource;

namespace TelriTor.PowerPack.Controls
{


    public class NoSQLConnectionPropertyPageArg
    {
         

        public bool JsonSupport;
        /// <summary>
        /// Filled from a resource-string lookup when each instance is created.
        /// </summary>
        public string ExampleSQL = TaskEditing.ResourceStrings.gs(217707);
        public bool ReinitializeMetadataOnSave = true;
        public string ConnTypes;
        public Func<string, List<string>> GetTablesFunc;
        public Func<string, string, JsonColumnOutputMode, int, DataTable> GetPreviewDataFunc;
        public Func<string, string,JsonColumnOutputMode, int, DataTable> GetPreviewDataForRawDoc;
        public Func<JsonDataPreviewArgs, DataTable> GetPreviewDataForJsonFunc;
        public Func<string, string> ConvertToJsonFun;
        /// <summary>
        /// Only these three fields are set here, so the raw-document, JSON-preview and conversion
        /// delegates remain null until assigned.
        /// </summary>
        public NoSQLConnectionPropertyPageArg(string connTypes,Func<string, List<string>> getTablesFunc,
            Func<string, string, JsonColumnOutputMode, int, DataTable> getPreviewDataFunc)
        {
            this.ConnTypes = connTypes;
            GetTablesFunc = getTablesFunc;
            GetPreviewDataFunc = getPreviewDataFunc;
        }
    }
}
