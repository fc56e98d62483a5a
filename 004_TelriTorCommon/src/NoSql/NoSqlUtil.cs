/*
 * Infers output column metadata (name, SSIS data type, length, precision, scale) from schema-less
 * rows. PopulateOutputColumnsFromNoSQLContextGeneric reads up to maxScan rows from a context and
 * hands them to PopulateOutputColumnsFromNoSQLRowsGeneric. That method merges every row's
 * properties into one set of columns, widening types as new values arrive, writes the set back
 * onto the first row, and passes it to CreateColumnData to build the ordered IColumnInfo list.
 * MetaDataScanOptions is shared state along the whole path: it steers length scaling and CSV blank
 * handling, collects mixed-type columns for RevertValuesForMixedTypes, and drives the final type
 * and length rewrite in ApplyMetaScanOptionForList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common.Data;
using TelriTor.Common.Parser.Query;
using TelriTor.Common.Ssis;

namespace TelriTor.Common.NoSql
{
    public static class NoSqlUtil
    {
        public const string ERR_NO_DATA_OR_INVALID_EXPR = "ERR_NO_DATA_OR_INVALID_EXPR";
        /// <summary>
        /// Lets a caller build its own IColumnInfo from a scanned column. CreateColumnData passes a
        /// null column when it makes a placeholder for a query column that has no data.
        /// </summary>
        public delegate IColumnInfo NoSQLColumnToColumnInfoConverterDelegate(INoSQLColumn column,string columnName, SsisDataType dataType, int length);

      
        public static List<IColumnInfo> PopulateOutputColumnsFromNoSQLContextGeneric(
            INoSQLContext context, string tableOrQuery, bool createColumns,
            bool safe = false, int maxScan = 100, HashSet<string> columnsToSkip = null,int minLength=0,
            Dictionary<string, IColumnInfo> minColLengthLookup = null, List<IColumnInfo> extraColumnsToAdd = null,
            Action<List<IColumnInfo>> saveOutputColumnsFunc = null, Action<List<IColumnInfo>> mergeExtColumnMetadataFunc = null,
            NoSQLColumnToColumnInfoConverterDelegate convertNoSqlColumnToDtsColumnFunc = null, MetaDataScanOptions metaScanOptions = null,
            NoSqlColumnOptions columnoptions=null)
        {
            object procToken = null;

            var specs = new QuerySpecs(tableOrQuery);
            // Caps how many rows are read for the type scan; maxScan defaults to 100.
            specs.MaxRows = maxScan; //Just for meta scanning
            specs.ColumnOptions = columnoptions;

            var rowList = context.GetRows(specs, false, ref procToken);

            // Merges the context's own skip set into columnsToSkip before the scan result is
            // filtered.
            columnsToSkip = UpdateColumnsToSkip(context, columnsToSkip, specs);

            // entityFirst is passed as null, so the first returned row becomes the carrier of the
            // merged metadata.
            var list = PopulateOutputColumnsFromNoSQLRowsGeneric(createColumns, rowList, null, safe,
                columnsToSkip, minLength, minColLengthLookup, extraColumnsToAdd,
                saveOutputColumnsFunc, mergeExtColumnMetadataFunc, convertNoSqlColumnToDtsColumnFunc,
                metaScanOptions);
            return list;
        }

        /// <summary>
        /// Tells whether numeric-looking text should stay a string. Leading zeros such as "007" or
        /// "00.5" return true and "0.5" returns false. A value above the Int64 maximum written
        /// without the decimal separator (for example "12345678901234567890") also returns true.
        /// Text of one character or less is never flagged, and s must not be null because Length is
        /// read first.
        /// </summary>
        public static bool IsNumberAsString(double dbl, string s, string decimalsep = ".")
        {
            if (s.Length <= 1)
                return false;

            return (s.StartsWith("0") && !s.StartsWith("0" + decimalsep)) || s.StartsWith("00.") || dbl > 9.223372036854776E+18 && !s.Contains(decimalsep);
        }
        /// <summary>
        /// Applies the same rules to decimal input, with "." as the fixed separator.
        /// </summary>
        public static bool IsNumberAsString(decimal dec, string s)
        {
            if (s.Length <= 1)
                return false;

            return (s.StartsWith("0") && !s.StartsWith("0.")) || s.StartsWith("00.") || (dec > new decimal(9223372036854775807L) && !s.Contains("."));
        }

        /// <summary>
        /// Text-only variant that checks just the leading-zero rules, with no magnitude test.
        /// </summary>
        public static bool IsNumberAsString(string s)
        {
            if (s.Length <= 1)
                return false;

            return (s.StartsWith("0") && !s.StartsWith("0.")) || s.StartsWith("00.");
        }

        /// <summary>
        /// Works in two passes. First, every row's properties are folded into metaColumns by name,
        /// keeping the first column object seen and widening its type and size through
        /// UpdateDataTypeIfCanConvert. Second, lookup minimums and blank-column defaults are
        /// applied. The merged set then replaces the first row's properties, and CreateColumnData
        /// turns it into the result.
        /// </summary>
        public static List<IColumnInfo> PopulateOutputColumnsFromNoSQLRowsGeneric(
          bool createColumns, IEnumerable<INoSQLEntity> entitylist, INoSQLEntity entityFirst = null,
        bool safe = false, HashSet<string> columnsToSkip = null,
          int minLength = 0, Dictionary<string, IColumnInfo> minColLengthLookup = null, List<IColumnInfo> extraColumnsToAdd = null,
          Action<List<IColumnInfo>> saveOutputColumnsFunc = null, Action<List<IColumnInfo>> mergeExtColumnMetadataFunc = null,
          NoSQLColumnToColumnInfoConverterDelegate convertNoSqlColumnToDtsColumnFunc = null, MetaDataScanOptions metaScanOptions = null,
          bool skipBlankScan = false)
        {
            var metaColumns = new Dictionary<string, INoSQLColumn>();

            //Dictionary<<colname>,<HasRow>> flag to signify atleast one row with data
            var colHasData = new Dictionary<string, bool>();

            int rowCnt = 0;


            // This multiplier scales lengths passed to the type widening and drops to 1 for any
            // ScanMode other than Default. When options are given, their CSV flag also overrides
            // the skipBlankScan argument.
            int lenCalcMultiplier = 2;
            if (metaScanOptions != null)
            {
                skipBlankScan = metaScanOptions.IsCsvMode;
                if (metaScanOptions.ScanMode != MetaDataScanMode.Default)
                    lenCalcMultiplier = 1;
            }

            foreach (var entity in entitylist)
            {
                // A caller-supplied entityFirst is kept; otherwise the first enumerated row
                // becomes the one whose properties are later replaced.
                if (entityFirst == null)
                {
                    entityFirst = entity;
                }

                rowCnt++;

                foreach (var noSqlColumn in entity.GetProperties())
                {
                    var colName = noSqlColumn.ColumnName;

                    // Only the first occurrence of a name is stored, and later rows update that
                    // same object. Only key presence in colHasData matters, because every added
                    // value is false. For this first occurrence, CSV mode counts only non-blank
                    // text as data, while other modes count any non-null value.
                    if (!metaColumns.ContainsKey(colName))
                    {
                        metaColumns.Add(colName, noSqlColumn);
                        if (skipBlankScan && DataHelper.GetSafeString(noSqlColumn.Value).Length > 0) //Scan only not-blank rows 
                        {
                            if (!colHasData.ContainsKey(colName))
                                colHasData.Add(colName, false); //There is data at-least in one row, so its not a total blank column with all rows blank
                        }
                        else if (!skipBlankScan && noSqlColumn.Value != null) //This can work for XML/JSON/HTML
                        {
                            if (!colHasData.ContainsKey(colName))
                                colHasData.Add(colName, false); //There is data at-least in one row, so its not a total blank column with all rows blank
                        }
                    }
                    else
                    {
                        var existingColumn = metaColumns[colName];
                        IColumnInfo existingColInfo = new ColumnInfoBaseGeneric(colName, existingColumn.DtsType, existingColumn.Length, (List<TelriTor.Common.Connectivity.ColumnPropInfoBase>)null)
                        {
                            Precision = existingColumn.Precision, Scale = existingColumn.Scale
                        }; //Convert it to IColumnInfo for easier operation via UpdateDataTypeIfCanConvert method
                        // A numeric stored type meeting a string new type, or the reverse, sets
                        // MixedTypesFound and records the column name with a null value.
                        // RevertValuesForMixedTypes can then call RevertValue on that column in
                        // every row.
                        if (metaScanOptions?.DetectMixedTypes == true)
                        {
                            if ((SsisCommonUtil.IsNumericDataType(existingColInfo.DataTypeBase) &&
                                 SsisCommonUtil.IsStringDataType(noSqlColumn.DtsType))
 ||
                                (SsisCommonUtil.IsNumericDataType(noSqlColumn.DtsType) &&
                                 SsisCommonUtil.IsStringDataType(existingColInfo.DataTypeBase)))
                            {
                                metaScanOptions.MixedTypesFound = true;

                                if (metaScanOptions.MixedTypeColumns == null)
                                    metaScanOptions.MixedTypeColumns = new Dictionary<string, IColumnInfo>();

                                DataHelper.AddIfNotExists(metaScanOptions.MixedTypeColumns, colName, null);
                            }
                        }

                        // The temporary copy is widened against the new value, whose length is
                        // scaled by lenCalcMultiplier; for example, a 30-character value counts as
                        // 60 in Default mode. On true, the widened attributes are copied back so
                        // the stored column keeps the merged shape.
                        if (SsisCommonUtil.UpdateDataTypeIfCanConvert(colHasData, existingColInfo, noSqlColumn.DtsType, noSqlColumn.Value
,noSqlColumn.Length * lenCalcMultiplier, noSqlColumn.Precision, noSqlColumn.Scale, 0, true))//2 for unicode
                        {
                            existingColumn.DtsType = existingColInfo.DataTypeBase; //Update original object 
                            existingColumn.Length = existingColInfo.Length; //Update original object 
                            existingColumn.Precision = existingColInfo.Precision; //Update original object 
                            existingColumn.Scale = existingColInfo.Scale; //Update original object 

                        }

                        // For later rows, any non-null value marks the column as having data,
                        // including blank strings in CSV mode.
                        if (noSqlColumn.Value != null)
                        {
                            if (!colHasData.ContainsKey(colName))
                                colHasData.Add(colName, false); //There is data at-least in one row, so its not a total blank column with all rows blank

                        }

                    }
                }
            }
          

            foreach (var noSqlColumn in metaColumns)
            {
                //Apply minimum length from lookup
                if (minColLengthLookup != null)
                {
                    // A lookup entry can only raise the length. When the scanned length is
                    // smaller, both length and data type are taken from the lookup entry; a larger
                    // scanned length is kept with its own type.
                    if (minColLengthLookup.ContainsKey(noSqlColumn.Value.ColumnName))
                    {
                        if (noSqlColumn.Value.Length < minColLengthLookup[noSqlColumn.Value.ColumnName].Length)
                        {
                            noSqlColumn.Value.Length = minColLengthLookup[noSqlColumn.Value.ColumnName].Length;
                            noSqlColumn.Value.DtsType = minColLengthLookup[noSqlColumn.Value.ColumnName].DataTypeBase;
                        }
                    }
                }

                //Increases length if no row has data for this column
                if (!colHasData.ContainsKey(noSqlColumn.Key))
                {
                  

                    // For a column with no data in any row, the first-seen value is checked. If it
                    // is null or DBNull and the length is a multiple of 20 below 255 (such as 0,
                    // 20 or 40), the length becomes 255; a length such as 50 is left as is.
                    if (noSqlColumn.Value.Value == null || noSqlColumn.Value.Value == DBNull.Value)
                    {
                        //Do not do this on length which are already set by provider
                        if (noSqlColumn.Value.Length % 20 == 0 && noSqlColumn.Value.Length < 255)
                        {
                            noSqlColumn.Value.Length = 255;
                        }
                    }
                }
            }

            if (entityFirst != null)
            {
                // Writes the merged columns onto the first row, which changes that entity, so
                // CreateColumnData sees the union of all rows' properties. With no rows and no
                // entityFirst, this is skipped and CreateColumnData throws unless safe is set.
                entityFirst.SetProperties(metaColumns.Values);
            }

            // tableOrQuery is passed as null, so no query-based column ordering applies on this
            // path.
            var returnList = CreateColumnData(null, createColumns, entityFirst, safe, columnsToSkip, minLength,
                extraColumnsToAdd, saveOutputColumnsFunc, mergeExtColumnMetadataFunc,
                convertNoSqlColumnToDtsColumnFunc, metaScanOptions);

            // When createColumns is true, CreateColumnData has already applied the options before
            // saving, so here they are applied only in the other case.
            if (!createColumns)
                ApplyMetaScanOptionForList(returnList, metaScanOptions);


            return returnList;
        }

        /// <summary>
        /// The start check decides whether the per-column rewrite runs at all. Null options, Strict
        /// and Default skip it, and Strict or Default may still lock columns; any other mode runs
        /// ApplyMetaScanOptionForList_Main on each column.
        /// </summary>
        public static void ApplyMetaScanOptionForList(List<IColumnInfo> colInfoList, MetaDataScanOptions metaScanOptions)
        {
            var skipMain = ApplyMetaScanOptionForList_Start(colInfoList, metaScanOptions);

            if (skipMain)
                return;

            foreach (var columnInfo in colInfoList)
                ApplyMetaScanOptionForList_Main(metaScanOptions, columnInfo);
        }


        /// <summary>
        /// Single-column counterpart of ApplyMetaScanOptionForList, with the same skip rules.
        /// </summary>
        private static void ApplyMetaScanOptionInternal(IColumnInfo noSqlColumn, MetaDataScanOptions metaScanOptions)
        {

            var skipMain = ApplyMetaScanOptionForList_Start(noSqlColumn, metaScanOptions);

            if (skipMain)
                return;

            ApplyMetaScanOptionForList_Main(metaScanOptions, noSqlColumn);
        }


        /// <summary>
        /// Returns true when the main rewrite must be skipped. With SetLock in Strict or Default
        /// mode, every column is marked IsManuallyAdded before skipping.
        /// </summary>
        private static bool ApplyMetaScanOptionForList_Start(List<IColumnInfo> metaColumns, MetaDataScanOptions metaScanOptions)
        {
            var skipMain = (metaScanOptions == null);
            if(!skipMain)
            {
                if(metaScanOptions.ScanMode == MetaDataScanMode.Strict || metaScanOptions.ScanMode == MetaDataScanMode.Default)
                {
                    if (metaScanOptions.SetLock)
                    {
                        foreach (var columnInfo in metaColumns)
                            columnInfo.IsManuallyAdded = true;
                    }
                    skipMain = true;
                }
            }
            return skipMain;
            
        }

        /// <summary>
        /// Single-column form of the check above.
        /// </summary>
        private static bool ApplyMetaScanOptionForList_Start(IColumnInfo metaColumns, MetaDataScanOptions metaScanOptions)
        {
            var skipMain = (metaScanOptions == null);
            if (!skipMain)
            {
                if (metaScanOptions.ScanMode == MetaDataScanMode.Strict || metaScanOptions.ScanMode == MetaDataScanMode.Default)
                {
                    if (metaScanOptions.SetLock)
                    {
                        metaColumns.IsManuallyAdded = true;
                    }
                    skipMain = true;
                }
            }
            return skipMain;

        }

        /// <summary>
        /// Rewrites one column's type and length in a fixed order: optional ASCII narrowing, then
        /// either the fixed Unicode length or scaling of the existing string length, then a final
        /// ASCII pass. It is reached only with non-null options whose mode is neither Strict nor
        /// Default.
        /// </summary>
        private static void ApplyMetaScanOptionForList_Main(MetaDataScanOptions metaScanOptions, IColumnInfo columnInfo)
        {
            if (metaScanOptions.SetLock)
            {
                columnInfo.IsManuallyAdded = true;
            }

            // This first ASCII pass turns Unicode types into their ANSI forms before sizing, so
            // the DT_STR limits below apply to them.
            if (metaScanOptions.TreatStringAsAscii)
            {
                if (columnInfo.DataTypeBase == SsisDataType.DT_NTEXT)
                    columnInfo.DataTypeBase = SsisDataType.DT_TEXT;
                if (columnInfo.DataTypeBase == SsisDataType.DT_WSTR)
                    columnInfo.DataTypeBase = SsisDataType.DT_STR;
            }


            // TreatAsUnicodeString overrides every column, not only string columns. A CustomLength
            // above 4000 gives DT_NTEXT with the length untouched; otherwise the column becomes
            // DT_WSTR of exactly CustomLength, so 500 gives DT_WSTR(500). Zero or a negative value
            // throws.
            if (metaScanOptions.ScanMode == MetaDataScanMode.TreatAsUnicodeString)
            {
                if (metaScanOptions.CustomLength <= 0)
                    throw new Exception("Custom Length must be greater than 0 with Treat As Unicode");

                if (metaScanOptions.CustomLength > 4000)
                {
                    columnInfo.DataTypeBase = SsisDataType.DT_NTEXT;
                }
                else
                {
                    columnInfo.DataTypeBase = SsisDataType.DT_WSTR;

                    columnInfo.Length = metaScanOptions.CustomLength;
                }
            }

            else if (columnInfo.DataTypeBase == SsisDataType.DT_WSTR || columnInfo.DataTypeBase == SsisDataType.DT_STR)
            {
                // find base string length without multiplication factor
                int length = columnInfo.Length;

                // The scaled length decides the outcome. For example, DT_WSTR length 1500 with
                // multiplier 3 gives 4500, which is above 4000, so the column becomes DT_NTEXT
                // with length 0, while length 1000 becomes 3000. TreatStringAsBlob always moves to
                // the blob type, and TreatStringAsMaxLength pins the length at 4000.
                int multiplier = metaScanOptions.GetMultiplier();

                if (columnInfo.DataTypeBase == SsisDataType.DT_WSTR)
                {
                    if (length * multiplier > 4000 || metaScanOptions.ScanMode == MetaDataScanMode.TreatStringAsBlob)
                    {
                        columnInfo.DataTypeBase = SsisDataType.DT_NTEXT;
                        columnInfo.Length = 0;
                    }
                    else if (metaScanOptions.ScanMode == MetaDataScanMode.TreatStringAsMaxLength)
                        columnInfo.Length = 4000;
                    else
                        columnInfo.Length = length * multiplier;
                }
                // Applies the same rule to DT_STR with an 8000 limit. A column just changed to
                // DT_NTEXT above no longer matches here, so each column is sized once.
                if (columnInfo.DataTypeBase == SsisDataType.DT_STR)
                {
                    if (length * multiplier > 8000 || metaScanOptions.ScanMode == MetaDataScanMode.TreatStringAsBlob)
                    {
                        columnInfo.DataTypeBase = SsisDataType.DT_TEXT;
                        columnInfo.Length = 0;
                    }
                    else if (metaScanOptions.ScanMode == MetaDataScanMode.TreatStringAsMaxLength)
                        columnInfo.Length = 8000;
                    else
                        columnInfo.Length = length * multiplier;
                }
            }

            // The final ASCII pass also catches types produced above, such as DT_NTEXT or DT_WSTR
            // from TreatAsUnicodeString. It turns them into DT_TEXT or DT_STR and fills in the
            // default code page when none is set; in TreatStringAsMaxLength mode, DT_STR ends at
            // 8000.
            if (metaScanOptions.TreatStringAsAscii)
            {
                if (SsisCommonUtil.IsStringDataType(columnInfo.DataTypeBase))
                {
                    int maxLength = 0;
                    if (columnInfo.DataTypeBase == SsisDataType.DT_NTEXT ||
                        columnInfo.DataTypeBase == SsisDataType.DT_TEXT)
                        columnInfo.DataTypeBase = SsisDataType.DT_TEXT;
                    if (columnInfo.DataTypeBase == SsisDataType.DT_WSTR ||
                        columnInfo.DataTypeBase == SsisDataType.DT_STR)
                    {
                        columnInfo.DataTypeBase = SsisDataType.DT_STR;
                        maxLength = 8000;
                    }
                    if (columnInfo.CodePage <= 0)
                        columnInfo.CodePage = SsisCommonUtil.GetDefaultCodePage();
                    if (metaScanOptions.ScanMode == MetaDataScanMode.TreatStringAsMaxLength && maxLength > 0)
                    {
                        columnInfo.Length = maxLength;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the final column list from the entity's properties. With a query that names
        /// columns, the listed columns take their query position and missing ones are added as
        /// DT_WSTR(255) placeholders, while other columns take their enumeration index. The steps
        /// run in order: sort, minimum lengths, extra columns, optional options and save, external
        /// metadata merge, then skip removal. A null entity returns an empty list when safe is set
        /// and throws otherwise.
        /// </summary>
        private static List<IColumnInfo> CreateColumnData(
    string tableOrQuery,
    bool createColumns,
    INoSQLEntity entity,
    bool safe = false,
    HashSet<string> columnsToSkip = null,
    int minLength = 0,
    List<IColumnInfo> extraColumnsToAdd = null,
    Action<List<IColumnInfo>> saveOutputColumnsFunc = null,
    Action<List<IColumnInfo>> mergeExtColumnMetadataFunc = null,
    NoSQLColumnToColumnInfoConverterDelegate convertNoSqlColumnToDtsColumnFunc = null,
    MetaDataScanOptions metaScanOptions = null)
        {
            var columnCreated = false;

            List<IColumnInfo> returnList;

            if (entity != null)
            {
                QuerySpecs querySpec = !string.IsNullOrEmpty(tableOrQuery) ? new QuerySpecs(tableOrQuery) : null;
                if (querySpec != null && querySpec.IsQuery)
                {
                    // The query dialect is chosen from the runtime type name of the entity.
                    if (entity.GetType().Name == "DocumentDbEntity")
                        querySpec.ParseQuery(ParserType.AmazonDynamoDBSQL);
                    else
                        querySpec.ParseQuery(ParserType.MongoDBSQL);
                }
                //Get Colum Ordering 
                Dictionary<string, int> columnOrder = null;


                if (querySpec != null && (querySpec.Columns != null && querySpec.Columns.Count > 0))
                {
                    // A name repeated in the query keeps its first position, so positions stay
                    // zero-based without gaps; for example, "b, a, b" gives b 0 and a 1.
                    columnOrder = new Dictionary<string, int>();
                    int order = 0;
                    foreach (string fieldName in querySpec.Columns)
                    {
                        if (!columnOrder.ContainsKey(fieldName))
                        {
                            columnOrder.Add(fieldName, order);
                            ++order;
                        }
                    }
                }

                SortedDictionary<int, IColumnInfo> sortedColumns = new SortedDictionary<int, IColumnInfo>();
                int columnIndex = 0;
                Dictionary<string, int> foundColumns = new Dictionary<string, int>();
                foreach (INoSQLColumn noSqlColumn in entity.GetProperties())
                {
                    IColumnInfo cd;
                    if (convertNoSqlColumnToDtsColumnFunc != null)
                        cd = convertNoSqlColumnToDtsColumnFunc(noSqlColumn, noSqlColumn.ColumnName, noSqlColumn.DtsType, noSqlColumn.Length);
                    else
                        cd = new ColumnInfoBaseGeneric(noSqlColumn.ColumnName, noSqlColumn.DtsType,
                            noSqlColumn.Length, (List<TelriTor.Common.Connectivity.ColumnPropInfoBase>)null);

                    // With an alias, the output column takes the alias, while ExternalColumn holds
                    // a second column built with the source name.
                    if (noSqlColumn is NoSQLColumnBase noSqlColumnBase)
                    {
                        if (!string.IsNullOrEmpty(noSqlColumnBase.Alias))
                        {
                            cd.Name = noSqlColumnBase.Alias;
                            IColumnInfo ci;
                            if (convertNoSqlColumnToDtsColumnFunc != null)
                                ci = convertNoSqlColumnToDtsColumnFunc(noSqlColumn, noSqlColumn.ColumnName, noSqlColumn.DtsType, noSqlColumn.Length);
                            else
                                ci = new ColumnInfoBaseGeneric(noSqlColumn.ColumnName, noSqlColumn.DtsType,
                                    noSqlColumn.Length, (List<TelriTor.Common.Connectivity.ColumnPropInfoBase>)null);
                            cd.ExternalColumn = ci;
                        }
                    }
                    // Positions are keys of a SortedDictionary, so the final order follows them. A
                    // repeated position or a repeated column name makes Add throw
                    // ArgumentException.
                    int index = columnIndex;
                    if (columnOrder != null && columnOrder.ContainsKey(noSqlColumn.ColumnName))
                        index = columnOrder[noSqlColumn.ColumnName];
                    foundColumns.Add(noSqlColumn.ColumnName, index);
                    sortedColumns.Add(index, cd);
                    ++columnIndex;
                }
                if (columnOrder != null)
                {
                    foreach (KeyValuePair<string, int> keyValuePair in columnOrder)
                    {
                        int key = keyValuePair.Value;
                        string colName = keyValuePair.Key;
                        if (!foundColumns.ContainsKey(colName))
                        {
                            IColumnInfo ci;
                            if (convertNoSqlColumnToDtsColumnFunc != null)
                                ci = convertNoSqlColumnToDtsColumnFunc(null, colName, SsisDataType.DT_WSTR, 255);
                            else
                                ci = new ColumnInfoBaseGeneric(colName, SsisDataType.DT_WSTR, 255,
                                    (List<TelriTor.Common.Connectivity.ColumnPropInfoBase>)null);
                            // Each placeholder goes in at its query position among the found
                            // columns.
                            sortedColumns.Add(key, ci);
                        }
                    }
                }

                returnList = new List<IColumnInfo>();
                foreach (IColumnInfo cd in sortedColumns.Values)
                {
                    returnList.Add(cd);
                }

                // The minimum length is applied to the data columns before extras are appended, so
                // extra columns keep their given lengths.
                ResetLengths(minLength, returnList);

                columnCreated = true;

                if (extraColumnsToAdd != null)
                {
                    foreach (IColumnInfo cd in extraColumnsToAdd)
                    {
                        // An extra column whose name already exists throws instead of being added
                        // twice.
                        if (returnList.Any(x => x.Name == cd.Name))
                            throw new Exception("Column " + cd.Name + " already found in object. Cant add duplicate column.");
                        returnList.Add(cd);
                    }
                }
                if (createColumns)
                {
                    // Saving requires a callback. Scan options are applied first, so the saved
                    // list carries the rewritten types.
                    if (saveOutputColumnsFunc == null)
                        throw new NullReferenceException("saveOutputColumnsFunc must not be null");

                    ApplyMetaScanOptionForList(returnList, metaScanOptions);
                    saveOutputColumnsFunc(returnList);
                }
            }
            else
            {
                if (safe)
                {
                    // With safe set, this returns before the merge and skip steps, giving an empty
                    // list instead of an exception when no rows were found.
                    return new List<IColumnInfo>();
                }

                if (metaScanOptions != null && metaScanOptions.IsCsvMode)
                {
                    throw new Exception("No data found or file is empty. Please Uncheck 'Scan First 100 Rows' from column page to create columns if its blank.");
                }

                throw new Exception("No data found or invalid query");
            }


            // Runs after the save step, on the same list that is returned.
            if (mergeExtColumnMetadataFunc != null)
            {
                mergeExtColumnMetadataFunc(returnList);
            }

            if (!columnCreated)
            {
                ResetLengths(minLength, returnList);
            }
            columnCreated = true;
            // Skipped columns are dropped last, after saving and merging.
            RemoveColumnsToSkip(columnsToSkip, returnList);
            return returnList;
        }

        /// <summary>
        /// Removes at most one column per skip name, namely the first whose Name matches exactly by
        /// case-sensitive comparison; names not present are ignored.
        /// </summary>
        private static void RemoveColumnsToSkip(IEnumerable<string> columnsToSkip, List<IColumnInfo> columns)
        {
            if (columnsToSkip != null)
            {
                foreach (string columnName in columnsToSkip)
                {
                    IColumnInfo column = columns.Find((IColumnInfo x) => x.Name == columnName);
                    if (column != null)
                    {

                        columns.Remove(column);
                    }
                }
            }
        }

        /// <summary>
        /// Raises only DT_STR and DT_WSTR lengths to minLength; for example, minLength 100 turns
        /// DT_WSTR(50) into DT_WSTR(100). Other types are untouched, and a minLength of 0 or less
        /// leaves the list unchanged.
        /// </summary>
        private static void ResetLengths(int minLength, List<IColumnInfo> columns)
        {
            if (minLength > 0)
            {
                foreach (IColumnInfo column in columns)
                {
                    switch (column.DataTypeBase)
                    {
                        case SsisDataType.DT_STR:

                        case SsisDataType.DT_WSTR:
                            if (column.Length < minLength)
                                column.Length = minLength;
                            break;
                    }
                }
            }
        }
        #region Column Skip


        /// <summary>
        /// Merges the context's skip set into the caller's. A null caller set is replaced by the
        /// context's set object; otherwise the caller's HashSet is extended in place and so is
        /// modified. A null context set leaves columnsToSkip as given.
        /// </summary>
        public static HashSet<string> UpdateColumnsToSkip(INoSQLContext context, HashSet<string> columnsToSkip, QuerySpecs specs)
        {
            HashSet<string> columnsToSkipReal = context.GetColumnsToSkip(specs);
            if (columnsToSkipReal != null)
            {
                if (columnsToSkip == null) columnsToSkip = columnsToSkipReal;
                else
                {
                    foreach (string s in columnsToSkipReal)
                    {
                        if (!columnsToSkip.Contains(s))
                            columnsToSkip.Add(s);
                    }
                }
            }
            return columnsToSkip;
        }
        #endregion


        /// <summary>
        /// Undoes scan-time value changes for the columns recorded as mixed type, calling
        /// RevertValue on that column in every row that has it. scanOpt must not be null, and
        /// nothing happens when no mixed types were found.
        /// </summary>
        public static void RevertValuesForMixedTypes(
            List<INoSQLEntity> rows,
            MetaDataScanOptions scanOpt )
        {
            if (!scanOpt.MixedTypesFound || scanOpt.MixedTypeColumns == null)
                return;


            foreach (string key in scanOpt.MixedTypeColumns.Keys)
            {
                foreach (var mainRow in rows)
                {
                    var noSqlColumn = mainRow.GetColumnSafe(key);
                    if(noSqlColumn != null)
                    {
                        noSqlColumn.RevertValue();
                    }
                }
            }
        }
    }
}
