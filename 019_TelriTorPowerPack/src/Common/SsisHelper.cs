/*
 * Static helpers for SSIS pipeline component metadata. They keep a component input's external
 * metadata columns in step with a list of column descriptions, prune input columns, output
 * columns, outputs and custom properties, and look items up by name. They also convert an HTTPS
 * protocol choice into request settings, parse input-column placeholders and classify connection
 * types. PopulateInputColumns is the main path: it reconciles external columns by name, writes
 * key, identity and compare flags as custom properties, and then drops input columns left without
 * an external column. LoadCustomProps reads those flag properties back onto column objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Common.Web;

namespace TelriTor.PowerPack.Common
{
    public static partial class SsisHelper
    {
        /// <summary>
        /// For every column of the virtual input, looks for a mapping whose Source has the same
        /// lineage ID. A column with no match gets usage type UT_IGNORED, which leaves it out of
        /// the input. Mappings with a null Source never count as a match.
        /// </summary>
        private static void IgnoreUnmappedInputColumns(List<IColumnMappingInfo> mappings, IDTSDesigntimeComponent100 designTimeComponent, IDTSInput100 input, IDTSVirtualInput100 virtualInput)
        {
            // The virtual columns are copied to a list first, so the usage changes made inside the
            // loop work on a fixed set.
            foreach (IDTSVirtualInputColumn100 vInputCol in virtualInput.VirtualInputColumnCollection.Cast<IDTSVirtualInputColumn100>().ToList())
            {
                bool isMapped = false;
                foreach (var mapping in mappings)
                {
                    if (mapping.Source != null)
                        if (mapping.Source.LineageId == vInputCol.LineageID)// Match by Source lineage
                        {
                            isMapped = true;
                            break;
                        }
                }

                if (!isMapped) //If Source is not mapped then ignore column
                {
                    IDTSInputColumn100 inputCol = designTimeComponent.SetUsageType(input.ID, virtualInput, vInputCol.LineageID, DTSUsageType.UT_IGNORED); //Make sure we Match with LineageID and not Name
                }
            }
        }

        /// <summary>
        /// Builds one text line per column of the first input only, listing name, IDs, lineage,
        /// mapped column, usage, data type and length.
        /// </summary>
        public static string GetInputDebugString(IDTSComponentMetaData100 meta)
        {
            StringBuilder sb = new StringBuilder();
            foreach (IDTSInputColumn100 inputColumn in meta.InputCollection[0].InputColumnCollection)
            {
                sb.AppendFormat(@"InputCol: [{0}]", inputColumn.Name);
                sb.AppendFormat(@",ID:[{0}]", inputColumn.ID);
                sb.AppendFormat(@",ExtColID:[{0}]", inputColumn.ExternalMetadataColumnID);
                sb.AppendFormat(@",LID:[{0}]", inputColumn.LineageID);
                sb.AppendFormat(@",MappedColID:[{0}]", GetMappedColumnId(inputColumn));
                sb.AppendFormat(@",UsageType:[{0}]", inputColumn.UsageType);
                sb.AppendFormat(@",Type:[{0}]", inputColumn.DataType);
                sb.AppendFormat(@",Length:[{0}]", inputColumn.Length);
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reconciles the input's external metadata columns with the given column list. With
        /// reload, every existing external column is dropped, so all of them are rebuilt. The
        /// comparer chosen by ignoreCaseForCurrentLookup governs every name lookup below.
        /// </summary>
        public static void PopulateInputColumns(IDTSInput100 input, List<IColumnInfo> columns, bool reload = false, bool removeUnmapped = true, bool useCustomProps = false, bool ignoreCaseForCurrentLookup = false)
        {
            var dic = input.ExternalMetadataColumnCollection;

            if (reload)
                dic.RemoveAll();

            List<IDTSExternalMetadataColumn100> deleteList = new List<IDTSExternalMetadataColumn100>();

            var comparisonType = ignoreCaseForCurrentLookup ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
            var dicExtCols = new Dictionary<string, IDTSExternalMetadataColumn100>(comparisonType);
            // Indexes existing external columns by name. In ordinal mode a repeated name makes Add
            // throw. In ignore-case mode, names that differ only by case go through AddOrUpdate
            // instead of throwing. Unnamed columns are only queued here and deleted after the
            // sync.
            foreach (IDTSExternalMetadataColumn100 extCol in dic)
            {
                if (!string.IsNullOrEmpty(extCol.Name))
                {
                    if (ignoreCaseForCurrentLookup)
                        DataHelper.AddOrUpdate(dicExtCols, extCol.Name, extCol);
                    else
                        dicExtCols.Add(extCol.Name, extCol);
                }
                else
                {
                    deleteList.Add(extCol); //If External column is empty then Add to delete List
                }
            }

            // ToDictionary throws if two columns share a Name under the chosen comparer.
            var dicCols = columns.ToDictionary(c => c.Name, comparisonType);

            foreach (IColumnInfo colInfo in columns)
            {
                DbColumnInfo dbColInfo = colInfo as DbColumnInfo;

                // The lookup uses the external name (or the default name). The removal check below
                // keeps an existing external column matching either this name or colInfo.Name.
                var extColName = colInfo.GetExternalOrDefaultColumnName();

                IDTSExternalMetadataColumn100 newOrExistingExtCol = null;
                // An existing external column with the external (or default) name is reused.
                // Otherwise a new one is created. Newly created columns are not added to
                // dicExtCols, so the removal pass below never considers them.
                if (dicExtCols.ContainsKey(extColName))
                {
                    newOrExistingExtCol = dicExtCols[extColName];
                    //existing
                }
                else
                {
                    newOrExistingExtCol = dic.New();
                    newOrExistingExtCol.Name = extColName;
                }

                SetDataTypeForExternalColumn(newOrExistingExtCol, colInfo, useCustomProps);

                // For database columns, the external column's ID is written back onto the column
                // object. Each flag then becomes a custom property that is present with value
                // true, or absent.
                if (dbColInfo != null)
                {
                    ((ColumnInfoBaseGeneric)dbColInfo).Id = newOrExistingExtCol.ID;

                    SetOrRemoveFlagProperty(newOrExistingExtCol.CustomPropertyCollection, "IsKey", "IsKeyInfo", dbColInfo.IsKey);
                    SetOrRemoveFlagProperty(newOrExistingExtCol.CustomPropertyCollection, "IsIdentity", "IsIdentityInfo", dbColInfo.IsIdentity);
                    SetOrRemoveFlagProperty(newOrExistingExtCol.CustomPropertyCollection, "ExcludeFromRowCompare", "ExcludeCompareInfo", dbColInfo.ExcludeFromRowCompare);
                }
            }

            // An existing external column survives if its name matches any column's Name or any
            // column's external name. Example: a column named CustId with external name CUST_ID is
            // looked up as CUST_ID, yet an existing external column called CustId is also kept,
            // because dicCols holds CustId.
            foreach (var existingExtCol in dicExtCols)
            {
                if (!dicCols.ContainsKey(existingExtCol.Key) && !columns.Any(c => comparisonType.Equals(c.GetExternalOrDefaultColumnName(), existingExtCol.Key)))
                {
                    dic.RemoveObjectByID(existingExtCol.Value.ID);
                }
            }

            foreach (IDTSExternalMetadataColumn100 ext in deleteList)
            {
                dic.RemoveObjectByID(ext.ID);
            }

            // The ID set is rebuilt after all additions and removals. Any input column whose
            // ExternalMetadataColumnID is not in it is removed, including columns never linked to
            // an external column.
            if (removeUnmapped)
            {
                Dictionary<int, IDTSExternalMetadataColumn100> dicAfterChange = input.ExternalMetadataColumnCollection.Cast<IDTSExternalMetadataColumn100>().ToDictionary(r => r.ID);

                //- Remove any input column that does not have an external column
                List<IDTSInputColumn100> removeInputList = new List<IDTSInputColumn100>();
                // Matches are collected first and removed in a second loop, so the collection is
                // not changed while it is being enumerated.
                foreach (IDTSInputColumn100 inCol in input.InputColumnCollection)
                {
                    if (dicAfterChange.ContainsKey(inCol.ExternalMetadataColumnID)) continue;
                    removeInputList.Add(inCol);
                }

                foreach (IDTSInputColumn100 inCol in removeInputList)
                {
                    input.InputColumnCollection.RemoveObjectByID(inCol.ID);
                }
            }
        }

        /// <summary>
        /// A set flag is stored as a property with Value true on whatever
        /// CreateCustomPropertyInCollection returns. A cleared flag is stored by removing the
        /// property, so LoadCustomProps then reads it as not set.
        /// </summary>
        private static void SetOrRemoveFlagProperty(IDTSCustomPropertyCollection100 propCollection, string propName, string propDescription, bool isSet)
        {
            if (isSet)
            {
                SsisHelper.CreateCustomPropertyInCollection(propCollection, propName, propDescription, true, "", true).Value = true;
            }
            else
                SsisHelper.RemoveCustomProperty(propCollection, propName);
        }

        /// <summary>
        /// A null collection or name, or a property that isn't found, leaves the collection
        /// unchanged.
        /// </summary>
        private static void RemoveCustomProperty(IDTSCustomPropertyCollection100 propCollection, string propName)
        {
            if (propCollection == null || propName == null)
                return;

            IDTSCustomProperty100 prop = SsisHelper.GetCustPropFromCollection(propCollection, propName);

            if (prop != null)
            {
                propCollection.RemoveObjectByID(prop.ID);
            }
        }

        /// <summary>
        /// Works on the first input only, and returns when there is none. It removes every input
        /// column linked to an external column (ExternalMetadataColumnID greater than zero).
        /// Unlinked columns stay.
        /// </summary>
        public static void RemoveUnusedInputColumns(IDTSComponentMetaData100 meta)
        {
            if (meta.InputCollection.Count <= 0)
                return;

            IDTSInput100 input = meta.InputCollection[0];

            //--Remove Unused Columns
            List<IDTSInputColumn100> deleteList = new List<IDTSInputColumn100>();

            foreach (IDTSInputColumn100 col in input.InputColumnCollection)
            {
                if (col.ExternalMetadataColumnID > 0)
                {
                    deleteList.Add(col);
                }
            }

            foreach (IDTSInputColumn100 delCol in deleteList)
            {
                input.InputColumnCollection.RemoveObjectByID(delCol.ID);
            }
        }

        /// <summary>
        /// Exact, case-sensitive name match that returns the first hit. When nothing is found it
        /// returns null, or throws when throwErrIfNotfound is set.
        /// </summary>
        public static IDTSExternalMetadataColumn100 GetExternalColumnByName(IDTSInput100 input, string extColName, bool throwErrIfNotfound = false)
        {
            foreach (IDTSExternalMetadataColumn100 extCol in input.ExternalMetadataColumnCollection)
            {
                if (extCol.Name == extColName)
                {
                    return extCol;
                }
            }

            if (throwErrIfNotfound)
                throw new Exception(string.Format("Column '{0}' does not exists in target table. Please select valid column name from Target Object or enable 'Refresh Table Meta Data' if its new column.", extColName));

            return null;
        }

        /// <summary>
        /// Maps each listed protocol value to the SslVersion member of the same name. Any other
        /// value throws ArgumentOutOfRangeException.
        /// </summary>
        internal static SslVersion ToSslVersion(HttpsSecurityProtocolType protocolType)
        {
            switch (protocolType)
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
                    throw new ArgumentOutOfRangeException("httpsSecProtocol");
            }
        }

        public static void SetSsl(HttpRequestInfo httpRequestInfo, HttpsSecurityProtocolType sslVer)
        {
            // Relies on the enum's numeric order: only values at or above TlsPlus switch the
            // request to the third-party web request with that SSL version and cookies turned off.
            // Lower values leave the request unchanged.
            if (sslVer >= HttpsSecurityProtocolType.TlsPlus)
            {
                httpRequestInfo.UseThirdPartyWebRequest = true;
                httpRequestInfo.SslVersion = ToSslVersion(sslVer);
                httpRequestInfo.AlwaysUseCookies = false;
            }
        }

        /// <summary>
        /// Each key must have the whole form #{InputColumn[name_lineage]}. The lazy name group
        /// stops at the first underscore that is followed by an optional minus sign, digits and the
        /// closing ]}. For example, a key with Order_Id_-42 inside the brackets gives the name
        /// Order_Id and lineage -42. A key that doesn't match leaves matches empty, so indexing
        /// matches[0] throws. The data type is always Unknown.
        /// </summary>
        public static List<IColumnInfo> GetInputColumnInfoFromPlaceholders(Dictionary<string, string> placeholdersCols)
        {
            List<IColumnInfo> inputCols = new List<IColumnInfo>();

            foreach (var varCol in placeholdersCols)
            {
                MatchCollection matches = Regex.Matches(varCol.Key, "^#{InputColumn\\[(?<colName>.*?)_(?<lineageID>-?\\d+)\\]}$", RegexOptions.CultureInvariant);
                var colName = matches[0].Groups["colName"].Value;

                var lineageID = matches[0].Groups["lineageID"].Value;

                inputCols.Add(new ColumnInfoBaseGeneric(colName, SsisDataType.Unknown, null) { LineageId = Convert.ToInt32(lineageID) });
            }

            return inputCols;
        }

        /// <summary>
        /// Sets the global cluster ID only when a reader is supplied, no ID is set yet and the
        /// process runs in an Azure cluster. Any exception is ignored, so calling this never stops
        /// the caller.
        /// </summary>
        public static void SetClusterId(Func<string, object> readVariable)
        {
            try
            {
                if (readVariable != null)
                {
                    if (!LcMgr.IsAzureClusterIdSet()) // Set global cluster ID (for Telemetry)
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
                //--Swallow exception 
            }
        }

        /// <summary>
        /// Creates a design-time instance from the metadata when none is passed in. Deletion goes
        /// through that instance rather than the collection directly.
        /// </summary>
        public static void DeleteOutputColumns(IDTSComponentMetaData100 componentMetaData, IDTSOutput100 outToDel, IDTSDesigntimeComponent100 instance = null)
        {
            if (instance == null)
                instance = componentMetaData.Instantiate();

            if (outToDel != null)
            {
                // The columns are copied to a list first, so deleting through the instance doesn't
                // change the collection being iterated.
                List<IDTSOutputColumn100> outColList = new List<IDTSOutputColumn100>();
                foreach (IDTSOutputColumn100 outCol in outToDel.OutputColumnCollection)
                {
                    outColList.Add(outCol);
                }

                var isErrorOut = outToDel.IsErrorOut;

                foreach (IDTSOutputColumn100 col in outColList)
                {
                    // On an error output, the ErrorCode and ErrorColumn columns are skipped. In
                    // any output, a column with non-zero SpecialFlags is kept.
                    if (isErrorOut)//Error Out cannot lose these columns
                    {
                        if (col.Name == @"ErrorCode")
                            continue;
                        if (col.Name == @"ErrorColumn")
                            continue;
                    }
                    if (col.SpecialFlags == 0)
                        instance.DeleteOutputColumn(outToDel.ID, col.ID);
                }
            }
        }

        /// <summary>
        /// Finds the output by exact name and deletes it through the design-time instance. A
        /// missing output is ignored unless throwErrorIfNotFound is set.
        /// </summary>
        public static void DeleteOutput(IDTSComponentMetaData100 componentMetaData, string outputname, bool throwErrorIfNotFound = false, IDTSDesigntimeComponent100 instance = null)
        {
            if (instance == null)
                instance = componentMetaData.Instantiate();

            IDTSOutput100 outToDel = GetOutputByName(componentMetaData, outputname);

            if (outToDel != null)
            {
                instance.DeleteOutput(outToDel.ID);
            }
            else if (throwErrorIfNotFound)
                throw new Exception(@"Output not found" + outputname);
        }

        /// <summary>
        /// Case-sensitive exact match that returns the first output with the name, or null.
        /// </summary>
        public static IDTSOutput100 GetOutputByName(IDTSComponentMetaData100 componentMetaData, string outputname)
        {
            IDTSOutput100 outToDel=null;
            foreach (object item in componentMetaData.OutputCollection)
            {
                var iop = (IDTSOutput100)item;

                if (iop.Name == outputname)
                {
                    outToDel = iop;
                    break;
                }
            }

            return outToDel;
        }

        /// <summary>
        /// Copies every custom property into colInfo.Properties. For database columns, the IsKey,
        /// IsIdentity and ExcludeFromRowCompare properties also set the matching flag when the
        /// value converts to true. Flags are only ever set here, never cleared, so a column object
        /// that already has a flag keeps it.
        /// </summary>
        public static void LoadCustomProps(IColumnInfo colInfo, IDTSCustomPropertyCollection100 customPropertyCollection)
        {
            if (colInfo == null || customPropertyCollection == null)
                return;

            foreach (IDTSCustomProperty100 belli in customPropertyCollection)
            {
                colInfo.Properties.Add(belli.Name, new ColumnPropInfoBase(belli.Name, belli.Value));

                DbColumnInfo dbInfo = colInfo as DbColumnInfo;
                if (dbInfo != null)
                {
                    if (belli.Name == "IsKey" && Convert.ToBoolean(belli.Value))
                    {
                        dbInfo.IsKey = true;
                    }
                    else if (belli.Name == "IsIdentity" && Convert.ToBoolean(belli.Value))
                    {
                        dbInfo.IsIdentity = true;
                    }
                    else if (belli.Name == "ExcludeFromRowCompare" && Convert.ToBoolean(belli.Value))
                    {
                        dbInfo.ExcludeFromRowCompare = true;
                    }
                }
            }
        }

        /// <summary>
        /// Looks only in the component-level custom properties. A missing property throws only when
        /// throwErrorIfNotFound is set, and is otherwise ignored.
        /// </summary>
        public static void DeleteCustomProperty(IDTSComponentMetaData100 componentMetaData, string propName, bool throwErrorIfNotFound)
        {
            IDTSCustomProperty100 prop = GetCustPropFromCollection(componentMetaData.CustomPropertyCollection, propName);

            if (prop == null)
            {
                if (throwErrorIfNotFound)
                    throw new Exception("Property not found to delete=" + propName);
                return;
            }

            componentMetaData.CustomPropertyCollection.RemoveObjectByID(prop.ID);
        }

        /// <summary>
        /// OLE DB and ODBC are matched by exact equality with the connection type constants and
        /// take priority. Other types go through the substring test, and anything left over counts
        /// as ADO.NET.
        /// </summary>
        public static DbEngineType GetDBEngineType(string type)
        {
            if (type==OleDbConn.ConnectionType)
                return DbEngineType.OleDb;
            if (type == OdbcConn.ConnectionType)
                return DbEngineType.Odbc;
            if (IsAdoNetMsSqlConnection(type))
                return DbEngineType.MsSql;
            return DbEngineType.AdoNet;
        }

        public static bool IsAdoNetMsSqlConnection(string type)
        {
            // Upper-casing makes the substring test case-insensitive. A null type throws here.
            var typeUC = type.ToUpperInvariant();
            if (typeUC.Contains("SQLNCLI") || typeUC.Contains("SQLOLEDB") || typeUC.Contains("OLEDB10"))
                return true;
            return false;
        }
    }
}
