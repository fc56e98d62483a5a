/*
 * Simple data holders for Google Analytics management and metadata results: accounts with their
 * web properties, report column headers and metadata columns. ColumnHeader derives a DataTable
 * column name from the API name, and GoogleAnalyticsColumn formats its attributes into display
 * strings.
 */
using System;
using System.Collections.Generic;

namespace TelriTor.GoogleData.GoogleAnalytics
{
    public class Account
    {
        public string accountId;
        public string username;
        public List<WebProperty> WebPropertyList = new List<WebProperty>();
    }
    
    public class ColumnHeader
    {
        /// <summary>
        /// Cache for nameForDataTable, filled on first read.
        /// </summary>
        private string _nameForDataTable;

        public string name;
        public string columnType;
        public string dataType;
        public string type;
        public string group;
        public string description;
        public bool isLong;

        [NonSerialized()] 
        public Type typ;


        /// <summary>
        /// Strips "ga:", so "ga:sessions" gives "sessions". The result is computed once and cached,
        /// so later changes to name are not reflected. A null name returns null without caching.
        /// </summary>
        public string nameForDataTable
        {
            get
            {
                if (name == null) return null;

                if (_nameForDataTable != null)
                    return _nameForDataTable;

                _nameForDataTable = name.Replace("ga:", "");
                return _nameForDataTable;
            }
        }
    }
    
    public class GoogleAnalyticsColumn : GoogleResource
    {
        private string _id;
        public bool desc;
        public string kind;
        public GoogleAnalyticsColumnAttributes attributes;
        
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Formats as group &gt; uiName [id]; it is empty while attributes is null.
        /// </summary>
        public string text
        {
            get
            {
                if (attributes == null) return string.Empty;
                return string.Format("{0} > {1} [{2}]", attributes.group, attributes.uiName, id);
            }
        }

        /// <summary>
        /// Returns empty without attributes. The calculation part appears, prefixed by "==&gt;",
        /// only when the attribute has one.
        /// </summary>
        public override string ToString()
        {
            string calc = string.Empty;
            if (attributes == null) return string.Empty;

            if (!string.IsNullOrEmpty(attributes.calculation))
                calc = "==>" + attributes.calculation;

            return string.Format("[{0}] {1} {2} {3} :  {4} ", attributes.type, id, attributes.uiName, calc, attributes.description);
        }
    }
    
    public class GoogleResource
    {
    }
}
