/*
 * Pairs a list of column descriptions with a list of values for one row. It adds slots for an
 * error flag, a tag and an exception, and gives a rough estimate of the row's size.
 */
using System;
using System.Collections.Generic;
using TelriTor.Common;
using System.Diagnostics.Contracts;

namespace TelriTor.Common.Data
{
	public class Record
	{
        public bool HasRawLoadModeSet = false; //If row mode is set we need special handling of null (to insert NULL)
        /// <summary>
        /// Stores both lists as given, with no check that they have the same length.
        /// </summary>
        public Record(List<IColumnInfo> colinfos, List<object> values)
        {
            this.Columns = colinfos;
            this.Values = values;
        }

        public List<IColumnInfo> Columns { get; private set; }
        public List<object> Values { get; private set; }

        /// <summary>
        /// Number of values (fields) in the record.
        /// </summary>
        public int Count { get { return Values.Count; } }

        public bool IsErrRow;
        
        object tag = null;

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        private Exception _Exception;

        public Exception Exception
        {
            get { return _Exception; }
            set { _Exception = value; }
        }

        /// <summary>
        /// Sums a per-value estimate: a null (as judged by DataHelper.IsNull) counts 4, a long 21,
        /// a string 2 per character, a bool 5, and any other value, including an int, 10. Example:
        /// null, 7L and "abc" give 4+21+6 = 31.
        /// </summary>
        public int GetRowSize()
        {
            int size=0;
            foreach (object value in this.Values){
                if (DataHelper.IsNull(value)) { size+=4; }
                else if (value is Int64) { size += 21; }
                else if (value is string) { size += ((string)value).Length*2; }
                else if (value is Boolean) { size += 5; }
                else size += 10;
            }
            return size;
        }
	}
}
