/*
 * Settings and callbacks that configure ColumnsEditPage: dirty-flag accessors, an output check,
 * scan delegates and defaults.
 */
using System;
using TelriTor.Common;

namespace TelriTor.PowerPack.Controls
{
   public class ColumnsEditPageArgs
    {
       /// <summary>
       /// Returning true tells the page the columns are settled, which ends the scan early.
       /// </summary>
       public Func<ComponentInfo, bool> PopulateExternalColumns;
       public Action<ComponentInfo> PopulateOutputColumns;
       public bool SupportAddNewColumn;
       public Action<bool> SetDirtyFlag;
       public Func<bool> GetDirtyFlag;
       public Func<bool> GetOutputFlag;
       public bool SyncErrorOutOnSave = true;
       public int DefaultScanRow = 300;
       public bool SupportMetadataLock = true;

       public ColumnsEditPageArgs(Func<bool> fGetDirtyFlag, Action<bool> fSetDirtyFlag)
       {
           this.GetDirtyFlag = fGetDirtyFlag;
           this.SetDirtyFlag = fSetDirtyFlag;
       }
    }
}
