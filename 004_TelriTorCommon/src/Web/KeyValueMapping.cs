/*
 * Describes one mapping from a key to a target, with a required flag, and converts lists of
 * mappings to and from a DataTable with the columns Key, Target and Required. The two static
 * converters are meant as a round trip. Only Key, Target and Required pass through them; Value is
 * never carried.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TelriTor.Common.Web
{
    [Serializable]
    public class KeyValueMapping
    {
        /// <summary>
        /// Target that hands the value to a caller's function instead of a variable.
        /// </summary>
        public const string TARGET_EXTERNAL_FUNC = "{{ExternalFunc}}";

        #region Public Properties (4) 

        public string Key { get; set; }

        /// <summary>
        /// Value is a plain field marked NonSerialized, so serialization leaves it out. Neither
        /// table conversion reads or writes it, so it lives only in memory.
        /// </summary>
        [NonSerialized]
        public string Value;
        public bool Required { get; set; }
        public string Target { get; set; } 

        #endregion Public Properties 

        #region Public Methods (2) 

        /// <summary>
        /// Columns are read by name, so the table must have Key, Target and Required columns. Each
        /// cell goes through DataHelper's converters. Row order is kept, and a table with no rows
        /// gives an empty list.
        /// </summary>
        public static List<KeyValueMapping> ConvertDataTableToList(DataTable dt)
        {
            List<KeyValueMapping> settings = new List<KeyValueMapping>();

            foreach (DataRow row in dt.Rows)
            {
                var key = DataHelper.GetSafeString(row["Key"]);
                var target = DataHelper.GetSafeString(row["Target"]);
                bool req = DataHelper.GetSafeBool(row["Required"]);
                var keyValueMapping = new KeyValueMapping()
                {
                    Key = key,
                    Target = target,
                    Required = req
                };

                settings.Add(keyValueMapping);
            }
            return settings;
        }

        /// <summary>
        /// Columns are added in the order Key, Target, Required, and the positional writes at 0, 1
        /// and 2 rely on that order. A null list still returns the three-column schema, so
        /// ConvertDataTableToList can read the result.
        /// </summary>
        public static DataTable ConvertListToDataTable(List<KeyValueMapping> settings)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("Key"));
            dt.Columns.Add(new DataColumn("Target"));
            dt.Columns.Add(new DataColumn("Required", typeof(bool)));

            if (settings == null)
                return dt;

            foreach (KeyValueMapping m in settings)
            {
                DataRow row = dt.NewRow();

                row[0] = m.Key;
                row[1] = m.Target;
                row[2] = m.Required;

                dt.Rows.Add(row);
            }

            return dt;
        }
        #endregion Public Methods 
    }
}
