/*
 * Declares a column of an API object: its SSIS data type, length, required, raw, key and
 * hidden-name flags, and strings that map column info, data type and raw info. Through the
 * interfaces it extends, it also takes part in expansion and value functions.
 */
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;

namespace TelriTor.Common.Connectivity.Api
{
    public interface IApiColumn : IApiObject, ISupportApiExpand, ISupportApiFunctions
    {
        /// <summary>
        /// ColumnInfo has only a getter, unlike every other column setting here; ColumnInfoMap is a
        /// separate settable string.
        /// </summary>
        IColumnInfo ColumnInfo { get; }
        SsisDataType DataType { get; set; }
        int Length { get; set; }
        bool Required { get; set; }
        bool Raw { get; set; }
        bool HideName { get; set; }
        bool Key { get; set; }
        string KeyIf { get; set; }
        bool ContainsInKeyIf(string key, out bool mapToParam, out string mapToParamName);
        string ReadAs { get; set; }
        bool ExcludeFromRowMap { get; set; }
        bool UseCamelCaseLabel { get; set; }
        string ColumnInfoMap { get; set; }
        string DataTypeMap { get; set; }
        string RawInfoMap { get; set; }
        bool MapToParam { get; set; }
    }
}
