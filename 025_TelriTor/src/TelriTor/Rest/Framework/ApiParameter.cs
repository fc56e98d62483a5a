using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;

namespace TelriTor.Rest.Framework
{
    /// <summary>
    /// A parameter of an endpoint, auth or table (&lt;Param Name="id" Value="1" Type="Query" /&gt;),
    /// and the form the components keep their overrides in (a JSON list of ApiParameter). Type
    /// says where the value goes: Placeholder/Default fill [$Name$] in URL, body and headers;
    /// Query is appended to the URL; Header is sent as a header; Body fills the body's
    /// placeholder; Property sets the property of that name on the reader (paging, filter).
    /// </summary>
    public class ApiParameter : ApiValueObject, IApiParameter
    {
        /// <summary>
        /// For JSON (the components' Parameters property).
        /// </summary>
        public ApiParameter() : this(null)
        {
        }

        public ApiParameter(IApiConfig config) : base(config)
        {
            Editor = EditorType.Default;
            MultiSelectSeparator = ",";
        }

        /// <summary>
        /// Parses name=value pairs separated by ';' (connection Parameters, DataEndPointParameters).
        /// </summary>
        public static List<IApiParameter> ParseKeyValuePairs(string pairs, IApiConfig config)
        {
            var list = new List<IApiParameter>();
            if (string.IsNullOrEmpty(pairs)) return list;
            foreach (var pair in CommonUtil.GetKeyValueLookup(pairs, ";", "=", true, false, false, null, true, false, false, false, false, null))
            {
                list.Add(new ApiParameter(config) { Name = pair.Key, Value = pair.Value });
            }
            return list;
        }

        public string Template { get; set; }
        public bool PushToChildEndPoint { get; set; }
        public bool NoPlaceholder { get; set; }
        public bool Custom { get; set; }
        public SsisDataType DataType { get; set; }
        public bool Raw { get; set; }

        /// <summary>
        /// Name of the input/output column that carries this parameter (@param_Name).
        /// </summary>
        public string ColumnName { get { return ApiCommon.ParamColumnPrefix + Name; } }

        public string Value { get; set; }
        public bool SkipBlankHeader { get; set; }
        public bool AllowDuplicateHeader { get; set; }
        public string MultiSelectDefaultValue { get; set; }

        /// <summary>
        /// Name sent to the service (query key, header or body field) when it differs from Name.
        /// </summary>
        public string Key { get; set; }
        public bool Secret { get; set; }
        public string ReadAs { get; set; }
        public bool IsKey { get; set; }
        public bool IsLookup { get; set; }
        public bool ForMeta { get; set; }
        public string Options { get; set; }
        public string OptionsEndPoint { get; set; }
        public string OptionsExtra { get; set; }
        public string OptionsEndPointLabelColumn { get; set; }
        public string OptionsEndPointValueColumn { get; set; }
        public string OptionsEndPointSortBy { get; set; }
        public string OptionSort { get; set; }
        public string OptionsEndPointWhere { get; set; }
        public bool OptionsEndPointDistinct { get; set; }
        public bool OptionsEndPointContinueOnError { get; set; }
        public string OptionsEndPointErrorHelp { get; set; }
        public string OptionsEndPointParameters { get; set; }
        [Obsolete("Not needed any more. Now Table can supply SelectEndPoint rather than LookupEndPoint so no parameters needed for preview")]
        public bool MultiSelectForPreview { get; set; }
        public bool MultiSelect { get; set; }
        public int MultiSelectLimit { get; set; }
        public bool MultiSelectAllOnBlank { get; set; }
        public string MultiSelectAllOnDefault { get; set; }
        public string MultiSelectTemplate { get; set; }
        public string MultiSelectSeparator { get; set; }
        public bool Required { get; set; }
        public bool HiddenFound { get; set; }
        public bool Hidden { get; set; }
        public ApiParameterType Type { get; set; }
        public EditorType Editor { get; set; }
        public string VisibleIf { get; set; }
        public string RequiredIf { get; set; }
        public bool Validate { get; set; }
        public MatchOperator ValidateOp { get; set; }
        public string ValidateExpected { get; set; }
        public bool IsSqlParameter { get; set; }
        public ApiPropertyScope PropertyScope { get; set; }

        /// <summary>
        /// Names of the endpoints or tables this parameter applies to, separated by ','; empty
        /// means all.
        /// </summary>
        public string Target { get; set; }

        public HashSet<string> TargetList
        {
            get
            {
                if (string.IsNullOrEmpty(Target)) return new HashSet<string>();
                return new HashSet<string>(Target.Split(',').Select(t => t.Trim()).Where(t => t.Length > 0), StringComparer.OrdinalIgnoreCase);
            }
        }

        public bool IsTarget(IApiObject o)
        {
            var targets = TargetList;
            return targets.Count == 0 || (o != null && targets.Contains(o.Name));
        }

        /// <summary>
        /// Value, or DefaultValue when Value is empty.
        /// </summary>
        public string GetValueOrDefault()
        {
            return string.IsNullOrEmpty(Value) ? DefaultValue : Value;
        }

        /// <summary>
        /// Empty when the value passes; otherwise why not. validateForReqd tells whether the
        /// Required rule was checked (the callback may turn it off).
        /// </summary>
        public string GetValidationMessage(out bool validateForReqd, Func<IApiParameter, bool> funcShowuldValidateForRequired = null)
        {
            validateForReqd = funcShowuldValidateForRequired == null || funcShowuldValidateForRequired(this);
            string value = GetValueOrDefault();
            if (validateForReqd && Required && string.IsNullOrEmpty(value))
                return "Parameter " + Label + " cannot be empty";
            if (Validate && !string.IsNullOrEmpty(value))
            {
                string err;
                if (!CommonUtil.AssertValue("Parameter " + Label, ValidateOp, ValidateExpected, value, out err, true))
                    return err;
            }
            if (MultiSelect && MultiSelectLimit > 0 && !string.IsNullOrEmpty(value)
                && value.Split(new[] { MultiSelectSeparator }, StringSplitOptions.RemoveEmptyEntries).Length > MultiSelectLimit)
                return "Parameter " + Label + " allows at most " + MultiSelectLimit + " values";
            return string.Empty;
        }

        /// <summary>
        /// A multi-select value as repeated query pairs (key=v1&amp;key=v2, URL-encoded); a blank
        /// value takes defaultValue. key stays as it is.
        /// </summary>
        public string BuildMultiValueListToAppend(string v, ref string key, string defaultValue = null)
        {
            if (string.IsNullOrEmpty(v)) v = defaultValue;
            if (string.IsNullOrEmpty(v)) return string.Empty;
            string k = key;
            return string.Join("&", v.Split(new[] { MultiSelectSeparator }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => Uri.EscapeDataString(k) + "=" + Uri.EscapeDataString(x.Trim())));
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
