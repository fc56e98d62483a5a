/*
 * Describes queues, queue messages and queue read requests, each identified by a name or a URL.
 * All three classes split that input the same way through ParseNameAndUrl. QueueDataRequest turns
 * a comma-separated attribute list into column descriptions whose names carry AttrPrefix. Its
 * Queue property rebuilds a QueueSpecs from the stored URL or name on each read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Xml.Serialization;
using TelriTor.Common.Ssis;
using System.Linq;

namespace TelriTor.Common.Data.Queue
{
    public class QueueSpecs
    {
        /// <summary>
        /// For URL input, Url keeps the whole string and Name gets its last path segment. For a
        /// plain name, Url stays null.
        /// </summary>
        public QueueSpecs(string nameOrUrl) {
            string name, url;
            bool isUrl= ParseNameAndUrl(nameOrUrl, out name, out url);
            Url = url;
            Name = name;
        }
        public string Name { get; private set; }
        public string Url { get; private set; }
        public bool ContinueOnError = false;
        public object InnerQueue;
        public int VisibilityTimeout = 30; //-1 will use default

        public static bool ParseNameAndUrl(string nameOrUrl, out string name, out string url) {
            if (nameOrUrl != null && nameOrUrl.Contains("http")) {
                url = nameOrUrl;
                string[] parts = nameOrUrl.Split('/');
                name = parts[parts.Length - 1];
                return true;
            }
            url = null;
            name = nameOrUrl;
            return false;
        }

    }


    public class QueueMessageSpecs
    {
        public QueueMessageSpecs(string id) { Id = id; }
        public string Id;
        public bool ContinueOnError = false;
    }


    public class QueueDataResponse : SqlDataResponse
    {
    }


    public class QueueInfo
    {
        public QueueInfo(string nameOrUrl) { 
            string name, url;
            QueueSpecs.ParseNameAndUrl(nameOrUrl, out name, out url);
            Url = url;
            Name = name;
        }
        public string Name { get; private set; }
        public string Url { get; private set; }
        public bool ContinueOnError = false;
        public object InnerQueue;
        public IDictionary<string, string> Metadata { get; set; }
        public int? ApproximateMessageCount { get; set; }
        public DateTime CreatedOn { get; set; }
        public int DelaySeconds { get; set; }
        public int MessageRetentionPeriod { get; set; }
        public int VisibilityTimeout { get; set; }
        public int ApproximateNumberOfMessagesDelayed { get; set; }
        public int ApproximateNumberOfMessagesNotVisible { get; set; }
    }

    public class QueueDataRequest : SqlDataRequest
    {
        public QueueDataRequest() { }
        /// <summary>
        /// The queue name goes into TableName, so Url is non-null only when qname held a URL.
        /// </summary>
        public QueueDataRequest(string qname) {
            string name, url;
            bool isUrl= QueueSpecs.ParseNameAndUrl(qname, out name, out url);
            Url = url;
            TableName = name;
        }
        private string _Url;        
        public string Url { get { return _Url; } private set { _Url = value; } }
        public QueueSpecs Queue { 
            // A new QueueSpecs is built on each read, so changes to the returned object are not
            // kept. Url is preferred so the full URL is reparsed. The request's VisibilityTimeout
            // (default -1) replaces QueueSpecs' own default of 30.
            get {
                return new QueueSpecs(Url ?? TableName){
                    VisibilityTimeout=this.VisibilityTimeout
                }; 
            } 
        }

        public int VisibilityTimeout = -1;

        public bool OutputAsLocalTime { get; set; }

        bool _FetchAttributes = false;

        public bool FetchAttributes
        {
            get { return _FetchAttributes; }
            set { _FetchAttributes = value; }
        }

        string _AttributeNames;

        public string AttributeNames
        {
            get { return _AttributeNames; }
            // Each assignment discards both previous collections and rebuilds them, and null or
            // empty leaves them empty. Example: "Color, Size=int" gives AttributeNameList
            // ["Color","Size"]. It also maps Color to attr_Color as DT_WSTR 255 and Size to
            // attr_Size as DT_I4. Keys are the plain names. A repeated name makes Dictionary.Add
            // throw after the name was already added to the list.
            set { 
                _AttributeNames = value;
                _AttributeList = new Dictionary<string, IColumnInfo>();
                _AttributeNameList = new List<string>();
                if(string.IsNullOrEmpty(_AttributeNames))
                    return;

                var cols = new List<string>(_AttributeNames.Split(',').Select(k=>k.Trim()).ToList());

                foreach (var col in cols)
                {
                    // Only the text before the first '=' and the one after it are used. An empty
                    // entry, such as one left by a trailing comma, yields an empty name.
                    var parts = col.Split('=').Select(k=>k.Trim()).ToList();

                    string ext_col_name = parts[0].Trim();
                    _AttributeNameList.Add(ext_col_name);

                    if (parts.Count > 1)
                    {
                        string src_col_mss_sql_type = parts[1].Trim();
                        _AttributeList.Add(ext_col_name, GetAttrColInfo(ext_col_name, src_col_mss_sql_type));
                    }
                    else
                    {
                        _AttributeList.Add(ext_col_name, GetAttrColInfo(ext_col_name, "string"));
                    }
                }
            }
        }


        /// <summary>
        /// The type is matched case-insensitively: number maps to DT_R8, int to DT_I4, long to
        /// DT_I8, datetime to DT_DBTIMESTAMP and bool to DT_BOOL. Any other value, including
        /// "string" and empty, falls through to DT_WSTR of length 255.
        /// </summary>
        IColumnInfo GetAttrColInfo(string name, string type)
        {
            IColumnInfo col = null;

            /*https://docs.aws.amazon.com/cli/latest/reference/sqs/index.html#cli-aws-sqs

            Valid Values: String | Number | Binary
             */
            if (!string.IsNullOrEmpty(type))
            {
                type = type.ToLowerInvariant();
                if (type == "number")
                {
                    col = new ColumnInfoBaseGeneric(GetAttrName(name), SsisDataType.DT_R8);
                }
                else if (type == "int")
                {
                    col = new ColumnInfoBaseGeneric(GetAttrName(name), SsisDataType.DT_I4);
                }
                else if (type == "long")
                {
                    col = new ColumnInfoBaseGeneric(GetAttrName(name), SsisDataType.DT_I8);
                }
                else if (type == "datetime")
                {
                    col = new ColumnInfoBaseGeneric(GetAttrName(name), SsisDataType.DT_DBTIMESTAMP);
                }
                else if (type == "bool")
                {
                    col = new ColumnInfoBaseGeneric(GetAttrName(name), SsisDataType.DT_BOOL);
                }
            }

            if (col == null)
                col = new ColumnInfoBaseGeneric(GetAttrName(name), SsisDataType.DT_WSTR, 255);


            // The external column copies the prefixed name, type and length of the new column.
            col.ExternalColumn = new ColumnInfoBaseGeneric(col.Name, col.DataTypeBase, col.Length);
            return col;
        }

        public string AttrPrefix = "attr_";
        

        /// <summary>
        /// Removes every occurrence of the prefix, not only a leading one, so "attr_attr_y" becomes
        /// "y".
        /// </summary>
        public string GetOriginalAttrName(string name) {
            return name.Replace(AttrPrefix, "");
        }

        public string GetAttrName(string attrName)
        {
            return AttrPrefix + attrName;
        }



        bool _OutputAllAttributes = false;
        public bool OutputAllAttributes
        {
            get { return _OutputAllAttributes; }
            set { _OutputAllAttributes = value; }
        }

        IDictionary<string, IColumnInfo> _AttributeList;

        /// <summary>
        /// Returns the dictionary built by the AttributeNames setter. A reference taken before a
        /// later assignment keeps the old contents.
        /// </summary>
        public IDictionary<string, IColumnInfo> AttributeColumnsInfoList
        {
            get { if (_AttributeList == null) _AttributeList = new Dictionary<string, IColumnInfo>(); return _AttributeList; }
        }
        
        List<string> _AttributeNameList;

        public List<string> AttributeNameList
        {
            get { if (_AttributeNameList == null) _AttributeNameList = new List<string>(); return _AttributeNameList; }
        }

        public int MaxRetryOnNullMessage;
        public int WaitTimeout = 0;

        
    }
}
