/*
 * Maintains the design-time metadata of SSIS components: it keeps an input's external metadata
 * columns in step with a list of column descriptions, prunes input columns that lost their
 * external column, finds or deletes outputs, output columns and custom properties, turns HTTPS
 * protocol choices into request settings, parses column placeholders, and picks a database engine
 * from a connection type string. PopulateInputColumns does most of the work. It indexes the
 * existing external columns by name, reuses or creates one per IColumnInfo, and stores key,
 * identity and row-compare flags as custom properties. LoadCustomProps reads those flags back onto
 * a DbColumnInfo. Stale external columns and unmapped input columns are removed at the end.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;
using Microsoft.SqlServer.Dts.Pipeline;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Provides helper methods to work with IDTSComponentMetaData100
    /// </summary>
    public static partial class SsisHelper
    {
        public static string GetInputDebugString(IDTSComponentMetaData100 meta)
        {
            // Writes one line per column of the first input only, e.g. "NAME=Amount(ID=12)
            // EXTERNAL_COLUMN_ID=7 LINEAGE_ID=15 ...", so the ID and lineage mappings can be
            // compared side by side.
            StringBuilder sb = new StringBuilder();
            foreach (IDTSInputColumn100 c in meta.InputCollection[0].InputColumnCollection)
            {
                sb.AppendFormat("NAME={0}", c.Name);
                sb.AppendFormat("(ID={0}) ", c.ID);
                sb.AppendFormat("EXTERNAL_COLUMN_ID={0} ", c.ExternalMetadataColumnID);
                sb.AppendFormat("LINEAGE_ID={0} ", c.LineageID);
                sb.AppendFormat("MAPPED_LINEAGE_ID={0} ", GetMappedColumnId(c));
                sb.AppendFormat("USAGE_TYPE={0} ", c.UsageType);
                sb.AppendFormat("DATA_TYPE={0} ", c.DataType);
                sb.AppendFormat("LENGTH={0} ", c.Length);
                sb.AppendLine();
            }
            return sb.ToString();
        }

        public static void PopulateInputColumns(IDTSInput100 input, List<IColumnInfo> columns, bool reload = false, bool removeUnmapped = true, bool useCustomProps = false, bool ignoreCaseForCurrentLookup = false)
        {
            // Created or update EXTERNAL COLUMN for further use while Mapping INPUTS <--> EXT COLUMNS
            IDTSExternalMetadataColumnCollection100 externalColumns = input.ExternalMetadataColumnCollection;


            // With reload, every external column is dropped first, so the loop below creates a
            // fresh one for each entry in columns and none are reused.
            if (reload) externalColumns.RemoveAll();


            // External columns with a null or empty name can't be keyed by name; they are
            // collected here and removed after the sync.
            List<IDTSExternalMetadataColumn100> remNullNames = new List<IDTSExternalMetadataColumn100>();

            var comparer = ignoreCaseForCurrentLookup ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
            // The same comparer is used for couldCols, so matching existing external columns and
            // spotting stale ones follow the same case rule.
            var currentExtCols = new Dictionary<string, IDTSExternalMetadataColumn100>(comparer);

            foreach (IDTSExternalMetadataColumn100 c in externalColumns)
            {
                if (!string.IsNullOrEmpty(c.Name))
                {
                    // In case-insensitive mode two names such as "Id" and "ID" fall on the same
                    // key, so they go through DataHelper.AddOrUpdate; in ordinal mode
                    // Dictionary.Add throws ArgumentException if a name repeats.
                    if (ignoreCaseForCurrentLookup)
                        DataHelper.AddOrUpdate(currentExtCols, c.Name, c);
                    else
                        currentExtCols.Add(c.Name, c);
                }
                else
                {
                    remNullNames.Add(c);
                }
            }

            // ToDictionary throws ArgumentException when two entries in columns share an external
            // name under this comparer, so the names must be unique.
            Dictionary<string, IColumnInfo> couldCols = columns.ToDictionary(c => c.GetExternalOrDefaultColumnName(), comparer);



            foreach (IColumnInfo colInfo in columns)
            {
                var dbCol = colInfo as DbColumnInfo;
                var extName = colInfo.GetExternalOrDefaultColumnName();


                IDTSExternalMetadataColumn100 ext = null;
                // An existing external column with the same name is reused, which keeps its ID and
                // any input column mapped to it; otherwise a new one is added to the collection.
                if (currentExtCols.ContainsKey(extName))
                    ext = currentExtCols[extName];
                else
                {
                    ext = externalColumns.New();
                    ext.Name = extName;
                }
                {
                    // Runs for reused and new columns alike, so a changed data type in columns
                    // overwrites what the external column held before.
                    SetDataTypeForExternalColumn(ext, colInfo, useCustomProps);
                    if (dbCol != null)
                    {
                        // Writes the external column's ID back into the caller's DbColumnInfo, so
                        // the caller's list links each entry to its external column after this
                        // call.
                        dbCol.Id = ext.ID;
                        // Each flag is stored as a custom property only while it is true and
                        // removed when false, so LoadCustomProps can treat "present and true" as
                        // the flag being set.
                        CustPropSet(ext.CustomPropertyCollection, "DbIsKey", "IsKey", dbCol.IsKey);
                        CustPropSet(ext.CustomPropertyCollection, "DbIsIdentity", "IsIdentity", dbCol.IsIdentity);
                        CustPropSet(ext.CustomPropertyCollection, "SqlExcludeFromRowCompare", "ExcludeFromRowCompare", dbCol.ExcludeFromRowCompare);
                    }
                }
            }


            // Remove any cols from Destination that no longer exist in Source Query
            foreach (KeyValuePair<string, IDTSExternalMetadataColumn100> kv in currentExtCols)
            {
                // Checks the column's name against the list's external names, as the sync loop
                // above matched by external name.
                if (!couldCols.ContainsKey(kv.Key)) externalColumns.RemoveObjectByID(kv.Value.ID);
            }
            // Drops the unnamed external columns found earlier; the stale-name loop above never
            // reaches them because they were never put in currentExtCols.
            foreach (IDTSExternalMetadataColumn100 c in remNullNames)
            {
                externalColumns.RemoveObjectByID(c.ID);
            }

            // Remove Unmatched INPUTS that does not exists in external column.
            if (removeUnmapped)
            {
                // The ID lookup is rebuilt from the collection after the removals, so input
                // columns whose external column was just deleted count as unmapped.
                Dictionary<int, IDTSExternalMetadataColumn100> idExtCols = input.ExternalMetadataColumnCollection.Cast<IDTSExternalMetadataColumn100>().ToDictionary(c => c.ID);
                var invalidInputs = new List<IDTSInputColumn100>();
                // Unmapped input columns are gathered first and removed in a second loop, so the
                // collection is not changed while it is being enumerated.
                foreach (IDTSInputColumn100 inputCol in input.InputColumnCollection)
                {
                    if (!idExtCols.ContainsKey(inputCol.ExternalMetadataColumnID))
                        invalidInputs.Add(inputCol);
                }
                foreach (IDTSInputColumn100 inputCol in invalidInputs)
                {
                    input.InputColumnCollection.RemoveObjectByID(inputCol.ID);
                }
            }
        }

        private static void CustPropSet(IDTSCustomPropertyCollection100 collection, string dbPropname, string sqlPropname, bool val)
        {
            // A true flag creates the property (or gets it) under dbPropname with a description
            // argument and sets its value to true; a false flag removes it.
            if (val == true)
            {
                SsisHelper.CreateCustomPropertyInCollection(collection, dbPropname, sqlPropname, true, "").Value = true;
            }
            else
            {
                CustPropClean(collection, dbPropname);
            }
        }
        private static void CustPropClean(IDTSCustomPropertyCollection100 collection, string name)
        {
            // A null collection or name is ignored, and a property that doesn't exist is left
            // alone, so clearing an absent flag does nothing.
            if (collection == null || name == null) return;
            IDTSCustomProperty100 pk = GetCustPropFromCollection(collection, name);
            if (pk != null)
                collection.RemoveObjectByID(pk.ID);
        }


        /// <summary>
        /// Removed any inputs that does not contains externalcolumn (This happens when we use Path Editor to edit column but dont assign anything to 
        /// ExternalColumn property later pipeline validate fails on that column. This method will remove unused cols from input
        /// </summary>
        /// <param name="meta"></param>
        public static void RemoveUnusedInputColumns(IDTSComponentMetaData100 meta)
        {
            // Only the first input is checked; a component with no inputs is left unchanged.
            if (meta.InputCollection.Count <= 0) return;
            IDTSInput100 input = meta.InputCollection[0];
            List<IDTSInputColumn100> list = new List<IDTSInputColumn100>();
            foreach (IDTSInputColumn100 col in input.InputColumnCollection)
            {
                // An input column whose ExternalMetadataColumnID is zero or negative has no
                // external column assigned.
                if (col.ExternalMetadataColumnID <= 0)
                    list.Add(col);
            }
            // Removal runs after the scan so the input column collection is not changed during
            // enumeration.
            foreach (IDTSInputColumn100 col in list)
            {
                input.InputColumnCollection.RemoveObjectByID(col.ID);
            }
        }

        /// <summary>
        /// Check DTSExternalMetadataColumn contains with given name. Optionally throws exception if not found && throwExceptionIfNotFount=true
        /// </summary>
        /// <param name="input"></param>
        /// <param name="extColName"></param>
        /// <param name="throwErrIfNotfound"></param>
        /// <returns></returns>
        public static IDTSExternalMetadataColumn100 GetExternalColumnByName(IDTSInput100 input, string extColName, bool throwErrIfNotfound = false)
        {
            foreach (IDTSExternalMetadataColumn100 col in input.ExternalMetadataColumnCollection)
            {
                // The name match is ordinal and case-sensitive, and the first match wins.
                if (col.Name == extColName) return col;
            }
            // When no name matches and the flag is false, the method returns null instead of
            // throwing.
            if (throwErrIfNotfound) { throw new Exception(string.Format("Column named '{0}' not found at EXTERNAL METADATA COLLECTION", extColName)); }
            return null;
        }

        internal static SslVersion GetSslVerFromSecurityProt(HttpsSecurityProtocolType secProt)
        {
            // Each protocol choice maps to the SslVersion of the same name; any value not listed
            // throws ArgumentOutOfRangeException naming secProt.
            switch (secProt)
            {
                case HttpsSecurityProtocolType.Default:
                    return SslVersion.Default;
                case HttpsSecurityProtocolType.Ssl3:
                    return SslVersion.Ssl3;
                case HttpsSecurityProtocolType.Ssl3Plus:
                    return SslVersion.Ssl3Plus;
                case HttpsSecurityProtocolType.Tls:
                    return SslVersion.Tls;
                case HttpsSecurityProtocolType.TlsPlus:
                    return SslVersion.TlsPlus;
                case HttpsSecurityProtocolType.Tls11:
                    return SslVersion.Tls11;
                case HttpsSecurityProtocolType.Tls11Plus:
                    return SslVersion.Tls11Plus;
                case HttpsSecurityProtocolType.Tls12:
                    return SslVersion.Tls12;
                case HttpsSecurityProtocolType.Tls12Plus:
                    return SslVersion.Tls12Plus;
                case HttpsSecurityProtocolType.Tls13:
                    return SslVersion.Tls13;
                default:
                    throw new ArgumentOutOfRangeException("secProt");
            }
        }

        public static void SetSsl(HttpRequestInfo httpRequestInfo, HttpsSecurityProtocolType sslVer)
        {
            // Relies on the enum's numeric order: values from TlsPlus upward switch the request to
            // the third-party request path with the matching SslVersion and cookies turned off,
            // while lower values leave the request untouched.
            if (sslVer >= HttpsSecurityProtocolType.TlsPlus)
            {
                httpRequestInfo.UseThirdPartyWebRequest = true;
                httpRequestInfo.SslVersion = GetSslVerFromSecurityProt(sslVer);
                httpRequestInfo.AlwaysUseCookies = false;
            }
        }

        /// <summary>
        /// Each placeholder key must match the whole "{COLUMN:Name_LineageId}" pattern with no spaces
        /// inside, e.g. "{COLUMN:Amount_-42}". Every column is typed as a wide string with no length.
        /// </summary>
        public static List<IColumnInfo> GetInputColumnInfoFromPlaceholders(Dictionary<string, string> placeholdersCols)
        {
            List<IColumnInfo> inputCols = new List<IColumnInfo>();

            // Collecting Input column data type & size
            foreach (var item in placeholdersCols)
            {
                // The name group is lazy and stops at the last underscore followed only by digits:
                // "{COLUMN:Order_Id_-42}" gives name "Order_Id" and lineage -42. A key that
                // doesn't match leaves matches empty, and matches[0] then throws
                // ArgumentOutOfRangeException.
                MatchCollection matches = Regex.Matches(item.Key, @"^{COLUMN:(?<COLUMN_NAME>[^ ]+?)_(?<LINEAGE_ID>-?\d+)}$", RegexOptions.CultureInvariant);
                string colName = matches[0].Groups["COLUMN_NAME"].Value;
                string lineageId = matches[0].Groups["LINEAGE_ID"].Value;
                // Only the keys are read; the dictionary values are ignored. A lineage ID outside
                // the Int32 range makes Convert.ToInt32 throw OverflowException.
                inputCols.Add(new ColumnInfoBaseGeneric(colName, SsisDataType.WString, null) { LineageId = Convert.ToInt32(lineageId) });
            }
            return inputCols;
        }

        public static void SetClusterId(Func<string, object> readVariable)
        {
            try
            {
                // A null delegate does nothing, and the cluster ID is set at most once: only if
                // none is set yet and the process runs in an Azure cluster.
                if (readVariable != null)
                {
                    if (!LcMgr.IsAzureClusterIdSet())
                    {
                        if (LcMgr.IsRunningInAzureCluster())
                        {
                            LcMgr.SetAzureClusterId(readVariable);
                        }
                    }

                }
            }
            catch (Exception)
            {
                // Failure to set the cluster id must not break anything
            }
        }

        public static void DeleteOutputColumns(IDTSComponentMetaData100 componentMetaData, IDTSOutput100 outToDel, IDTSDesigntimeComponent100 instance = null)
        {
            // Without a design-time instance one is created from the metadata, so deletions go
            // through the component's own DeleteOutputColumn logic.
            if (instance == null) instance = componentMetaData.Instantiate();

            if (outToDel != null)
            {
                // The columns are copied into a list first because deleting while enumerating
                // OutputColumnCollection would change it mid-loop.
                List<IDTSOutputColumn100> outCols = new List<IDTSOutputColumn100>();
                foreach (IDTSOutputColumn100 col in outToDel.OutputColumnCollection)
                {
                    outCols.Add(col);
                }

                bool isError = outToDel.IsErrorOut;
                foreach (IDTSOutputColumn100 col in outCols)
                {
                    // On an error output the ErrorCode and ErrorColumn columns are kept. Columns
                    // with any SpecialFlags set are also kept, so only plain columns are deleted.
                    if (isError && (col.Name == "ErrorCode" || col.Name == "ErrorColumn")) continue;
                    if (col.SpecialFlags == 0) instance.DeleteOutputColumn(outToDel.ID, col.ID);
                }
            }
        }


        public static void DeleteOutput(IDTSComponentMetaData100 componentMetaData, string outputname, bool throwErrorIfNotFound = false, IDTSDesigntimeComponent100 instance = null)
        {
            if (instance == null) instance = componentMetaData.Instantiate();

            // The output is found by exact, case-sensitive name, and the first match is deleted.
            IDTSOutput100 errorOut = GetOutputByName(componentMetaData, outputname);
            if (errorOut != null)
            {
                instance.DeleteOutput(errorOut.ID);
            }

            // A missing output throws only when throwErrorIfNotFound is true; otherwise the call
            // does nothing.
            if (errorOut == null && throwErrorIfNotFound)
                throw new Exception("Could not find output with given name : " + outputname);
        }

        public static IDTSOutput100 GetOutputByName(IDTSComponentMetaData100 componentMetaData, string outputname)
        {
            IDTSOutput100 output = null;
            foreach (IDTSOutput100 tmp in componentMetaData.OutputCollection)
            {
                // Ordinal comparison; null is returned when no output has this name.
                if (tmp.Name == outputname)
                {
                    output = tmp;
                    break;
                }
            }
            return output;
        }

        public static void LoadCustomProps(IColumnInfo colInfo, IDTSCustomPropertyCollection100 customPropertyCollection)
        {
            if (colInfo == null || customPropertyCollection == null) return;
            foreach (IDTSCustomProperty100 cp in customPropertyCollection)
            {
                // Every custom property is copied into colInfo.Properties under its own name,
                // whatever it is, before the flag names are checked.
                colInfo.Properties.Add(cp.Name, new ColumnPropInfoBase(cp.Name, cp.Value));
                var dbColInfo = colInfo as DbColumnInfo;
                if (dbColInfo != null)
                {
                    // A flag is only ever set to true here; a false or missing property leaves the
                    // DbColumnInfo value as it was.
                    if (cp.Name == "DbIsKey")
                        if (Convert.ToBoolean(cp.Value)) dbColInfo.IsKey = true;
                    if (cp.Name == "DbIsIdentity")
                        if (Convert.ToBoolean(cp.Value)) dbColInfo.IsIdentity = true;
                    if (cp.Name == "SqlExcludeFromRowCompare")
                        if (Convert.ToBoolean(cp.Value)) dbColInfo.ExcludeFromRowCompare = true;

                }
            }
        }

        public static void DeleteCustomProperty(IDTSComponentMetaData100 componentMetaData, string propName, bool throwErrorIfNotFound)
        {
            // The property is looked up by name in the component-level collection, not in any
            // input or output.
            IDTSCustomProperty100 customProp = GetCustPropFromCollection(componentMetaData.CustomPropertyCollection, propName);
            if (customProp == null)
            {
                if (throwErrorIfNotFound)
                    throw new Exception("Could not find custom property in Component Metadata Custom Property collection named : " + propName);

                return;
            }
            // Removal is by ID, so the property found above is the one deleted.
            componentMetaData.CustomPropertyCollection.RemoveObjectByID(customProp.ID);
        }

        public static DbEngineType GetDBEngineType(string type)
        {
            // The exact strings "OLEDB", "ODBC" and the PostgreSQL and Redshift connection types are
            // matched case-sensitively. Other strings are passed on to the ADO.NET check, and
            // anything else gives Unknown.
            if (type == ConnectionManager.PostgreSqlConnectionManager.Consts.CONNECTIONTYPE)
                return DbEngineType.PostgreSql;
            else if (type == ConnectionManager.AmazonRedshiftConnectionManager.Consts.CONNECTIONTYPE)
                return DbEngineType.Redshift;
            else if (type == "OLEDB")
                return DbEngineType.MsSql_OleDb;
            else if (type == "ODBC")
                return DbEngineType.MsSql_Odbc;
            else if (IsAdoNetMsSqlConnection(type))
                return DbEngineType.MsSql_Ado;
            else
                return DbEngineType.Unknown;
        }

        public static bool IsAdoNetMsSqlConnection(string type)
        {
            // The check is case-insensitive and matches substrings, so "System.Data.OracleClient"
            // and "oledb" both match; a null type throws NullReferenceException here.
            string typeIgnoreCase = type.ToUpperInvariant();
            if (typeIgnoreCase.Contains("ORACLE") || typeIgnoreCase.Contains("MYSQL") || typeIgnoreCase.Contains("OLEDB"))
                return true;
            return false;
        }
    }
}
