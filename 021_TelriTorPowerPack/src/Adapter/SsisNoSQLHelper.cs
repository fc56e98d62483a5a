/*
 * Connects the generic NoSQL schema detection in NoSqlUtil to SSIS outputs. The two Populate
 * methods give NoSqlUtil callbacks. One replaces the output's columns with the detected list, one
 * appends columns the user added by hand, and ColInfoConverter turns NoSQL columns into column
 * info. The first method works from a table or query through an INoSQLContext; the second works
 * from supplied entities. ConvertColumnInfoToNoSQLEntity goes the other way, turning column info
 * into an entity whose columns carry the SSIS types.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Ssis;
using TelriTor.Json;
using TelriTor.PowerPack.Common;

namespace TelriTor.PowerPack.Adapter
{
    public static class SsisNoSQLHelper
    {
        /// <summary>
        /// output may be null, in which case both callbacks return without effect. maxScan defaults
        /// to 100 and is passed through to NoSqlUtil.
        /// </summary>
        public static List<IColumnInfo> PopulateOutputColumnsFromNoSQLContext(INoSQLContext context, string tableOrQuery, bool createColumns, IDTSOutput100 output, bool safe = false, int maxScan = 100, HashSet<string> columnsToSkip = null, int minLength = 0, Dictionary<string, IColumnInfo> minColLengthLookup = null, List<IColumnInfo> extraColumnsToAdd = null, MetaDataScanOptions metaScanOptions = null, NoSqlColumnOptions columnoptions = null)
        {
            return NoSqlUtil.PopulateOutputColumnsFromNoSQLContextGeneric(context, tableOrQuery, createColumns, safe, maxScan,
                columnsToSkip, minLength, minColLengthLookup, extraColumnsToAdd, saveOutputColumnsFunc: (q) =>
                {
                    if (output != null)
                    {
                        if (output.IsAttachedToRunningPackage())
                            //**** VERY IMPORTANT (Otherwise SSIS BIDS freeze/crash when running in Debug mode)
                            return;
                        // Existing output columns are cleared first, so the saved list replaces
                        // them instead of being added to them.
                        output.OutputColumnCollection.RemoveAll();
                        SsisHelper.SaveOutputColumnsEx(output, q);
                    }

                }, mergeExtColumnMetadataFunc: (lstColumnInfo) =>
                {
                    if (output == null) return;

                    //Check if there are any manually added columns by user (Usefull to add after refresh)
                    if (output.ExternalMetadataColumnCollection.IsUsed)
                    {
                        var sameCols = new Dictionary<string, IColumnInfo>();
                        //Create Lookup to exclude dups
                        foreach (var col in lstColumnInfo)
                        {
                            sameCols.Add(col.Name, col);
                        }

                        foreach (IDTSExternalMetadataColumn100 outExtCol in output.ExternalMetadataColumnCollection)
                        {
                            var colInfo = outExtCol.ConvertExternalMetadataColumnToColumnInfo();
                            // Only external columns flagged as manually added are carried over. A
                            // manual column whose name is already in the detected list is not
                            // added, so the detected definition is kept.
                            if (colInfo.IsManuallyAdded)
                            {
                                if (!sameCols.ContainsKey(colInfo.Name))
                                    lstColumnInfo.Add(colInfo);
                            }
                        }
                    }
                },
                convertNoSqlColumnToDtsColumnFunc: ColInfoConverter, metaScanOptions: metaScanOptions, columnoptions: columnoptions);
        }

        /// <summary>
        /// Follows the same flow as PopulateOutputColumnsFromNoSQLContext, but takes the given
        /// entities (with an optional entityFirst) instead of querying a context. Manual columns
        /// are merged through AddLockedColToColumnInfoList, and skipBlankScan is passed through.
        /// </summary>
        public static List<IColumnInfo> PopulateOutputColumnsFromNoSQLRows(bool createColumns, IDTSOutput100 output, IEnumerable<INoSQLEntity> entitylist, INoSQLEntity entityFirst = null, bool safe = false, HashSet<string> columnsToSkip = null, int minLength = 0, Dictionary<string, IColumnInfo> minColLengthLookup = null, List<IColumnInfo> extraColumnsToAdd = null,
            MetaDataScanOptions metaScanOptions = null, bool skipBlankScan = false)
        {
            return NoSqlUtil.PopulateOutputColumnsFromNoSQLRowsGeneric(createColumns, entitylist, entityFirst, safe, columnsToSkip, minLength, minColLengthLookup, extraColumnsToAdd, saveOutputColumnsFunc: (q) =>
            {
                if (output != null)
                {
                    if (output.IsAttachedToRunningPackage())
                      //**** VERY IMPORTANT (Otherwise SSIS BIDS freeze/crash when running in Debug mode)
                        return;
                    output.OutputColumnCollection.RemoveAll();
                    SsisHelper.SaveOutputColumnsEx(output, q);
                }

            }, mergeExtColumnMetadataFunc: (lstColumnInfo) =>
            {
                SsisNoSQLHelper.AddLockedColToColumnInfoList(output, lstColumnInfo);
            }, convertNoSqlColumnToDtsColumnFunc: ColInfoConverter, metaScanOptions: metaScanOptions, skipBlankScan: skipBlankScan);
        }

        /// <summary>
        /// A non-null col supplies its own name, type, length, precision and scale. A null col
        /// falls back to actualName, dtsType and lenIfAdded, and precision and scale are left
        /// unset.
        /// </summary>
        private static IColumnInfo ColInfoConverter(INoSQLColumn col, string actualName, SsisDataType dtsType, int lenIfAdded)
        {
            if (col != null)
                return new ColumnInfoBase(col.ColumnName, col.DtsType.ToDtsType(), col.Length)
                {
                    Precision = col.Precision,
                    Scale = col.Scale,
                };
            return new ColumnInfoBase(actualName, dtsType.ToDtsType(), lenIfAdded);

        }
        /// <summary>
        /// Performs the same merge as the inline callback in PopulateOutputColumnsFromNoSQLContext.
        /// It appends to lstColumnInfo, in place and in external-column order, each manually added
        /// external column whose name is not already listed.
        /// </summary>
        private static void AddLockedColToColumnInfoList(IDTSOutput100 output, List<IColumnInfo> lstColumnInfo)
        {
            if (output == null) return;

            //Check if there are any manually added columns by user (Usefull to add after refresh)
            if (output.ExternalMetadataColumnCollection.IsUsed)
            {
                var sameCols = new Dictionary<string, IColumnInfo>();
                //Create Lookup to exclude dups
                foreach (var col in lstColumnInfo)
                {
                    sameCols.Add(col.Name, col);
                }

                foreach (IDTSExternalMetadataColumn100 outExtCol in output.ExternalMetadataColumnCollection)
                {
                    var colInfo = outExtCol.ConvertExternalMetadataColumnToColumnInfo();
                    if (colInfo.IsManuallyAdded)
                    {
                        if (!sameCols.ContainsKey(colInfo.Name))
                            lstColumnInfo.Add(colInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Convert list of columns info to NoSQL entity
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="usePrecAndScale"></param>
        /// <param name="useLabel">Label can be used if you don't want to use Ssis Output column name and keep Actual mongo column name</param>
        /// <returns></returns>
        public static INoSQLEntity ConvertColumnInfoToNoSQLEntity(IEnumerable<IColumnInfo> columns, bool usePrecAndScale = false, bool useLabel = false)
        {
            //Hack: we are using JSON implementation here because it doesn't require any external references
            JsonEntity entity = new JsonEntity("", null);

            List<INoSQLColumn> noSQLColumns = new List<INoSQLColumn>();
            foreach (var column in columns)
            {
                // DtsType and Length are copied from each column. Precision and Scale are copied
                // only when usePrecAndScale is set; otherwise the JsonColumn keeps its own values.
                var r = new JsonColumn(column.Name, Newtonsoft.Json.Linq.JTokenType.String, "");
                r.DtsType = column.DataTypeBase;
                r.Length = column.Length;

                if (usePrecAndScale)
                {
                    r.Precision = column.Precision;
                    r.Scale = column.Scale;
                }

                // With useLabel, the SSIS name moves to Alias and the column name comes from
                // GetExternalOrDefaultColumnName. If that returns cust_name for a column named
                // CustName, the result is column cust_name with Alias CustName.
                if (useLabel)
                {
                    r.Alias = column.Name;
                    r.SetColumnName(column.GetExternalOrDefaultColumnName());
                }
                noSQLColumns.Add(r);
            }
            entity.SetProperties(noSQLColumns);
            return entity;

        }
    }
}
