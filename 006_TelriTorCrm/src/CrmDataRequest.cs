/*
 * Holds the settings and running counters for one CRM read or write request, on top of the
 * record-request base it extends. Assigning Query drops the cached parsed XML, and for
 * DynamicsCrmDataRequest instances it also rebuilds QueryColumns by reading attribute elements
 * from the query as XML. SetQueryWithPlaceholder fills #{...}# variables and reformats ISO
 * timestamps before it assigns Query. Comma-separated settings are turned into HashSet lookups.
 * Row limits compare ProcessedRowCount, which callers advance with IncrementProcessedRows, against
 * MaxRows and BatchSize. Clone is shallow, so the sets and dictionaries are shared between a
 * request and its copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common.Data;
using System.Xml;
using System.Text.RegularExpressions;
using TelriTor.Common.Xml;
using TelriTor.Common;
using TelriTor.Common.Text;
using TelriTor.Crm.DynamicsCrm;

namespace TelriTor.Crm
{
    public abstract class CrmDataRequest : RecordsDataRequest
    {
        #region Properties

        /// <summary>
        /// Starts at -1, which is not a valid index, until a caller assigns one.
        /// </summary>
        public int IdColumnIndex = -1;
        public const string PROP_IGNORE_FIELDS_IF_NULL_DESC = "Set this option to True if you wish to ignore fields if input value is NULL. By default target field is set to NULL if input value is NULL.";
        public const string PROP_FIELDS_TO_SET_NULL_IF_INPUT_IS_NULL_DESC = "Comma separated CRM entity field names which you like to set as NULL when input value is NULL. This option is ignored if IgnoreFieldsIfInputNull is not set to True.";
        public const string PROP_TABLENAME_DESC_SRC = "Source object name from where you want to read data. This option only used when AccessMode=Table";
        public const string PROP_TABLENAME_DESC_DEST = "Target object name where you want like to write data.";
        public const string PROP_QUERY_DESC = "Crm query to read data. This option only used when AccessMode=Query";
        public const string PROP_MAXROWS_DESC = "Maximum number of rows to fetch from source. 0=Unlimited";
        public const string PROP_ENABLE_PARALLEL_DESC = "Enables sending requests using multiple threads to speed up processing. Try to adjust MaxParallelThreads property to test performance gain. This property is ignored if you EnableBulkMode=true.";
        public const string PROP_MAX_THREADS_DESC = "Max Parallel Threads to use to process requests. This property is only valid if you set EnableParallelProcessing=True. Valid values are 1 to 40. This property is ignored if you EnableBulkMode=true.";
        public const string PROP_INCLUDE_DELETED_DESC = "Set this to true if you want to read deleted records";
        public const string PROP_INPUT_DATE_CONVERSION_MODE_DESC = "Specifies how to convert input date/time string / variable values (For query mode only)";
        public const string PROP_OUTPUT_DATE_CONVERSION_MODE_DESC = "Specifies how to convert output date/time coming from source (e.g. If CRM is sending date in UTC you may automatically convert it to Local DateTime using this option)";

        public bool EnableBulkMode { get; set; }
        public int MaxRowsPerJob { get { return m_MaxRowsPerJob; } set { m_MaxRowsPerJob = value; } }
        /// <summary>
        /// Defaults to 500000 rows per job.
        /// </summary>
        private int m_MaxRowsPerJob = 500000;
        public bool IncludeExtendedMetadata { get; set; }
        public bool UseFormattedValue;
        public bool UseDefaultIfLookupFails { get; set; }
        public bool IsQuery { get; set; }
        public bool EnableParallelThreads { get; set; }

        private int m_MaxParallelThreads = 6;
        public int MaxParallelThreads
        {
            // Zero or negative stored values read back as 1, so setting 0 yields 1, while the
            // stored field keeps 0; positive values are returned unchanged.
            get { return (m_MaxParallelThreads <= 0) ? 1 : m_MaxParallelThreads; }
            set { m_MaxParallelThreads = value; }
        }

        public bool IgnoreFieldsIfInputNull { get; set; }

        public string FieldsToSetNullIfInputNull
        {
            get { return m_FieldsToSetNullIfInputNull; }
            set
            {
                m_FieldsToSetNullIfInputNull = value;
                // The lookup is rebuilt on every assignment, and LookupFieldsToSetNull stays null
                // until this setter is first used.
                CreateFieldsToSetNullLookup(value);
            }
        }
        public HashSet<string> LookupFieldsToSetNull { get; private set; }
        /// <summary>
        /// Splits on commas, trims each piece and skips duplicates with case-sensitive matching, so
        /// "name,email,name" gives the set {name, email}.
        /// </summary>
        void CreateFieldsToSetNullLookup(string fieldsToSetNullIfInputNull)
        {
            LookupFieldsToSetNull = new HashSet<string>();
            if (String.IsNullOrEmpty(fieldsToSetNullIfInputNull)) return;
            var inputValues = fieldsToSetNullIfInputNull.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var str in inputValues)
            {
                var fieldName = str.Trim();
                if (LookupFieldsToSetNull.Contains(fieldName)) continue;
                LookupFieldsToSetNull.Add(fieldName);
            }
        }

        public bool ContinueOnError;

        public bool ShouldFormatThisColumn(string colName)
        {
            // True only when UseFormattedValue is on and the exact column name, matched
            // case-sensitively, is in FormattedColumns.
            if (UseFormattedValue && FormattedColumns.Contains(colName)) return true;
            return false;
        }

        public DateTimeConversionMode InputDateTimeConversionMode { get; set; }
        public DateTimeConversionMode OutputDateTimeConversionMode { get; set; }

        public bool IncludeDeleted { get; set; }

        public List<string> SelectColumns { get; private set; }

        public string OrderBy { get; set; }

        public string Query
        {
            get { return _query; }
            set
            {
                _query = value;
                // Clearing the cache makes QueryAsXmlDocument parse the new text. Other subclasses
                // keep their previous QueryColumns, or null if columns were never extracted.
                _xmlDoc = null;

                if (this is DynamicsCrmDataRequest)
                    ExtractColumnsFromQuery();
            }

        }

        /// <summary>
        /// Each key maps to itself, so the dictionary serves as an ordered-insert set of output
        /// column names.
        /// </summary>
        public Dictionary<string, string> QueryColumns { get { return _queryColumns; } }

        /// <summary>
        /// The output name is the attribute's own alias if it has one, otherwise a prefix built
        /// from its enclosing link-entity, otherwise the plain attribute name. For example,
        /// fullname under &lt;link-entity name="contact" alias="c"&gt; becomes "c.fullname", and
        /// without the alias it becomes "contact2.fullname" when that link-entity is the second in
        /// the document.
        /// </summary>
        void ExtractColumnsFromQuery()
        {
            _queryColumns = new Dictionary<string, string>();

            // An empty query leaves an empty dictionary rather than null.
            if (String.IsNullOrEmpty(Query)) return;

            try
            {
                XmlDocument doc = QueryAsXmlDocument;
                // The descendant axis also picks up attributes nested inside link-entity elements
                // under the root entity.
                XmlNodeList attrNodes = doc.SelectNodes("//fetch/entity//attribute");
                XmlNodeList linkNodes = doc.SelectNodes("//link-entity");

                if (attrNodes != null)
                {
                    foreach (XmlElement el in attrNodes)
                    {
                        XmlAttribute xAttr = el.Attributes["name"];
                        if (xAttr != null)
                        {
                            string attrName = xAttr.Value;
                            string outputColumn = attrName;
                            XmlAttribute aliasAttr = el.Attributes["alias"];

                            if (aliasAttr != null)
                                outputColumn = aliasAttr.Value;
                            else
                            {
                                string alias = findAttributeAliasOfAttribute(attrName, el.ParentNode, linkNodes);
                                if (!String.IsNullOrEmpty(alias))
                                    outputColumn = alias;
                            }

                            // When two attributes resolve to the same output name, only the first
                            // is kept.
                            if (!_queryColumns.ContainsKey(outputColumn))
                            {
                                _queryColumns.Add(outputColumn, outputColumn);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Walks up from an attribute's parent until an "entity" or "link-entity" element is reached. The walk then
        /// searches linkNodes for that element, so for a root entity (not a link-entity) it yields
        /// an empty string.
        /// </summary>
        private string findAttributeAliasOfAttribute(string attrName, XmlNode node, XmlNodeList linkNodes)
        {
            if (node == null) return String.Empty;

            if (node.Name.ToLowerInvariant() == "entity" || node.Name.ToLowerInvariant() == "link-entity")
            {
                // k is the 1-based position of the matched element among all link-entity nodes in
                // document order, which keeps unaliased prefixes distinct when the same entity is
                // linked twice.
                int k = 1;
                foreach (XmlNode node1 in linkNodes)
                {
                    if (node1.Equals(node))
                    {
                        XmlAttribute xAttr = node1.Attributes["alias"];
                        if (xAttr != null)
                            return String.Format("{0}.{1}", xAttr.Value, attrName);

                        XmlAttribute xAttr1 = node1.Attributes["name"];
                        if (xAttr1 != null)
                            return String.Format("{0}.{1}", xAttr1.Value + k.ToString(), attrName);

                        return String.Empty;
                    }

                    k++;
                }
            }
            else
            {
                // Non-entity ancestors are passed over by recursing to the parent.
                return findAttributeAliasOfAttribute(attrName, node.ParentNode, linkNodes);
            }

            return String.Empty;
        }
        public int ProcessedRowCount { get { return _processedRowCount; } set { _processedRowCount = value; } }

        Dictionary<string, string> _queryColumns;
        private int _processedRowCount;
        public int ProgressInterval { get { return _progressInterval; } set { _progressInterval = value; } }
        private int _progressInterval;

        public bool PreviewMode { get; set; }

        public HashSet<string> KeyFieldLookup { get; set; }
        public string KeyFieldName { get; set; }

        public bool IsKeyColumnFound(string s)
        {
            // Returns false until SetKeyFieldLookup has created the set, and for any null or empty
            // name.
            if (KeyFieldLookup == null) return false;
            if (String.IsNullOrEmpty(s)) return false;
            return KeyFieldLookup.Contains(s);
        }

        /// <summary>
        /// Adds keys to the existing set instead of replacing it, so calling with "a,b" and then
        /// "c" leaves {a, b, c}. Only a null or empty value clears the set.
        /// </summary>
        public void SetKeyFieldLookup(string value)
        {
            if (KeyFieldLookup == null) KeyFieldLookup = new HashSet<string>();

            if (String.IsNullOrEmpty(value))
            {
                KeyFieldLookup.Clear();
                return;
            }

            foreach (var key in value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()))
            {
                if (!KeyFieldLookup.Contains(key) && !String.IsNullOrEmpty(key))
                    KeyFieldLookup.Add(key);
            }
        }

        string _query;
        /// <summary>
        /// Keeps the text as given, before any substitution.
        /// </summary>
        string _queryWithPlaceholder;

        /// <summary>
        /// Without readVariableFunc the query is assigned unchanged. Otherwise the #{ and }#
        /// delimiters mark placeholders handed to StringHelper.ReplacePlaceHolders, which reads
        /// their values through readVariableFunc.
        /// </summary>
        public void SetQueryWithPlaceholder(string query, ReadVariableDelegate readVariableFunc = null)
        {
            _queryWithPlaceholder = query;

            if (readVariableFunc != null)
            {
                DateTimeConversionArg dtArg = new DateTimeConversionArg()
                {
                    Mode = this.InputDateTimeConversionMode,
                    ISOFormat = "yyyy-MM-ddTHH:mm:ss"
                };
                query = StringHelper.ReplacePlaceHolders(v => readVariableFunc(v), null, query, dtArg, "#{", "}#");
                if (dtArg.Mode != DateTimeConversionMode.None)
                {
                    // Every yyyy-MM-ddTHH:mm:ss timestamp in the substituted text is converted,
                    // including ones written literally in the query and not only those that came
                    // from variables.
                    foreach (Match m in RegxHelper.GetRegxMatchAll(query, @"\d{4}\-\d{2}\-\d{2}T\d{2}\:\d{2}\:\d{2}", false))
                    {
                        dtArg.Input = DateTime.Parse(m.Value);

                        string dtFormatted = DataHelper.ConvertDateTimeToString(dtArg);
                        query = query.Replace(m.Value, dtFormatted);
                    }
                }
            }

            Query = query;
        }

        public int AdjustedBatchSize
        {
            get
            {
                // For example, MaxRows 50 and BatchSize 200 give 50, while MaxRows 0, meaning
                // unlimited, gives 200.
                if (MaxRows > 0)
                {
                    if (MaxRows < BatchSize)
                        return MaxRows;
                }

                return BatchSize;
            }
        }
        public int RemainingRows
        {
            get
            {
                if (MaxRows <= 0) return -1; //Unlimited

                // For example, MaxRows 1000 with 400 rows processed gives 600.
                return MaxRows - ProcessedRowCount;
            }
        }
        public XmlDocument QueryAsXmlDocument
        {
            get
            {
                // Parsed once and cached until Query is assigned again.
                if (_xmlDoc != null) return _xmlDoc;

                _xmlDoc = XmlHelper.LoadXmlDocument(Query);
                return _xmlDoc;
            }
        }

        public void IncrementProcessedRows()
        {
            ProcessedRowCount++;
        }
        public bool IsMaxRowReached()
        {
            // Never true when MaxRows is zero or negative.
            if (MaxRows > 0 && ProcessedRowCount >= MaxRows) return true;
            return false;
        }
        public bool IsBatchSizeChangeNeeded()
        {
            CrmDataRequest req = this;

            // True when fewer rows remain than one batch, for example MaxRows 500, 400 processed
            // and BatchSize 200 gives 100 < 200. Both limits must be positive.
            if (req.BatchSize > 0 && req.MaxRows > 0 && (req.MaxRows - req.ProcessedRowCount) < req.BatchSize) return true;
            return false;
        }

        public const string ChildQueryResultColumnName = "ChildQueryResult";
        /// <summary>
        /// Readonly and set to true at declaration; the constructor shown leaves it unchanged.
        /// </summary>
        public readonly bool ExpandChildQuery = true;
        public HashSet<string> FormattedColumns = new HashSet<string>();
        public Dictionary<string, int> FormattedColumnIndexLookup;
        XmlDocument _xmlDoc = null;
        string m_FieldsToSetNullIfInputNull;
        public CrmDataWriteMode WriteMode;

        /// <summary>
        /// Null until Reset creates it.
        /// </summary>
        public Dictionary<string, bool> VirtualColumns;
        #endregion

        public CrmDataRequest()
        {
            // With UtcToLocal as the default, SetQueryWithPlaceholder converts timestamps unless a
            // caller changes the mode.
            InputDateTimeConversionMode = DateTimeConversionMode.UtcToLocal;
            OutputDateTimeConversionMode = DateTimeConversionMode.UtcToLocal;
            BatchSize = 200;
        }

        public object Clone()
        {
            // MemberwiseClone copies field references, so the copy shares FormattedColumns,
            // QueryColumns, KeyFieldLookup and the cached XML with the original.
            return MemberwiseClone();
        }

        public void Reset()
        {
            // Only VirtualColumns is replaced; counters and lookups keep their values.
            VirtualColumns = new Dictionary<string, bool>();
        }
    }

}
