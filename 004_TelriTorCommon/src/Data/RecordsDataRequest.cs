/*
 * Carries one data request: its records and columns, batching and row limits, a table name, and
 * cancellation. SetRecords stores the list and columns, taking the columns from the first record
 * when none are passed. When EnableRequestPartition is on, it also points RecordsStreamFunc at the
 * stored list. Cancel sets IsCancelled and runs CancelFunction, and worker code polls
 * ThrowIfCancelled to stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelriTor.Common.Data
{
    public class RecordsDataRequest : ICloneable, ISupportCancel
    {
        public bool EnableRequestPartition { get; set; }

        public Func<IEnumerable<Record>> RecordsStreamFunc;

        public int BatchSize { get; set; }

        public int MaxRows { get; set; }

        public string TableName { get; set; }

        public Action CancelFunction;
       
        public List<IColumnInfo> Columns { get; private set; }

        public bool RawCached;

        [Obsolete("For Getter fine but for Setter Use SetRecords instead of this one")]
        public List<Record> Records
        {
            get { return m_Records; }
            set { m_Records = value; }
        }

        private List<Record> m_Records;

        /// <summary>
        /// EnableRequestPartition is checked at call time, so it must be set before SetRecords for
        /// RecordsStreamFunc to be assigned. The lambda reads m_Records only when invoked, so a
        /// later change through Records changes what the stream returns.
        /// </summary>
        public void SetRecords(List<Record> list, List<IColumnInfo> columns = null)
        {
            m_Records = list;
            Columns = columns;

            if (columns == null)
                SetRecordsOld(list);

            if (EnableRequestPartition)
                this.RecordsStreamFunc = () => { return m_Records; };
        }
        /// <summary>
        /// Called only when no columns were given. If the list is null or its first record is null,
        /// Columns stays null.
        /// </summary>
        private void SetRecordsOld(List<Record> list)
        {
            this.m_Records = list;

            if (list != null)
            {
                Record rec = list.FirstOrDefault();
                if (rec != null)
                    this.Columns = rec.Columns;
            }
        }

        public virtual void Reset()
        {
        }

        /// <summary>
        /// MemberwiseClone is shallow: the clone shares the record list, the column list and the
        /// delegates, and copies IsCancelled. A RecordsStreamFunc set by SetRecords still reads the
        /// original object's list.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        private List<Record> GetRecords()
        {
            return m_Records;
        }

        public Record GetFirstRecord()
        {
            if (m_Records == null)
                return null;

            return GetRecords().FirstOrDefault();
        }

        /// <summary>
        /// When no list has been set, the row is dropped without error.
        /// </summary>
        public void RecordsAdd(Record row)
        {
            if (m_Records == null)
                return;

            GetRecords().Add(row);
        }

        public bool IsCancelled { get; private set; }

        public void ThrowIfCancelled()
        {
            if (IsCancelled) throw new OperationCanceledException("The task has been cancelled.");
        }

        public virtual void Cancel()
        {
            // IsCancelled is set before the callback runs, so it stays set even if CancelFunction
            // throws, and that exception is swallowed.
            IsCancelled = true;
            try
            {
                if (CancelFunction != null)
                    CancelFunction();
            }
            catch (Exception)
            {
                //Ignore if closing is already closed
            }
        }
    }
}
