using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using DataType = Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType;
using IDTSVariableDispenser100 = Microsoft.SqlServer.Dts.Runtime.Wrapper.IDTSVariableDispenser100;

namespace TelriTor.PowerPack.Common
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    /// <summary>
    /// Members of SsisHelper that its pieces and the bases call and that no piece holds.
    /// </summary>
    public static partial class SsisHelper
    {
        /// <summary>
        /// Sample value shown for a placeholder whose value is not known at design time.
        /// </summary>
        public const string STR_UNKNOWN = "<Unknown>";

        /// <summary>
        /// Source named by the errors and warnings a connection manager fires.
        /// </summary>
        public const string ConnectionErrMsgSource = "Connection Manager";

        // The columns the engine adds to an error output, which output syncs keep.
        const string errorRedirectDefaultColName = "ErrorColumn";
        const string errorRedirectDefaultIdColName = "ErrorCode";
        const string errorRedirectDefaultIdNegativeColName = "ErrorColumnNegative";

        /// <summary>
        /// The SSIS DataType of a column type (same names and numbers).
        /// </summary>
        public static DataType ToDtsType(this SsisDataType dt)
        {
            return (DataType)(int)dt;
        }

        public static SsisDataType ToDtsTypeGen(DataType dt)
        {
            return (SsisDataType)(int)dt;
        }

        public static bool CodePageIgnored(DataType dt)
        {
            return SsisCommonUtil.CodePageIgnored(ToDtsTypeGen(dt));
        }

        public static bool DataTypeLengthIgnored(DataType dt)
        {
            return SsisCommonUtil.DataTypeLengthIgnored(ToDtsTypeGen(dt));
        }

        public static bool PrecisionIgnored(DataType dt)
        {
            return SsisCommonUtil.PrecisionIgnored(ToDtsTypeGen(dt));
        }

        public static bool ScaleIgnored(DataType dt)
        {
            return SsisCommonUtil.ScaleIgnored(ToDtsTypeGen(dt));
        }

        /// <summary>
        /// Writes a value into the column's buffer cell, converted to the column's type.
        /// </summary>
        internal static void SetBufferDateValue(PipelineBuffer buffer, object value, ColumnInfoBase colInfo)
        {
            SetBufferValue(buffer, colInfo.BufferColumnIndex, value, colInfo.DataType, null, null, colInfo);
        }

        /// <summary>
        /// Writes a value into a buffer cell, converted to the given type.
        /// </summary>
        public static void SetSsisValueEx(this PipelineBuffer buffer, int bufferColIndex, object value, DataType dataType)
        {
            SetBufferValue(buffer, bufferColIndex, value, dataType, dtConvertInfo: null);
        }

        /// <summary>
        /// Reads a buffer cell as GetRowValue does (blobs as text or bytes, nulls as null).
        /// </summary>
        public static object GetBufferValue(DataType dataType, int bufferColIndex, PipelineBuffer buffer, bool base64encode)
        {
            return GetRowValue(dataType, bufferColIndex, buffer, base64encode);
        }

        /// <summary>
        /// The external columns of the first input as DbColumnInfo with their custom properties; with
        /// mappedOnly only those an input column is mapped to, in the input's order.
        /// </summary>
        public static List<IColumnInfo> GetInputExternalColumns(IDTSComponentMetaData100 meta, bool mappedOnly)
        {
            var input = meta.InputCollection[0];
            var extCols = input.ExternalMetadataColumnCollection.Cast<IDTSExternalMetadataColumn100>();
            if (mappedOnly)
                extCols = input.InputColumnCollection.Cast<IDTSInputColumn100>().Where(c => c.ExternalMetadataColumnID > 0)
                    .Select(c => input.ExternalMetadataColumnCollection.GetObjectByID(c.ExternalMetadataColumnID));
            return extCols.Select(e =>
            {
                var col = new DbColumnInfo(e.Name, ToDtsTypeGen(e.DataType), e.Length, e.Precision, e.Scale, e.CodePage);
                LoadCustomProps(col, e.CustomPropertyCollection);
                return (IColumnInfo)col;
            }).ToList();
        }

        public static object GetValueFromBuffer(DataType dataType, int bufferColIndex, PipelineBuffer buffer, bool base64encode = false)
        {
            return GetRowValue(dataType, bufferColIndex, buffer, base64encode);
        }

        /// <summary>
        /// Sets the process's SSL/TLS protocols to the chosen one before a request.
        /// </summary>
        public static void SetSsl(HttpsSecurityProtocolType sslVer)
        {
            SetSecurityProtocol(sslVer);
        }

        /// <summary>
        /// The connection a connection manager hands out, as the type the component expects.
        /// </summary>
        public static T GetConnectionManagerFromDtsConnection<T>(ConnectionManager connMgr) where T : TelriTor.Common.Connectivity.ConnectionPropBag
        {
            return (T)connMgr.AcquireConnection(null);
        }

        /// <summary>
        /// The storage connection a NoSQL component's connection manager hands out.
        /// </summary>
        public static TelriTor.Common.Connectivity.ICloudStorageConnection GetConnectionFromRuntimeComponent(ConnectionManager connMgr)
        {
            return (TelriTor.Common.Connectivity.ICloudStorageConnection)connMgr.AcquireConnection(null);
        }

        /// <summary>
        /// Whether the output is attached in a package that runs under the debugger now; its
        /// columns must then be left as they are.
        /// </summary>
        public static bool IsAttachedToRunningPackage(this IDTSOutput100 output)
        {
            return output.IsAttached && System.Diagnostics.Process.GetCurrentProcess().ProcessName.ToUpperInvariant().Contains("DTSDEBUGHOST");
        }

        /// <summary>
        /// Replaces the value placeholders (&lt;#=User::Name#&gt;) in the text with the values of the
        /// variables; with replaceRecordSet a recordset variable becomes an HTML table in the style.
        /// Then the {{User::Name}} placeholders, as the parser tasks fill them (an unknown name
        /// stays and is reported).
        /// </summary>
        public static string ReplacePlaceHolders(string txt, Variables vars, Action<string> logWarning, bool replaceRecordSet, TableStyle style, DateTimeConversionArg dateTimeConvArg = null, bool allowPostProcessing = true)
        {
            return ReplaceCurlyPlaceHolders(ProcessVariableJson(txt, null, vars, null, logWarning, replaceRecordSet, style, dateTimeConvArg, allowPostProcessing), null, vars, null, logWarning, dateTimeConvArg);
        }

        /// <summary>
        /// The text with its value placeholders replaced by the variables' values, for a value
        /// of targetType (the validation editor's expression: Boolean).
        /// </summary>
        public static string ReplaceVars(Variables vars, VariableDispenser varsDisp, string txt, Type targetType)
        {
            return ReplacePlaceHolders(txt, vars, null, false, null);
        }

        public static string ReplacePlaceHolders(string txt, VariableDispenser varsDisp, Action<string> logWarning = null, bool replaceRecordSet = false, TableStyle style = null, DateTimeConversionArg dateTimeConvArg = null, bool allowPostProcessing = true, Action<string> fireDebugMessage = null)
        {
            return ReplaceCurlyPlaceHolders(ProcessVariableJson(txt, varsDisp, null, null, logWarning, replaceRecordSet, style, dateTimeConvArg, allowPostProcessing, fireDebugMessage), varsDisp, null, null, logWarning, dateTimeConvArg);
        }

        public static string ReplacePlaceHolders(string txt, IDTSVariableDispenser100 varsDisp, Action<string> logWarning = null, bool replaceRecordSet = false, TableStyle style = null, DateTimeConversionArg dateTimeConvArg = null, bool allowPostProcessing = true, Action<string> fireDebugMessage = null)
        {
            return ReplaceCurlyPlaceHolders(ProcessVariableJson(txt, null, null, varsDisp, logWarning, replaceRecordSet, style, dateTimeConvArg, allowPostProcessing, fireDebugMessage), null, null, varsDisp, logWarning, dateTimeConvArg);
        }

        static string ReplaceCurlyPlaceHolders(string txt, VariableDispenser varsDisp, Variables vars, IDTSVariableDispenser100 varsIDTSDisp, Action<string> logWarning, DateTimeConversionArg dateTimeConvArg)
        {
            return StringHelper.ReplacePlaceHolders(v => GetVariableValueAndHandleException(varsDisp, vars, varsIDTSDisp, v), logWarning, txt, dateTimeConvArg, replaceDirect: false, throwOnError: false);
        }

        /// <summary>
        /// The task's ID (its class name) from a type name such as "Ns.CsvExportTask, Assembly, ...".
        /// </summary>
        public static string GetTaskIDFromUITypeName(string typeName)
        {
            var fullName = GetTaskNameFromUITypeName(typeName);
            return fullName.Substring(fullName.LastIndexOf('.') + 1);
        }

        /// <summary>
        /// The task's full class name from a type name such as "Ns.CsvExportTask, Assembly, ...".
        /// </summary>
        public static string GetTaskNameFromUITypeName(string typeName)
        {
            int comma = typeName.IndexOf(',');
            return (comma < 0 ? typeName : typeName.Substring(0, comma)).Trim();
        }
    }

    /// <summary>
    /// The Newtonsoft.Json assembly SsisHelper's resolver would load from its own bytes. No copy is
    /// embedded in this build, so the resolver takes the one already loaded.
    /// </summary>
    internal static class SsisHelperM
    {
        internal static byte[] EmbeddedAsmJson => null;
    }
}
