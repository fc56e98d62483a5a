/*
 * Declares an API parameter: a named value with data type, default, key, secret and hidden flags,
 * visibility and requirement conditions, and validation settings. Options for the parameter can be
 * a fixed string or rows from another endpoint, with label, value, sort, filter and error settings
 * for that endpoint. Multi-select settings cover a limit, a separator, a template and defaults for
 * blank input, and BuildMultiValueListToAppend produces the joined text. Value functions and a
 * template come through ISupportApiFunctions and ISupportApiTemplate, and copies come through
 * ICloneable.
 */
using System;
using System.Collections.Generic;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;

namespace TelriTor.Common.Connectivity.Api
{
    /// <summary>
    /// ICloneable.Clone returns object, so callers must cast the copy back to IApiParameter.
    /// </summary>
    public interface IApiParameter : IApiObject, ISupportApiFunctions, ISupportApiTemplate, ICloneable
    {
        bool PushToChildEndPoint { get; set; }
        bool NoPlaceholder { get; set; }
        bool Custom { get; set; }
        bool IsTarget(IApiObject o);
        SsisDataType DataType { get; set; }
        bool Raw { get; set; }

        //special case if Template has columns
        string ColumnName { get; }
        string GetValueOrDefault();
        string Value { get; set; }
        bool SkipBlankHeader { get; set; }
        bool AllowDuplicateHeader { get; set; }
        string MultiSelectDefaultValue { get; set; }
        string Key { get; set; }
        bool Secret { get; set; }
        string ReadAs { get; set; }
        bool IsKey { get; set; }
        bool IsLookup { get; set; }
        bool ForMeta { get; set; }
        string Options { get; set; }
        string OptionsEndPoint { get; set; }
        string OptionsExtra { get; set; }
        string OptionsEndPointLabelColumn { get; set; }
        string OptionsEndPointValueColumn { get; set; }
        string OptionsEndPointSortBy { get; set; }
        string OptionSort { get; set; }
        string OptionsEndPointWhere { get; set; }
        bool OptionsEndPointDistinct { get; set; }
        bool OptionsEndPointContinueOnError { get; set; }
        string OptionsEndPointErrorHelp { get; set; }
        
        string OptionsEndPointParameters { get; set; }
        /// <summary>
        /// The attribute gives only a message and no error flag, so code that still uses this
        /// property compiles with a warning.
        /// </summary>
        [System.Obsolete("Not needed any more. Now Table can supply SelectEndPoint rather than LookupEndPoint so no parameters needed for preview")]
        bool MultiSelectForPreview { get; set; }
        bool MultiSelect { get; set; }
        int MultiSelectLimit { get; set; }
        bool MultiSelectAllOnBlank { get; set; }
        string MultiSelectAllOnDefault { get; set; }
        string MultiSelectTemplate { get; set; }
        string MultiSelectSeparator { get; set; }
        
        bool Required { get; set; }

        bool HiddenFound { get; set; }
        bool Hidden { get; set; }

        ApiParameterType Type { get; set; }

        EditorType Editor { get; set; }
        /// <summary>
        /// funcShowuldValidateForRequired is optional and defaults to null; as an out parameter,
        /// validateForReqd must be assigned on every return.
        /// </summary>
        string GetValidationMessage(out bool validateForReqd, System.Func<IApiParameter, bool> funcShowuldValidateForRequired = null);
        

        /// <summary>
        /// key is passed by ref, so the method can replace the caller's variable; defaultValue
        /// defaults to null.
        /// </summary>
        string BuildMultiValueListToAppend(string v, ref string key, string defaultValue = null);

        string VisibleIf { get; set; }
        string RequiredIf { get; set; }
        bool Validate { get; set; }
        MatchOperator ValidateOp { get; set; }
        string ValidateExpected { get; set; }
        bool IsSqlParameter { get; set; }
        ApiPropertyScope PropertyScope { get; set; }
        string Target { get; set; } //TargetList
        /// <summary>
        /// Only a getter is declared, and a HashSet keeps each target at most once under its
        /// comparer.
        /// </summary>
        HashSet<string> TargetList { get;}
    }
}
