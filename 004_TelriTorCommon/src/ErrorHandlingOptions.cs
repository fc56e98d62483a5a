using System;
using System.Collections.Generic;
using TelriTor.Common.Data;

namespace TelriTor.Common
{
    public class ErrorHandlingOptions
    {
        bool supportRowByRowOnBatchFail;

        public ErrorHandlingOptions()
        {
            
        }

        public bool EnableIgnoreFailure;
        public bool EnableErrorHandling;
        public bool SwitchToRowByRowOnBatchFail; //If batch fails then try to process each row independently (for example dynamo db has limit if batch fails you can retry with row by row)
        public List<Record> BadRows;
        
        /// <summary>
        /// False both when no list exists and when it is empty.
        /// </summary>
        public bool HasBadRows
        {
            get { return BadRows != null && BadRows.Count > 0; }
        }

        public bool SupportRowByRowOnBatchFail
        {
            get { return supportRowByRowOnBatchFail; }
            set { supportRowByRowOnBatchFail = value; }
        }

        /// <summary>
        /// Marks the row itself with the error, so callers holding it see the change; a null row
        /// throws. The list is created on first use.
        /// </summary>
        public void AddBadRow(Record row, Exception ex)
        {
            if (BadRows == null)
                BadRows = new List<Record>();

            row.Exception = ex;
            row.IsErrRow = true;
            BadRows.Add(row);
        }
        
        /// <summary>
        /// Empties the list but keeps it and leaves every setting unchanged.
        /// </summary>
        public void Reset()
        {
            if(BadRows!=null)
              BadRows.Clear();
        }
    }
}
