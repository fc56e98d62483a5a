/*
 * Bundles a connection type string and delegate callbacks that a NoSQL connection property page
 * can use to list tables and fetch preview data as a DataTable. The constructor fills the three
 * required members; the JSON-related delegates and flags are public fields for callers to set
 * directly.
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
        public string ConnTypes;
        public Func<string, List<string>> GetTablesFunc;
        public Func<string, string, JsonColumnOutputMode, int, DataTable> GetPreviewDataFunc;
        public Func<string, string, JsonColumnOutputMode, int, DataTable> GetPreviewDataForRawDoc;
        public Func<JsonDataPreviewArgs, DataTable> GetPreviewDataForJsonFunc;
        public Func<string, string> ConvertToJsonFun;
        /// <summary>
        /// Defaults to false, so JSON support stays off unless a caller enables it.
        /// </summary>
        public bool JsonSupport=false;
        public string ExampleSQL=A.a.go(221679);
        public bool ReinitializeMetadataOnSave = true;

        /// <summary>
        /// Only these three members are set here, so the JSON and raw-document delegates stay null
        /// until assigned.
        /// </summary>
        public NoSQLConnectionPropertyPageArg(string connTypes, Func<string, List<string>> getTablesFunc, Func<string, string, JsonColumnOutputMode, int, DataTable> getPreviewDataFunc)
        {
            ConnTypes = connTypes;
            GetTablesFunc = getTablesFunc;
            GetPreviewDataFunc = getPreviewDataFunc;
        }
    }
}
