/*
 * Gathers static helpers that move tabular data between ADO.NET connections, DataTables, Record
 * lists and text. Record batches become DataTables through ConvertRecordsToDataTable. Readers and
 * commands become DataTables or column lists through ConvertDataReaderToDataTable and the
 * GetSchemaTableFromReader family, and GetDataTable opens a closed connection only for one fill.
 * CREATE TABLE text is built by reading a schema table row by row and handing each row to an
 * engine-specific column scripter. Each scripter also appends a DbColumnInfo to
 * ScriptOptions.Columns, typed through GetSsisTypeInfo and the parallel codes/basetypes arrays.
 * The rest covers ODBC and OLE DB enumeration from the registry and providers, identifier parsing
 * and quoting, dictionary extensions, and date, CSV and null-tolerant conversions.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Connectivity.Api;
using TelriTor.Common.Data;
using TelriTor.Common.Data.MapFile;
using TelriTor.Common.NoSql;
using TelriTor.Common.Ssis;
using TelriTor.Common.Text;
using TelriTor.Common.Util;

namespace TelriTor.Common
{
    public static class DataHelper
    {
        /// <summary>
        /// Custom format strings handed to ToStringInvariant. In the Z variants the Z is a literal
        /// character and does no conversion, so ConvertDateTimeToString picks them only when the
        /// value's Kind is already Utc.
        /// </summary>
        public const string ISO_DATE_PATTERN_NO_TIME = "yyyy-MM-dd";
        public const string ISO_DATE_PATTERN = "yyyy-MM-ddTHH:mm:ss";
        public const string ISO_DATE_PATTERN_UTC = "yyyy-MM-ddTHH:mm:ssZ";
        public const string ISO_DATE_PATTERN_WITH_MS = "yyyy-MM-ddTHH:mm:ss.fff";
        public const string ISO_DATE_PATTERN_UTC_WITH_MS = "yyyy-MM-ddTHH:mm:ss.fffZ";
        /// <summary>
        /// Same text as the DataType name that ConvertDataReaderToDataTable and the
        /// PostgreSQL/Redshift column scripter match as a literal, there turning the column into
        /// object or into a DataTypeName-driven type.
        /// </summary>
        public const string RAW_DATA = "RawData";

        const int SQL_FETCH_FIRST = 1;
        /// <summary>
        /// Compared with the integer ProviderType of a SqlClient schema row in GetSsisTypeInfo: the
        /// time value picks DT_DBTIME2 for TimeSpan columns, and the date value picks DT_DBDATE for
        /// DateTime columns.
        /// </summary>
        internal const int SqlDbTypeTime = 32;
        internal const int SqlDbTypeDate = 31;

        /// <summary>
        /// Native ODBC driver-manager entry points. The StringBuilder arguments are output buffers
        /// whose capacities go in the ...BufferLenIn parameters, and the lengths actually written
        /// come back through the ref ints.
        /// </summary>
        [DllImport("odbc32.dll")]
        public static extern int SQLDataSources(int EnvHandle,
            int Direction,
            StringBuilder ServerName,
            int ServerNameBufferLenIn,
            ref int ServerNameBufferLenOut,
            StringBuilder Driver,
            int DriverBufferLenIn,
            ref int DriverBufferLenOut);
        [DllImport("odbc32.dll")]
        public static extern int SQLAllocEnv(ref int EnvHandle);

        /// <summary>
        /// Parallel to basetypes: the entry at index i is the SsisDataType chosen for the CLR type
        /// at the same index, so both arrays must keep the same length and order. For example,
        /// decimal sits at index 5 in basetypes and maps to DT_NUMERIC here.
        /// </summary>
        static SsisDataType[] codes = new SsisDataType[]
        {
            SsisDataType.DT_WSTR,
            SsisDataType.DT_BYTES,
            SsisDataType.DT_DBTIMESTAMP,
            SsisDataType.DT_DBTIMESTAMPOFFSET,
            SsisDataType.DT_DBTIME2,
            SsisDataType.DT_NUMERIC,
            SsisDataType.DT_GUID,
            SsisDataType.DT_I1,
            SsisDataType.DT_I2,
            SsisDataType.DT_I4,
            SsisDataType.DT_I8,
            SsisDataType.DT_BOOL,
            SsisDataType.DT_R4,
            SsisDataType.DT_R8,
            SsisDataType.DT_UI1,
            SsisDataType.DT_UI2,
            SsisDataType.DT_UI4,
            SsisDataType.DT_UI8
        };

        /// <summary>
        /// Searched linearly with exact type equality by GetBaseTypeIndex. A type not listed here,
        /// such as char, makes GetSsisDataType throw NotSupportedException, which GetSsisTypeInfo
        /// turns into DT_NTEXT.
        /// </summary>
        static Type[] basetypes = new Type[]
        {
            typeof(string),
            typeof(byte[]),
            typeof(DateTime),
            typeof(DateTimeOffset),
            typeof(TimeSpan),
            typeof(decimal),
            typeof(Guid),
            typeof(sbyte),
            typeof(short),
            typeof(int),
            typeof(long),
            typeof(bool),
            typeof(float),
            typeof(double),
            typeof(byte),
            typeof(ushort),
            typeof(uint),
            typeof(ulong)
        };

        /// <summary>
        /// Sorts through the table's DefaultView and returns a new table built from that view. The
        /// passed table keeps its rows but is left with DefaultView.Sort changed.
        /// </summary>
        public static DataTable SortDataTable(DataTable dt, string sortby, bool distinct = false, string[] outputCols = null)
        {
            dt.DefaultView.Sort = sortby;
            // outputCols selects and orders the copied columns, and distinct collapses rows that
            // are equal in every output column. Without either, the plain ToTable(false) copy
            // keeps every column in sorted row order.
            if (distinct || outputCols != null)
            {
                dt = dt.DefaultView.ToTable(distinct, outputCols);
            }
            else
            {
                dt = dt.DefaultView.ToTable(distinct);
            }
            return dt;
        }

        /// <summary>
        /// Returns val's text shortened by CommonUtil.Left to maxLen and reports the unshortened
        /// length through val2Length. A null val gives an empty string and a length of 0.
        /// </summary>
        public static string LimitLength(object val, out int val2Length, int maxLen = 9000, bool addInd = true)
        {
            string val2 = string.Empty;
            val2Length = 0;
            if (val != null)
            {
                val2 = val.ToString();
                val2Length = val2.Length;
                val2 = CommonUtil.Left(val2, maxLen);
                // The marker depends only on the shortened length equalling maxLen, so input
                // exactly maxLen long also gets "..." appended. The returned string can therefore
                // be up to maxLen + 3 characters.
                if (val2.Length == maxLen && addInd)
                {
                    val2 += "...";
                }
            }
            return val2;
        }

        /// <summary>
        /// Calls handler with consecutive groups of chunkSize items, then once more with any
        /// leftover; an empty source never calls it. For example, 7 items with chunkSize 3 give
        /// groups of 3, 3 and 1. The same list is cleared and refilled after each call, so a
        /// handler must copy what it receives if it keeps it. A chunkSize of 0 sends one item per
        /// call, and a negative one throws from the List constructor.
        /// </summary>
        public static void PartitionNoReturn<T>(this IEnumerable<T> src, int chunkSize, Action<IEnumerable<T>> handler)
        {
            List<T> buffer = new List<T>(chunkSize);
            int count = 0;
            using (IEnumerator<T> enumerator = src.GetEnumerator())
            while (enumerator.MoveNext())
            {
                T item = enumerator.Current;
                buffer.Add(item);
                count++;
                if (count>=chunkSize)
                {
                    handler(buffer);
                    buffer.Clear();
                    count = 0;
                }
            }
            if (count > 0)
            {
                handler(buffer);
            }
        }

        /// <summary>
        /// Lazy iterator: nothing is read from src until the result is enumerated, and each batch's
        /// results are yielded before the next batch is gathered. As in PartitionNoReturn, the
        /// buffer passed to handler is reused, so a handler that returns a lazy sequence over it
        /// must finish reading before the next batch starts.
        /// </summary>
        public static IEnumerable<TResult> PartitionWithReturn<TRow, TResult>(this IEnumerable<TRow> src, int batchSize, Func<IEnumerable<TRow>, IEnumerable<TResult>> handler, Func<TRow, int> funGetRowSize, long maxReqSize)
        {

            long size = 0;
            List<TRow> buffer = new List<TRow>(batchSize);
            int count = 0;
            using (IEnumerator<TRow> enumerator = src.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    TRow item = enumerator.Current;
                    buffer.Add(item);
                    count++;

                    // Row sizes are summed only when a positive limit and a size function are both
                    // given; otherwise size stays 0.
                    if (maxReqSize>0 && funGetRowSize!=null)
                    {
                        size += funGetRowSize(item);
                    }

                    // The row that crosses the size limit stays in the batch being flushed. For
                    // example, batchSize 100, maxReqSize 1000 and rows of 400 give batches of 3
                    // rows, because 1200 > 1000. A negative maxReqSize leaves size at 0, and 0 >
                    // maxReqSize then flushes after every row.
                    if (count >= batchSize || size > maxReqSize)
                    {
                        var result = handler(buffer);
                        foreach (var item2 in result)
                        {
                            yield return item2;
                        }
                        buffer.Clear();
                        count = 0;
                        size = 0;
                    }
                }
                if (count > 0)
                {
                    var result = handler(buffer);
                    foreach (var item2 in result)
                    {
                        yield return item2;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a DataTable whose columns come from the first record and adds one row per record
        /// in request.Records. It returns null, with first also null, when the request has no first
        /// record. Columns are typed object for all when useObjTypeForAllCols is set, string for
        /// those given a custom date pattern, and otherwise the .NET type of the column's
        /// DataTypeBase.
        /// </summary>
        public static DataTable ConvertRecordsToDataTable(SqlDataRequest request, out Record first,
           Dictionary<SsisDataType, string> customPatterns = null,
            Func<IColumnInfo, bool> funSkipCol = null, bool useObjTypeForAllCols = false, bool colsNotReq = false
            , Dictionary<string, IApiColumn> aliasToNameLcLookup = null)  //Normally Column name and outer Visible col name are same but in case of dropdown value list it may be different , It also handle functions and custom value template
        {
            DataTable t = null;
            first = request.GetFirstRecord();

            if (first == null)
            {
                return null;
            }

            List<IColumnInfo> cols = first.Columns;

            // Columns are mandatory unless colsNotReq is set.
            if (colsNotReq == false && cols == null) throw new Exception("Columns not provided in SqlDataRequest. This is required");

            // With colsNotReq, a null or empty column list is replaced by one DT_WSTR, length-100
            // column per value. For example, a record with three values gets Column1, Column2 and
            // Column3.
            if (colsNotReq)
            {
                if (cols == null || cols.Count == 0)
                {
                    cols = new List<IColumnInfo>();
                    for (int i = 1; i <= first.Values.Count; i++)
                    {
                        cols.Add(new ColumnInfoBaseGeneric("Column" + i, SsisDataType.DT_WSTR, 100)); //Assume Wstr
                    }
                }
            }

            // Maps a column position to the format its date values are rewritten with. It exists
            // only when customPatterns is given, and its count later decides whether the per-row
            // date pass runs.
            Dictionary<int, string> datepatterns = null;

            if (customPatterns != null)
            {
                datepatterns = new Dictionary<int, string>();
            }

            // Column positions paired with the API column's GetValueWithFunctionAppliedAsObject.
            // It is filled only for aliased columns that define Functions or a ValueTemplate.
            List<KeyValuePair<int, Func<object, INoSQLEntity, Record, object>>> indexFuncApplied = null;
            Dictionary<string, IApiColumn> nameToFuncLcLookup = null;
            if (aliasToNameLcLookup != null)
            {
                try{
                    // Keeps only the DT_DBDATE API columns, keyed case-insensitively, so a column
                    // whose own DataTypeBase has no pattern can still take the DT_DBDATE pattern
                    // through its API definition. If anything throws while building it, for
                    // example two keys differing only in case, the lookup stays null and only
                    // DataTypeBase patterns apply.
                    nameToFuncLcLookup = aliasToNameLcLookup.Where(x => x.Value.DataType == SsisDataType.DT_DBDATE).ToDictionary(x => x.Key, x => x.Value, StringComparer.OrdinalIgnoreCase);
                }catch (Exception){
                    
                }
            }
            
            
            if (aliasToNameLcLookup != null)
            {
                indexFuncApplied = new List<KeyValuePair<int, Func<object, INoSQLEntity, Record, object>>>();
            }
            bool hasFuncColumn = false;
            if (t == null)
            {
                t = new DataTable("Table");

                int index = 0;
                foreach (IColumnInfo col in cols)
                {
                    string outerColName = col.ExternalColumnName;
                    if (aliasToNameLcLookup != null)
                    {
                        // The first record's ExternalColumnName is looked up among the alias keys
                        // with that dictionary's own comparer. On a hit, the DataTable column
                        // takes the API column's Name instead.
                        if (aliasToNameLcLookup.ContainsKey(outerColName))
                        {
                            IApiColumn v = aliasToNameLcLookup[outerColName];
                            outerColName = v.Name; //  Use Name in Object instead of DataColumn Map
                            // hasFuncColumn lets the row loop skip the function pass entirely when
                            // no column defines Functions or a ValueTemplate.
                            if (!v.Functions.IsNullOrEmpty() || !v.ValueTemplate.IsNullOrEmpty())
                            {
                                hasFuncColumn = true;
                                indexFuncApplied.Add(new KeyValuePair<int, Func<object, INoSQLEntity, Record, object>>(index, v.GetValueWithFunctionAppliedAsObject));
                            }
                        }
                    }

                    IApiColumn ic = null;
                    // The column's own DataTypeBase is tried first. Only when it has no pattern is
                    // the DT_DBDATE API definition consulted, keyed by the possibly renamed column
                    // name.
                    bool usingCustomPattern = customPatterns != null && customPatterns.ContainsKey(col.DataTypeBase);
                    bool usingApiCols = usingCustomPattern == false && nameToFuncLcLookup != null && nameToFuncLcLookup.TryGetValue(outerColName, out ic);
                    
                    if (customPatterns != null && (usingCustomPattern || usingApiCols)) //We need to use custom date format
                    {
                        if (usingCustomPattern)
                        {
                            datepatterns[index] = customPatterns[col.DataTypeBase];
                        }
                        else
                        {  
                            // ic.DataType is always DT_DBDATE here, so customPatterns must hold a
                            // DT_DBDATE entry or this indexer throws KeyNotFoundException.
                            datepatterns[index] = customPatterns[ic.DataType];
                        }

                        // Formatted date columns hold strings after the row pass, so they are
                        // typed string unless every column is object.
                        if (useObjTypeForAllCols)
                        {
                            t.Columns.Add(outerColName, typeof(object));
                        }
                        else
                        {
                            t.Columns.Add(outerColName, typeof(string)); //Convert to string
                        }

                    }
                    else if (useObjTypeForAllCols)
                    {
                        t.Columns.Add(outerColName, typeof(object));
                    }
                    else
                    {
                        // Rows.Add converts each value to this type and throws when a value cannot
                        // be converted.
                        t.Columns.Add(outerColName, col.DataTypeBase.ToDotnetType());
                    }

                    index++;
                }
                
    
            }
            

            foreach (Record rd in request.Records)
            {

                // The values are copied into an array, so function results and formatted dates
                // replace entries without changing rd.Values. Values are matched by position, so
                // each record must list them in the first record's column order.
                object[] data = rd.Values.ToArray();
                if (hasFuncColumn)
                {
                    //Do custom value template work
                    foreach (var functCol in indexFuncApplied)
                    {
                        var fn = functCol.Value;
                        // Each function receives the current cell, a null entity and the whole
                        // record. Its result replaces the cell before date formatting runs, so a
                        // function that returns a DateTime or a date string is then formatted too.
                        data[functCol.Key] = fn(data[functCol.Key], null, rd);
                    }
                }

                //If Custom patterns found convert to string
                if (datepatterns != null && datepatterns.Count > 0)
                {
                    foreach (var c in datepatterns)
                    {
                        int idx = c.Key;
                        var val = data[idx];
                        // DateTime values are formatted directly. Strings are parsed with the
                        // invariant culture first, and an unparsable string makes DateTime.Parse
                        // throw FormatException. Other values, including DBNull, pass through
                        // unchanged and must fit the column type.
                        if (val is DateTime)
                        {
                            data[c.Key] = ((DateTime) val).ToStringInvariant(c.Value);
                        }else if (val is String)
                        {
                            data[c.Key] = DateTime.Parse((String) val, CultureInfo.InvariantCulture).ToStringInvariant(c.Value); //Make sure should be ISO standard
                        }
                    }
                    t.Rows.Add(data);
                }
                else
                {
                    DataRow dr = t.Rows.Add(data);
                }
            }
            return t;
        }

        /// <summary>
        /// Lists DSN names in three labelled groups, in this order: user, 32-bit system and 64-bit
        /// system. Each ListItem shows the name with its group suffix and carries the bare name as
        /// its value. Groups are not merged, so one name can appear more than once.
        /// </summary>
        public static List<ListItem> GetOdbcDsnList(bool userDsn = true, bool sys32Dsn = true, bool sys64Dsn = true)
        {
            var listOdbc = new List<ListItem>();
            if (userDsn)
                foreach (var driver in GetDsnNames(userDsn: true, sys32Dsn: false, sys64Dsn: false))
                {
                    listOdbc.Add(new ListItem(string.Format("{0} ({1})", driver, "User+32Bit"), driver));
                }

            if (sys32Dsn)
                foreach (var driver in GetDsnNames(userDsn: false, sys32Dsn: true, sys64Dsn: false))
                {
                    listOdbc.Add(new ListItem(string.Format("{0} ({1})", driver, "System32"), driver));
                }
            if (sys64Dsn)
                foreach (var driver in GetDsnNames(userDsn: false, sys32Dsn: false, sys64Dsn: true))
                {
                    listOdbc.Add(new ListItem(string.Format("{0} ({1})", driver, "System64"), driver));
                }
            return listOdbc;
        }
        /// <summary>
        /// Reads DSN names from the registry views that were asked for, appending them in the order
        /// user, 32-bit machine, 64-bit machine.
        /// </summary>
        static List<string> GetDsnNames(bool userDsn = true, bool sys32Dsn = true, bool sys64Dsn = true)
        {
            var list = new List<string>();

            if (userDsn)
            {
                RegistryKey regurser = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32);
                RegistryKey regmachineUser = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);

                // The user hive is read through both the 32-bit and the 64-bit view, and the
                // second view's names are added only when not already present. The machine views
                // are appended with no duplicate check.
                list.AddRange(GetDsnList(regurser));
                foreach (var item2 in GetDsnList(regmachineUser))
                {
                    if (!list.Contains(item2))
                        list.Add(item2);
                }
            }

            if (sys32Dsn)
            {
                RegistryKey regmachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                list.AddRange(GetDsnList(regmachine));
            }
            if (sys64Dsn)
            {
                RegistryKey regmachine64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                list.AddRange(GetDsnList(regmachine64));
            }

            return list;
        }

        /// <summary>
        /// Yields the value names under ODBC Data Sources, which are the DSN names; a missing key
        /// yields nothing. Because it is an iterator, the registry is read only while the caller
        /// enumerates.
        /// </summary>
        static IEnumerable<string> GetDsnList(RegistryKey regmachine)
        {
            var odbcKey = regmachine.OpenSubKey(@"Software\ODBC\ODBC.INI\ODBC Data Sources");
            if (odbcKey != null)
                foreach (var valueName in odbcKey.GetValueNames())
                {
                    var odbcName = odbcKey.GetValue(valueName, string.Empty).ToString();
                    yield return valueName;
                }
        }



        /// <summary>
        /// The scale sits in bits 16-23 of the decimal's fourth bits word and is the count of
        /// stored fractional digits, trailing zeros included: 1.50m gives 2 and 1.5m gives 1. The
        /// zero check runs first, so 0.00m reports 0.
        /// </summary>
        public static int GetScale(this decimal value)
        {
            if (value == decimal.Zero)
            {
                return 0;
            }

            return (decimal.GetBits(value)[3] >> 16) & 0x7F;
        }

        /// <summary>
        /// Counts the digits of the 96-bit unscaled integer held in the first three bits words, as
        /// floor(log10) + 1. For example, 123.45m has the integer 12345 and gives 5, and 1.50m has
        /// 150 and gives 3. The sign is dropped by passing false, and zero returns 0.
        /// </summary>
        public static int GetPrecision(this decimal value)
        {
            if (value == decimal.Zero)
            {
                return 0;
            }
            int[] bits = decimal.GetBits(value);

            return (int)Math.Floor(Math.Log10((double)(new decimal(bits[0], bits[1], bits[2], false, 0)))) + 1;
        }

        public static byte[] HexStringToByteArray(string hexString)
        {
            return CommonUtil.GetStringToBytes(hexString);
        }

        public static string BytesArrayToHexString(byte[] data)
        {
            return CommonUtil.GetBytesToString(data);
        }


        /// <summary>
        /// Enumerates the OLE DB providers OleDbEnumerator reports. Column 0 (SOURCES_NAME) becomes
        /// the item value and column 2 (SOURCES_DESCRIPTION) the display text.
        /// </summary>
        public static List<ListItem> GetOledbDriverList()
        {
            OleDbEnumerator rdr = new OleDbEnumerator();
            DataTable sTable = rdr.GetElements();

            List<ListItem> list = new List<ListItem>();
            foreach (DataRow dr in sTable.Rows)
            {
                //Grab the name of the provider and put it in our list
                string val = dr[0].ToString();
                string desc = dr[2].ToString();

                list.Add(new ListItem(desc, val));
            }

            return list;
        }


        /// <summary>
        /// Walks SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers one level at a time and returns an empty
        /// list when any level is absent. Each driver's value name is used as both text and value.
        /// Registry.LocalMachine follows the process bitness, so a 32-bit process sees the 32-bit
        /// driver list.
        /// </summary>
        public static List<ListItem> GetOdbcDriverList()
        {
            List<ListItem> list = new List<ListItem>();
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE");
            if (rk != null)
            {
                rk = rk.OpenSubKey("ODBC");
                if (rk != null)
                {
                    rk = rk.OpenSubKey("ODBCINST.INI");
                    if (rk != null)
                    {
                        rk = rk.OpenSubKey("ODBC Drivers");
                        if (rk != null)
                        {
                            string[] valueNames = rk.GetValueNames();
                            foreach (string driver in valueNames)
                            {
                                string val = driver;
                                list.Add(new ListItem(val, driver));
                            }
                        }

                        try
                        {
                            rk.Close();
                        }
                        catch { }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Cuts sql at positions found by keyword searches, and RemoveText does the cutting. If
        /// neither ORDER BY nor HAVING is found, the input comes back unchanged. The patterns need
        /// whitespace on both sides of each keyword, so a keyword at the very start of the text or
        /// next to a parenthesis is not matched.
        /// </summary>
        public static string RemoveWhereAndHaving(string sql)
        {
            string regExPattern = @"\s(WHERE)\s+";
            string regExPattern2 = @"\s(HAVING)\s+";
            string regExPattern3 = @"\s(GROUP\s+BY)\s+";
            string regExPattern4 = @"\s(order\s+by)\s+";

            MatchCollection matches = RegxHelper.GetRegxMatchAll(sql, regExPattern);
            MatchCollection matches2 = RegxHelper.GetRegxMatchAll(sql, regExPattern2);
            MatchCollection matches3 = RegxHelper.GetRegxMatchAll(sql, regExPattern3);
            MatchCollection matches4 = RegxHelper.GetRegxMatchAll(sql, regExPattern4);

            // Text with no WHERE match makes this indexing throw.
            Match mFirstWhere = matches[0];
            Match mLastWhere = matches[matches.Count - 1];
            Match mLastHaving = matches2 == null || matches2.Count <= 0 ? null : matches2[matches2.Count - 1];
            Match mOrderBy = matches4 == null || matches4.Count <= 0 ? null : matches4[matches4.Count - 1];
            Match mGroupBy = matches3 == null || matches3.Count <= 0 ? null : matches3[matches3.Count - 1];

            // Every search ran on the original sql, so match positions refer to it even after
            // result has been cut.
            string result = sql;

            if (mOrderBy != null)
            {
                result = RemoveText(result, mGroupBy, null);
                if (mLastHaving != null)
                {
                    result = RemoveText(result, mLastWhere, mGroupBy);
                }
            }
            else
            {
                if (mLastHaving != null)
                {
                    if (mGroupBy != null)
                    {
                        result = RemoveText(sql, mLastWhere, mGroupBy);
                    }
                    else
                    {
                        result = RemoveText(sql, mFirstWhere, null);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// With match2 null, it keeps the text up to the end of match1 (the keyword and its
        /// trailing whitespace) and drops the rest. Otherwise it deletes only the characters
        /// between the end of match1 and the start of match2. A null match1 throws.
        /// </summary>
        private static string RemoveText(string text, Match match1, Match match2)
        {
            if (match1 == null) throw new Exception("Could not find WHERE");

            if (match2 == null)
            {
                // For example, "SELECT a FROM t WHERE x=1" with the WHERE match gives "SELECT a
                // FROM t WHERE ".
                return text.Remove(match1.Index + match1.Length);
            }
            else
            {
                // For example, "SELECT a FROM t WHERE x=1 GROUP BY a" with WHERE and GROUP BY
                // matches removes "x=1" and leaves "SELECT a FROM t WHERE  GROUP BY a".
                int start = match1.Index + match1.Length;
                int len = match2.Index - start;
                return text.Remove(start, len);
            }
        }

        /// <summary>
        /// Creates the schema only when sys.schemas lacks it. The name goes into N'' literals with
        /// single quotes doubled. The CREATE runs as dynamic SQL through QUOTENAME because CREATE
        /// SCHEMA must be the only statement in its batch and cannot sit directly inside IF. A null
        /// name is concatenated as empty text.
        /// </summary>
        public static void EnsureMsSqlSchemaIsCreated(IDbConnection conn, string name)
        {
            string safeName = name == null ? null : name.Replace("'", "''");
            ExecuteSql(conn, @"
IF NOT EXISTS(SELECT * FROM sys.schemas WHERE name =N'" + safeName + @"')
BEGIN
  DECLARE @sql NVARCHAR(MAX);
  SET @sql = N'CREATE SCHEMA ' + QUOTENAME(N'" + safeName + @"');
  EXEC sp_executeSQL @sql;
END");
        }

        /// <summary>
        /// Treats a connection as set when its ConnectionString differs from that of a freshly
        /// constructed instance of the same runtime type. That type therefore needs a public
        /// parameterless constructor, or Activator.CreateInstance throws MissingMethodException. A
        /// null argument returns false.
        /// </summary>
        public static bool IsConnectionSet(ISupportConnectionString conn1)
        {
            if (conn1 == null) return false;

            var d = Activator.CreateInstance(conn1.GetType()) as ISupportConnectionString;

            if (d != null) return conn1.ConnectionString != d.ConnectionString;
            return false;
        }


        /// <summary>
        /// Tables only, since views are excluded, returned as qualified names.
        /// </summary>
        public static List<string> GetTables(IDbConnection conn, bool alwaysQuoteAround = false)
        {
            return GetTables("", "", conn, false, true, true, alwaysQuoteAround: alwaysQuoteAround);
        }

        /// <summary>
        /// Views only, since tables (including system tables) are excluded.
        /// </summary>
        public static List<string> GetViews(IDbConnection conn)
        {
            return GetTables("", "", conn, true, false, true, alwaysQuoteAround: false);
        }

        /// <summary>
        /// Neither tables nor views are excluded, and other object types are always kept.
        /// </summary>
        public static List<string> GetTablesAndViews(IDbConnection conn)
        {
            return GetTables("", "", conn, false, false, true, alwaysQuoteAround: false);
        }
        /// <summary>
        /// Returns QualifiedName, which AddTableInfo builds as schema.table with quoting where
        /// needed, or the bare Name when returnQualified is false.
        /// </summary>
        public static List<string> GetTables(string tablePattern, string schemaPattern, IDbConnection conn, bool argExcludeTables, bool argExcludeViews, bool returnQualified = true, bool alwaysQuoteAround = false)
        {
            var listInfo = GetTableInfoListInternal(tablePattern, schemaPattern, conn, argExcludeTables, argExcludeViews, alwaysQuoteAround);

            if (returnQualified)
            {
                return listInfo.Select(x => x.QualifiedName).ToList();
            }

            return listInfo.Select(x => x.Name).ToList();
        }

        public static List<TableInfo> GetTableInfoList(string tablePattern, string schemaPattern, IDbConnection conn, bool argExcludeTables, bool argExcludeViews, bool alwaysQuoteAround = false)
        {
            return GetTableInfoListInternal(tablePattern, schemaPattern, conn, argExcludeTables, argExcludeViews, alwaysQuoteAround);
        }

        public static List<DbColumnInfo> GetColumnInfoList(string table, string schema, IDbConnection conn)
        {
            return GetColumnInfoListInternal(table, schema, conn);
        }

        static List<DbColumnInfo> GetColumnInfoListInternal(string tableName, string schema, IDbConnection conn)
        {
            var list = new List<DbColumnInfo>();

            string selectSql = string.Format("Select * from {0}.{1}", schema, tableName);

            DataTable dt = GetDataTable(conn, selectSql);

            foreach (DataRow item in dt.Rows)
            {
                string columnName = item["COLUMN_NAME"].ToString();
                string dbtypeName = item["DATA_TYPE"].ToString();

                var dbcolinfo = new DbColumnInfo { Name = columnName, DbTypeName = dbtypeName };
                list.Add(dbcolinfo);
            }


            return list;
        }
        /// <summary>
        /// Tries SP_tables first. On any failure, ODBC and OLE DB connections fall back to the
        /// provider's GetSchema catalogue, passed in as ztable so the same row filter applies.
        /// Other connection types rethrow.
        /// </summary>
        static List<TableInfo> GetTableInfoListInternal(string tablePattern, string schemaPattern, IDbConnection conn, bool argExcludeTables, bool argExcludeViews, bool alwaysQuoteAround = false)
        {
            try
            {
                return GetTableInfoListOdbcOLEDB(tablePattern, schemaPattern, conn, argExcludeTables, argExcludeViews, alwaysQuoteAround, null);
            }
            catch (Exception ex)
            {

                // GetSchema needs an open connection, hence the EnsureConnectionIsOpen first. For
                // ODBC, the Views collection is used only when Tables comes back null or empty.
                if (conn is OdbcConnection)
                {
                    OdbcConnection cn = (OdbcConnection)conn;
                    EnsureConnectionIsOpen(conn);
                    DataTable dt = cn.GetSchema(OdbcMetaDataCollectionNames.Tables);

                    if (dt == null || dt.Rows.Count == 0)
                    {
                        dt = cn.GetSchema(OdbcMetaDataCollectionNames.Views);
                    }

                    return GetTableInfoListOdbcOLEDB(tablePattern, schemaPattern, conn, argExcludeTables, argExcludeViews, alwaysQuoteAround, dt);
                }

                if (conn is OleDbConnection)
                {
                    OleDbConnection cn = (OleDbConnection)conn;
                    EnsureConnectionIsOpen(conn);
                    DataTable dt = cn.GetSchema("TABLES");
                    return GetTableInfoListOdbcOLEDB(tablePattern, schemaPattern, conn, argExcludeTables, argExcludeViews, alwaysQuoteAround, dt);
                }

                throw;
            }
        }

        /// <summary>
        /// Reads TABLE_NAME, TABLE_SCHEMA and TABLE_TYPE from either the caller's schema table or
        /// the SP_tables result, filters rows by type and adds the rest through AddTableInfo.
        /// </summary>
        private static List<TableInfo> GetTableInfoListOdbcOLEDB(string tablePattern, string schemaPattern, IDbConnection conn, bool argExcludeTables, bool argExcludeViews, bool alwaysQuoteAround = false, DataTable ztable = null)
        {
            if (string.IsNullOrEmpty(schemaPattern)) schemaPattern = "";

            List<TableInfo> listInfo = new List<TableInfo>();
            // Both arguments are bracket-quoted with any ] doubled, and a null tablePattern is
            // formatted as empty brackets.
            string qryTabularTable = string.Format("Exec SP_tables [{0}], [{1}]",
                tablePattern == null ? null : tablePattern.Replace("]", "]]"),
                schemaPattern.Replace("]", "]]"));

            bool isMssql = IsMSSQLDriver(conn.ConnectionString);

            try
            {
                if (ztable == null)
                {
                    ztable = GetDataTable(conn, qryTabularTable);
                }

                foreach (DataRow r in ztable.Rows)
                {
                    string tableName = r["TABLE_NAME"].ToString();
                    string schemaName = r["TABLE_SCHEMA"].ToString();
                    string tableType = r["TABLE_TYPE"].ToString();

                    // argExcludeTables drops both TABLE and SYSTEM TABLE rows, and argExcludeViews
                    // drops only VIEW. Any other type is always kept.
                    if (argExcludeTables && (tableType == "TABLE" || tableType == "SYSTEM TABLE"))
                    {
                        continue;
                    }

                    if (argExcludeViews && tableType == "VIEW")
                    {
                        continue;
                    }

                    AddTableInfo(tableName, schemaName, isMssql, listInfo, tableType, alwaysQuoteAround);
                }
            }
            catch (Exception)
            {
                // Any failure while reading, including a schema table without the expected column
                // names, sends OLE DB connections to GetTableListForOledb. That call uses bracket
                // quoting when IsMSSQLDriver is true and double quotes otherwise. The list
                // argument only collects names that are not used here.
                List<string> list = new List<string>();
                if (conn is OleDbConnection)
                {
                    OleDbConnection connOle = (OleDbConnection)conn;
                    string quoteStart = "\"";
                    string quoteEnd = "\"";
                    if (isMssql)
                    {
                        quoteStart = "[";
                        quoteEnd = "]";
                    }
                    listInfo = GetTableListForOledb(quoteStart, quoteEnd, ".", false, connOle, list, argExcludeTables, argExcludeViews);
                }
                else
                {
                    throw;
                }
            }

            return listInfo;
        }

        /// <summary>
        /// Builds schema.table, quoting both parts only when asked or when either part contains a
        /// space: brackets on SQL Server, double quotes otherwise. For example, dbo and Order Lines
        /// on SQL Server give [dbo].[Order Lines], while dbo and Orders without alwaysQuoteAround
        /// give dbo.Orders. Names are inserted as they are, without doubling any bracket or quote
        /// they contain.
        /// </summary>
        private static void AddTableInfo(string tableName, string schemaName, bool isMssql, List<TableInfo> listInfo, string objectType, bool alwaysQuoteAround = false)
        {
            if (alwaysQuoteAround || tableName.Contains(" ") || schemaName.Contains(" "))
            {
                if (isMssql)
                {
                    listInfo.Add(new TableInfo { Name = tableName, SchemaName = schemaName, ObjectType = objectType, QualifiedName = string.Format("[{0}].[{1}]", schemaName, tableName) });
                    return;
                }
                listInfo.Add(new TableInfo { Name = tableName, SchemaName = schemaName, ObjectType = objectType, QualifiedName = string.Format("\"{0}\".\"{1}\"", schemaName, tableName) });
                return;
            }
            listInfo.Add(new TableInfo { Name = tableName, SchemaName = schemaName, ObjectType = objectType, QualifiedName = string.Format("{0}.{1}", schemaName, tableName) });
        }


        /// <summary>
        /// Dispatches by engine. Generic, Redshift and any other value return true without running
        /// a query.
        /// </summary>
        public static bool CheckIndexFoundForDbType(IDbConnection conn, string tableName, List<string> pkList, DbEngineType dbtype)
        {
            switch (dbtype)
            {
                case DbEngineType.SqlServer:
                    return CheckIndexFoundMsSql(conn, tableName, pkList);
                case DbEngineType.PostgreSql:
                    return CheckIndexFoundPgSql(conn, tableName, pkList);
                case DbEngineType.Redshift:
                    return CheckIndexFoundRedshift(conn, tableName, pkList);
                case DbEngineType.Generic:
                    return true;
                default:
                    return true;
            }
        }

        public static bool CheckIndexFoundGeneric(IDbConnection conn, string tableName, List<string> pkList)
        {
            return true;
        }

        public static bool CheckIndexFoundRedshift(IDbConnection conn, string tableName, List<string> pkList)
        {
            return true;
        }

        /// <summary>
        /// Inclusive at both ends: Between(5, 5, 10) is true.
        /// </summary>
        public static bool Between(double val, double start, double end)
        {
            return val >= start && val <= end;
        }

        /// <summary>
        /// Returns whether some primary-key index of the table contains every pkList column. The
        /// catalogue rows are filtered with i.indisprimary, so only primary-key indexes are
        /// considered.
        /// </summary>
        public static bool CheckIndexFoundPgSql(IDbConnection conn, string tableName, List<string> pkList)
        {
            string schema, table;
            // ParseDbSchemaTable's outs are the database and schema parts, so the variable named
            // table receives the schema and tmp the bare table name. For example, public.orders
            // gives tmp orders and the filter nspname = 'public', while a bare orders leaves the
            // schema empty and drops the filter.
            var tmp = ParseDbSchemaTable(tableName, out schema, out table).Replace("'", "''");
            var qSchema = ($"AND nsp.nspname = '{table.Replace("'", "''")}'");
            if (string.IsNullOrEmpty(table))
                qSchema = "";

            string str = $@"select a.attname as column_name, 
                               c_idx.relname as index_name
                        from pg_class c
                        
                          join pg_namespace nsp
                               on c.relnamespace = nsp.oid
                          join pg_index i
                               on c.oid = i.indrelid
                          join pg_class c_idx
                               on c_idx.oid = i.indexrelid
                          join pg_attribute a
                               on a.attrelid = c.oid
                              and a.attnum = ANY(i.indkey)
                          join pg_type as tp on tp.oid = A.atttypid
                        where i.indisprimary
                            and c.relname = '{tmp}' {qSchema}
                        order by a.attnum";
            // Each result row holds a column name and an index name. CheckIndexFoundGeneric groups
            // rows by the second column.
            return CheckIndexFoundGeneric(conn, tableName, pkList, str);
        }

        /// <summary>
        /// Same check against SQL Server catalogue views. Only index_id 1, the clustered index, is
        /// read, so pkList is compared with that one index.
        /// </summary>
        public static bool CheckIndexFoundMsSql(IDbConnection conn, string tableName, List<string> pkList)
        {
            string tableLiteral = tableName == null ? null : tableName.Replace("'", "''");
            // tableLiteral doubles single quotes for the object_id argument, while the FROM
            // prefixes use tableName unchanged.
            string str = $@"select c.name COLUMN_NAME, 
                            ic.index_id INDEX_ID
                            from {tableName}.sys.index_columns ic
                            join {tableName}.sys.columns c on c.column_id=ic.column_id
                            join {tableName}.sys.types as tp on tp.system_type_id = c.system_type_id
                            where ic.index_id=1 and ic.object_id=object_id('{tableLiteral}')";
            return CheckIndexFoundGeneric(conn, tableName, pkList, str);
        }

        /// <summary>
        /// Groups the result rows by index name with lower-cased column names. It returns true for
        /// the first index containing every pkList column, compared case-insensitively, and column
        /// order and extra index columns do not matter. For example, pkList [Id] matches an index
        /// on (id, created). An empty pkList matches any index but still gives false when the query
        /// returns no rows.
        /// </summary>
        static bool CheckIndexFoundGeneric(IDbConnection conn, string tableName, List<string> pkList, string sqlGetIndexInfo)
        {
            var dtDestIndexes = DataHelper.GetDataTable(conn, sqlGetIndexInfo);

            //Store columns per index, so we can look for exact match
            Dictionary<string, List<string>> lst = new Dictionary<string, List<string>>();
            foreach (DataRow drd in dtDestIndexes.Rows)
            {
                string destColName = drd[0].ToString();
                string indexName = drd[1].ToString();
                List<string> cols;
                if (lst.ContainsKey(indexName))
                {
                    cols = lst[indexName];
                } else
                {
                    cols = new List<string>();
                    lst.Add(indexName, cols);
                }
                cols.Add(destColName.ToLowerInvariant());
                
            }

            // Dictionary enumeration order decides which index is tried first, but every index is
            // tried before returning false, so the answer does not depend on that order.
            foreach (var item in lst)
            {
                
                    bool found = true;
                    foreach (var colName in pkList)
                    {
                        if (!item.Value.Contains(colName.ToLowerInvariant()))
                        {
                            found = false;
                        }
                    }

                    if (found) //First matche should stop
                    {
                        return true;
                    }
                
            }
            return false;
        }

        /// <summary>
        /// Names the index from the bare table name and the key columns. Dashes become underscores,
        /// spaces and dots are removed from the table part, and the whole name is lower-cased. For
        /// example, dbo.My-Table with keys Id and Code gives my_table_id_code. tableName goes into
        /// the ON clause unchanged.
        /// </summary>
        public static string GetIndexCreationScript(string tableName, List<string> pkList, DbEngineType engine)
        {
            string newIdxName;
            string schema;
            var indPrefx = ParseDbSchemaTable(tableName, out schema, out newIdxName).Replace("-", "_").Replace(" ", "").Replace(".", "");
            var cols = String.Join(",", pkList);
            bool hasSpaceInName = cols.Contains(" ") || cols.Contains(".") || cols.Contains("\t") || cols.Contains("-");
            var indxname = indPrefx + "_" + cols.Replace(",", "_").Replace(".", "").Replace(" ", "_").Replace("-", "_");
            indxname = indxname.ToLowerInvariant();
            // Column names are double-quoted for PostgreSQL and Redshift, and for any engine when
            // a name contains a space, dot, tab or dash. Otherwise they are written bare, joined
            // by commas.
            if ((engine == DbEngineType.PostgreSql || engine == DbEngineType.Redshift) || hasSpaceInName)
            {
                string[] names = (string[])pkList.ToArray().Clone();
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = @"""" + names[i] + @"""";
                }

                var columns = string.Join(",", names);
                return string.Format(@"CREATE INDEX {0} ON {1}  ({2});", indxname, tableName, columns);
            }
            return string.Format(@"CREATE INDEX {0} ON {1}  ({2});", indxname, tableName, cols);

        }



        /// <summary>
        /// Rows.Clear removes the rows outright instead of marking them Deleted, so a later adapter
        /// Update sends no DELETE statements for them.
        /// </summary>
        public static void DeleteRowsFast(DataTable dt)
        {
            dt.Rows.Clear();
        }

        /// <summary>
        /// Writes a header line from the first record's Columns, then one line per record, each
        /// ended by AppendLine. Headers are always double-quoted without escaping, and
        /// getHeaderName replaces ExternalColumnName when given. With singleColIdx &gt;= 0, only
        /// that column is written in both header and rows. An empty rows list returns an empty
        /// string.
        /// </summary>
        public static string GetCsvFromRows(IList<Record> rows, CsvGenArgs arg, string nullInd = "#N/A", int singleColIdx = -1, Func<IColumnInfo, string> getHeaderName = null)
        {
            StringBuilder sd = new StringBuilder();
            int rowIdx = 0;
            foreach (Record rd in rows)
            {
                if (rowIdx == 0)
                {
                    int colIdx = 0;
                    if (singleColIdx >= 0)
                    {
                        IColumnInfo col = rd.Columns[singleColIdx];
                        
                        sd.Append('"');
                        if (getHeaderName != null)
                            sd.Append(getHeaderName(col));
                        else
                            sd.Append(col.ExternalColumnName);
                        sd.Append('"');
                    }
                    else {
                        foreach (IColumnInfo col in rd.Columns)
                        {
                        
                            if (colIdx > 0) sd.Append(arg.Columndelimiter);
                            sd.Append('"');
                            if (getHeaderName != null)
                            sd.Append(getHeaderName(col));
                            else
                                sd.Append(col.ExternalColumnName);
                            sd.Append('"');
                            colIdx++;

                        }
                    }
                   
                    sd.AppendLine("");
                }

                int valIdx = 0;

                var valList = rd.Values;
                if(singleColIdx>=0)
                {
                    valList = new List<Object>() { rd.Values[singleColIdx] };
                   
                }
                foreach (var val in valList)
                {
                    if (valIdx > 0&&singleColIdx<0) sd.Append(arg.Columndelimiter);
                    // Null and DBNull become nullInd without quotes. DateTime uses
                    // ISO_DATE_PATTERN_WITH_MS. int, long and bool go through
                    // StringBuilder.Append, so bools come out as True or False. Values of any type
                    // not listed are wrapped in quotes without escaping.
                    if (val == null || val == DBNull.Value) sd.Append(nullInd);
                    else if (val is DateTime) { sd.Append(((DateTime)val).ToStringInvariant(DataHelper.ISO_DATE_PATTERN_WITH_MS)); }
                    else if (val is double) sd.Append(((double)val).ToStringInvariant());
                    else if (val is decimal) sd.Append(((decimal)val).ToStringInvariant());
                    else if (val is int || val is long || val is bool) sd.Append(val);
                    else if (val is string)
                    {
                        var s = (string)val;
                        sd.Append('"');
                        // Strings are always quoted, and inner double quotes are doubled: He said
                        // "hi" becomes "He said ""hi""".
                        if (s.Contains("\"")) //To escape , make sure we double char
                        {
                            s = s.Replace("\"", "\"\"");
                        }
                        sd.Append(s);
                        sd.Append('"');
                    }
                    else {
                        sd.Append('"');
                        sd.Append(val);
                        sd.Append('"');
                    }
                    valIdx++;
                }

                sd.AppendLine("");
                rowIdx++;
            }
            return sd.ToString();
        }

        /// <summary>
        /// Text without " enable " (spaces included, case-sensitive) is returned unchanged.
        /// Otherwise the substrings real, bool, text and datetime are replaced wherever they occur,
        /// in that order.
        /// </summary>
        public static string ReplaceSap(string sap)
        {
            if (string.IsNullOrEmpty(sap)) return sap;
            if (sap.IndexOf(" enable ", StringComparison.Ordinal) < 0) return sap;
            return sap.Replace("real", "float").Replace("bool", "bit").Replace("text", "varchar").Replace("datetime", "timestamp");
        }

        /// <summary>
        /// Lower-cases the name and maps a fixed set of type names to a smaller vocabulary, for
        /// example mediumint to double, enum to varchar, year to int and bit(1) to int(2). Any
        /// other name is returned lower-cased rather than in its original case. A null argument
        /// throws from ToLowerInvariant.
        /// </summary>
        public static string ParseSap(string sap)
        {
            sap = sap.ToLowerInvariant();
            switch (sap)
            {
                case "real":
                case "mediumint":
                case "float":
                    return "double";
                case "bit":
                case "bool":
                    return "bool";
                case "var_string":
                case "nvarchar":
                case "nchar":
                case "char":
                case "enum":
                    return "varchar";
                case "datetime":
                case "smalldatetime":
                    return "timestamp";
                case "json":
                    return "variant";
                case "year":
                    return "int";
                case "text":
                case "tinytext":
                    return "variant";
                case "bit(1)":
                    return "int(2)";
            }

            return sap;
        }

        /// <summary>
        /// Converts first, then formats: LocalToUtc uses arg.UtcFormat and UtcToLocal uses
        /// arg.LocalFormat. The conversion runs for every mode, so an input that is not a string,
        /// DateTime or DateTimeOffset throws even when Mode is None.
        /// </summary>
        public static string ConvertDateTimeToString(DateTimeConversionArg arg)
        {
            DateTime dt = ConvertDateTimeToDateTime(arg.Input, arg.Mode);
            if (arg.Mode == DateTimeConversionMode.LocalToUtc)
            {
                return dt.ToStringInvariant(arg.UtcFormat);
            }

            if (arg.Mode == DateTimeConversionMode.UtcToLocal)
            {
                return dt.ToStringInvariant(arg.LocalFormat);
            }
            
            // A parsed string never has Kind Utc, because DateTime.Parse yields Local or
            // Unspecified. String inputs therefore get the pattern without Z unless ISOFormat is
            // set.
            if (arg.Mode == DateTimeConversionMode.FormatISO)
            {
                if (!string.IsNullOrEmpty(arg.ISOFormat))
                {
                    return dt.ToStringInvariant(arg.ISOFormat);
                }
                if (dt.Kind == DateTimeKind.Utc) //UTC 'Z'
                {
                    return dt.ToStringInvariant(DataHelper.ISO_DATE_PATTERN_UTC_WITH_MS);
                }
                return dt.ToStringInvariant(DataHelper.ISO_DATE_PATTERN_WITH_MS);

            }

            return arg.Input.ToString();
        }

        /// <summary>
        /// Converts only when Kind shows the value is on the other side. UtcToLocal converts only
        /// Utc values. LocalToUtc converts Local and Unspecified values, since ToUniversalTime
        /// treats Unspecified as local. None and FormatISO return the value untouched, and any
        /// other enum value throws.
        /// </summary>
        public static DateTime ConvertDateTimeToDateTimeStrict(DateTime val, DateTimeConversionMode mode)
        {
            switch (mode)
            {
                case DateTimeConversionMode.None:
                    return val;
                case DateTimeConversionMode.UtcToLocal:
                    // Incoming date is Utc and we have to return Local
                    if (val.Kind == DateTimeKind.Utc)
                    {
                        return val.ToLocalTime();
                    }
                    // Else it is already in local
                    return val;
                case DateTimeConversionMode.LocalToUtc:
                    // Incoming date is Local/Unspecified and we have to return UTC
                    if (val.Kind != DateTimeKind.Utc)
                    {
                        return val.ToUniversalTime();
                    }
                    // Else it is already in UTC.
                    return val;
                case DateTimeConversionMode.FormatISO:
                    return val;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode));
            }
        }

        /// <summary>
        /// Accepts only string, DateTime or DateTimeOffset, then applies
        /// ConvertDateTimeToDateTimeStrict. Any other type, including null, throws.
        /// </summary>
        public static DateTime ConvertDateTimeToDateTime(this object inputValue, DateTimeConversionMode mode)
        {
            DateTime dt;
            if (inputValue is string)
            {
                // Parsed with the current thread culture, so day/month order follows that culture.
                dt = DateTime.Parse(inputValue.ToString());
            }
            else if (inputValue is DateTime)
            {
                dt = (DateTime)inputValue;
            }
            else if (inputValue is DateTimeOffset)
            {
                // DateTimeOffset.DateTime keeps the clock time with Kind Unspecified and drops the
                // offset, so LocalToUtc then treats that clock time as local.
                dt = ((DateTimeOffset)inputValue).DateTime;
            }
            else
            {
                throw new Exception("Inputvalue can be either string,DateTime or DateTimeOffset type. Value supplied is" + inputValue.GetType().Name);
            }
            return ConvertDateTimeToDateTimeStrict(dt, mode);
        }

        /// <summary>
        /// Wraps obj in quoteChar unless ignoreIfAlreadyQuoted sees it as already quoted: fully
        /// wrapped ("x"), a quoted last part (a."b") or a quoted first part ("a".b). A null obj
        /// yields just two quote characters.
        /// </summary>
        public static string QuoteAround(string obj, string quoteChar = "\"", bool escape = false, bool ignoreIfAlreadyQuoted = true, bool quoteAroundEachPart = false)
        {
            if (ignoreIfAlreadyQuoted && obj!=null)
            {
                if (obj.Contains(quoteChar) && obj.StartsWith(quoteChar) && obj.EndsWith(quoteChar))
                {
                    return obj;
                }

                if (obj.Contains( "." + quoteChar ) && obj.EndsWith(quoteChar)) //MSSQL Case
                {
                    return obj;
                }

                
                
                if (obj.Contains(quoteChar) && obj.StartsWith(quoteChar) )
                {
                    if(obj.Contains(quoteChar+".")) //MSSQL Case
                    {
                        return obj;
                    }
                }

            }

            // Escaping runs only after the already-quoted checks, so a value returned early is
            // never escaped. For example, ab"c becomes ab""c before wrapping.
            if (escape && obj!=null) //Escape quote if already there e.g. "" => """
            {
                obj = obj.Replace(quoteChar,quoteChar+quoteChar);
            }


            // Each dot-separated part gets its own quotes: dbo.t becomes "dbo"."t". The split is
            // on every dot, so a.b.c gives "a"."b"."c".
            if (obj!=null && quoteAroundEachPart)
            {
                //quotes around schema part and table part separately
                return string.Format("{0}{1}{0}", quoteChar, obj.Replace(".", string.Format("{0}.{0}", quoteChar)));
            }
            else
            {
                //quotes around whole text
                return string.Format("{0}{1}{0}", quoteChar, obj);
            }
        }

        /// <summary>
        /// Returns defaultVal when the key is absent. A null key throws ArgumentNullException from
        /// ContainsKey.
        /// </summary>
        public static T GetSafe<T>(this ConcurrentDictionary<string, T> dict, string key, T defaultVal)
        {
            if (dict.ContainsKey(key))
            {
                return dict[key];
            }
            return defaultVal;
        }

        public static T GetSafe<T>(this Dictionary<string, T> dict, string key, T defaultVal = default(T))
        {
            if (dict.ContainsKey(key))
            {
                return dict[key];
            }
            return defaultVal;
        }

        /// <summary>
        /// Lower-cases the key, so it finds only entries stored lower-cased, for example through
        /// AddCI or SetCI. Keys added with other casing are not found and throw
        /// KeyNotFoundException here.
        /// </summary>
        [Obsolete("Use native approach instead of this method. Use this way so no need to call AddCI / GetCI => new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);")]
        public static T GetCI<T>(this Dictionary<string, T> dict, string key)
        {
            return dict[key.ToLowerInvariant()];
        }

        /// <summary>
        /// Same lower-casing rule as GetCI, so it returns false for keys stored with upper-case
        /// letters.
        /// </summary>
        [Obsolete("Use native approach instead of this method. Use this way so no need to call AddCI / GetCI => new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);")]
        public static bool TryGetValueCI<T>(this Dictionary<string, T> dict, string key, out T value)
        {
            return dict.TryGetValue(key.ToLowerInvariant(), out value);
        }


        /// <summary>
        /// Perform case-insensitive search through all items. This is used to find items which dictionary cant find by key
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dict"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T GetCIScan<T>(this Dictionary<string, T> dict, string key)
        {
            // Linear scan in enumeration order. The first entry that matches exactly or
            // case-insensitively wins, and an exact-case entry is not preferred over an earlier
            // case-insensitive one. For example, with keys ID and id, the result for Id depends on
            // which comes first. Each call is O(n).
            foreach (var pair in dict)
            {
                if (pair.Key == key)
                {
                    return pair.Value;
                }

                if (pair.Key != null && pair.Key.Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                  return pair.Value;
                }
            }


             
            throw new KeyNotFoundException(key +" not found in dict");
        }


        /// <summary>
        /// Perform case-insensitive search through all items. This is used to find items which dictionary cant find by key
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dict"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T GetCIScanSafe<T>(this Dictionary<string, T> dict, string key, T defVal)
        {
            // Same scan as GetCIScan, but returns defVal instead of throwing when nothing matches.
            foreach (var pair in dict)
            {
                if (pair.Key == key)
                {
                    return pair.Value;
                }

                if (pair.Key != null && pair.Key.Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return pair.Value;
                }
            }

            return defVal;
        }




        /// <summary>
        /// Same linear case-insensitive scan as GetCIScan, so each call costs O(n) rather than a
        /// hash lookup.
        /// </summary>
        public static bool ContainsKeyCIScan<T>(this Dictionary<string, T> dict, string key)
        {
            foreach (var pair in dict)
            {
                if (pair.Key == key)
                {
                    return true;
                }

                if (pair.Key != null && pair.Key.Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Finds only lower-cased stored keys, like GetCI.
        /// </summary>
        [Obsolete("Use native approach instead of this method. Use this way so no need to call AddCI / GetCI => new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);")]
        public static bool ContainsKeyCI<T>(this Dictionary<string, T> dict, string key)
        {
            return dict.ContainsKey(key.ToLowerInvariant());
        }

        /// <summary>
        /// Instance methods win over extension methods in C# overload resolution. The call inside
        /// therefore goes to Dictionary.ContainsKey, and dict.ContainsKey(key) written elsewhere
        /// reaches this method only when it is called as DataHelper.ContainsKey(dict, key).
        /// </summary>
        public static bool ContainsKey<T>(this Dictionary<string, T> dict, string key)
        {
            return dict.ContainsKey(key);
        }

        /// <summary>
        /// Stores under the lower-cased key and overwrites any existing lower-cased entry; keys
        /// stored in other casing are left alongside.
        /// </summary>
        [Obsolete("Use native approach instead of this method. Use this way so no need to call AddCI / GetCI => new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);")]
        public static void SetCI<T>(this Dictionary<string, T> dict, string key, T value)
        {
            dict[key.ToLowerInvariant()] = value;
        }

        [Obsolete("Use native approach instead of this method. Use this way so no need to call AddCI / GetCI => new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);")]
        public static void AddCI<T>(this Dictionary<string, T> dict, string key, T value)
        {
            dict.Add(key.ToLowerInvariant(), value);
        }

        public static void AddIfNotExists<T>(this Dictionary<string, T> dict, string key, T value)
        {
            if (!dict.ContainsKey(key))
            {
                dict.Add(key, value);
            }
        }

        [Obsolete("Use native approach instead of this method. Use this way so no need to call AddCI / GetCI => new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);")]
        public static void AddIfNotExistsCI<T>(this Dictionary<string, T> dict, string key, T value)
        {
            if (!dict.ContainsKeyCI(key))
            {
                dict.AddCI(key, value);
            }
        }

        [Obsolete("Use native approach instead of this method. Use this way so no need to call AddCI / GetCI => new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);")]
        public static void AddOrUpdateCI<T>(this Dictionary<string, T> dict, string key, T value)
        {
            if (dict.ContainsKeyCI(key))
            {
                dict.SetCI(key, value);
            }
            else
            {
                dict.AddCI(key, value);
            }
        }
        public static void AddOrUpdate<T>(this Dictionary<string, T> dict, string key, T value)
        {
            if (dict.ContainsKey(key))
            {
                dict[key] = value;
            }
            else
            {
                dict.Add(key, value);
            }
        }

        /// <summary>
        /// Makes up to four attempts (attempt 0 to 3) and sleeps 100 ms after each failed one.
        /// After the last failure it returns without storing the value and without an error.
        /// </summary>
        public static void AddOrUpdate<T>(this ConcurrentDictionary<string, T> dict, string key, T value)
        {
            const int Retries = 3;
            int attempt = 0;

            while (attempt <= Retries)
            {
                if (dict.SafeTryAddOrUpdate(key, value))
                {
                    break;
                }

                attempt++;
                Thread.Sleep(100);
            }
        }


        /// <summary>
        /// Existing keys are overwritten through the indexer, which cannot fail. Only the add path
        /// returns false, when another thread inserted the key between ContainsKey and TryAdd.
        /// </summary>
        static bool SafeTryAddOrUpdate<T0>(this ConcurrentDictionary<string, T0> dict, string key, T0 value)
        {
            bool ok = true;
            if (dict.ContainsKey(key))
            {
                dict[key] = value;
            }
            else
            {
                ok=dict.TryAdd(key, value);
                
            }
            return ok;
        }


        /// <summary>
        /// Reads the next batch from a cursor the caller keeps between calls, limited by
        /// specs.BatchSize and specs.RemainingRows.
        /// </summary>
        public static IList<T> Fetch<T>(IEnumerator<T> cursor, out bool hasMore, QuerySpecs specs)
        {
            return Fetch(cursor, out hasMore, specs.BatchSize, specs.RemainingRows);
        }
        /// <summary>
        /// Advances the cursor up to batchSize items, and a batchSize of 0 means no batch limit.
        /// hasMore becomes true whenever the batch fills, even if the cursor is then exhausted,
        /// because no look-ahead is done. fetchUntilRows stops earlier without setting hasMore:
        /// batchSize 500 with fetchUntilRows 200 returns 200 items and hasMore false.
        /// </summary>
        static IList<T> Fetch<T>(IEnumerator<T> cursor, out bool hasMore, int batchSize = 500, long fetchUntilRows = 0)
        {
            List<T> list = new List<T>();
            int count = 0;
            hasMore = false;
            while (cursor.MoveNext())
            {
                list.Add(cursor.Current);
                count++;
                if (batchSize>0 && count >= batchSize)
                {
                    hasMore = true;
                    break;
                }
                if (fetchUntilRows > 0 && count >= fetchUntilRows)
                {
                    break;
                }
            }

            return list;
        }

        /// <summary>
        /// Copies rows into Clone, which has the columns and constraints but no rows, after passing
        /// over the first skip rows. A count of 0 takes all remaining rows; otherwise at most count
        /// rows are imported. ImportRow keeps each row's RowState and original values.
        /// </summary>
        public static DataTable TopDataRow(DataTable dt, int count, int skip= 0)
        {
            DataTable newdt = dt.Clone();
            int c = 0;
            int skippedRows = 0;
            foreach (DataRow dr in dt.Rows)
            {
                if (skip > 0 && skippedRows < skip)
                {
                    skippedRows++;
                    continue;
                }


                if (count==0 || c < count)
                {
                    newdt.ImportRow(dr);
                    c++;
                }
                if (count > 0 && c > count) break;
            }
            return newdt;
        }


        /// <summary>
        /// Lists OLE DB TABLES schema rows sorted by type, schema and name. Qualified names are
        /// built as quoteStart schema quoteEnd seperator quoteStart table quoteEnd, so [, ] and .
        /// give [dbo].[Orders]; dontIncludeSchema gives [Orders]. Each kept name is also appended
        /// to the caller's list. ObjectType is recorded as TABLE for every row, views included.
        /// </summary>
        public static List<TableInfo> GetTableListForOledb(string quoteStart, string quoteEnd, string seperator, bool dontIncludeSchema, OleDbConnection connOle, List<string> list, bool argExcludeTables=false, bool argExcludeViews=false)
        {
            var listInfo = new List<TableInfo>();
            try
            {
                DataView dv = connOle.GetSchema("TABLES").DefaultView;
                dv.Sort = "TABLE_TYPE, TABLE_SCHEMA, TABLE_NAME";

                foreach (DataRowView drv in dv)
                {
                    DataRow dr = drv.Row;

                    string qualifiedName = string.Empty;

                    if (dontIncludeSchema)
                        qualifiedName = string.Format("{0}{1}{2}", quoteStart, dr["TABLE_NAME"], quoteEnd);
                    else
                        qualifiedName = string.Format("{0}{3}{1}{4}{0}{2}{1}", quoteStart, quoteEnd, dr["TABLE_NAME"], dr["TABLE_SCHEMA"], seperator);

                    // If reading TABLE_TYPE fails, the row is kept rather than dropped.
                    try
                    {
                        var tableType = dr["TABLE_TYPE"].ToString();
                        if (argExcludeTables)
                        {
                            if (tableType == "TABLE" || tableType == "SYSTEM TABLE")
                            {
                                continue;
                            }
                        }

                        if (argExcludeViews)
                        {
                            if (tableType == "VIEW")
                            {
                                continue;
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }


                    // Any failure outside the type filter is rethrown wrapped as "Failed to list
                    // tables.", with the original as InnerException.
                    listInfo.Add(new TableInfo { Name = dr["TABLE_NAME"].ToString(), ObjectType = "TABLE", QualifiedName = qualifiedName, SchemaName = dr["TABLE_SCHEMA"].ToString() });
                    list.Add(qualifiedName);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to list tables.", ex);
            }
            return listInfo;

        }

        /// <summary>
        /// Reads a delimited text file through the OLE DB text provider named in the connection
        /// string. That provider treats the folder as the database and the file name as the table.
        /// HDR follows isFirstRowHeader.
        /// </summary>
        [Obsolete("Use JsonHelper.GetCsvFileToDataTable(path) instead of this. This is Buggy.. randomly throws Unexpected error")]
        public static DataTable GetDataTableFromCsv(string path, bool isFirstRowHeader, string delimiter = ",")
        {
            string header = isFirstRowHeader ? "Yes" : "No";

            string pathOnly = Path.GetDirectoryName(path);
            string fileName = Path.GetFileName(path);

            bool needRename = false;
            string tmpfile = "";
            // A file name of 64 or more characters is first copied to a timestamped Temp-*.csv in
            // the same folder. The query then uses the copy, and the finally block deletes it.
            if (fileName.Length >= 64)
            {
                needRename = true;
                fileName = "Temp-" + DateTime.Now.ToStringInvariant("yyyy-MM-dd-HH-mm-ss-fff") + ".csv";
                tmpfile = Path.Combine(pathOnly, fileName);
                File.Copy(path, tmpfile, true);
            }

            string sql = "SELECT * FROM [" + fileName + "]";

            string delimiterTemp = "Delimited(" + delimiter + ")";

            // "\t", TabDelimited and CSVDelimited are passed as the Format value itself, the
            // newline constant maps to TabDelimited, and anything else becomes Delimited(x). For
            // example, ";" gives Format=Delimited(;).
            if (delimiter == "\t" || delimiter == "TabDelimited" || delimiter == "CSVDelimited")
            {
                delimiterTemp = delimiter;
            }
            else if (delimiter == CommonUtil.NEW_LINE)
            {
                delimiterTemp = "TabDelimited";
            }


            // The file is read once up front only to reject an empty or whitespace-only file
            // before the provider opens it.
            string content = File.ReadAllText(Path.Combine(pathOnly, fileName)).Trim();
            if (content.Length == 0)
            {
                throw new Exception("File is empty: " + fileName);
            }

            string connectionString =
                                string.Format("Provider=Microsoft.ACE.OLEDB.12.0; " +
                                "Data Source={0};Extended Properties='Text;" +
                                "HDR={1};Format={2}'", pathOnly, header, delimiterTemp);

            try
            {
                using (OleDbConnection conn = new OleDbConnection(connectionString))
                {
                    using (OleDbCommand cmd = new OleDbCommand(sql, conn))
                    {
                        using (OleDbDataAdapter adap = new OleDbDataAdapter(cmd))
                        {
                            DataTable tbl = new DataTable() { Locale = CultureInfo.CurrentCulture };
                            int tmp = adap.Fill(tbl);
                            DataColumn col = tbl.Columns[0];
                            if (col.ColumnName.StartsWith("\ufeff")) //this char is added to start of file when it is Unicode with BOM
                            {
                                col.ColumnName = col.ColumnName.Remove(0, 1);
                            }
                            return tbl;
                        }
                    }
                }
            }
            finally
            {
                if (needRename)
                    File.Delete(tmpfile);
            }
        }

        /// <summary>
        /// Produces deterministic sample cells for row i. c1 is ColumnN except for two fixed names,
        /// one with a space and one with a dash, for rows 1 and 2. createError appends a
        /// 4000-character x-and-asterisks run to c2. c3 gains " Note" on even rows and a " * "
        /// prefix on multiples of 4. c4 is null on even rows, or the text null for JSON. For
        /// example, i=4 with forjson false gives c3 " * X1 Note", c4 null and c6 4.
        /// </summary>
        public static void GetSampleValues(int i, out string c1, out string c2, out string c3, out string c4, out string c5, out int c6, bool createError, bool forjson = false)
        {
            c1 = "Column" + i.ToString();
            if (i == 1) c1 = "ColumnName Bit";
            if (i == 2) c1 = "ColumnWith Dash";
            c2 = "Col" + i.ToString(); if (createError) c2 += "x".PadRight(4000, '*');
            c3 = "X1";
            if (forjson)
            {
                c4 = "X2 " + "Nest" + i.ToString() + "\"";
            }
            else
            {
                c4 = "X2 " + "Nest" + i.ToString();
            }
            c5 = "X3 " + "Nest" + i.ToString();
            c6 = i;
            if (i % 2 == 0)
            {
                c3 += " Note";
                if (forjson)
                {
                    c4 = "null";
                }
                else
                {
                    c4 = null;
                }
            }
            if (i % 4 == 0)
            {
                c3 = " * " + c3;
            }
        }


        /// <summary>
        /// Types each column from a randomly generated sample value. When the generator returns
        /// null, the column gets the default string type. The returned table has columns only, no
        /// rows.
        /// </summary>
        public static DataTable CreateDataTableFromColumnInfoList(List<IColumnInfo> cols)
        {
            RandomGen rndGen = new RandomGen(true,true,true,true);
            var dt=new DataTable("dt123");
            foreach (var col in cols)
            {
                var val = TelriTor.Common.Data.DataGeneratorHelper.GetRandomData(rndGen, col, false);
                if (val == null)
                {
                    DataColumn dc1 = dt.Columns.Add(col.Name);
                }else {
                    DataColumn dc1 = dt.Columns.Add(col.Name, val.GetType());
                }

                
            }
            return dt;
        }



        /// <summary>
        /// Columns come from the public instance properties of the first element's runtime type,
        /// and every element is read through those same PropertyInfo objects. All elements must
        /// therefore be of that type or derive from it, or GetValue throws. Null or empty input
        /// returns null.
        /// </summary>
        public static DataTable ConvertToDataTable(object[] array)
        {

            if (array == null || array.Length == 0)
            {
                return null;
            }

            PropertyInfo[] props = array.First().GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

            DataTable dataTable = CreateTable(props);

            if (array.Length != 0)
            {

                foreach (var item in array)
                {
                    BuildRow(props, dataTable, item);
                }
            }

            return dataTable;
        }

        /// <summary>
        /// DataColumn.DataType rejects Nullable&lt;T&gt;, so a nullable property such as int? makes
        /// this assignment throw.
        /// </summary>
        private static DataTable CreateTable(PropertyInfo[] props)
        {

            DataTable table = new DataTable();
            DataColumn column = null;

            foreach (PropertyInfo prop in props)
            {
                column = new DataColumn();
                column.ColumnName = prop.Name;
                column.DataType = prop.PropertyType;

                table.Columns.Add(column);
            }

            return table;
        }

        private static void BuildRow(PropertyInfo[] props, DataTable table, object item)
        {
            DataRow row = table.NewRow();

            foreach (PropertyInfo prop in props)
            {
                row[prop.Name] = prop.GetValue(item, null);
            }

            table.Rows.Add(row);
        }

        public static IDataReader ConvertDataTableToDataReader(DataTable dt)
        {
            return new DataTableReader(dt);
        }
        /// <summary>
        /// Puts row into dtSrc, after clearing dtSrc by default, and reads it back through a
        /// DataTableReader. Rows.Add throws when row belongs to another table, so the row should
        /// come from dtSrc.NewRow().
        /// </summary>
        public static IDataReader ConvertDataRowToDataReader(DataTable dtSrc, DataRow row, bool clearrows = true)
        {
            if (clearrows)
            {
                dtSrc.Rows.Clear();
            }

            dtSrc.Rows.Add(row);
            return new DataTableReader(dtSrc);
        }

        public static DataTable ConvertDataReaderToDataTable(IDataReader dataReader, int maxRows = 0)
        {
            DataTable schemaTable;
            return ConvertDataReaderToDataTable(dataReader, out schemaTable, maxRows: maxRows);
        }

        /// <summary>
        /// Returns only last column name
        /// out comma separated database name followed by schema e.g. Northwind,dbo
        /// </summary>
        public static string ParseDbSchemaTable(string idText, out string dbPart, out string schemaPart)
        {
            // Splits on "].[" when the text starts with "[", otherwise on dots. The last one to
            // three parts become database, schema and object name, and missing parts stay empty.
            // For example, Sales.dbo.Orders gives dbPart Sales and schemaPart dbo and returns
            // Orders, while [dbo].[Order Lines] gives schemaPart dbo and returns Order Lines. Text
            // with no parts, such as an empty string, throws IndexOutOfRangeException.
            string[] parts = null;
            if (idText.StartsWith("["))
            {
                idText = idText.Trim('[', ']');
                idText = idText.Replace("].[", "\n");
                parts = idText.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else if (idText.EndsWith("]"))
            {
                idText = idText.Trim('[', ']');
                idText = idText.Replace("[.[", " ");
                parts = idText.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                parts = idText.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            }

            dbPart = string.Empty;
            schemaPart = string.Empty;
            var localPart = string.Empty;
            if (parts.Length >= 3)
            {
                dbPart = parts[parts.Length - 3];
                schemaPart = parts[parts.Length - 2];

            }
            else if (parts.Length >= 2)
            {
                schemaPart = parts[parts.Length - 2];
            }

            localPart = parts[parts.Length - 1];

            char[] trimChars = "[]\"".ToCharArray();

            if (dbPart != null) dbPart = dbPart.Trim(trimChars);
            if (schemaPart != null) schemaPart = schemaPart.Trim(trimChars);
            if (localPart != null) localPart = localPart.Trim(trimChars);

            if (!string.IsNullOrEmpty(localPart))
            {
                localPart = localPart.Trim('"');
            }

            if (!string.IsNullOrEmpty(schemaPart))
            {
                schemaPart = schemaPart.Trim('"');
            }

            return localPart;
        }
        /// <summary>
        /// Builds one column per schema-table row, in order, then copies reader rows by ordinal and
        /// stops after maxRows when it is positive. The reader is left open, positioned after the
        /// last row read. Two result columns with the same name make Columns.Add throw
        /// DuplicateNameException.
        /// </summary>
        public static DataTable ConvertDataReaderToDataTable(IDataReader dataReader, out DataTable schemaTable, int maxRows = 0, bool useRawData = false)
        {
            DataTable dataTable = new DataTable();
            schemaTable = dataReader.GetSchemaTable();

            foreach (DataRow dataRow in schemaTable.Rows)
            {
                DataColumn dataColumn = new DataColumn();

                if (useRawData)
                {
                    dataColumn.DataType = typeof(object);
                }
                else
                {

                    string dataTypeName = "System.String";
                    if (schemaTable.Columns.Contains("DataType"))
                    {
                        dataTypeName = dataRow["DataType"].ToString();
                    }
                    else if(schemaTable.Columns.Contains("DataTypeName"))
                    {
                        dataTypeName = dataRow["DataTypeName"].ToString();
                    }

                    // The DataType column is used when present, otherwise DataTypeName, resolved
                    // with Type.GetType. Array type names and RawData become object, and
                    // useRawData makes every column object. An empty type name keeps the default
                    // string type.
                    if (dataTypeName.EndsWith("[]") || dataTypeName == "RawData")
                    {
                        dataColumn.DataType = typeof(object);
                    }
                    else if (!string.IsNullOrEmpty(dataTypeName))
                    {
                        dataColumn.DataType = System.Type.GetType(dataTypeName);
                    }

                }

                dataColumn.ColumnName = dataRow["ColumnName"].ToString();

                dataTable.Columns.Add(dataColumn);
            }
            int totalRows = 0;
            // dataReader[i] returns DBNull for SQL NULLs, which the DataRow stores directly.
            while (dataReader.Read())
            {
                DataRow dataRow = dataTable.NewRow();
                for (int i = 0; i < schemaTable.Rows.Count; i++)
                {
                    dataRow[i] = dataReader[i];
                }
                dataTable.Rows.Add(dataRow);
                totalRows++;
                if (maxRows > 0 && totalRows >= maxRows) break;
            }

            return dataTable;
        }

        /// <summary>
        /// Returns names only. listInfo keeps the full entries, including the leading "*" when
        /// addStar is set.
        /// </summary>
        public static List<string> GetColumnsForCommand(IDbConnection liveConnection, string tableOrSql, bool addStar, out List<TelriTor.Common.Data.MapFile.KeyColumnInfo> listInfo)
        {
            listInfo = GetColumnsForCommandInfo(liveConnection, tableOrSql, addStar);

            return listInfo.Select(x => x.ColumnName).ToList();
        }


        /// <summary>
        /// A bare table name becomes a SELECT * statement, and the command then runs schema-only
        /// through GetColumnInfoForCommand. IsQuery, through QuerySpecs, decides whether the text
        /// is already a query.
        /// </summary>
        public static List<TelriTor.Common.Data.MapFile.KeyColumnInfo> GetColumnsForCommandInfo(IDbConnection liveConnection, string tableOrSql, bool addStar = false)
        {
            IDbCommand cmd = liveConnection.CreateCommand();


            bool isQry = IsQuery(tableOrSql);

            string sqlOrTable = tableOrSql;

            if (!isQry)
            {
                sqlOrTable = GetSelectSqlFromTableName(liveConnection, tableOrSql);
            }

            cmd.CommandText = sqlOrTable;

            // Only a Closed connection is opened here, and it is closed again afterwards. An
            // already open connection is left open.
            bool wasClosed = false;
            if (liveConnection.State == ConnectionState.Closed)
            {
                liveConnection.Open();
                wasClosed = true;
            }
            try
            {

                return DataHelper.GetColumnInfoForCommand(cmd, addStar);
            }
            finally
            {
                if (wasClosed)
                    liveConnection.Close();
            }

        }

        /// <summary>
        /// Any text whose normalised form (lower-cased, trimmed, with line breaks and tabs removed)
        /// begins with exec counts as a procedure call.
        /// </summary>
        public static bool IsStoredProc(string tableOrSql)
        {
            if (string.IsNullOrEmpty(tableOrSql)) return false;

            var  txt=tableOrSql.ToLowerInvariant().Trim().Replace("\n", "").Replace("\r", "").Replace("\t", "");
            
            return (txt.StartsWith("exec") || txt.StartsWith("execute")); //Reason for this is exec not supported in Subquery like select * from (exec dbo.ProcName)
        }

        /// <summary>
        /// Names without a space become Select * from name as they are. Names with a space are
        /// passed through when IsStoredProc matches them. On SQL Server connections, names without
        /// any [ are bracketed whole, so Order Lines gives Select * from [Order Lines]. Otherwise
        /// they are appended unquoted.
        /// </summary>
        private static string GetSelectSqlFromTableName(IDbConnection liveConnection, string tableOrSql)
        {
            if (tableOrSql.Contains(" "))
            {
                bool isMssql = IsMSSQLDriver(liveConnection.ConnectionString);
                if (IsStoredProc(tableOrSql))
                {
                    return tableOrSql;
                }
                else if (isMssql && !tableOrSql.Contains("["))
                {
                    return "Select * from [" + tableOrSql + "]";
                }
                else
                {
                    return "Select * from " + tableOrSql;
                }

            }
            else
            {
                return "Select * from " + tableOrSql;
            }
        }

        public static List<KeyColumnInfo> GetColumnInfoForCommand(IDbCommand cmd, bool addStar = false)
        {
            var dt = DataHelper.GetSchemaTableFromReader(cmd, true);

            return GetColumnInfoForDataTable(addStar, dt);
        }

        /// <summary>
        /// dt is the pivoted schema, where each DataColumn stands for one result column. The pivot
        /// sets only name and type, so MaxLength, and therefore ColumnSize, is -1 for such a table.
        /// </summary>
        public static List<KeyColumnInfo> GetColumnInfoForDataTable(bool addStar, DataTable dt)
        {
            List<KeyColumnInfo> returnVal = new List<KeyColumnInfo>();
            if (addStar) returnVal.Add(new KeyColumnInfo("*"));
            foreach (DataColumn c in dt.Columns)
            {
                returnVal.Add(new KeyColumnInfo( c.ColumnName) { ColumnType= c.DataType,  ColumnSize = c.MaxLength });
            }
            return returnVal;
        }
        
        public static List<string> GetColumnsForCommand(IDbCommand cmd, bool addStar = false)
        {
            DataTable t = DataHelper.GetSchemaTableFromReader(cmd, true);

            List<string> returnVal = new List<string>();
            if (addStar) returnVal.Add("*");
            foreach (DataColumn c in t.Columns)
            {
                returnVal.Add(c.ColumnName);
            }
            return returnVal;
        }

        public static DataTable GetEmptyTableFromReader(IDbCommand cmd)
        {
            return DataHelper.GetSchemaTableFromReader(cmd, true);

        }

        /// <summary>
        /// Runs the command schema-only and returns the reader's schema table, one row per result
        /// column. With pivot, it returns an empty table whose columns mirror the result columns,
        /// typed by DataType, instead. The command's connection must already be open.
        /// </summary>
        public static DataTable GetSchemaTableFromReader(IDbCommand cmd, bool pivot
            , bool sort = false, Action<IDataReader> cancelAction = null)
        {
            IDataReader rdr = cmd.ExecuteReader(CommandBehavior.SchemaOnly);

            try
            {
                
                DataTable t = rdr.GetSchemaTable();

                if (sort || pivot)
                {
                    // The sort is applied only to DefaultView. An unpivoted result keeps its
                    // original row order, and only readers of its DefaultView see the
                    // ColumnOrdinal order.
                    t.DefaultView.Sort = "ColumnOrdinal";
                }
                // Result columns with duplicate names make the pivot's Columns.Add throw
                // DuplicateNameException.
                if (pivot)
                {
                    DataTable srcT = new DataTable("SchemaTable");
                    foreach (DataRowView dr in t.DefaultView)
                    {
                        srcT.Columns.Add(new DataColumn(dr["ColumnName"].ToString(), (Type)dr["DataType"]));
                    }
                    t = srcT;
                }
                return t;
            }
            finally
            {
                // Errors from cancelling or closing are ignored, so they do not replace the
                // returned table or an exception already thrown.
                try
                {
                    cmd.Cancel();
                    rdr.Close();
                }
                catch (Exception) { }
            }
            
        }

        public static Type GuessDataType(object val, DateParseHandling dateParseOption = DateParseHandling.DateTime, bool performExtraNumericTypeChecks = false, bool alwaysTreatNumAsStr = false)
        {
            string valAsString;
            return GuessDataType(val, out valAsString, dateParseOption, performExtraNumericTypeChecks, alwaysTreatNumAsStr);
        }

        /// performExtraNumeticTypeChecks -> slower Only enable when needed so for example Numeric but left aligned should treated as string
        public static Type GuessDataType(object val, out string valAsString, DateParseHandling dateParseOption = DateParseHandling.DateTime, bool performExtraNumericTypeChecks = false, bool alwaysTreatNumAsStr = false, bool cultureinvariant = false)
        {
            // Tries types from narrowest to widest on the value's text: int, then long, then
            // double (each parsed with the current culture), then bool by runtime type only, then
            // a date type. Null or DBNull gives string with empty text. A long value that fits in
            // int is reported as Int32, since the text is parsed first. For example, "42" gives
            // Int32, "3000000000" gives Int64, "1.5" gives Double and "true" gives String.
            valAsString = string.Empty;
            if (val == null || val == DBNull.Value) return typeof(string);
            valAsString = val.ToString();
            int num;
            if (val is int || int.TryParse(valAsString, out num))
            {
                if (alwaysTreatNumAsStr || (performExtraNumericTypeChecks && NoSqlUtil.IsNumberAsString(valAsString)))
                {
                    return typeof(string);
                }
                return typeof(Int32);
            }

            long numLong;
            if (val is long || long.TryParse(valAsString, out numLong))
            {
                if (alwaysTreatNumAsStr || (performExtraNumericTypeChecks && NoSqlUtil.IsNumberAsString(valAsString)))
                {
                    return typeof(string);
                }
                return typeof(Int64);
            }

            double numDouble = 0;
            if (val is double || double.TryParse(valAsString, out numDouble))
            {
                var decSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                if (alwaysTreatNumAsStr || (performExtraNumericTypeChecks && NoSqlUtil.IsNumberAsString(numDouble, valAsString, decSeparator)))
                {
                    return typeof(string);
                }
                return typeof(double);
            }

            if (val is bool) return typeof(bool);

            // The DateTime option parses to DateTime. The DateTimeOffset option returns DateTime
            // only for DateTime values and otherwise tries DateTimeOffset. Any other option skips
            // dates, so date text ends as string.
            if (dateParseOption == DateParseHandling.DateTime)
            {
                DateTime date;
                if (val is DateTime || DateTime.TryParse(valAsString, out date))
                {
                    return typeof(DateTime);
                }

            }
            else if (dateParseOption == DateParseHandling.DateTimeOffset)
            {
                if (val is DateTime)
                {
                    return typeof(DateTime);
                }

                DateTimeOffset dateTimeOffset;
                if (val is DateTimeOffset || DateTimeOffset.TryParse(valAsString, out dateTimeOffset))
                {
                    return typeof(DateTimeOffset);
                }

            }
            return typeof(string);
        }


        /// <summary>
        /// Bracket quoting with a dot separator is chosen when drivername is empty and
        /// IsMSSQLDriver is true, when the connection string contains MSDASQL.1, or when drivername
        /// contains MSODBC SQL. A null drivername throws unless one of the first two tests already
        /// succeeded.
        /// </summary>
        public static void GetProviderLiterals(string drivername, string connstr,IDbConnection conn, ref string quotePrefix, ref string quoteSuffix, ref string schemaSeparator)
        {
            if((string.IsNullOrEmpty(drivername) && IsMSSQLDriver(connstr)) || connstr.ToUpperInvariant().Contains("MSDASQL.1")|| drivername.ToUpperInvariant().Contains("MSODBC SQL")) // To Get Proper Column Info During Export
            {
                quotePrefix = "[";
                quoteSuffix = "]";
                schemaSeparator = ".";
            }
            else { 

            quotePrefix = "\"";
            quoteSuffix = "\"";
            schemaSeparator = ".";

                // Otherwise it starts from double quotes and a dot. For an open OleDbConnection
                // only, each value is replaced from the provider's DBINFO literals, with an empty
                // string for any literal the provider does not report. The separator is taken from
                // Catalog_Separator.
                OleDbConnection cn = conn as OleDbConnection;
                if (cn!=null)
                {
                    if (cn.State == ConnectionState.Open)
                    {
                        DataTable t = cn.GetOleDbSchemaTable(OleDbSchemaGuid.DbInfoLiterals, null);
                        if (t != null)
                        {
                            DataRow[] rows = t.Select("LiteralName='Quote_Prefix'");
                            if (rows.Length > 0)
                            {
                                quotePrefix = rows[0]["LiteralValue"].ToString();
                                if (quotePrefix == null)
                                    quotePrefix = string.Empty;
                            }
                            else
                            {
                                quotePrefix = string.Empty;
                            }


                            rows = t.Select("LiteralName='Quote_Suffix'");
                            if (rows.Length > 0)
                            {
                                quoteSuffix = rows[0]["LiteralValue"].ToString();
                                if (quoteSuffix == null)
                                    quoteSuffix = string.Empty;
                            }
                            else
                            {
                                quoteSuffix = string.Empty;
                            }

                            rows = t.Select("LiteralName='Catalog_Separator'");
                            if (rows.Length > 0)
                            {
                                schemaSeparator = rows[0]["LiteralValue"].ToString();
                                if (schemaSeparator == null)
                                    schemaSeparator = string.Empty;
                            }
                            else
                            {
                                schemaSeparator = string.Empty;
                            }
                        }
                    }
                }
            }
        }


        #region Data Provider

        /// <summary> 
        /// Gets the list of registered ADO.NET data providers.
        /// </summary> 
        /// <returns>List of ADO.NET data providers, optionally filtered by assembly name text.</returns> 
        public static List<ADONetProviderInfo> GetAdoNetProviders(string contains)
        {
            // Reads GetFactoryClasses columns by position: Name, Description, InvariantName and
            // AssemblyQualifiedName. Only rows whose assembly-qualified name contains the filter
            // are kept, compared ordinally and case-sensitively. A null or empty filter keeps
            // every row.
            List<ADONetProviderInfo> providers = new List<ADONetProviderInfo>();
            
            
            DataTable tb = System.Data.Common.DbProviderFactories.GetFactoryClasses();
            foreach (DataRow dr in tb.Rows)
            {
                var asmQualName = dr[3].ToString();

                if (!string.IsNullOrEmpty(contains))
                {
                    if (!asmQualName.Contains(contains)) continue; 
                }
                var prov = new ADONetProviderInfo
                {
                    Name = dr[0].ToString(),
                    Description = dr[1].ToString(),
                    InvariantName = dr[2].ToString(),
                    AssemblyQualifiedName = asmQualName
                };
                providers.Add(prov);
            }
            return providers;
        }


        #endregion

        /// <summary>
        /// Null and DBNull give false. Other values go through Convert.ToBoolean, so "true" or
        /// "False" strings and numbers work, but other strings throw FormatException.
        /// </summary>
        public static bool GetSafeBool(this Object val)
        {
            if (val == DBNull.Value)
            {
                return false;
            }
            if (val == null)
            {
                return false;
            }
            return Convert.ToBoolean(val);
        }
        /// <summary>
        /// Null and DBNull give 0. Convert.ToInt32 rounds fractional values to the nearest even
        /// number (2.5 gives 2) and throws OverflowException outside the Int32 range.
        /// </summary>
        public static int GetSafeInt(Object val)
        {
            if (val == DBNull.Value)
            {
                return 0;
            }
            if (val == null)
            {
                return 0;
            }
            return Convert.ToInt32(val);

        }

        /// <summary>
        /// Strings are parsed by Convert.ToDateTime with the current culture.
        /// </summary>
        public static DateTime? GetNullableDate(Object val)
        {
            if (val == DBNull.Value || val == null)
            {
                return null;
            }
            return Convert.ToDateTime(val);
        }

        public static int? GetNullableInt(Object val)
        {
            if (val == DBNull.Value || val == null)
            {
                return null;
            }
            return Convert.ToInt32(val);
        }

        public static long GetSafeInt64(Object val)
        {
            if (val == DBNull.Value) return 0;
            if (val == null) return 0;
            return Convert.ToInt64(val);
        }
        public static bool IsNull(Object val)
        {
            if (val == DBNull.Value || val == null) return true;
            return false;
        }


        /// <summary>
        /// Null and DBNull both give an empty string, so callers cannot tell them apart from an
        /// empty value.
        /// </summary>
        public static string GetSafeString(this Object val)
        {
            if (val == DBNull.Value)
            {
                return string.Empty;
            }
            if (val == null)
            {
                return string.Empty;
            }
            return val.ToString();
        }


        #region DataAccess


        /// <summary>
        /// CommandType stays Text, so a bare table name is sent as SQL text.
        /// </summary>
        public static IDbCommand GetDataCommand(DbConnection conn, string tableOrSqlCommand)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = tableOrSqlCommand;

            return cmd;
        }


        /// <summary>
        /// A timeout of -1 keeps the provider's default CommandTimeout, and a limit of 0 reads
        /// every row.
        /// </summary>
        public static DataTable GetDataTable(IDbConnection conn, string commandText,IDbFactory dbFactory=null)
        {
            return GetDataTable(conn, commandText, -1, 0, dbFactory);
        }

        /// <summary>
        /// Opens the connection only when it is Closed and closes it again in finally. An open
        /// connection stays open, and one in any other state is used as it is.
        /// </summary>
        public static DataTable GetDataTable(IDbConnection conn, string commandText, int timeout, int limit = 0, IDbFactory dbFactory = null) { 

            
            bool wasConnClosed = false;
            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                    wasConnClosed = true;
                }

                IDbCommand cmd = conn.CreateCommand();
                cmd.CommandText = commandText;
                if (timeout >= 0)
                    cmd.CommandTimeout = timeout;

                return GetDataTable(cmd, limit, dbFactory: dbFactory);
            }
            finally
            {

                if (wasConnClosed)
                {
                    conn.Close();
                }
            }
        }

        private static void TweakBatchSize(IDataAdapter adapter)
        {

            int batchsize = 50000;

            SqlDataAdapter sqlAdap = adapter as SqlDataAdapter;
            if (sqlAdap != null)
                sqlAdap.RowUpdated += (sender, e) =>
                {
                    if (e.RowCount < batchsize)
                        batchsize = e.RowCount;
                };

            OleDbDataAdapter ole = adapter as OleDbDataAdapter;
            if (ole != null)
                ole.RowUpdated += (sender, e) =>
                {
                    if (e.RowCount < batchsize)
                        batchsize = e.RowCount;
                }
            ;

            OdbcDataAdapter odbc = adapter as OdbcDataAdapter;
            if (odbc != null)
                odbc.RowUpdated += (sender, e) =>
                {
                    if (e.RowCount < batchsize)
                        batchsize = e.RowCount;
                }
            ;

        }

        /// <summary>
        /// Creates an adapter from dbFactory, or from DataFactory when no factory is given, unless
        /// one is passed in.
        /// </summary>
        public static DataTable GetDataTable(IDbCommand cmd, int limit = 0, IDbDataAdapter adapter = null, Action<IDbDataAdapter, DataSet, int> fillCommand = null, IDbFactory dbFactory = null)
        {
            DateTime start = DateTime.Now;
            if (adapter == null)
            {
                if (dbFactory != null)
                {
                    adapter = dbFactory.CreateDataAdapter(cmd);
                }
                else
                {
                    adapter = DataFactory.CreateDataAdapter(cmd);
                }
            }

            DataSet ds = new DataSet();

            TweakBatchSize(adapter);

            // fillCommand, when given, does the filling itself and receives int.MaxValue for a
            // limit of 0. A positive limit uses the start/max-records Fill overload on SqlClient,
            // OLE DB and ODBC adapters. Other adapters fill every row.
            if (adapter != null && fillCommand != null)
            {
                fillCommand.Invoke(adapter, ds, limit == 0 ? int.MaxValue : limit);
            }
            else if (limit > 0 && adapter is SqlDataAdapter)
            {
                int nFilled = ((SqlDataAdapter)(adapter)).Fill(ds, 0, limit, "Table");
            }
            else if (limit > 0 && adapter is OleDbDataAdapter)
            {
                int nFilled = ((OleDbDataAdapter)(adapter)).Fill(ds, 0, limit, "Table");
            }
            else if (limit > 0 && adapter is OdbcDataAdapter)
            {
                int nFilled = ((OdbcDataAdapter)(adapter)).Fill(ds, 0, limit, "Table");
            }
            else
            {
                int nFilled = adapter.Fill(ds);
            }
            DateTime end = DateTime.Now;


            // Clearing Tables detaches the first table so the caller gets a table with no DataSet.
            // A command that returns no result set leaves Tables empty, and Tables[0] then throws.
            var dt = ds.Tables[0];
            ds.Tables.Clear();

            return dt;
        }

        /// <summary>
        /// Hands back the adapter and DataSet so the caller can later Update through the same
        /// adapter. Fill opens a closed connection and closes it again itself.
        /// </summary>
        public static DataTable GetDataTable(IDbConnection conn, string commandText, out IDbDataAdapter da, out DataSet ds)
        {
            IDbCommand cmd = conn.CreateCommand();
            cmd.CommandText = commandText;
            IDbDataAdapter adapter = DataFactory.CreateDataAdapter(cmd);
            da = adapter;
            DataSet dsAllTalbes = new DataSet();
            ds = dsAllTalbes;
            adapter.Fill(dsAllTalbes);
            return dsAllTalbes.Tables[0];


        }
        /// <summary>
        /// Opens the connection when needed and leaves it open after running.
        /// </summary>
        public static object ExecuteScalar(IDbConnection conn, string sql)
        {
            EnsureConnectionIsOpen(conn);
            IDbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            return cmd.ExecuteScalar();
        }

        /// <summary>
        /// Opening errors are swallowed, so a connection that cannot open fails later, at the
        /// command, with that command's error.
        /// </summary>
        public static void EnsureConnectionIsOpen(IDbConnection conn)
        {
            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
            }catch (Exception) { }
        }
        /// <summary>
        /// The caller owns the returned reader and must close it. The connection stays open
        /// afterwards.
        /// </summary>
        public static IDataReader ExecuteReader(IDbConnection conn, string sql, bool forSchemaOnly=false, int commandTimeout=-1, bool forKeyInfo=false)
        {
            EnsureConnectionIsOpen(conn);
            IDbCommand cmd = conn.CreateCommand();

            if(commandTimeout>=0)
            cmd.CommandTimeout = commandTimeout;

            cmd.CommandText = sql;
            if (forSchemaOnly)
            {
                return cmd.ExecuteReader(CommandBehavior.SchemaOnly);
            }
            else
            {
                return cmd.ExecuteReader();
            }

        }
        public static void ExecuteSql(IDbConnection conn, string sql, int commandTimeout= -1)
        {
            EnsureConnectionIsOpen(conn);
            IDbCommand cmd = conn.CreateCommand();
            if (commandTimeout >= 0)
                cmd.CommandTimeout = commandTimeout;

            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// A null or empty table returns an empty array without parsing where, so a malformed
        /// filter throws only when rows exist.
        /// </summary>
        public static DataRow[] SelectSafe(this DataTable dt, string where, string sortByCol=null)
        {
            if (dt == null || dt.Rows.Count==0) return new DataRow[0];
            if(string.IsNullOrEmpty(sortByCol))
          return  dt.Select(where);
            else
               return dt.Select(where, sortByCol);
        }


        public static IDbConnection GetDBConnection(string srcConnStr, IDbFactory dbfactory=null)
        {
            DriverType srcDriver = GuessDriverTypeFromConnStr(srcConnStr);
            return GetDBConnection(srcDriver, srcConnStr,dbfactory);
        }

        /// <summary>
        /// A dbfactory takes precedence over the driver type. The connection is created but not
        /// opened. An empty string, or any DriverType other than the three listed, throws.
        /// </summary>
        public static IDbConnection GetDBConnection(DriverType sourceDriverType, string srcConnStr, IDbFactory dbfactory= null)
        {

            if (string.IsNullOrEmpty(srcConnStr))
            {
                throw new Exception("Connection String is empty/null");
            }
            if (dbfactory != null) return dbfactory.CreateDataConnection(srcConnStr);

            switch (sourceDriverType)
            {
                case DriverType.ADONET_MSSQL:
                     return new SqlConnection(srcConnStr);
                case DriverType.ODBC:
                    return new OdbcConnection(srcConnStr);
                case DriverType.OLEDB:
                    return new OleDbConnection(srcConnStr);
                default:
                    throw new ArgumentOutOfRangeException(nameof(sourceDriverType));
            }

            
        }

        /// <summary>
        /// Reads the string through a non-public InnerConnection property and its
        /// ConnectionStringForEvents method, passing false. When either member is missing on this
        /// connection type or the call fails, the public ConnectionString is returned instead.
        /// </summary>
        public static string SqlConnectionToConnectionString(IDbConnection conn)
        {
            try
            {
                var inner = conn.GetType().GetProperty("InnerConnection", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(conn, null);
                return inner.GetType().GetMethod("ConnectionStringForEvents")
                    .Invoke(inner, new object[] { false }) as string;
            }
            catch (Exception)
            {
                return conn.ConnectionString;
            }

        }
        /// <summary>
        /// Lower-cases the string, removes spaces and wraps it in semicolons, so keys are found at
        /// any position. A provider= key means OLE DB and wins over the others; dsn= or driver=
        /// means ODBC; anything else is taken as SqlClient. For example, Driver={x};Server=y gives
        /// ODBC. A null string throws.
        /// </summary>
        public static DriverType GuessDriverTypeFromConnStr(string conn)
        {
            string connStr = (";" + conn.ToLowerInvariant().Replace(" ", "") + ";");
            if (connStr.Contains(";provider=") || connStr.StartsWith("provider="))
            {
                return DriverType.OLEDB;
            }
            else if (connStr.Contains(";dsn=") || connStr.StartsWith("dsn=")
                || connStr.Contains(";driver=") || connStr.StartsWith("driver="))
            {
                return DriverType.ODBC;
            }
            else
            {
                return DriverType.ADONET_MSSQL;
            }
        }

        /// <summary>
        /// Every string that GuessDriverTypeFromConnStr classes as SqlClient counts as SQL Server.
        /// </summary>
        public static bool IsMSSQLDriver(string conn)
        {
            if (GuessDriverTypeFromConnStr( conn) == DriverType.ADONET_MSSQL) return true;

            string connStr = (";" + conn.ToLowerInvariant().Replace(" ", "") + ";");
            if (connStr.Contains(";driver={sql server}") ||
                connStr.Contains(";driver={ms sql server}"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the variable through the callback and normalises it. A DataTable is wrapped in a
        /// new DataSet, and this throws if the table already belongs to another DataSet. A DataSet
        /// is returned as it is, and null or empty text gives an empty DataSet. Any other object
        /// whose text is not System.__ComObject gives null.
        /// </summary>
        public static DataSet GetDataSetFromRecordsetVariable(string varname, Func<string, object> ReadVariable,string dsName="Dataset1")
        {
            if (string.IsNullOrEmpty(varname)) return null;
            if (string.IsNullOrEmpty(dsName)) dsName = "Dataset1";

            object o = ReadVariable(varname);
            DataTable ta;
            if ((ta = o as DataTable) != null)
            {
                return new DataSet("DataSetResult") { Tables = { ta } };
            }
            else
            {
                
                DataSet ds = o as DataSet;
                if (ds != null)
                {
                    return ds;
                }

                if (o == null || o.ToString() == string.Empty)
                {
                    return new DataSet("DataSetResult");
                }	// empty resultset

                // OleDbDataAdapter.Fill(DataSet, object, string) accepts an ADO Recordset COM
                // object and copies its rows into a table named dsName.
                if (o.ToString() == "System.__ComObject") //ADODB.RecordSet
                {
                    var oleDbDataAdapter = new OleDbDataAdapter();
                    ds = new DataSet("DataSetResult");
                    int rows = oleDbDataAdapter.Fill(ds, o, dsName);
                    return ds;
                }

                return null;
            }
        }

        public static bool IsQuery(string tableOrSqlCommand)
        {
            QuerySpecs s = new QuerySpecs(tableOrSqlCommand);
            return s.IsQuery;
        }




        #endregion


        /// <summary>
        /// Only the empty string becomes null; whitespace stays as it is.
        /// </summary>
        public static string NullIfBlank(string val)
        {
            if (val == string.Empty) return null;
            return val;
        }

        /// <summary>
        /// With safe, a null table or a colNum past the last column is ignored, but a negative
        /// colNum still reaches the indexer and throws. ExtendedProperties.Add throws when propName
        /// is already on that column.
        /// </summary>
        public static void SetExtendedPropForDataColumn(DataTable dt, string propName, object data, int colNum, bool safe = true)
        {
            if (safe)
            {
                if (dt == null || dt.Columns.Count - 1 < colNum) return;
            }

            dt.Columns[colNum].ExtendedProperties.Add(propName, data);

        }

        /// <summary>
        /// Keeps the value on the table itself, under the name (replacing one kept there).
        /// </summary>
        public static void SetExtendedPropForDataColumn(DataTable dt, string propName, object data)
        {
            dt.ExtendedProperties[propName] = data;
        }


        /// <summary>
        /// DataRow cells and command parameters use DBNull for missing values, so null is mapped to
        /// it.
        /// </summary>
        public static object GetSafeValueForDataTable(object val)
        {
            if (val == null) return DBNull.Value;
            return val;
        }

        /// <summary>
        /// Prefers the row's ordered values when their count equals the column count. Otherwise it
        /// uses the KeyValuePairs values in their enumeration order, which must then line up with
        /// cols. A null cols always takes that fallback.
        /// </summary>
        public static Record ConvertSqlDataRowToRecord(this SqlDataRow row, List<IColumnInfo> cols)
        {
            var arrVals = row.GetOrderedValues();
            if (arrVals != null && arrVals.Length == cols?.Count)
            {
                return new Record(cols, new List<object>(arrVals));
            }
            else { 

            var vals  = row.KeyValuePairs.Select(x => x.Value).ToList();
            return new Record(cols, vals);
            }
        }

        public static Record ConvertDataRowToRecord(DataRow row ,List<IColumnInfo> cols)
        {
            return new Record(cols, row.ItemArray.ToList());
        }

        #region DDL
        /// <summary>
        /// The DROP (when asked) comes before the CREATE in the same batch, after preExecSql.
        /// useQuotes swaps every [ and ] in the whole batch for double quotes, including brackets
        /// inside cols and preExecSql.
        /// </summary>
        public static void ExecuteCreateTableSql(IDbConnection connection, string tbl, string cols
            , bool dropIfExists = false, string schema = "dbo", string preExecSql = "", bool useQuotes=false)
        {
            // GetQualifiedName brackets schema and table, so with useQuotes they become double
            // quotes too: dbo and Orders give "dbo"."Orders" in both statements. The DROP carries
            // no existence check.
            string dropSql = string.Format(@"DROP TABLE {0}",
                GetQualifiedName(schema, tbl));
            string sql = preExecSql + string.Format(@"
{2}
CREATE TABLE {0}
(
{1}
)
", GetQualifiedName(schema, tbl), cols,
            (dropIfExists? dropSql:""));

            if (useQuotes)
            {
                sql = sql.Replace("[", "\"").Replace("]", "\"");
            }

            ExecuteSql(connection, sql);
        }

        /// <summary>
        /// Brackets each part that does not already end with ] and leaves a part that does as it
        /// is. An empty schema returns the table alone: (dbo, Orders) gives [dbo].[Orders], and
        /// ("", Orders) gives [Orders].
        /// </summary>
        public static string GetQualifiedName(string schema, string table)
        {
            if (!string.IsNullOrEmpty(schema))
            {
                if (!schema.EndsWith("]"))
                {
                    schema = string.Format("[{0}]", schema);
                }

            }

            if (table != null)
            {
                if (!table.EndsWith("]"))
                {
                    table = string.Format("[{0}]", table);
                }

            }

            if (string.IsNullOrEmpty(schema)) return table;
            return string.Format("{0}.{1}", schema, table);
        }
        #endregion

        /// <summary>
        /// Queries KEY_COLUMN_USAGE for primary-key columns, ordered by table and then column. The
        /// result columns are AttName, TableName, Type (the constraint name) and Schema, and
        /// BuildCreateTableScript reads AttName.
        /// </summary>
        public static DataTable GetPrimaryKeyColumns(IDbConnection conn, string schema, string table, ILogger logger=null)
        {
            string sql2005Up = @"

SELECT
     column_name as [AttName],
     table_name as [TableName],
     Constraint_Name As [Type],
     TABLE_SCHEMA as [Schema]  
From
    INFORMATION_SCHEMA.KEY_COLUMN_USAGE ";

            // Names are matched either as written or fully lower-cased, with single quotes doubled
            // in both forms. A null table throws here.
            string safeTable = table.Replace("'", "''");
            string cond;
            if (string.IsNullOrEmpty(schema))
            {
                cond = @"
WHERE
    OBJECTPROPERTY(OBJECT_ID(constraint_name), 'IsPrimaryKey') = 1
    AND (table_name = '" + safeTable + @"'
    OR table_name = '" + safeTable.ToLowerInvariant() + @"')

order by TableName, AttName
            ";
            }
            else
            {
                string safeSchema = schema.Replace("'", "''");
                cond = @"
WHERE
    OBJECTPROPERTY(OBJECT_ID(constraint_name), 'IsPrimaryKey') = 1
    AND ((table_schema = '" + safeSchema + @"' AND table_name = '" + safeTable + @"')
    OR (table_schema = '" + safeSchema.ToLowerInvariant() + @"' AND table_name = '" + safeTable.ToLowerInvariant() + @"'))

order by TableName, AttName
            ";
            }
            var sql = sql2005Up + cond;
            if (logger != null)
            {
                logger.FireInfo(sql, true);
            }

            return GetDataTable(conn, sql);
        }


        /// <summary>
        /// Produces SELECT cols INTO new FROM source, with * unless columnInfos lists names, which
        /// are then bracketed: Id and Name give SELECT [Id],[Name] INTO ...
        /// </summary>
        public static string BuildCreateTableScriptMsSqlUsingSelectInto(ScriptOptions opt, bool loadPkInfo=false, bool loadMeta=true, List<DbColumnInfo> columnInfos=null)
        {
            string newTable = opt.NewTblName;

            string originalTable = opt.SrcTblName;

            // BuildCreateTableScriptMsSql runs here for its effects on opt: it opens the
            // connection and fills opt.Columns. The text returned by this method is only the
            // SELECT INTO.
            if (loadMeta)
            {
                var sql=DataHelper.BuildCreateTableScriptMsSql(opt, loadPkInfo, true);
            }

            string preScript = "*";

            if (columnInfos != null)
            {
                if (columnInfos.Count > 0)
                {
                    StringBuilder d = new StringBuilder();
                    for (int i = 0; i < columnInfos.Count; i++)
                    {
                        if (i > 0) d.Append(",");
                        d.Append("[" + columnInfos[i].Name + "]");
                    }
                    preScript = d.ToString();
                }
            }

            string script = string.Format("SELECT {2} INTO {0} FROM {1}", newTable, originalTable, preScript);

            return script;
        }

        /// <summary>
        /// Builds a SQL Server CREATE TABLE script for opt.NewTblName from the source table's
        /// columns. A closed connection is opened and left open.
        /// </summary>
        public static string BuildCreateTableScriptMsSql(ScriptOptions opt, bool loadPkInfo = false, bool useReaderSchema=true)
        {
            #region "ScriptOptions"
            string newTable = opt.NewTblName;
            IDbConnection conn = opt.Connection;
            bool alwaysAllowNull = opt.AlwaysAllowNull;
            string originalTable = opt.SrcTblName;


            if (conn != null)
            {
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
            }
            #endregion

            string dbPart, schemaPart;
            string localTblName = DataHelper.ParseDbSchemaTable(originalTable, out dbPart, out schemaPart);

            string qry = "";

            DataTable dtCols = null;

            bool usingQuerySubstitute = false;

            // With useReaderSchema, the column list later comes from a schema-only read of Select
            // * from the source, scripted by GetBaseColumnScript.
            if (useReaderSchema)
            {
                qry = "Select * from " + originalTable;
            }
            else
            {
                if (string.IsNullOrEmpty(schemaPart))
                {
                    qry = "Exec SP_columns [" + localTblName.Replace("]", "]]") + "]";
                }
                else
                {
                    qry = "Exec SP_columns [" + localTblName.Replace("]", "]]") + "], [" + schemaPart.Replace("]", "]]") + "]";
                }

                string qry2 = "Select * from (" + originalTable + ") x";


                // SP_columns is tried with the bare table name and, when present, the schema, both
                // bracket-quoted. If it throws, qry2, the source wrapped as a derived table, is
                // read instead and usingQuerySubstitute is set for GetColumnScript.
                try
                {
                    if (opt.Logger != null)
                    {
                        opt.Logger.FireInfo(qry, true);
                    }

                    dtCols = DataHelper.GetDataTable(conn, qry);
                }
                catch (Exception)
                {
                    if (opt.Logger != null)
                    {
                        opt.Logger.FireInfo(qry2, true);
                    }

                    dtCols = DataHelper.GetDataTable(conn, qry2);
                    usingQuerySubstitute = true;
                }
            }

            DataTable dtPK = null;

            if (loadPkInfo)
            {
                dtPK = DataHelper.GetPrimaryKeyColumns(conn, schemaPart, localTblName, null);
            }


            return BuildCreateTableScript(newTable, conn, qry, DbEngineType.SqlServer, dtCols, alwaysAllowNull, usingQuerySubstitute, opt, dtPK);
        }

        /// <summary>
        /// Reads the schema of Select * from the source and scripts its columns for opt.Engine.
        /// BuildCreateTableScript throws for engines other than SqlServer, PostgreSql and Redshift.
        /// </summary>
        public static string BuildCreateTableScriptGeneric(ScriptOptions opt, bool loadPkInfo=false)
        {
            bool alwaysAllowNull;
            string qry;
            DataTable dtPK;
            var conn = GetScriptOptsDetails(opt, loadPkInfo, out alwaysAllowNull, out qry, out dtPK);
            return BuildCreateTableScript(opt.NewTblName, conn, qry,opt.Engine, null, alwaysAllowNull, false, opt, dtPK);
        }

        /// <summary>
        /// Opens a closed connection and leaves it open for the schema read that follows. When
        /// loadPkInfo is set, it also loads key columns through GetPrimaryKeyColumns.
        /// </summary>
        private static IDbConnection GetScriptOptsDetails(ScriptOptions opt, bool loadPkInfo, out bool alwaysAllowNull, out string qry, out DataTable dtPK)
        {
            IDbConnection conn = opt.Connection;
            string originalTable = opt.SrcTblName;

            alwaysAllowNull = opt.AlwaysAllowNull;

            if (conn != null)
            {
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
            }

            qry = "Select * from " + originalTable;

            dtPK = null;

            if (loadPkInfo)
            {
                string dbPart, schemaPart;
                string localTblName = DataHelper.ParseDbSchemaTable(originalTable, out dbPart, out schemaPart);
                dtPK = DataHelper.GetPrimaryKeyColumns(conn, schemaPart, localTblName, opt.Logger);
            }

            return conn;
        }

        /// <summary>
        /// No ScriptOptions is passed, so no column metadata is collected and no key flags are set.
        /// The same holds for the Redshift variant below.
        /// </summary>
        public static string BuildCreateTableScriptPostgreSql(string tblName, IDbConnection conn, string sqlForSchemaGuess,string schemaAndTableName=null)
        {
            return BuildCreateTableScript(tblName, conn, sqlForSchemaGuess, DbEngineType.PostgreSql,null,false,false,null,null,schemaAndTableName);
        }
        public static string BuildCreateTableScriptRedshift(string tblName, IDbConnection conn, string sqlForSchemaGuess, string schemaAndTableName = null)
        {
            return BuildCreateTableScript(tblName, conn, sqlForSchemaGuess, DbEngineType.Redshift,null, false, false, null, null, schemaAndTableName);
        }

        /// <summary>
        /// When dtCols is not supplied, runs sqlForSchemaGuess schema-only and scripts from the
        /// reader's schema table. It records whether the reader was SqlClient and the driver type
        /// from the connection string. Each schema row becomes one comma-separated column line
        /// through the engine's scripter.
        /// </summary>
        static string BuildCreateTableScript(string tblName, IDbConnection conn, string sqlForSchemaGuess, DbEngineType engine, DataTable dtCols = null, bool alwaysAllowNull = false, bool usingQuerySubstitute = false, ScriptOptions opt = null, DataTable dtPK = null, string schemaAndTableName = null)
        {
            bool useReaderSchema = false;
            bool isSqlReader = true;
            DriverType driverType = DriverType.NotSet;
            
            if (dtCols == null)
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Closed)
                    {
                        conn.Open();
                    }
                }
    
                if (conn != null)
                {
                    driverType = GuessDriverTypeFromConnStr(conn.ConnectionString);
                }
                // ExecuteReader opens the connection if needed, and the using block disposes the
                // reader once the schema table has been taken.
                using (IDataReader rdr = ExecuteReader(conn, sqlForSchemaGuess, true))
                {
                    dtCols = rdr.GetSchemaTable();
                    isSqlReader = rdr is SqlDataReader;
                    rdr.Close();
                    useReaderSchema = true;
                }
            }

            var builder = new StringBuilder();

            if (opt != null && (opt.Engine == DbEngineType.PostgreSql || opt.Engine == DbEngineType.Redshift))
            {
                builder.AppendLine("CREATE  TABLE " + tblName + "  ( ");
            }
            else
            {
                builder.AppendLine("CREATE  TABLE " + tblName + "  ( ");
            }

            var idx = 0;

            foreach (DataRow r in dtCols.Rows)
            {
                if (idx > 0) builder.Append(",");

                if (engine == DbEngineType.SqlServer)
                {
                    builder.Append(GetColumnScriptMsSql(r, alwaysAllowNull, usingQuerySubstitute, opt, useReaderSchema, isSqlReader));
                }
                else if (engine == DbEngineType.Redshift)
                {
                    builder.Append(GetColumnScriptRedshift(r, opt, driverType));
                }
                else if (engine == DbEngineType.PostgreSql)
                {
                    builder.Append(GetColumnScriptPostgreSql(r, opt, driverType));
                }
                else
                {
                    throw new Exception("Create table script not supported for engine: " + engine.ToString());
                }

                idx++;
            }


            builder.AppendLine("");
            builder.Append("    )");
            
            // Key columns from dtPK (AttName, compared lower-cased) set IsKey on matching
            // opt.Columns entries after scripting. No PRIMARY KEY clause is added to the text.
            if (opt != null && dtPK != null && opt.Columns != null)
            {
                var pkNames = new HashSet<string>();

                foreach (DataRow drPK in dtPK.Rows) 
                {
                    string colName =drPK["AttName"].ToString().ToLowerInvariant();
                    pkNames.Add(colName);
                }

                foreach (var col in opt.Columns)
                {
                    if (pkNames.Contains(col.Name.ToLowerInvariant()))
                    {
                        col.IsKey = true;
                    }
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Rows whose ProviderType is empty take ProviderType and DataType from GetColumnInfoList,
        /// matched case-insensitively by ColumnName. DataType changes only for the names
        /// GetClrTypeFromDbType knows; otherwise the existing type is kept.
        /// </summary>
        static void HandleBadStringColTypes(DataTable dt, IDbConnection connection, string tableName)
        {
            List<DataRow> badCols = new List<DataRow>();
            foreach (DataRow row in dt.Rows)
            {
                if (string.IsNullOrEmpty(GetSafeString(row["ProviderType"])))
                {
                    badCols.Add(row);
                }
            }
            if (badCols.Count > 0)
            {
                string schema, db;
                List<DbColumnInfo> cols = GetColumnInfoList(ParseDbSchemaTable(tableName, out db, out schema), schema, connection);
                foreach (DataRow row in badCols)
                {
                    //Find first match
                    var col = cols.FirstOrDefault(c => string.Compare(c.Name, row["ColumnName"].ToString(), StringComparison.OrdinalIgnoreCase) == 0);
                    if (col != null)
                    {
                        row["ProviderType"] = col.DbTypeName;
                        row["DataType"] = GetClrTypeFromDbType(col.DbTypeName, (Type)row["DataType"]);
                    }
                }
            }
        }

        private static string GetColumnScriptMsSql(DataRow r, bool alwaysAllowNull = false, bool usingQuerySubstitute = false, ScriptOptions scriptOptions = null, bool useReaderSchema = false, bool isSqlReader = true)
        {
            if (useReaderSchema)
            {
                return GetBaseColumnScript(r, alwaysAllowNull, scriptOptions, true);
            }
            return GetColumnScript(r, alwaysAllowNull, usingQuerySubstitute, scriptOptions);
        }

        /// <summary>
        /// Scripts one SP_columns-style row as name, type, size and NULL or NOT NULL; for example,
        /// nvarchar of length 50 gives "Name nvarchar (50) NOT NULL". NULL is written when the
        /// column allows nulls or alwaysAllowNull is set. Names are not quoted.
        /// </summary>
        private static string GetColumnScript(DataRow r, bool alwaysAllowNull, bool usingQuerySubstitute, ScriptOptions scriptOptions)
        {
            var c=new DbColumnInfo();
            c.TurnOffAutoAdjust();

            string script = string.Empty;
            if (usingQuerySubstitute)
            {
                c.Name = r["COLUMN_NAME"].ToString();
                c.DbTypeName = r["TYPE_NAME"].ToString();
                c.AllowNull = Convert.ToBoolean(r["NULLABLE"]);
                c.IsIdentity = Convert.ToBoolean(r["AUTO_INCREMENT"]);
                script = String.Format(@"{0} {1} {2} {3}"
                    , c.Name, c.DbTypeName, GetTypeLengthPart(r, true, c, false), c.AllowNull | alwaysAllowNull ? "NULL" : "NOT NULL");
            }
            else
            {
                c.Name = r["COLUMN_NAME"].ToString();
                c.DbTypeName = r["TYPE_NAME"].ToString();
                c.AllowNull = Convert.ToBoolean(r["NULLABLE"]);
                // Outside substitute mode, identity is inferred from the type name; SP_columns
                // reports identity columns with names such as int identity. Sizes come from
                // LENGTH, PRECISION and SCALE, where substitute mode uses CHAR_LENGTH and the
                // NUMERIC_ names.
                c.IsIdentity = c.DbTypeName.ToLowerInvariant().Contains("identity");
                script = String.Format(@"{0} {1} {2} {3}"
                    , c.Name, c.DbTypeName, GetTypeLengthPart(r, false, c, false), c.AllowNull | alwaysAllowNull ? "NULL" : "NOT NULL");
            }

            if (scriptOptions != null) scriptOptions.Columns.Add(c);

            return script;
        }

        /// <summary>
        /// Scripts from a reader schema row. The type name comes from ProviderSpecificDataType or
        /// DataTypeName through GetDbTypeName, nullability from AllowDBNull, identity from
        /// IsAutoIncrement, and sizes from ColumnSize and NumericPrecision/NumericScale.
        /// </summary>
        private static string GetBaseColumnScript(DataRow r, bool alwaysAllowNull = false, ScriptOptions scriptOptions = null, bool isSqlClientSchema = true)
        {
            var c=new DbColumnInfo();
            c.TurnOffAutoAdjust();

            c.Name = r["ColumnName"].ToString();
            string providerType;
            c.DbTypeName = GetDbTypeName(r, out providerType);
            c.AllowNull = Convert.ToBoolean(r["AllowDBNull"]);
            c.IsIdentity = Convert.ToBoolean(r["IsAutoIncrement"]);

            string script = String.Format(@"{0} {1} {2} {3}"
                , c.Name, c.DbTypeName, GetTypeLengthPart(r, true, c, true), c.AllowNull | alwaysAllowNull ? "NULL" : "NOT NULL"
                );

            // GetSsisTypeInfo's values overwrite the Length, Precision and Scale that
            // GetTypeLengthPart stored on c, so the metadata can differ from the sizes in the
            // script text.
            SsisDataType dataType;
            int length, precision, scale, codePage;
            GetSsisTypeInfo(r, isSqlClientSchema, false, out dataType, out length, out precision, out scale, out codePage);
            c.Length = length;
            c.Precision = precision;
            c.Scale = scale;
            c.DataTypeBase = dataType;
            c.CodePage = codePage;

            if (scriptOptions != null ) scriptOptions.Columns.Add(c);

            return script;
        }

        /// <summary>
        /// Returns the parenthesised size for the listed type names and stores the values on c.
        /// Names must match exactly after upper-casing, so names with extra words such as VARCHAR
        /// IDENTITY get no size.
        /// </summary>
        private static string GetTypeLengthPart(DataRow r, bool fromTypedColumns, DbColumnInfo c, bool fromReaderSchema = false)
        {
            string precisionCol = fromTypedColumns ? "NUMERIC_PRECISION" : "PRECISION";
            string scaleCol = fromTypedColumns ? "NUMERIC_SCALE" : "SCALE";
            string lengthCol = fromTypedColumns ? "CHAR_LENGTH" : "LENGTH";

            if (fromReaderSchema)
            {
                precisionCol = "NumericPrecision";
                scaleCol = "NumericScale";
                lengthCol = "ColumnSize";
            }

            // Character and binary types give (n), or (MAX) when the length is missing or not
            // positive. For example, NVARCHAR with ColumnSize -1 gives (MAX).
            if (In(c.DbTypeName.ToUpperInvariant(), new string[] { "VARCHAR", "NVARCHAR", "VARBINARY", "CHAR", "BINARY", "NCHAR" }))
            {
                if (!IsNull(r[lengthCol]))
                {
                    c.Length = Convert.ToInt32(r[lengthCol]);
                }
                if (c.Length <= 0)
                {
                    return "(MAX)";
                }
                return "(" + c.Length.ToString() + ")";
            }

            // Numeric types give (p) or (p,s), and nothing when precision is 0: DECIMAL with
            // precision 10 and scale 2 gives (10,2).
            if (In(c.DbTypeName.ToUpperInvariant(), new string[] { "DECIMAL", "NUMERIC", "FLOAT", "DOUBLE", "REAL" }))
            {
                int p1 = 0;
                if (!IsNull(r[precisionCol]))
                {
                    p1 = Convert.ToInt32(r[precisionCol]);
                }

                int p2 = 0;
                if (!IsNull(r[scaleCol]))
                {
                    p2 = Convert.ToInt32(r[scaleCol]);
                }

                c.Precision = p1;
                c.Scale = p2;

                if (p1 > 0 && p2 <= 0)
                {
                    return "(" + p1.ToString() + ")";
                }
                if (p1 > 0 && p2 > 0)
                {
                    return "(" + p1.ToString() + "," + p2.ToString() + ")";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// A missing DataType column or a non-Type value gives typeof(DBNull). That type is in no
        /// mapping, so unless a ProviderType test matches first, the column ends up as DT_NTEXT.
        /// </summary>
        private static Type GetDataTypeSafe(DataRow row)
        {
            Type type = typeof(DBNull);
            try
            {
                type = (Type)row["DataType"];
            }
            catch (Exception)
            {
            }
            return type;
        }

        /// <summary>
        /// Derives an SsisDataType with length, precision and scale from a reader schema row in
        /// three passes. It picks a type (SqlClient ProviderType tests first when
        /// isSqlClientSchema, then the CLR DataType through basetypes/codes), promotes it to a long
        /// variant when IsLong is set, then sizes it. codePage stays 0. With isSqlClientSchema,
        /// ProviderType must hold a boxed int for the casts.
        /// </summary>
        private static void GetSsisTypeInfo(DataRow row, bool isSqlClientSchema, bool reserved, out SsisDataType dataType, out int length, out int precision, out int scale, out int codePage)
        {
            Type type = GetDataTypeSafe(row);
            dataType = SsisDataType.DT_EMPTY;
            length = 0;
            precision = 0;
            scale = 0;
            codePage = 0;

            try
            {
                if (isSqlClientSchema && (int)row["ProviderType"] == 29)
                {
                    dataType = SsisDataType.DT_BYTES;
                }
                else if (type.Equals(typeof(TimeSpan)))
                {
                    if (isSqlClientSchema && (int)row["ProviderType"] == SqlDbTypeTime)
                        dataType = SsisDataType.DT_DBTIME2;
                    else
                        dataType = SsisDataType.DT_DBTIME;
                }
                else if (type.Equals(typeof(DateTime)))
                {
                    if (isSqlClientSchema && (int)row["ProviderType"] == 33)
                        dataType = SsisDataType.DT_DBTIMESTAMP2;
                    else if (isSqlClientSchema && (int)row["ProviderType"] == SqlDbTypeDate)
                        dataType = SsisDataType.DT_DBDATE;
                    else
                        dataType = SsisDataType.DT_DBTIMESTAMP;
                }
                else if (type.Equals(typeof(byte)))
                {
                    dataType = SsisDataType.DT_UI1;
                }
                else if (type.Equals(typeof(decimal)))
                {
                    if (isSqlClientSchema && (int)row["ProviderType"] == 6)
                        dataType = SsisDataType.DT_CY;
                    else
                        dataType = SsisDataType.DT_NUMERIC;
                }
                else if (isSqlClientSchema && In(row["ProviderType"].ToString(), new string[] { "22", "18", "3" }))
                {
                    dataType = SsisDataType.DT_STR;
                }
                else if (type.Equals(typeof(object)) && isSqlClientSchema && (int)row["ProviderType"] == 23)
                {
                    dataType = SsisDataType.DT_NTEXT;
                }
                else
                {
                    // Provider types whose name contains both Sql and Bool count as bool. Array
                    // types that DataTypeName marks as arrays, by a leading underscore or a
                    // trailing [], are carried as strings.
                    type = GetDataTypeSafe(row);
                    if (type.Name.Contains("Sql") && type.Name.Contains("Bool"))
                    {
                        type = typeof(bool);
                    }
                    else if (IsArrayType(type, row))
                    {
                        type = typeof(string);
                    }
                    dataType = GetSsisDataType(type, row);
                }
            }
            catch (NotSupportedException)
            {
                dataType = SsisDataType.DT_NTEXT;
            }

            // The cast needs IsLong to be a real boolean; a missing column or a DBNull there
            // throws.
            if ((bool)row["IsLong"])
            {
                if (dataType == SsisDataType.DT_WSTR)
                {
                    dataType = SsisDataType.DT_NTEXT;
                }
                else if (dataType == SsisDataType.DT_STR)
                {
                    dataType = SsisDataType.DT_TEXT;
                }
                else if (dataType == SsisDataType.DT_BYTES)
                {
                    dataType = SsisDataType.DT_IMAGE;
                }
            }

            // Wide strings with no positive size or more than 4000 characters become DT_NTEXT with
            // length 0; DT_STR and DT_BYTES use an 8000 limit. For example, ColumnSize 4001 gives
            // DT_NTEXT, and 4000 stays DT_WSTR with length 4000.
            if (dataType == SsisDataType.DT_WSTR)
            {
                length = (int)row["ColumnSize"];
                if (length <= 0 || length > 4000)
                {
                    length = 0;
                    dataType = SsisDataType.DT_NTEXT;
                }
            }
            else if (dataType == SsisDataType.DT_STR)
            {
                length = (int)row["ColumnSize"];
                if (length <= 0 || length > 8000)
                {
                    length = 0;
                    dataType = SsisDataType.DT_TEXT;
                }
            }
            else if (dataType == SsisDataType.DT_BYTES)
            {
                length = (int)row["ColumnSize"];
                if (length <= 0 || length > 8000)
                {
                    length = 0;
                    dataType = SsisDataType.DT_IMAGE;
                }
            }
            else if (dataType == SsisDataType.DT_NUMERIC)
            {
                // Unreadable values, DBNull included, default precision to 38 and scale to 255.
                try
                {
                    precision = Convert.ToInt16(row["NumericPrecision"], CultureInfo.InvariantCulture);
                }
                catch (SystemException)
                {
                    precision = 38;
                }
                try
                {
                    scale = Convert.ToInt16(row["NumericScale"], CultureInfo.InvariantCulture);
                }
                catch (SystemException)
                {
                    scale = 255;
                }

                // A nonzero precision/scale pair with precision outside 1..38 is clamped to 38;
                // for example, 255/255 becomes 38/255 before the scale step.
                if ((precision != 0 || scale != 0) && (precision < 1 || precision > 38))
                {
                    precision = 38;
                }

                // An out-of-range scale is rebuilt from precision. A precision of at most 19
                // becomes the scale and is doubled, so 10 gives precision 20 and scale 10. A
                // larger one gives precision 38 and scale 38 minus the old precision, at least 4:
                // 30 gives 38/8, and 38 gives 38/4.
                if (scale < 0 || scale > 37)
                {
                    if (precision <= 19)
                    {
                        scale = precision;
                        precision = scale * 2;
                    }
                    else
                    {
                        scale = 38 - precision;
                        precision = 38;
                        if (scale < 4)
                        {
                            scale = 4;
                        }
                    }
                }
            }
            else if (dataType == SsisDataType.DT_DBTIME2 || dataType == SsisDataType.DT_DBTIMESTAMP2 || dataType == SsisDataType.DT_DBTIMESTAMPOFFSET)
            {
                // Here scale is the count of fractional-second digits, kept within 0..7 and
                // defaulting to 7.
                try
                {
                    scale = Convert.ToInt16(row["NumericScale"], CultureInfo.InvariantCulture);
                    if (scale < 0 || scale > 7)
                    {
                        scale = 7;
                    }
                }
                catch (SystemException)
                {
                    scale = 7;
                }
            }
        }

        /// <summary>
        /// True only for the generic Array type when DataTypeName starts with an underscore or ends
        /// with [].
        /// </summary>
        private static bool IsArrayType(Type type, DataRow row)
        {
            if (row != null && type == typeof(Array))
            {
                if (row.Table.Columns.Contains("DataTypeName"))
                {
                    string typeName = row["DataTypeName"].ToString();
                    if (typeName.StartsWith("_") || typeName.EndsWith("[]"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Matches types exactly, so subclasses and Nullable&lt;T&gt; are not found. The
        /// NotSupportedException message adds DataTypeName, ColumnSize and BaseColumnName when the
        /// row has those columns.
        /// </summary>
        private static int GetBaseTypeIndex(Type type, DataRow row)
        {
            for (int i = 0; i < basetypes.Length; i++)
            {
                if (type.Equals(basetypes[i]))
                {
                    return i;
                }
            }

            string typeNamePart = "";
            string sizePart = "";
            string basePart = "";
            if (row != null)
            {
                if (row.Table.Columns.Contains("DataTypeName"))
                {
                    typeNamePart = ", DataTypeName=" + row["DataTypeName"].ToString();
                }
                if (row.Table.Columns.Contains("BaseColumnName"))
                {
                    basePart = ", BaseColumnName=" + row["BaseColumnName"].ToString();
                }
                if (row.Table.Columns.Contains("ColumnSize"))
                {
                    sizePart = ", ColumnSize=" + row["ColumnSize"].ToString();
                }
            }
            throw new NotSupportedException(type.ToString() + typeNamePart + sizePart + basePart);
        }

        private static SsisDataType GetSsisDataType(Type type, DataRow row)
        {
            return codes[GetBaseTypeIndex(type, row)];
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison; a null strings array gives false.
        /// </summary>
        public static bool In(string value, string[] strings)
        {
            if (strings == null)
            {
                return false;
            }
            foreach (string s in strings)
            {
                if (s == value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The PostgreSQL and Redshift scripters share one body, and the flag passed selects
        /// PostgreSQL (true) or Redshift (false).
        /// </summary>
        private static string GetColumnScriptPostgreSql(DataRow r, ScriptOptions scriptOptions, DriverType driverType)
        {
            return GetColumnScriptPgSqlOrRedshift(r, scriptOptions, true, driverType);
        }

        private static string GetColumnScriptRedshift(DataRow r, ScriptOptions scriptOptions, DriverType driverType)
        {
            return GetColumnScriptPgSqlOrRedshift(r, scriptOptions, false, driverType);
        }

        /// <summary>
        /// Matches exact-case names only. decimal, float and Float all map to double, and anything
        /// else returns defaultNull.
        /// </summary>
        private static Type GetClrTypeFromDbType(string dbTypeName, Type defaultNull)
        {
            if (dbTypeName == "Int32" || dbTypeName == "int") return typeof(int);
            if (dbTypeName == "Int64" || dbTypeName == "bigint") return typeof(long);
            if (dbTypeName == "timestamp") return typeof(DateTime);
            if (dbTypeName == "Float" || dbTypeName == "decimal" || dbTypeName == "float") return typeof(double);

            return defaultNull; 
        }

        /// <summary>
        /// Turns one reader schema row into "name type NULL|NOT NULL" for PostgreSQL or Redshift
        /// and records it as a DbColumnInfo. ColumnSize, NumericPrecision and NumericScale must be
        /// present and not DBNull, since Convert.ToInt32 throws on DBNull. Names are not quoted.
        /// </summary>
        private static string GetColumnScriptPgSqlOrRedshift(DataRow r, ScriptOptions scriptOptions, bool isPostgreSql, DriverType driverType = DriverType.NotSet)
        {
            string colName = r["ColumnName"].ToString();
            string allowNull = r["AllowDBNull"].ToString();
            string dotnetType = r["DataType"].ToString();
            string dataTypeName = string.Empty;
            if (r.Table.Columns.Contains("DataTypeName"))
            {
                try
                {
                    dataTypeName = r["DataTypeName"].ToString().ToLowerInvariant();
                }
                catch (Exception)
                {
                }
            }

            string dbType = string.Empty;
            string providerType = string.Empty;
            bool isOleDb = driverType == DriverType.OLEDB;
            // PostgreSQL takes its type name from GetDbTypeName. Redshift uses
            // ProviderSpecificDataType only, plus ProviderType for OLE DB. An empty result falls
            // back to the .NET DataType switch.
            if (isPostgreSql || (scriptOptions != null && scriptOptions.Engine == DbEngineType.PostgreSql))
            {
                dbType = GetDbTypeName(r, out providerType);
            }
            else
            {
                if (isOleDb && r.Table.Columns.Contains("ProviderType"))
                {
                    providerType = r["ProviderType"].ToString();
                }
                if (r.Table.Columns.Contains("ProviderSpecificDataType"))
                {
                    dbType = r["ProviderSpecificDataType"].ToString();
                }
            }

            bool isLong = false;
            if (r.Table.Columns.Contains("IsLong"))
            {
                isLong = Convert.ToBoolean(r["IsLong"]);
            }

            // Lower-casing lets the switch below compare full SqlTypes names such as
            // system.data.sqltypes.sqlint32.
            if (dbType != null)
            {
                dbType = dbType.ToLowerInvariant();
            }

            int size = Convert.ToInt32(r["ColumnSize"]);
            int numPrecision = Convert.ToInt32(r["NumericPrecision"]);
            int numScale = Convert.ToInt32(r["NumericScale"]);

            string typeName = "nvarchar";
            if (isPostgreSql)
            {
                typeName = "varchar";
            }

            string length = "";
            string precision = "";
            string scale = "";
            // Redshift sizes above 65535 are clamped up front. PostgreSQL keeps the reported size,
            // so the provider-type branch can turn long strings into text.
            int maxLength = 65535;
            if (!isPostgreSql && size > maxLength)
            {
                size = maxLength;
            }

            if (string.IsNullOrEmpty(dbType))
            {
                if (!string.IsNullOrEmpty(dotnetType))
                {
                    switch (dotnetType)
                    {
                        case "RawData":
                            if (isPostgreSql && r.Table.Columns.Contains("DataTypeName"))
                            {
                                typeName = r["DataTypeName"].ToString();
                            }
                            break;
                        // PostgreSQL maps long strings to unbounded text and others to varchar.
                        // Redshift always uses nvarchar. OLE DB provider types 129 and 130 drop
                        // the var prefix.
                        case "System.String":
                            if (isPostgreSql)
                            {
                                if (isLong)
                                {
                                    typeName = "text";
                                    size = 0;
                                    length = "";
                                }
                                else
                                {
                                    typeName = "varchar";
                                }
                            }
                            else
                            {
                                typeName = "nvarchar";
                            }

                            if (providerType != null)
                            {
                                if (providerType == "129" || providerType == "130")
                                {
                                    typeName = typeName.Replace("var", "");
                                }
                            }

                            // && binds tighter than ||, so the cap covers sizes above 65535 or
                            // negative sizes of long columns. A long Redshift column with size -1
                            // gets nvarchar(65535), while PostgreSQL's text had its size zeroed
                            // and stays text.
                            if (size > 65535 || size < 0 && isLong)
                            {
                                size = 65535;
                            }
                            if (size > 0)
                            {
                                length = size.ToString();
                            }
                            break;
                        case "System.Int16":
                            typeName = "smallint";
                            break;
                        case "System.Int32":
                            typeName = "int";
                            break;
                        case "System.Int64":
                            typeName = "bigint";
                            break;
                        case "System.DateTime":
                            typeName = "timestamp";
                            break;
                        case "System.Boolean":
                            typeName = "bool";
                            break;
                        // Precision and scale are written only when within 1..39. OLE DB provider
                        // type 6 forces (19,4).
                        case "System.Decimal":
                            typeName = "numeric";
                            if (numPrecision > 0 && numPrecision < 40)
                            {
                                precision = numPrecision.ToString();
                            }
                            if (numScale > 0 && numScale < 40)
                            {
                                scale = numScale.ToString();
                            }
                            if (isOleDb && providerType == "6")
                            {
                                precision = "19";
                                scale = "4";
                            }
                            break;
                        case "System.Double":
                        case "System.Single":
                            typeName = "float";
                            break;
                        // Redshift keeps the default nvarchar with length 36, giving nvarchar(36).
                        case "System.Guid":
                            if (isPostgreSql)
                            {
                                typeName = "uuid";
                            }
                            else
                            {
                                length = "36";
                            }
                            break;
                        case "System.Byte[]":
                            if (isPostgreSql)
                            {
                                typeName = "bytea";
                                size = 0;
                                length = "";
                            }
                            else
                            {
                                length = "65535";
                            }
                            break;
                        // Apart from the OLE DB case, typeName stays at the default varchar or
                        // nvarchar without a length.
                        case "System.Byte":
                            if (isOleDb && providerType == "17")
                            {
                                typeName = "smallint";
                                precision = "";
                                scale = "";
                            }
                            break;
                        // Any other .NET type becomes a 65535-character string column.
                        default:
                            if (isPostgreSql)
                            {
                                typeName = "varchar";
                            }
                            else
                            {
                                typeName = "nvarchar";
                            }
                            length = "65535";
                            break;
                    }
                }
            }
            else
            {
                switch (dbType)
                {
                    case "system.data.sqltypes.sqlxml":
                    case "system.data.sqltypes.sqlstring":
                        if (!isPostgreSql && size > maxLength)
                        {
                            size = maxLength;
                        }
                        if (isPostgreSql)
                        {
                            if (isLong || size > maxLength)
                            {
                                typeName = "text";
                                size = 0;
                                length = "";
                            }
                            else
                            {
                                typeName = "varchar";
                            }
                        }
                        else
                        {
                            typeName = "nvarchar";
                        }
                        // A char or nchar DataTypeName turns varchar or nvarchar into char or
                        // nchar.
                        if (dataTypeName != null)
                        {
                            if (dataTypeName == "char" || dataTypeName == "nchar")
                            {
                                typeName = typeName.Replace("var", "");
                            }
                        }
                        if (size > 0)
                        {
                            length = size.ToString();
                        }
                        break;
                    case "system.data.sqltypes.sqlint16":
                        typeName = "smallint";
                        break;
                    case "system.data.sqltypes.sqlint32":
                        typeName = "int";
                        break;
                    case "system.data.sqltypes.sqlint64":
                        typeName = "bigint";
                        break;
                    case "system.data.sqltypes.sqlchars":
                        if (isPostgreSql)
                        {
                            typeName = "char";
                        }
                        else
                        {
                            typeName = "nchar";
                        }
                        // Non-PostgreSQL fixed-width sizes above 4096 are cut to 4096.
                        if (!isPostgreSql && size > 4096)
                        {
                            size = 4096;
                        }
                        if (size > 0)
                        {
                            length = size.ToString();
                        }
                        break;
                    case "system.datetimeoffset":
                        typeName = "timestamptz";
                        break;
                    case "system.datetime":
                    case "system.data.sqltypes.sqldatetime":
                        typeName = "timestamp";
                        break;
                    case "system.data.sqltypes.sqlboolean":
                        typeName = "bool";
                        break;
                    case "system.data.sqltypes.sqldecimal":
                        typeName = "numeric";
                        if (numPrecision > 0 && numPrecision < 40)
                        {
                            precision = numPrecision.ToString();
                        }
                        if (numScale > 0 && numScale < 40)
                        {
                            scale = numScale.ToString();
                        }
                        break;
                    case "system.data.sqltypes.sqldouble":
                    case "system.data.sqltypes.sqlsingle":
                        typeName = "float";
                        break;
                    case "system.data.sqltypes.sqlmoney":
                        typeName = "numeric";
                        precision = "19";
                        scale = "4";
                        break;
                    case "system.data.sqltypes.sqlguid":
                        if (isPostgreSql)
                        {
                            typeName = "uuid";
                        }
                        else
                        {
                            length = "36";
                        }
                        break;
                    case "system.data.sqltypes.sqlbyte":
                        typeName = "smallint";
                        length = "";
                        size = 0;
                        break;
                    // Binary provider types become bytea on PostgreSQL and nvarchar(65535) on
                    // Redshift.
                    case "system.data.sqltypes.sqlbytes":
                    case "system.data.sqltypes.sqlbinary":
                        if (isPostgreSql)
                        {
                            typeName = "bytea";
                            length = "";
                        }
                        else
                        {
                            typeName = "nvarchar";
                            length = "65535";
                        }
                        break;
                    default:
                        length = "65535";
                        if (isPostgreSql)
                        {
                            typeName = "varchar";
                        }
                        else
                        {
                            typeName = "nvarchar";
                        }
                        // The integer DataTypeName is the one unknown provider type that becomes
                        // int without a length.
                        if (dataTypeName == "integer")
                        {
                            typeName = "int";
                            length = "";
                        }
                        break;
                }
            }

            // A length, when present, is used and precision is ignored. Otherwise precision and an
            // optional scale are written: numeric(10,2), or numeric(10) without a scale.
            if (length.Length > 0)
            {
                typeName = typeName + "(" + length + ")";
            }
            else if (precision.Length > 0)
            {
                typeName = typeName + "(" + precision + (scale.Length > 0 ? "," + scale : "") + ")";
            }

            // nullPart is decided before the blank fallback, so an empty AllowDBNull gives NULL in
            // the script and AllowNull true in the metadata. Only the exact text False gives NOT
            // NULL.
            string nullPart = allowNull == "False" ? "NOT NULL" : "NULL";
            if (string.IsNullOrEmpty(allowNull))
            {
                allowNull = "True";
            }

            // DbTypeName stores the lower-cased provider type name, which may be empty, not the
            // scripted type.
            var c = new DbColumnInfo();
            c.TurnOffAutoAdjust();
            c.Name = colName;
            c.DbTypeName = dbType;
            c.AllowNull = Convert.ToBoolean(allowNull);

            SsisDataType dataType;
            int colLength, colPrecision, colScale, codePage;
            GetSsisTypeInfo(r, false, false, out dataType, out colLength, out colPrecision, out colScale, out codePage);
            c.Length = colLength;
            c.Precision = colPrecision;
            c.Scale = colScale;
            c.DataTypeBase = dataType;
            c.CodePage = codePage;

            if (scriptOptions != null)
            {
                scriptOptions.Columns.Add(c);
            }

            return string.Format("{0} {1} {2}", colName, typeName, nullPart);
        }

        /// <summary>
        /// Prefers ProviderSpecificDataType, then DataTypeName, else empty. providerType is the
        /// text of ProviderType, or empty when that column is absent or holds DBNull.
        /// </summary>
        private static string GetDbTypeName(DataRow r, out string providerType)
        {
            string typeName = string.Empty;
            if (r.Table.Columns.Contains("ProviderSpecificDataType"))
            {
                typeName = r["ProviderSpecificDataType"].ToString();
            }
            else if (r.Table.Columns.Contains("DataTypeName"))
            {
                typeName = r["DataTypeName"].ToString();
            }

            providerType = "";
            if (r.Table.Columns.Contains("ProviderType"))
            {
                providerType = GetSafeString(r["ProviderType"]);
            }
            return typeName;
        }

        /// <summary>
        /// Renders a value as a SQL literal. Null gives null, and strings are single-quoted with
        /// quotes doubled (it's gives 'it''s). Bools give 1 or 0, and DateTime gives a quoted
        /// seven-digit-fraction timestamp. Everything else uses ToString with the current culture.
        /// DBNull.Value is not null here and renders as empty text.
        /// </summary>
        public static string QuoteAroundForSql(object v)
        {
            if (v == null)
            {
                return "null";
            }
            if (v is string)
            {
                return string.Format("'{0}'", v.ToString().Replace("'", "''"));
            }
            if (v is bool)
            {
                return string.Format("{0}", (bool)v ? 1 : 0);
            }
            if (v is DateTime)
            {
                return string.Format("'{0}'", ((DateTime)v).ToStringInvariant("yyyy-MM-dd HH:mm:ss.fffffff"));
            }
            return v.ToString();
        }

        /// <summary>
        /// Indexes array2 by array1's positions, so array2 must be at least as long as array1 or
        /// the indexer throws IndexOutOfRangeException.
        /// </summary>
        public static bool CompareTwoArrays(byte[] array1, byte[] array2)
        {
            return !array1.Where((b, i) => b != array2[i]).Any();
        }

        /// <summary>
        /// Compares rows by index and columns by position, skipping indexes in skipcolsIdx. At the
        /// first difference it returns false, or with throwErr throws a message naming the
        /// zero-based row. The column count comes from each dt1 row, so dt2 needs at least as many
        /// columns.
        /// </summary>
        public static bool CompareDataTables(DataTable dt1, DataTable dt2, bool throwErr = false, HashSet<int> skipcolsIdx = null)
        {
            if (dt1.Rows.Count != dt2.Rows.Count)
            {
                if (throwErr)
                {
                    throw new Exception(string.Format("Row count mismatch. First table has {0} rows, second table has {1} rows", dt1.Rows.Count, dt2.Rows.Count));
                }
                return false;
            }

            int rowIdx = 0;
            foreach (DataRow dr1 in dt1.Rows)
            {
                DataRow dr2 = dt2.Rows[rowIdx];
                for (int colIdx = 0; colIdx < dr1.ItemArray.Length; colIdx++)
                {
                    if (skipcolsIdx != null && skipcolsIdx.Contains(colIdx))
                    {
                        continue;
                    }

                    object val1 = dr1.ItemArray[colIdx];
                    object val2 = dr2.ItemArray[colIdx];

                    // Byte arrays are compared by content and other values with Equals, so an int
                    // 1 and a long 1 differ. When val1 is DBNull, val2 must be DBNull too.
                    if (val1 != DBNull.Value)
                    {
                        if (val1 is byte[])
                        {
                            if (CompareTwoArrays((byte[])val1, (byte[])val2))
                            {
                                continue;
                            }
                            if (throwErr)
                            {
                                throw new Exception(string.Format("Value mismatch at row {0}. Value1={1}, Value2={2}", rowIdx, val1, val2));
                            }
                            return false;
                        }

                        if (val1.Equals(val2))
                        {
                            continue;
                        }
                        if (throwErr)
                        {
                            throw new Exception(string.Format("Value mismatch at row {0}. Value1={1}, Value2={2}", rowIdx, val1, val2));
                        }
                        return false;
                    }

                    if (val2 != DBNull.Value)
                    {
                        if (throwErr)
                        {
                            throw new Exception(string.Format("Value mismatch at row {0}. Value1={1}, Value2={2}", rowIdx, "DBNull", val2));
                        }
                        return false;
                    }
                }
                rowIdx++;
            }
            return true;
        }

    }
}
