/*
 * Helpers for SQL Server Integration Services data-flow components. They write parsed values into
 * pipeline buffer columns, choose input columns at design time, keep output columns in step with
 * input columns, convert column-info and logging-level types, and reword connection errors.
 * SetBufferValue picks a write path from the value and the column's SsisDataType. It sends
 * buffer-fit failures and other failures to BufferException or to warnings, according to the
 * output's truncation and error dispositions. The design-time methods link input and output
 * columns through MappedColumnID in both directions, and the output sync relies on that link to
 * decide which output columns to keep, delete or create.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Util;
using Variable = Microsoft.SqlServer.Dts.Runtime.Variable;

namespace TelriTor.PowerPack.Common
{
    public static partial class SsisHelper
    {
        /// <summary>
        /// Set once the resolver has been attached; it is read and written only under lockobj, so
        /// concurrent first calls attach the handler a single time.
        /// </summary>
        static bool _assemblyResHandlerExist;
        /// <summary>
        /// 28 is the largest scale that System.Decimal can represent.
        /// </summary>
        const int MaxDecimalScale = 28;
        static object lockobj=new object();

        public static string TypeNameDataFlow = "<<Data-Flow>>";

        public static readonly Dictionary<string, string> LookupCodeToValue = new Dictionary<string, string>()
        {
            {"BR_PARDON","بخشش"},
            {"DT_DESCRIPTION","شرح سند"},
            {"ACC_NUM_NEW","کد حساب جدید"},
            {"COL_NAME","نام فیلد"},
            {"ITENS_NOTE","Derived Column"},
            {"ORG_ITENS_NOTE","توضیح حسابداری بودجه اصلی"},
            {"TRACK_COD","کد پیگیری"}
        };
        /// <summary>
        /// Does nothing after the first call unless force is true. A forced call first detaches
        /// ResolveHandler and then re-attaches it, so the handler stays registered once. Removing a
        /// handler that was never added is harmless for .NET events.
        /// </summary>
        public static void InitAssemblyResolver(bool force=false)
        {
            lock (lockobj)
            {
                if (_assemblyResHandlerExist && !force) return;
                if(force) AppDomain.CurrentDomain.AssemblyResolve -= ResolveHandler;
                AppDomain.CurrentDomain.AssemblyResolve += ResolveHandler;
                _assemblyResHandlerExist = true;
            }
        }

        /// <summary>
        /// The runtime calls this when it cannot find an assembly, and returning null lets the
        /// normal load failure continue. Only a request whose simple name is Newtonsoft.Json is
        /// served, by loading SsisHelperM.EmbeddedAsmJson. If that load throws, an already-loaded
        /// assembly with the same simple name is returned instead, whatever its version.
        /// </summary>
        static Assembly ResolveHandler(object e, ResolveEventArgs s)
        {
            if (s == null || string.IsNullOrEmpty(s.Name)) return null;

            // AssemblyName parses the full display name, so an.Name is the simple name without
            // version, culture or public key token.
            var an = new AssemblyName(s.Name);

            try
            {
                if (an.Name == "Newtonsoft.Json")
                    return Assembly.Load(SsisHelperM.EmbeddedAsmJson);

            }
            catch (Exception)
            {

                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a.GetName().Name == an.Name)
                    {
                        Console.WriteLine("Trying to load (Old):" + a.GetName()?.ToString());
                        return a;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Writes one parsed value into a buffer column, trying paths in a fixed order: null,
        /// dates, the numeric and timestamp group, blank-as-null handling, Guid, binary, decimal,
        /// and finally direct assignment. Date, numeric-group, Guid and blank-as-null writes all go
        /// through SetBufferDateValue. Buffer-fit failures follow the output's truncation
        /// disposition and all other failures follow its error disposition.
        /// </summary>
        public static void SetBufferValue(PipelineBuffer Buffer, IDTSOutput100 Output, bool EnableRawOutputMode, 
            object val, IColumnInfo colinfo, string propPath, string tknPath,
            bool TreatBlankDateAsNull,
            bool TreatBlankNumberAsNull,
            bool TreatBlankBoolAsNull, LoggingMode LoggingMode, Action<string> FireWarning,Func<IColumnInfo> GetRawDocColumn
            )
        {
            // In raw output mode, a value with no column of its own goes to the raw-document
            // column returned by the callback. Outside that mode, a missing column info is a hard
            // error.
            if (colinfo == null && EnableRawOutputMode) colinfo = GetRawDocColumn();
            if (colinfo == null) throw new Exception(string.Format("Column info is missing in SetBufferValue method for JSON Value location '{0}' with token '{1}'",propPath,tknPath));

            int colid = colinfo.BufferColumnIndex;
            try
            {
                // Null always becomes a buffer NULL, before any type checks run.
                if (val == null) Buffer.SetNull(colid);
                else if (val is DateTime || colinfo.DataTypeBase == SsisDataType.Date || colinfo.DataTypeBase == SsisDataType.DateTime || val is DateTimeOffset)
                {
                    // The cast assumes colinfo is a ColumnInfoBase. Any other implementation
                    // throws InvalidCastException, which the outer catch handles like any other
                    // write failure.
                    ColumnInfoBase ci = (ColumnInfoBase)colinfo;
                    SetBufferDateValue(Buffer, val, ci);
                }
                else if (colinfo.DataTypeBase == SsisDataType.Numeric || colinfo.DataTypeBase == SsisDataType.Integer4 || colinfo.DataTypeBase == SsisDataType.Integer8 || colinfo.DataTypeBase == SsisDataType.DBTimeStamp || colinfo.DataTypeBase == SsisDataType.DbDate || colinfo.DataTypeBase == SsisDataType.Currency ||
                         colinfo.DataTypeBase == SsisDataType.Float)
                {
                    // For this numeric and timestamp group, TreatBlankDateAsNull controls blank
                    // strings. An empty string writes null through SetBufferDateValue and returns
                    // at once.
                    if (TreatBlankDateAsNull && val is string)
                    {
                        if (val.ToString().Length == 0)
                        {
                            var ci = (ColumnInfoBase)colinfo;
                            SetBufferDateValue(Buffer, null, ci);
                            return;
                        }
                    }

                    var colinfoBase = (ColumnInfoBase)colinfo;
                    SetBufferDateValue(Buffer, val, colinfoBase);
                }
                else
                {
                    // For the remaining types, blank-as-null applies only when the column is
                    // numeric (or boolean, below) and the value is a string of length zero.
                    // Whitespace-only text does not count as blank.
                    if (TreatBlankNumberAsNull)
                    {
                        if (colinfo.DataTypeBase.IsNumericDataType() && val is string)
                        {
                            if (val.ToString().Length == 0)
                            {
                                var ci = (ColumnInfoBase)colinfo;
                                SetBufferDateValue(Buffer, null, ci);
                                return;
                            }
                        }
                    }

                    if (TreatBlankBoolAsNull)
                    {
                        if (colinfo.DataTypeBase.IsBoolDataType() && val is string)
                        {
                            if (val.ToString().Length == 0)
                            {
                                var ci = (ColumnInfoBase)colinfo;
                                SetBufferDateValue(Buffer, null, ci);
                                return;
                            }
                        }
                    }


                    // Guid columns are handed to SetBufferDateValue rather than assigned directly
                    // to the buffer.
                    if (colinfo.DataTypeBase == SsisDataType.Guid)
                    {
                        SetBufferDateValue(Buffer, val, (ColumnInfoBase)colinfo);
                        return;
                    }

                    if (colinfo.DataTypeBase == SsisDataType.Binary || colinfo.DataTypeBase == SsisDataType.Image)
                    {
                        // Binary and image columns take string values as Base64 text converted to
                        // bytes via CryptUtil. Non-string values fall through to direct
                        // assignment.
                        if (val is string)
                        {
                            Buffer[colid] = CryptUtil.ByteArrayFromBase64String((string)val);
                            return;
                        }
                    }

                    // Decimal columns go through SetBufferNumeric, which receives the whole column
                    // info as well as the buffer index.
                    if (colinfo.DataTypeBase == SsisDataType.Decimal)
                    {
                        SetBufferNumeric(colinfo, Buffer, colinfo.BufferColumnIndex, val);
                    }
                    else
                    {
                        try
                        {
                            // Direct assignment leaves any conversion to the column type to the
                            // pipeline buffer.
                            Buffer[colid] = val;
                        }
                        catch (System.FormatException fex)
                        {
                            if (colinfo.DataTypeBase == SsisDataType.R4 || colinfo.DataTypeBase == SsisDataType.R8 || colinfo.DataTypeBase == SsisDataType.Decimal)
                            {
                                SetBufferDateValue(Buffer, Convert.ToDouble(val), (ColumnInfoBase)colinfo);
                                return;
                            }

                            throw fex;
                        }
                    }
                }
            }
            catch (DoesNotFitBufferException fitEx)
            {
                // Values too large for the column are handled apart from other failures, so the
                // truncation disposition, not the error disposition, decides whether the row
                // fails.
                HandleDoesNotFitBufferException(Output, val, colinfo, propPath, tknPath, fitEx, LoggingMode, FireWarning);
            }
            catch (Exception ex)
            {
                // Unless the output ignores errors, the failure is rethrown as a BufferException.
                // It carries the column info, the token path and the value cut by
                // DataHelper.LimitLength at 9000. When errors are ignored, the column is left
                // unwritten and a warning fires only above Normal logging.
                if (Output.ErrorRowDisposition != DTSRowDisposition.RD_IgnoreFailure)
                {
                    int _hugecontentlen;
                    var _hugecontent = DataHelper.LimitLength(val, out _hugecontentlen, 9000);
                    throw new BufferException(string.Format("Failed cause {0} Path : {1} Content:{2}", ex.Message, tknPath, _hugecontent), colinfo, ex);
                }

                if(LoggingMode>LoggingMode.Normal) FireWarning("Row skipped cause: " + propPath + " " + ex.Message);
            }
        }

       

        /// <summary>
        /// Advice text appended to truncation failures raised by HandleDoesNotFitBufferException.
        /// </summary>
        public static string DoesNotFitBufferExceptionFixTip
        {
            get
            {
                return "Please consider deleting metadata and main pipeline and rebuild dataflow OR You can also reduce data size by using filter transformation to limit the data size (x chars per variable) Or you can use SQL to filter Contents. For more details see https://docs.example/does-not-fit-buffer";
            }
        }

        /// <summary>
        /// Mirrors the generic catch in SetBufferValue, but keyed on TruncationRowDisposition. Its
        /// message also includes the value length reported by LimitLength and the fix tip.
        /// </summary>
        static void HandleDoesNotFitBufferException(IDTSOutput100 Output, object val, IColumnInfo colinfo,
            string propPath,
            string tknPath, DoesNotFitBufferException ex,
            LoggingMode LoggingMode, Action<string> FireWarning)
        {
            if (Output.TruncationRowDisposition != DTSRowDisposition.RD_IgnoreFailure)
            {
                int _hugecontentlen;
                string _hugecontent = DataHelper.LimitLength(val, out _hugecontentlen, 9000);
                throw new BufferException(
                    string.Format(
                        "Failed cause : {0}\nColumn: '{1}'\nValue ({2} chars):'{3}' \n{4}",
                        ex.Message, tknPath, _hugecontentlen, _hugecontent, DoesNotFitBufferExceptionFixTip),
                    colinfo, ex);
            }

            if (LoggingMode > LoggingMode.Normal)
                FireWarning($"Path '{propPath}' skipped cause: {ex.Message}");

        }

        /// <summary>
        /// Rebuilds the input's column selection from the column placeholders found in text,
        /// marking each matching upstream column read-only. Returns lineage ID to input column ID
        /// for the columns added, which is empty when text has no placeholders. With
        /// addAsExtColAndMap, each added column also gets an external column and mapping.
        /// </summary>
        public static Dictionary<int, int> UseColumns(IDTSComponentMetaData100 Metadata, IDTSDesigntimeComponent100 DesigntimeComponent, string text, bool addAsExtColAndMap = false, HashSet<string> excludeExtrnalCols = null)
        {
            var input = Metadata.InputCollection[0];

            // With a non-empty exclusion set, input columns already tied to external metadata are
            // kept, so their mappings survive. Otherwise every input column is cleared before the
            // placeholders are re-applied.
            if (excludeExtrnalCols != null && excludeExtrnalCols.Count >= 1)
                RemoveInputColumns(input, true);
            else
                RemoveInputColumns(input);


            var newAddedColumns = new Dictionary<int, int>();
            if (StringHelper.ContainsColumnPlaceholder(text))
            {
                List<ColumnPlaceholder> columnPhs = StringHelper.GetColumnPlaceholderList(text);

                if (columnPhs.Count > 0)
                {
                    IDTSVirtualInput100 inputVInput = input.GetVirtualInput();
                    IDTSVirtualInputColumnCollection100 vInputCollection = inputVInput.VirtualInputColumnCollection;

                    foreach (ColumnPlaceholder add in columnPhs)
                    {
                        ColumnPlaceholder t = add;

                        foreach (IDTSVirtualInputColumn100 vInputCol in vInputCollection)
                        {
                            // Placeholders match virtual input columns by exact, case-sensitive
                            // name.
                            if (t.Name != vInputCol.Name) continue;

                            // A column named by several placeholders is added only once, because
                            // the lineage ID key is checked first.
                            if (!newAddedColumns.ContainsKey(vInputCol.LineageID))
                            {
                                IDTSInputColumn100 inputCol = DesigntimeComponent.SetUsageType(input.ID, inputVInput, vInputCol.LineageID, DTSUsageType.UT_READONLY);
                                newAddedColumns.Add(vInputCol.LineageID, inputCol.ID);

                                if (addAsExtColAndMap)
                                {
                                    // Columns whose names are in the exclusion set are still
                                    // mapped, but with createNewRecord false.
                                    bool createNewRecord = !(excludeExtrnalCols != null && excludeExtrnalCols.Contains(inputCol.Name));
                                    SetDataTypeForExternalColumnWithAddAndMap(Metadata, DesigntimeComponent, input, inputCol,
                                        createNewRecord, true);
                                }
                            }


                        }
                    }
                }
            }

            return newAddedColumns;

        }

        /// <summary>
        /// An ExternalMetadataColumnID of 0 marks a column with no external mapping. IDs are
        /// gathered first and removed afterwards, so the collection is not changed while it is
        /// being enumerated.
        /// </summary>
        static void RemoveInputColumns(IDTSInput100 input, bool ignoreMapped = false)
        {
            if (ignoreMapped)
            {
                List<int> removeInputCols = new List<int>();
                foreach (IDTSInputColumn100 inputCol in input.InputColumnCollection)
                {
                    if (inputCol.ExternalMetadataColumnID == 0)
                    {
                        removeInputCols.Add(inputCol.ID);
                    }
                }

                foreach (int id in removeInputCols)
                {
                    input.InputColumnCollection.RemoveObjectByID(id);
                }
            }
            else
                input.InputColumnCollection.RemoveAll();
        }

        /// <summary>
        /// Turns the COM HRESULT into the component's readable error description and keeps the
        /// COMException as the inner exception.
        /// </summary>
        public static Exception GetErrorForDataFlowComponent(this COMException ex, IDTSComponentMetaData100 meta)
        {
            return new Exception(meta.GetErrorDescription(ex.ErrorCode), ex);
        }

        /// <summary>
        /// Same translation as GetErrorForDataFlowComponent, but it throws instead of returning.
        /// </summary>
        public static void ThrowDataFlowException(this COMException ex, IDTSComponentMetaData100 meta)
        {
            throw new Exception(meta.GetErrorDescription(ex.ErrorCode), ex);
        }

        /// <summary>
        /// Reports or throws an exception, first rewording the message with a hint for two known
        /// cases: the ACE OLE DB provider, and a cloud login failure while the stored password is
        /// empty.
        /// </summary>
        public static void ThrowEmptyPasswordError(Exception ex, object conn, Action<string> FireError = null, string prefix = "", LogDetailLevel lvl = LogDetailLevel.None)
        {
            var exOut = ex;

            string stackStr = "";
            // The call stack is appended only at Verbose detail or higher.
            if (lvl >= LogDetailLevel.Verbose) stackStr = DebugHelper.GetStackTrace();

            // An ACE OLE DB provider message gets an install hint, unless it is the engine's
            // sign-on message.
            if (ex.Message.Contains(@"Microsoft.ACE.OLEDB.12.0") && !ex.Message.Contains(
                        @"Microsoft Access 12.0 Database Engine Sign-On for more details"))
            {
                exOut = new Exception(prefix + ex.Message + " (TRY: Install MS ACE OleDb + See https://docs.example/diag for more details) !!!!!!!!!!!!!!" + ProcessHelper.GetZappyLink("spp-diag") + stackStr, ex);
            }
            else if (conn is CloudConnectionBase)
            {
                var _conn = conn as CloudConnectionBase;
                // For cloud connections, the message is lowercased before it is checked for
                // expired, not-signed-in or not-set password text. It is reworded only when the
                // connection's Password is null or empty.
                if (ex.Message.ToLowerInvariant().Contains(@"your password has expired") ||
                    ex.Message.ToLowerInvariant().Contains(@"you are not signed in") ||
                    ex.Message.ToLowerInvariant().Contains(@"password is not set"))
                {
                    if (string.IsNullOrEmpty(_conn.Password))
                        exOut = new Exception(prefix + ex.Message + @" PLEASE CHECK IF YOUR PASSWORD IS EMPTY SO YOU CANNOT LOGIN !!!!!!!!!!!!!!" + ProcessHelper.GetZappyLink("spp-diag") + stackStr, ex);
                }
            }

            // With a FireError callback, the reworded error is reported and the method returns
            // normally. Without one, the method throws.
            if (FireError != null)
            {
                FireError(CommonUtil.GetError(exOut, includeCallstack: false));
                return;
            }
            else
            {
                throw new Exception(CommonUtil.GetError(ex, includeCallstack: false)+stackStr, exOut);
            }
        }

        /// <summary>
        /// Converts each entry with ToDbColInfo into a new list, in the same order.
        /// </summary>
        public static List<TelriTor.Common.Data.IColumnInfo> ToDbColumnInfoList(this IList<IColumnInfo> list)
        {
            List<TelriTor.Common.Data.IColumnInfo> retList = new List<TelriTor.Common.Data.IColumnInfo>();
            foreach (var item in list)
                retList.Add(item.ToDbColInfo());

            return retList;
        }
        /// <summary>
        /// Builds a new DbColumnInfo from name, type, length, precision, scale and code page. IsKey
        /// and IsIdentity are copied only when the source is itself a DbColumnInfo. The external
        /// column is converted recursively in the same way.
        /// </summary>
        internal static DbColumnInfo ToDbColInfo(this IColumnInfo info)
        {
            DbColumnInfo ret = new DbColumnInfo(info.Name, info.DataTypeBase, info.Length, info.Precision, info.Scale
                , info.CodePage, null);
            if (info is DbColumnInfo)
            {
                DbColumnInfo from = (DbColumnInfo) info;
                ret.IsKey = from.IsKey;
                ret.IsIdentity = from.IsIdentity;
            }

            if (info.ExternalColumn != null)
            {
                ret.ExternalColumn = info.ExternalColumn.ToDbColInfo();
            }

            return ret;
        }

        public static List<IColumnInfo> ToColumnInfoList(this IList<IColumnInfo> list)
        {
            List<IColumnInfo> retList = new List<IColumnInfo>();
            foreach (var item in list)
                retList.Add(item.ToDtsColInfo());

            return retList;
        }

        /// <summary>
        /// The type is translated through ToDtsType, while sizes and code page are copied as they
        /// are. Key and identity flags are not carried over.
        /// </summary>
        internal static ColumnInfoBase ToDtsColInfo(this IColumnInfo info)
        {
            ColumnInfoBase ret = new ColumnInfoBase(info.Name, ToDtsType(info.DataTypeBase), info.Length, info.Precision
                , info.Scale
                , info.CodePage, null);
            if (info.ExternalColumn != null)
            {
                ret.ExternalColumn = info.ExternalColumn.ToDtsColInfo();
            }

            return ret;
        }


        //https://docs.microsoft.com/en-us/previous-versions/sql/sql-server-2005/ms136096(v=sql.90)?redirectedfrom=MSDN
        public static void SetMappedColumnId(IDTSInputColumn100 col, int id)
        {
            col.MappedColumnID = id;
        }

        public static void SetMappedColumnId(IDTSOutputColumn100 col, int id)
        {
            col.MappedColumnID = id;
        }

        public static int GetMappedColumnId(IDTSInputColumn100 col)
        {
            return col.MappedColumnID;
        }

        public static int GetMappedColumnId(IDTSOutputColumn100 col)
        {
            return col.MappedColumnID;
        }

        #region Generate Columns

        /// <summary>
        /// Makes the output mirror the input at design time. It deletes output columns whose source
        /// input column is gone or reserved, adds a mapped output column for each unmapped input
        /// column, and refreshes the types of the columns already mapped.
        /// </summary>
        public static void GenerateRequiredOutputColumnsForInputSync(IDTSComponentMetaData100 component, IDTSInput100 input, IDTSOutput100 output)
        {

            //Create a list of all the referenced columns in input columns
            Dictionary<int, IDTSOutputColumn100> existntInputMappedCol = GetOutputMappedColumns(output);

            Dictionary<int, IDTSInputColumn100> inputColsNew = new Dictionary<int, IDTSInputColumn100>();
            IDTSInputColumn100 inputColumToUseForBlob = null;
            foreach (IDTSInputColumn100 col in input.InputColumnCollection)
            {
                // The first input column is reserved as the blob reference column. It never gets
                // an output column of its own, and any output column mapped to it is deleted
                // below.
                if (inputColumToUseForBlob == null) inputColumToUseForBlob = col;
                inputColsNew.Add(col.ID, col);
            }


            //Create a new list for Lookup by column name for all input virtual columns available in the input.
            IDTSVirtualInput100 virtualInput = input.GetVirtualInput();
            IDTSVirtualInputColumnCollection100 vInputColCollection = virtualInput.VirtualInputColumnCollection;

            //Create a list of all the available input virtual columns.
            Dictionary<int, IDTSVirtualInputColumn100> availVirtualInputCollection = new Dictionary<int, IDTSVirtualInputColumn100>();
            foreach (IDTSVirtualInputColumn100 virtualInputCol in vInputColCollection)
            {
                // Keyed by lineage ID, so the clash-renaming step can look up the column's source
                // component.
                availVirtualInputCollection.Add(virtualInputCol.LineageID, virtualInputCol);
            }

            // Remove the output columns whose mapped input column is excluded or not among the current input columns
            DeleteMappedColumns(output, existntInputMappedCol, inputColumToUseForBlob, inputColsNew);

            //Create a Output Col CallectionList for the output so that the new columns that are added can be 
            // referenced and compare for differences
            Dictionary<string, IDTSOutputColumn100> outputColsNew = new Dictionary<string, IDTSOutputColumn100>();
            // Name-keyed view of the surviving output columns. It grows as columns are added, so
            // later name clashes are also detected.
            foreach (IDTSOutputColumn100 outputColumn in output.OutputColumnCollection)
            {
                outputColsNew.Add(outputColumn.Name, outputColumn);
            }

            // The design-time wrapper is created lazily, only when at least one new output column
            // must be inserted.
            CManagedComponentWrapper componentDesignTime = null;

            // Add the new input columns to the output
            foreach (IDTSInputColumn100 inputCol in input.InputColumnCollection)
            {
                if (inputColumToUseForBlob != null && inputCol.ID == inputColumToUseForBlob.ID)
                {
                    continue; //Will use for Blob Output reference column fro Lineage ID
                }

                if (!existntInputMappedCol.ContainsKey(inputCol.ID))
                {
                    if (componentDesignTime == null)
                    {
                        componentDesignTime = component.Instantiate();
                    }

                    string outputName = inputCol.Name;
                    int inputCellLineageID = inputCol.LineageID;
                    // A name clash gets a suffix. Input Amount with lineage ID 57 becomes
                    // Amount_57. If lineage 57 is found with source component "Derived Column 1",
                    // the listed component words are replaced by "_", giving Amount__ 1.
                    if (outputColsNew.ContainsKey(outputName))
                    {
                        string linkageID = inputCellLineageID.ToString(CultureInfo.InvariantCulture);
                        if (availVirtualInputCollection.ContainsKey(inputCellLineageID))
                        {                            
                            linkageID = availVirtualInputCollection[inputCellLineageID].SourceComponent.Replace("Derived Column", "_")
                                .Replace("Script Component", "_").Replace("Conver Transform","_").Replace("Data Conversion", "_");

                        }

                        outputName = inputCol.Name + "_" + linkageID;
                    }

                    //https://docs.microsoft.com/en-us/previous-versions/sql/sql-server-2005/ms187558(v=sql.90)?redirectedfrom=MSDN
                    IDTSOutputColumn100 outputCol = ((IDTSDesigntimeComponent100)componentDesignTime).InsertOutputColumnAt(output.ID, 0, outputName, inputCol.Description);
                    outputColsNew.Add(outputCol.Name, outputCol);
                    // The mapping is set both ways, output to input ID and input to output ID.
                    // GetOutputMappedColumns reads the output side on the next sync.
                    SetMappedColumnId(outputCol, inputCol.ID);
                    SetDataTypeForOutputColumn(outputCol, inputCol.DataType, inputCol.Length, inputCol.Precision, inputCol.Scale, inputCol.CodePage);
                    SetMappedColumnId(inputCol, outputCol.ID);
                }
                else
                {
                    // An already-mapped column keeps its name; only its type, length, precision,
                    // scale and code page are refreshed from the input.
                    IDTSOutputColumn100 outputCol = existntInputMappedCol[inputCol.ID];
                    SetDataTypeForOutputColumn(outputCol, inputCol.DataType, inputCol.Length, inputCol.Precision, inputCol.Scale, inputCol.CodePage);
                    SetMappedColumnId(inputCol, outputCol.ID);
                }
            }

        }

        /// <summary>
        /// Keyed by MappedColumnID. When two output columns share a mapped ID, only the first is
        /// kept, and all unmapped columns collapse onto key 0.
        /// </summary>
        static Dictionary<int, IDTSOutputColumn100> GetOutputMappedColumns(IDTSOutput100 output)
        {
            Dictionary<int, IDTSOutputColumn100> existntInputMappedCol = new Dictionary<int, IDTSOutputColumn100>();
            //Create a list of all the referenced columns in input columns
            foreach (IDTSOutputColumn100 column in output.OutputColumnCollection)
            {
                var mappedid = GetMappedColumnId(column);
                if (!existntInputMappedCol.ContainsKey(mappedid))
                {
                    existntInputMappedCol.Add(mappedid, column);
                }
            }

            return existntInputMappedCol;
        }

        /// <summary>
        /// Removes each output column in that map whose mapped ID is positive, leaving unmapped
        /// columns in place.
        /// </summary>
        public static void DeleteMappedColumns(IDTSOutput100 output)
        {
            var existntInputMappedCol = GetOutputMappedColumns(output);

            foreach (KeyValuePair<int, IDTSOutputColumn100> col in existntInputMappedCol)
            {
                if (col.Key > 0)
                {
                    output.OutputColumnCollection.RemoveObjectByID(col.Value.ID);
                }

            }
        }

        /// <summary>
        /// Deletes output columns mapped to the reserved blob column or to an input column ID that
        /// is no longer present. Entries with a mapped ID of 0 or less are left alone.
        /// </summary>
        static void DeleteMappedColumns(IDTSOutput100 output, Dictionary<int, IDTSOutputColumn100> existntInputMappedCol, IDTSInputColumn100 tobeExcluded, Dictionary<int, IDTSInputColumn100> inputCol)
        {
            foreach (KeyValuePair<int, IDTSOutputColumn100> col in existntInputMappedCol)
            {
                int mappedId = GetMappedColumnId(col.Value);
                if (mappedId > 0)
                {

                    if (tobeExcluded != null && mappedId == tobeExcluded.ID)
                    {
                        output.OutputColumnCollection.RemoveObjectByID(col.Value.ID);
                    }
                    
                    else if (!inputCol.ContainsKey(mappedId))
                    {
                        output.OutputColumnCollection.RemoveObjectByID(col.Value.ID);
                    }
                }

            }
        }
        #endregion



        /// <summary>
        /// Normal maps to None, Medium to Basic, Detailed to Verbose and Debugging to All. Any
        /// other value falls back to None.
        /// </summary>
        public static TelriTor.Common.LogDetailLevel ToLogDetailLevel(this LoggingMode loggingMode)
        {
            
            if (loggingMode == LoggingMode.Normal)
                return LogDetailLevel.None;
            else if (loggingMode == LoggingMode.Medium)
                return LogDetailLevel.Basic;
            else if (loggingMode == LoggingMode.Detailed)
                return LogDetailLevel.Verbose;
            else if (loggingMode == LoggingMode.Debugging)
                return LogDetailLevel.All;
            return LogDetailLevel.None;
        }

        /// <summary>
        /// Inverse of ToLogDetailLevel; any unlisted level falls back to Normal.
        /// </summary>
        public static LoggingMode ToLoggingMode(this LogDetailLevel loggingMode)
        {
            if (loggingMode == LogDetailLevel.None)
                return LoggingMode.Normal;
            else if (loggingMode == LogDetailLevel.Basic)
                return LoggingMode.Medium;
            else if (loggingMode == LogDetailLevel.Verbose)
                return LoggingMode.Detailed;
            else if (loggingMode == LogDetailLevel.All)
                return LoggingMode.Debugging;
            return LoggingMode.Normal;
        }

        static DataTable dt;
        static Variable fakeObjectVar;
        public static string FakeObjectVariableName = "User::_ToBeDeleted_FakeObjVar";
        /// <summary>
        /// A new evaluator is built on every call, so no evaluator state is shared between
        /// expressions. The result is whatever Evaluate returns against the given variables.
        /// </summary>
        public static object EvaluateExpression(string expression, VariableDispenser vars)
        {
            ExpressionEvaluator ee = new ExpressionEvaluator();
            ee.Expression = expression;

            var ret = ee.Evaluate(vars);

            return ret;

        }

        /// <summary>
        /// Clears the input and then marks every virtual column read-only through a fresh
        /// design-time wrapper. The values returned by SetUsageType are not used.
        /// </summary>
        public static void UseAllInputColumns(IDTSComponentMetaData100 componentMetaData, IDTSInput100 inputAttached)
        {
            // Clear all used input columns
            inputAttached.InputColumnCollection.RemoveAll();

            // Mark all the virtual columns as used
            IDTSVirtualInput100 virtualInput = inputAttached.GetVirtualInput();
            CManagedComponentWrapper wrapper = componentMetaData.Instantiate();

            foreach (IDTSVirtualInputColumn100 virtualInputColumn in virtualInput.VirtualInputColumnCollection)
            {
                IDTSInputColumn100 inputColumn = wrapper.SetUsageType(inputAttached.ID, virtualInput, virtualInputColumn.LineageID, DTSUsageType.UT_READONLY);
            }
        }
    }

}
