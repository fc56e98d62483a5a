/*
 * Holds one queue message: its body, identifiers, receipt, timing values and a string-to-string
 * attribute map. The helper methods turn these values into objects ready for a data row. The
 * Attributes getter creates an empty map on first use, even after the map has been set to null.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;
using TelriTor.Common.Ssis;

namespace TelriTor.Common.Data.Queue
{
    public class QueueMessageInfo
    {
        public QueueMessageInfo() { }
        public QueueMessageInfo(string body) { Body = body; }

        public int VisibleAfter = -1;
        public string PopReceipt;
        public string MessageId;
        public string Body;

        public int TimeToLive;

        Dictionary<string, string> _Attributes;

        public Dictionary<string, string> Attributes
        {
            get { if (_Attributes == null)                    
                    _Attributes = new Dictionary<string, string>();
                return _Attributes;
            }
            set { _Attributes = value; }
        }
        public IDictionary<String, IColumnInfo> AttributeColumnInfoList;

        public DateTimeOffset? NextVisibleTimeUtc { get; set; }
        public DateTimeOffset? InsertionTimeUtc { get; set; }
        public DateTimeOffset? ExpirationTimeUtc { get; set; }
        public int DequeueCount { get; set; }
        public String MessageGroupId { get; set; }
        public String SequenceNumber { get; set; }
        public String MessageDeduplicationId { get; set; }

        public String SenderId { get; set; }

        public DateTimeOffset? ApproximateFirstReceiveTimestamp { get; set; }

        /// <summary>
        /// A missing time becomes DBNull.Value so it can go straight into a row. Otherwise the
        /// offset is dropped by taking DateTime, which has Unspecified kind. ToLocalTime then
        /// treats that value as UTC.
        /// </summary>
        public Object GetDateTimeOffSet(DateTimeOffset? dt, bool local)
        {
            if (!dt.HasValue)
                return DBNull.Value;

            return local ? dt.Value.DateTime.ToLocalTime() : dt.Value.DateTime;
        }


        public object GetAttributeValue(string attr)
        {
            if (Attributes == null)
                return null;

            return DataHelper.GetSafe(Attributes, attr);
        }
    }

}
