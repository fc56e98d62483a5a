/*
 * Static helpers for the design-time setup of an SSIS pipeline component's first input. They
 * choose which upstream columns the input uses, create and prune its external metadata columns
 * from column descriptions, and link input columns to those external columns. SaveMappings is the
 * main path: it marks every unmapped upstream column ignored, rebuilds the external columns
 * through PopulateInputColumns, and then marks each mapped source read-only and points it at its
 * target. The file also maps HTTPS protocol choices onto process-wide or per-request settings, and
 * turns package placeholder keys into column descriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;

namespace TelriTor.PowerPack.Common {
    public static partial class SsisHelper {
        /// <summary>
        /// Writes the process-wide ServicePointManager.SecurityProtocol, so the choice applies to
        /// every later connection in the AppDomain, not just one request.
        /// </summary>
        private static void SetSsl(HttpsSecurityProtocolType sslVer, bool outOfBrowserSupportEnabledProperty) {
            switch (sslVer) {
                case HttpsSecurityProtocolType.Default:
                    // Both branches of each flag test assign the same protocol set, so the flag
                    // does not change the result.
                    if (outOfBrowserSupportEnabledProperty) ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
                    else ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
                    break;
                case HttpsSecurityProtocolType.Ssl3:
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
                    break;
                case HttpsSecurityProtocolType.Ssl3Plus:
                    if (outOfBrowserSupportEnabledProperty) ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    else ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    break;
                case HttpsSecurityProtocolType.Tls:
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
                    break;
                case HttpsSecurityProtocolType.TlsPlus:
                    if (outOfBrowserSupportEnabledProperty) ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    else ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    break;
                case HttpsSecurityProtocolType.Tls11:
                    if (outOfBrowserSupportEnabledProperty) ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11;
                    else ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11;
                    break;
                case HttpsSecurityProtocolType.Tls11Plus:
                    if (outOfBrowserSupportEnabledProperty) ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    else ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    break;
                // All three choices resolve to TLS 1.2 alone, with no TLS 1.3 flag set.
                case HttpsSecurityProtocolType.Tls12:
                case HttpsSecurityProtocolType.Tls12Plus:
                case HttpsSecurityProtocolType.Tls13:
                    if (outOfBrowserSupportEnabledProperty) ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    else ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    break;

                // Any enum value without a case, such as an undeclared numeric cast, stops here
                // with NotSupportedException.
                default:
                    throw new NotSupportedException("Invalid or not supported SSL version = " + sslVer.ToString());
            }
        }
        /// <summary>
        /// Sets the usage type of the upstream column(s) whose name equals `name` exactly (ordinal,
        /// case-sensitive). An empty or null name does nothing at all, not even the clearAll
        /// removal.
        /// </summary>
        public static void SetUsageTypeByName(IDTSInput100 input, DTSUsageType dtsUsageType, string name, bool clearAll, Dictionary<string, object> customProps =null) {
            if (!string.IsNullOrEmpty(name)) {

                // Clearing drops every currently selected input column first, so afterwards only
                // the named column stays in use.
                if (clearAll)
                    input.InputColumnCollection.RemoveAll();

                IDTSVirtualInput100 vInput = input.GetVirtualInput();
                foreach (IDTSVirtualInputColumn100 vColumn in vInput.VirtualInputColumnCollection) {
                    // Every virtual column with this name is handled, not just the first.
                    if (vColumn.Name == name) {
                        // Columns whose usage is already UT_READONLY are left as they are, and no
                        // custom properties are added to them.
                        if (vColumn.UsageType != DTSUsageType.UT_READONLY) {
                            vInput.SetUsageType(vColumn.LineageID, dtsUsageType);

                            // The input column only exists after SetUsageType, so it is looked up
                            // by lineage ID here to attach the properties.
                            if (customProps != null && customProps.Count > 0) {
                                IDTSInputColumn100 col = input.InputColumnCollection.GetInputColumnByLineageID(vColumn.LineageID);

                                foreach(var item in customProps){
                                    CreateCustomPropertyInCollection(col.CustomPropertyCollection, item.Key, "", item.Value, "", true);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the usage type either for one upstream column by lineage ID or, when lid is zero or
        /// negative, for all of them.
        /// </summary>
        public static void SetUsageTypeByLineageId(IDTSInput100 input, DTSUsageType dtsUsageType, int lid, bool clearAll, Dictionary<string, object> customProps = null) {

            // The clearAll removal runs in both branches, before any usage type is set.
            if (clearAll)
                input.InputColumnCollection.RemoveAll();

            // With lid <= 0, every virtual column not already read-only gets the usage type and
            // the custom properties. For example, lid 0 with UT_READONLY selects all the
            // non-read-only upstream columns.
            if (lid <= 0) {
                IDTSVirtualInput100 vInput = input.GetVirtualInput();
                foreach (IDTSVirtualInputColumn100 vColumn in vInput.VirtualInputColumnCollection) {
                    if (vColumn.UsageType != DTSUsageType.UT_READONLY) {
                        var inputColumn = vInput.SetUsageType(vColumn.LineageID, dtsUsageType);

                        if (customProps != null)
                        {
                            if (customProps.Count > 0)
                            {
                                IDTSInputColumn100 col = input.InputColumnCollection.GetInputColumnByLineageID(vColumn.LineageID);

                                foreach (var item in customProps)
                                {
                                    CreateCustomPropertyInCollection(col.CustomPropertyCollection, item.Key, "", item.Value, "", true);
                                }

                            }
                        }

                    }
                }
            }
            else
            {
                // The single-column branch applies no custom properties.
                var inputColumn = input.GetVirtualInput().SetUsageType(lid, dtsUsageType);
            }
        }

 


        /// <summary>
        /// Links the input column with lineage inColLineageId to an external metadata column, found
        /// either by ID or, when extColID is zero or negative, by name. Returns true on success;
        /// when no target is found it returns false or throws, depending on throwErrIfNotfound.
        /// </summary>
        public static bool MapInputColumnToExternalColumn(IDTSDesigntimeComponent100 instance, IDTSComponentMetaData100 component,
            int inColLineageId, int extColID, string extColName = "", bool throwErrIfNotfound = true) {

            IDTSInput100 input = component.InputCollection[0];//assumes only one input collection

            IDTSInputColumn100 digitalColumn = input.InputColumnCollection.GetInputColumnByLineageID(inColLineageId);

            // A non-positive ID means the caller passed no ID, so the exact-name lookup supplies
            // one. An unmatched name leaves the value unchanged.
            if (extColID <= 0) {
                IDTSExternalMetadataColumn100 extmCol = GetExternalColumnByName(input, extColName);
                if (extmCol != null)
                    extColID = extmCol.ID;
            }

            // This holds both when no name matched and when a negative or zero ID came in with no
            // usable name.
            if (extColID <= 0) {
                if (throwErrIfNotfound)
                    throw new Exception("Mapping not found for column");
                return false;
            }

            // The design-time instance performs the link, which sets the input column's
            // ExternalMetadataColumnID.
            var digitalCollection = instance.MapInputColumn(
                input.ID, digitalColumn.ID,
                extColID);

            var newMapColId = digitalColumn.ExternalMetadataColumnID;
            return true;
        }

        /// <summary>
        /// Rebuilds the first input from a mapping list. Each entry pairs an optional upstream
        /// source with a target column. A null source leaves the target unmapped. A target is
        /// linked by its ID when positive, otherwise by its name.
        /// </summary>
        public static void SaveMappings(IDTSComponentMetaData100 metadata, List<IColumnMappingInfo> mappings, bool reloadExtMeta,
            IDTSDesigntimeComponent100 instance) {

            // When no design-time instance is passed, a new one is created from the metadata.
            if (instance == null)
                instance = metadata.Instantiate();

            IDTSInput100 input = metadata.InputCollection[0];
            IDTSVirtualInput100 vInput = input.GetVirtualInput();

            // Runs first, so every upstream column that no mapping uses is set to UT_IGNORED
            // before the external columns are rebuilt.
            RemoveUsageTypeForUnmappedSourceValues(mappings, instance, input, vInput);
            
            // For targets that are DbColumnInfo, PopulateInputColumns writes the external column
            // ID back into the target's Id. The ID branch below then links those targets without a
            // name lookup.
            PopulateInputColumns(input, mappings.Select(m => m.Target).ToList(), reloadExtMeta, true, true, false);
            // Keyed by external column ID. If two input columns point at the same external column,
            // ToDictionary throws.
            var inputCols = input.InputColumnCollection.Cast<IDTSInputColumn100>().Where(d => d.ExternalMetadataColumnID > 0)
                .ToDictionary(d => d.ExternalMetadataColumnID);

            Dictionary<string, IDTSExternalMetadataColumn100> externalCols = new Dictionary<string, IDTSExternalMetadataColumn100>();
            // Dictionary.Add throws on a duplicate name, and that is reported with the column name
            // and the count processed so far, e.g. "3/10".
            foreach (IDTSExternalMetadataColumn100 edmColumn in input.ExternalMetadataColumnCollection) {
                try {
                    externalCols.Add(edmColumn.Name, edmColumn);
                }
                catch (Exception) {
                    throw new Exception("Destination Column List is buggy.Problem found during processing. Column name=" + edmColumn.Name + " : Item>>" + (externalCols.Count + "/"
                                                                                                                                            + input.ExternalMetadataColumnCollection.Count));
                }
            }
            

            foreach (IColumnMappingInfo ci in mappings) {

                // An unmapped target: if an input column is currently linked to it, that column is
                // set to UT_IGNORED.
                if (ci.Source == null) {
                    if (inputCols.ContainsKey(ci.Target.Id)) {
                        instance.SetUsageType(input.ID, vInput, inputCols[ci.Target.Id].LineageID, DTSUsageType.UT_IGNORED);
                    }
                    continue;
                }

                // Selects the source column as read-only and returns the input column to link.
                IDTSInputColumn100 srcCol = instance.SetUsageType(input.ID, vInput,
                    ci.Source.LineageId, DTSUsageType.UT_READONLY);

                // A positive target ID is trusted as an existing external column ID.
                if (ci.Target.Id > 0) {
                    srcCol.ExternalMetadataColumnID = ci.Target.Id;
                    continue;
                }

                // Name lookup is exact and case-sensitive, and an unknown name aborts the whole
                // save.
                if (externalCols.ContainsKey(ci.Target.Name))
                    srcCol.ExternalMetadataColumnID = externalCols[ci.Target.Name].ID;
                else {

                    throw new Exception("Column (" + ci.Target.Name
                                                   + ") Not found in list of External Metadata List. Please use valid column name");
                }

            }
        }

        /// <summary>
        /// Sets UT_IGNORED on every virtual column whose lineage ID is not the source of any
        /// mapping.
        /// </summary>
        private static void RemoveUsageTypeForUnmappedSourceValues(List<IColumnMappingInfo> mappings, IDTSDesigntimeComponent100 instance, IDTSInput100 input,
            IDTSVirtualInput100 vInput) {
            // The collection is copied to a list before iterating, because SetUsageType changes
            // the input while the loop runs.
            foreach (IDTSVirtualInputColumn100 vColumn in vInput.VirtualInputColumnCollection.Cast<IDTSVirtualInputColumn100>().ToList()) {
                bool matchFound = false;
                foreach (IColumnMappingInfo ci in mappings) {

                    // Mappings without a source cannot claim any upstream column.
                    if (ci.Source == null) continue;

                    if (ci.Source.LineageId == vColumn.LineageID) {
                        matchFound = true;
                        break;
                    }
                }
                
                if (!matchFound) {
                    instance.SetUsageType(input.ID, vInput, vColumn.LineageID, DTSUsageType.UT_IGNORED);
                }
            }
        }

        /// <summary>
        /// Builds one text line per input column of the first input, listing IDs, external link,
        /// lineage, mapped column ID, usage, data type and length.
        /// </summary>
        public static string GetInputDebugString(IDTSComponentMetaData100 meta) {
            StringBuilder sb = new StringBuilder();
            foreach (IDTSInputColumn100 col in meta.InputCollection[0].InputColumnCollection) {
                sb.AppendFormat("Name:{0}", col.Name);
                sb.AppendFormat(", Id:{0}", col.ID);
                sb.AppendFormat(", ExtId:{0}", col.ExternalMetadataColumnID);
                sb.AppendFormat(", Linage:{0}", col.LineageID);
                sb.AppendFormat(", MappedColId:{0}", GetMappedColumnId(col));
                sb.AppendFormat(", Usage:{0}", col.UsageType);
                sb.AppendFormat(", DataType:{0}", col.DataType);
                sb.AppendFormat(", Length:{0}", col.Length);
                sb.AppendLine();
            }
            return sb.ToString();
        }




        /// <summary>
        /// Makes the input's external metadata columns match `columns`. Existing columns are reused
        /// by name, missing ones are created, and columns not in the list are removed. Key,
        /// identity and row-compare flags are stored as custom properties for DbColumnInfo entries.
        /// When removeUnmapped is set, input columns left without an external column are deleted.
        /// </summary>
        public static void PopulateInputColumns(IDTSInput100 input, List<IColumnInfo> columns, bool reload = false 
             , bool removeUnmapped = true
            , bool useCustomProps = false
            ,bool ignoreCaseForCurrentLookup = false
           ) {
            IDTSExternalMetadataColumnCollection100 externalCol = input.ExternalMetadataColumnCollection;

            // With reload, all existing external columns are dropped first, so every column is
            // created again and gets a new ID.
            if (reload)
                externalCol.RemoveAll();
            List<IDTSExternalMetadataColumn100> colWitoutName = new List<IDTSExternalMetadataColumn100>();

            // Applies to both the existing-name index and the requested-name index, so matching
            // and cleanup use the same case rule.
            var stringComparer = ignoreCaseForCurrentLookup ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;

            Dictionary<string, IDTSExternalMetadataColumn100> existingColumns =
                new Dictionary<string, IDTSExternalMetadataColumn100>(stringComparer);

            // External columns with an empty or null name can't be matched by name and are removed
            // later.
            foreach (IDTSExternalMetadataColumn100 edmColumn in externalCol) {
                if (!string.IsNullOrEmpty(edmColumn.Name)) {
                    if (ignoreCaseForCurrentLookup) {
                        // With case-insensitive lookup, names such as "Id" and "ID" collide, and
                        // AddOrUpdate keeps one entry instead of throwing.
                        existingColumns.AddOrUpdate(edmColumn.Name, edmColumn);
                    }
                    else {
                        // With ordinal lookup, two existing columns with the same name make Add
                        // throw ArgumentException.
                        existingColumns.Add(edmColumn.Name, edmColumn);
                    }
                }
                else
                    colWitoutName.Add(edmColumn);
            }


            // Duplicate external names in `columns` make ToDictionary throw before anything is
            // changed.
            var columnsSsisNames = columns.ToDictionary(d => d.GetExternalOrDefaultColumnName(), stringComparer);

            foreach (IColumnInfo ci in columns) {

                var externalNameCi = ci.GetExternalOrDefaultColumnName();

                DbColumnInfo dbci = ci as DbColumnInfo;
                IDTSExternalMetadataColumn100 col = null;
                // Reusing the existing column keeps its ID, so links from input columns to it
                // survive.
                if (existingColumns.ContainsKey(externalNameCi)) {
                    col = existingColumns[externalNameCi];
                }
                else {
                    col = externalCol.New();
                    col.Name = externalNameCi;
                }
                // Data type settings are applied to reused columns too, not only to new ones.
                SetDataTypeForExternalColumn(col, ci, useCustomProps);

                if (dbci != null) {
                    //Keep column Id for other steps - Insert,Update,Delete Behaviors etc..
                    dbci.Id = col.ID;
                    // Each flag is stored as a property only when true and removed when false, so
                    // an absent property means false.
                    CreateCustomPropertyInCollection(col.CustomPropertyCollection, Constants.CP_SSIS_PK, null,
                        dbci.IsKey);
                    CreateCustomPropertyInCollection(col.CustomPropertyCollection, Constants.CP_SSIS_IDENTITY, null,
                        dbci.IsIdentity);
                    CreateCustomPropertyInCollection(col.CustomPropertyCollection, Constants.CP_SSIS_EXCLUDE_ROWCOMPARE, null,
                        dbci.ExcludeFromRowCompare);
                }
            }

            //Cleanup Columns
            foreach (var item in existingColumns) {
                // Existing columns whose name is not requested are removed. Columns created in
                // this call are not in existingColumns, so they are never removed here.
                if (!columnsSsisNames.ContainsKey(item.Key)) {
                    externalCol.RemoveObjectByID(item.Value.ID);
                }
            }

            // All columns without a name are removed.
            foreach (IDTSExternalMetadataColumn100 edmColumn in colWitoutName) {
                externalCol.RemoveObjectByID(edmColumn.ID);
            }


            // Input columns are checked against the external columns that remain after cleanup.
            if (removeUnmapped) {
                var mappedCols =
                    input.ExternalMetadataColumnCollection.Cast<IDTSExternalMetadataColumn100>().ToDictionary(d => d.ID);
                List<IDTSInputColumn100> unmappedInputCols = new List<IDTSInputColumn100>();
                foreach (IDTSInputColumn100 inputCol in input.InputColumnCollection) {
                    // An input column with ExternalMetadataColumnID 0 never matches a real column
                    // ID, so it is also treated as unmapped.
                    if (!mappedCols.ContainsKey(inputCol.ExternalMetadataColumnID))
                        unmappedInputCols.Add(inputCol);
                }
                // Columns are removed after the scan, not during the enumeration.
                foreach (IDTSInputColumn100 item in unmappedInputCols) {
                    input.InputColumnCollection.RemoveObjectByID(item.ID);
                }
            }
        }

        /// <summary>
        /// Stores a yes/no flag by presence: true creates the property with value true, false
        /// deletes it.
        /// </summary>
        private static void CreateCustomPropertyInCollection(IDTSCustomPropertyCollection100 propCollection, string propName, 
            string propName2,bool propYesNo) {

            if (propYesNo) {
                // The returned property's Value is assigned true again after the call.
                CreateCustomPropertyInCollection(propCollection, propName, propName2, (object)true, "", true).Value = true;
            }
            else {
                RemoveCustomPropFromCollection(propCollection, propName);
            }
        }
        /// <summary>
        /// Does nothing for a null collection or name, or when no property with that name is found.
        /// Otherwise it deletes by the found property's ID.
        /// </summary>
        private static void RemoveCustomPropFromCollection(IDTSCustomPropertyCollection100 col, string propName) {
            if (col == null || propName == null) return;
            var prop = GetCustPropFromCollection(col, propName);
            if (prop != null)
                col.RemoveObjectByID(prop.ID);
        }



        /// <summary>
        /// Removes from the first input every column that is linked to an external column
        /// (ExternalMetadataColumnID &gt; 0). Unlinked columns and the external metadata collection
        /// stay untouched. A component without inputs is left as it is.
        /// </summary>
        public static void RemoveUnusedInputColumns(IDTSComponentMetaData100 meta) {
            if (meta.InputCollection.Count <= 0) return;

            IDTSInput100 dInput = meta.InputCollection[0];
            var removeList = new List<IDTSInputColumn100>();
            foreach (IDTSInputColumn100 col in dInput.InputColumnCollection) {
                if (col.ExternalMetadataColumnID > 0) //Only remove unused input , not from metadata
                    removeList.Add(col);
            }

            // The removal list is built before deleting, so the collection is not changed while it
            // is enumerated.
            foreach (IDTSInputColumn100 col in removeList) {
                dInput.InputColumnCollection.RemoveObjectByID(col.ID);
            }
        }

        /// <summary>
        /// Linear search with exact, case-sensitive comparison that returns the first match. When
        /// nothing matches it returns null by default, or throws when asked to.
        /// </summary>
        public static IDTSExternalMetadataColumn100 GetExternalColumnByName(IDTSInput100 input, string extColName,
            bool throwErrIfNotfound = false) {
            foreach (IDTSExternalMetadataColumn100 extCol in input.ExternalMetadataColumnCollection) {
                if (extCol.Name == extColName) {
                    return extCol;
                }
            }
            if (throwErrIfNotfound)
                throw new Exception("External Column with name [" + extColName + "] not found!");
            else return null;
        }

        /// <summary>
        /// Maps each HttpsSecurityProtocolType member one-to-one onto the SslVersion member with
        /// the same name, and throws ArgumentOutOfRangeException for any other value.
        /// </summary>
        internal static SslVersion ConvertSslEnums(HttpsSecurityProtocolType tmpSslVer)
        {
            switch (tmpSslVer)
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
                    throw new ArgumentOutOfRangeException("HttpsSecurityProtocolType");
            }
        }

        /// <summary>
        /// Only sets per-request options for choices at or above TlsPlus; lower choices leave
        /// httpRequestInfo unchanged. In that case the request is switched to the third-party web
        /// request, given the converted version, and has always-use-cookies turned off.
        /// </summary>
        public static void SetSsl(HttpRequestInfo httpRequestInfo, HttpsSecurityProtocolType sslVer) {
            // This compares the enum's underlying numbers, so which members pass depends on their
            // declared values.
            if (sslVer >= HttpsSecurityProtocolType.TlsPlus) {
                httpRequestInfo.UseThirdPartyWebRequest = true;
                httpRequestInfo.SslVersion = ConvertSslEnums(sslVer);
                httpRequestInfo.AlwaysUseCookies = false;
            }
        }

        /// <summary>
        /// Turns each placeholder key into a column description holding a name and lineage ID, with
        /// an unknown data type. Values in the dictionary are not read.
        /// </summary>
        public static List<IColumnInfo> GetInputColumnInfoFromPlaceholders(Dictionary<string, string> placeholdersCols) {
            List<IColumnInfo> input = new List<IColumnInfo>();
            foreach (var placeholder in placeholdersCols) {
                // Greedy \w+ also matches underscores, so only the last underscore splits off the
                // number. For example, "[$Package::Ship_City_-42" gives name "Ship_City" and
                // lineage -42.
                var matches = Regex.Matches(placeholder.Key, @"\[\$Package::(?<input>[\w]+)_(?<linageID>[-]?\d+)", RegexOptions.CultureInvariant);

                // A key that does not match the pattern has no matches[0], and the indexer throws.
                var colName = matches[0].Groups["input"].Value;

                // Convert.ToInt32 throws OverflowException when the digits exceed the int range.
                var linageId = matches[0].Groups["linageID"].Value;

                // Ensure correct conversion of LineageId (positive or negative)
                input.Add(new ColumnInfoBaseGeneric(colName, SsisDataType.Unknown) { LineageId = Convert.ToInt32(linageId) });
            }
            return input;
        }

        /// <summary>
        /// Passes the variable reader on so the cluster ID can be set. This happens only when a
        /// reader is given, no ID is set yet, and the process runs in an Azure cluster.
        /// </summary>
        public static void SetClusterId(Func<string, object> readVariable)
        {
            try
            {
                // Exceptions from these checks are caught and discarded, so the caller goes on
                // with no cluster ID set.
                if (readVariable != null && !LcMgr.IsAzureClusterIdSet() && LcMgr.IsRunningInAzureCluster())
                    LcMgr.SetAzureClusterId(readVariable);
            }
            catch (Exception)
            {
            }
        }
    }
}
