using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common;

namespace TelriTor.Rest.Framework
{
    /// <summary>
    /// Value handling shared by parameters and columns. ValueTemplate builds the value from
    /// {VALUE} (the value itself), {ColumnName} (a column of the current row) and {@name}
    /// (another parameter); Functions names the FUN_ functions (comma separated, e.g.
    /// FUN_BASE64ENC) applied to the result in order.
    /// </summary>
    public abstract class ApiValueObject : ApiObject, ISupportApiFunctions
    {
        public const string VALUE_PLACEHOLDER = "{VALUE}";
        /// <summary>
        /// A function whose name starts with this works on all rows of a batch at once.
        /// </summary>
        public const string BULK_FUNCTION_PREFIX = "FUN_BULK";

        static readonly Regex ColumnPlaceholder = new Regex(@"\{(?!@)(?!VALUE\})[A-Za-z_][^{}@]*\}", RegexOptions.Compiled);

        protected ApiValueObject(IApiConfig config) : base(config)
        {
        }

        public bool HasColumnInValueTemplate { get { return !string.IsNullOrEmpty(ValueTemplate) && ColumnPlaceholder.IsMatch(ValueTemplate); } }
        public bool HasValueInValueTemplate { get { return !string.IsNullOrEmpty(ValueTemplate) && ValueTemplate.Contains(VALUE_PLACEHOLDER); } }
        public bool HasFunctionInValueTemplate { get { return !string.IsNullOrEmpty(ValueTemplate) && ValueTemplate.Contains("<<"); } }
        public bool HasParameterInValueTemplate { get { return !string.IsNullOrEmpty(ValueTemplate) && ValueTemplate.Contains("{@"); } }

        public string CachedValueTemplate { get; set; }
        public string DefaultValue { get; set; }
        public string ValueTemplate { get; set; }
        public int InvokeOrder { get; set; }
        public string Functions { get; set; }

        public string GetValueWithFunctionApplied(string v)
        {
            return GetValueWithFunctionApplied(v, null);
        }

        /// <summary>
        /// Applies ValueTemplate ({VALUE} and {@name} of the config's other parameters are not
        /// known here, so only {VALUE}), the request's variables ({{User::Name}}), then Functions.
        /// </summary>
        public string GetValueWithFunctionApplied(string v, SqlDataRequest request)
        {
            string result = v;
            if (!string.IsNullOrEmpty(ValueTemplate))
                result = ValueTemplate.Replace(VALUE_PLACEHOLDER, v ?? "");
            if (request != null && request.ReadVariableFunc != null && result != null)
                result = StringHelper.ReplacePlaceHolders(request.ReadVariableFunc, null, result);
            return ApplyFunctions(result);
        }

        /// <summary>
        /// With no template and no functions the value is returned as it is (keeping its type);
        /// otherwise the template also takes {ColumnName} from the entity or record.
        /// </summary>
        public object GetValueWithFunctionAppliedAsObject(object v, INoSQLEntity entity, Record record)
        {
            if (string.IsNullOrEmpty(ValueTemplate) && string.IsNullOrEmpty(Functions)) return v;
            string text = Convert.ToString(v, CultureInfo.InvariantCulture);
            if (!string.IsNullOrEmpty(ValueTemplate))
            {
                text = ColumnPlaceholder.Replace(ValueTemplate.Replace(VALUE_PLACEHOLDER, text ?? ""), m =>
                {
                    string col = m.Value.Substring(1, m.Value.Length - 2);
                    object colVal = null;
                    if (entity != null && entity.ContainsKey(col)) colVal = entity.GetValueSafe(col);
                    else if (record != null && record.Columns != null)
                    {
                        int idx = record.Columns.FindIndex(c => c.Name == col);
                        if (idx >= 0) colVal = record.Values[idx];
                    }
                    return Convert.ToString(colVal, CultureInfo.InvariantCulture);
                });
            }
            return ApplyFunctions(text);
        }

        public bool HasBulkFunction(bool exactMatch)
        {
            return GetFunctionList().Any(f => exactMatch ? f.Equals(BULK_FUNCTION_PREFIX, StringComparison.OrdinalIgnoreCase)
                : f.StartsWith(BULK_FUNCTION_PREFIX, StringComparison.OrdinalIgnoreCase));
        }

        List<string> GetFunctionList()
        {
            if (string.IsNullOrEmpty(Functions)) return new List<string>();
            return Functions.Split(new[] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries).Select(f => f.Trim()).ToList();
        }

        string ApplyFunctions(string value)
        {
            foreach (string fn in GetFunctionList())
            {
                if (value == null) break;
                value = StringHelper.ReplacePlaceHoldersDirectOnly("<<" + value + "," + fn + ">>");
            }
            return value;
        }
    }
}
