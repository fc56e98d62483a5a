/*
 * Bundles a preview callback, which maps fetch settings to a DataTable, with a save-time metadata
 * flag that starts as true.
 */
using System;
using System.Data;

namespace TelriTor.PowerPack.Adapter.HtmlTableSource
{
    public class HtmlTablePropertyPageArg
    {
        public Func<TableFetchSettings, DataTable> GetPreviewDataFunc;
        
        public bool ReinitializeMetadataOnSave = true;

        public HtmlTablePropertyPageArg(Func<TableFetchSettings, DataTable> getPreviewDataFunc) {
            GetPreviewDataFunc = getPreviewDataFunc;
        }
        
    }
}
