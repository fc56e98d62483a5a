using System;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;

namespace TelriTor.Rest.Framework
{
    /// <summary>
    /// An input or output column of an endpoint (&lt;Column Name="id" DataType="DT_I4" /&gt;). Name is
    /// the field name in the response rows; Alias, when set, is the name the column gets in the
    /// output.
    /// </summary>
    public class ApiColumn : ApiValueObject, IApiColumn
    {
        public ApiColumn(IApiConfig config) : base(config)
        {
            DataType = SsisDataType.DT_WSTR;
        }

        /// <summary>
        /// Built on each read from the current settings; a string column without a length gets
        /// 4000.
        /// </summary>
        public IColumnInfo ColumnInfo
        {
            get
            {
                int len = Length;
                if (len <= 0 && (DataType == SsisDataType.DT_WSTR || DataType == SsisDataType.DT_STR)) len = 4000;
                var ci = new ColumnInfoBaseGeneric(Name, DataType, len, Precision, Scale, 0);
                if (!string.IsNullOrEmpty(Alias)) ci.Alias = Alias;
                ci.Description = Desc;
                return ci;
            }
        }

        public SsisDataType DataType { get; set; }
        public int Length { get; set; }
        public int Precision { get; set; }
        public int Scale { get; set; }
        public string Alias { get; set; }
        public bool Required { get; set; }
        public bool Raw { get; set; }
        public bool HideName { get; set; }
        public bool Key { get; set; }

        /// <summary>
        /// Write modes (or other keys) in which this column is a key, separated by ','; an entry
        /// key=paramName also maps the column to that parameter (e.g. "Update=id,Delete=id").
        /// </summary>
        public string KeyIf { get; set; }

        public bool ContainsInKeyIf(string key, out bool mapToParam, out string mapToParamName)
        {
            mapToParam = false;
            mapToParamName = null;
            if (string.IsNullOrEmpty(KeyIf) || string.IsNullOrEmpty(key)) return false;
            foreach (string entry in KeyIf.Split(','))
            {
                string[] parts = entry.Split(new[] { '=' }, 2);
                if (!parts[0].Trim().Equals(key, StringComparison.OrdinalIgnoreCase)) continue;
                if (parts.Length > 1 && parts[1].Trim().Length > 0)
                {
                    mapToParam = true;
                    mapToParamName = parts[1].Trim();
                }
                return true;
            }
            return false;
        }

        public string ReadAs { get; set; }
        public bool ExcludeFromRowMap { get; set; }
        public bool UseCamelCaseLabel { get; set; }
        public string ColumnInfoMap { get; set; }
        public string DataTypeMap { get; set; }
        public string RawInfoMap { get; set; }

        /// <summary>
        /// The input column fills the endpoint parameter of the same name instead of the body.
        /// </summary>
        public bool MapToParam { get; set; }
    }
}
