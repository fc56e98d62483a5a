using System;
using System.Collections.Generic;
using System.Data;
using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Controls
{
    /// <summary>
    /// Written from SqlDataSourceUIBase, which creates it: what the SQL data source page is given.
    /// Modes is kept but not acted on (the page offers the access mode's values).
    /// </summary>
    public class SqlDataSourcePropertyPageArg
    {
        public readonly Func<string, List<string>> GetTablesFunc;
        public readonly Func<SqlDataFetchSettings, DataTable> GetPreviewDataFunc;
        public readonly bool ReinitializeMetadataOnSave;
        public bool IsQueueUI;
        public string ConnTypes;
        public SqlDataAccessMode DefaultAccessMode;
        public int DefaultBatchSize;
        public bool SupportBatchSize = true;
        public string Modes;

        public SqlDataSourcePropertyPageArg(Func<string, List<string>> getTables, Func<SqlDataFetchSettings, DataTable> getPreview, bool reinitializeMetadataOnSave)
        {
            GetTablesFunc = getTables;
            GetPreviewDataFunc = getPreview;
            ReinitializeMetadataOnSave = reinitializeMetadataOnSave;
        }
    }
}
