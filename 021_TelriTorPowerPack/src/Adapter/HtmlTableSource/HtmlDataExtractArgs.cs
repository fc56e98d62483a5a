/*
 * Bundles the settings, logger and column lists for one extraction run with the callbacks the
 * extractor calls to publish metadata and to add, fill, drop and close output rows, so the
 * extractor never touches the output buffer itself.
 */
using System;
using System.Collections.Generic;
using TelriTor.Common;
using TelriTor.Common.Data;

using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter.HtmlTableSource
{
    public class HtmlDataExtractArgs
    {
        public HtmlDataExtractArgs(TableFetchSettings settings,ILogger logger, List<IColumnInfo> outColInfos)
        {
            this.Settings = settings;
            this.Logger = logger;
            this.OutColInfos = outColInfos;
        }
        public TableFetchSettings Settings { get; set; }
        public ILogger Logger { get; set; }

        public List<IColumnInfo> OutColInfos { get; set; }
        /// <summary>
        /// Holds the columns found at the current address; the extractor replaces it for each
        /// address, while OutColInfos keeps the output layout.
        /// </summary>
        public List<IColumnInfo> AvailableColuInfos { get; set; }

        public Action<List<IColumnInfo>> SetMetadata;

        public Action BufferAddRow;

        public Action<IColumnInfo, object> SetBufferValue;

        public Action BufferRemoveRow;

        public HandleErrorForOutputDelegate HandleErrorForOutput;

        public Action BufferSetEndOfRowset;
    }
}
