/*
 * Keeps a data-flow component's output columns and external metadata columns in step with a list
 * of IColumnInfo descriptions, reads and writes component custom properties, turns SSIS connection
 * managers into IDbConnection objects, and builds XML elements for saving. SaveOutputColumnsEx is
 * the main path. It first rebuilds external metadata through the AddExternalColFromIColumnInfo
 * overloads. It then matches, creates or renames output columns and copies types and properties
 * onto them through the custom property helpers. Last, it removes output columns that nothing
 * claimed. The property helpers all look properties up by name first, so asking for an existing
 * name reuses that property instead of adding a second one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common;

namespace TelriTor.PowerPack.Common
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    public static partial class SsisHelper
    {
        /// <summary>
        /// Runs in three phases. If extColInfoList is given, external metadata is rebuilt from it,
        /// and SavePrompt may leave out manually added external columns that nothing matches. Each
        /// IColumnInfo is then matched to an output column by name, then by Id, or a new column is
        /// created. Finally, output columns that existed on entry but were not claimed are removed,
        /// unless they have a mapped column id above zero and deleteSyncedCol is false.
        /// </summary>
        public static void SaveOutputColumnsEx(IDTSOutput100 output, IEnumerable<IColumnInfo> outColInfoList, IEnumerable<IColumnInfo> extColInfoList = null, Func<string, bool> SavePrompt = null, bool deleteSyncedCol = false)
        {
            // Read before any external column is removed. It decides whether output columns are
            // linked to external metadata in the main loop further down.
            bool hasExtOutput = output.ExternalMetadataColumnCollection.IsUsed;

            // Maps an external column name to the external column created in the refresh phase;
            // the main loop uses it to set each output column's ExternalMetadataColumnID.
            Dictionary<string, IDTSExternalMetadataColumn100> externalCols = new Dictionary<string, IDTSExternalMetadataColumn100>();

            // metaCols is enumerated several times below, so a lazy sequence is turned into a list
            // once; a list that is passed in is used as is.
            IList<IColumnInfo> metaCols = outColInfoList as IList<IColumnInfo>;
            if (metaCols == null)
                metaCols = outColInfoList.ToList();

            // columnUsed starts with every output column name present on entry, set to false; the
            // main loop sets it true when an IColumnInfo claims the column. outLoookup keeps the
            // column object so unclaimed ones can be removed at the end. If two output columns
            // share a name, only the first is tracked.
            Dictionary<string, bool> columnUsed = new Dictionary<string, bool>();
            Dictionary<string, IDTSOutputColumn100> outLoookup = new Dictionary<string, IDTSOutputColumn100>();

            foreach (IDTSOutputColumn100 col in output.OutputColumnCollection)
            {
                if (!columnUsed.ContainsKey(col.Name))
                {
                    columnUsed.Add(col.Name, false);
                    outLoookup.Add(col.Name, col);
                }
            }

            //Refresh
            if (extColInfoList != null)
            {
                // External metadata is rebuilt from scratch from extColInfoList plus any manually
                // added external columns.
                output.ExternalMetadataColumnCollection.RemoveAll();
                Dictionary<string, IColumnInfo> extMetaExtras = new Dictionary<string, IColumnInfo>(); //Add External Meta manually
                IList<IColumnInfo> extMetaCols = extColInfoList as IList<IColumnInfo>;
                if (extMetaCols == null)
                    extMetaCols = (extColInfoList as IList<IColumnInfo>) ?? extColInfoList.ToList();

                string listMissing = "";

                // Collects the manually added external columns whose name no IColumnInfo in
                // metaCols refers to through ExternalColumnName. Each name is taken once, and
                // listMissing gathers "Name (Type), " entries for the prompt text.
                foreach (IColumnInfo extCol in extMetaCols)
                {
                    if (extCol.IsManuallyAdded)
                        //add external meta for columns which were not successful in matching with output meta columns
                        if (!metaCols.Any(col => col.ExternalColumnName == extCol.Name))
                        {
                            if (!extMetaExtras.ContainsKey(extCol.Name))
                            {
                                extMetaExtras.Add(extCol.Name, extCol);
                                listMissing += extCol.Name + " (" + extCol.DataTypeBase.ToString() + "), ";
                            }
                        }
                }

                // While affectData stays true, every external column is recreated. If SavePrompt
                // returns true, the unmatched manually added columns are skipped. The prompt is
                // shown only when at least one such column exists.
                bool affectData = true;

                if (SavePrompt != null)
                {
                    if (extMetaExtras.Count > 0)
                    {
                        if (SavePrompt("Extra unmatched external columns are detected:" + listMissing))
                            affectData = false;
                    }
                }

                // ignoreIColExternVal is true, so each external column takes its name and extra
                // properties from extCol itself. externalCols.Add throws ArgumentException if two
                // entries share a name.
                foreach (var extCol in extMetaCols)
                {
                    if (!affectData)
                    {
                        if (extCol.IsManuallyAdded)
                        {
                            if (extMetaExtras.ContainsKey(extCol.Name))
                            {
                                continue; //Skip adding new external meta
                            }
                        }
                    }

                    IDTSExternalMetadataColumn100 extMeta = AddExternalColFromIColumnInfo(output, extCol, null, true);
                    externalCols.Add(extCol.Name, extMeta);
                }

                // Second pass, for output columns whose ExternalColumn is null or manually added
                // and whose external name has no external column yet. Work happens only when
                // ExternalColumn is non-null. Its type settings are overwritten from the output
                // column, and its properties are reduced to the manually-added flag. Then an
                // external column is created that takes its name from ExternalColumnName.
                foreach (IColumnInfo outCol in metaCols)
                {
                    if (outCol.ExternalColumn == null || outCol.ExternalColumn.IsManuallyAdded)
                    {
                        if (!externalCols.ContainsKey(outCol.ExternalColumnName))
                        {
                            IColumnInfo newExtCol = outCol.ExternalColumn;
                            if (newExtCol != null)
                            {
                                newExtCol.DataTypeBase = outCol.DataTypeBase;
                                newExtCol.Precision = outCol.Precision;
                                newExtCol.Scale = outCol.Scale;
                                newExtCol.Length = outCol.Length;
                                newExtCol.CodePage = outCol.CodePage;
                                newExtCol.Properties.Clear();

                                ColumnPropInfoBase newProp = new ColumnPropInfoBase()
                                {
                                    Description = "Added Manually",
                                    Name = ConfigKeys.CmpPropManuallyAdded,
                                    Value = true
                                };
                                newExtCol.Properties.Add(newProp.Name, newProp);
                                IDTSExternalMetadataColumn100 extMeta = AddExternalColFromIColumnInfo(output, outCol, null, false);
                                externalCols.Add(extMeta.Name, extMeta);
                            }
                        }
                    }
                }
            }
            else
            {
                // Without extColInfoList all external columns are dropped. When hasExtOutput is
                // true, the main loop then creates a fresh external column for each output column.
                output.ExternalMetadataColumnCollection.RemoveAll();
            }

            // Built after the refresh so both lookups reflect the output's current columns, one
            // keyed by name and one by output column ID.
            Dictionary<string, IDTSOutputColumn100> lookup = GetOutputColumnLookup(output);
            Dictionary<int, IDTSOutputColumn100> lookupById = GetOutputColumnLookupByOutputColumnId(output);

            foreach (IColumnInfo col in metaCols)
            {
                try
                {
                    //For SqlServer after metdata update New Column will be added with 'COPY' at the end of its name 
                    //e.g. if we have EMPID column towards end we will have EMPID, EMPID COPY
                    IDTSOutputColumn100 outputColumn = GetOutputColumnFromLookupSafe(lookup, col.Name);

                    bool outputColumnFoundById = false;
                    string originalOutputColumnName = "";

                    // Falls back to matching col.Id against output column IDs. Example: an
                    // IColumnInfo "EMPID" with Id 42, while the output holds "EMPID COPY" with ID
                    // 42. The name lookup fails, the ID lookup finds the column, and it is renamed
                    // to "EMPID".
                    if (outputColumn == null)
                    {
                        outputColumn = GetOutputColumnFromLookupSafe(lookupById, col.Id);
                        outputColumnFoundById = outputColumn != null;

                        if (outputColumnFoundById)
                            originalOutputColumnName = outputColumn.Name;
                    }

                    if (outputColumn == null)
                    {
                        outputColumn = output.OutputColumnCollection.New();
                        outputColumn.Name = col.Name;
                    }
                    else if (outputColumnFoundById) //Update for -COPY suffix issue
                    {
                        outputColumn.Name = col.Name;
                    }

                    // columnUsed is keyed by the names present on entry, so a column matched by ID
                    // is marked under its old name ("EMPID COPY" in the example above). A newly
                    // created column's name is added here as true, so the removal loop never
                    // reaches outLoookup for it.
                    if (outputColumnFoundById)
                    {
                        columnUsed[originalOutputColumnName] = true;
                    }
                    else
                    {
                        columnUsed[col.Name] = true;
                    }

                    SetDataTypeForOutputColumn(outputColumn, col);
                    outputColumn.Description = NullToEmpty(col.Description);

                    // The manually-added flag on the output column follows col.IsManuallyAdded: it
                    // is set when true and removed when false.
                    if (col.IsManuallyAdded)
                        CreateOrUpdateProperty(outputColumn.CustomPropertyCollection, ConfigKeys.CmpPropManuallyAdded, "Added Manually", col.IsManuallyAdded);
                    else
                    {
                        IDTSCustomProperty100 prop = GetCustPropFromCollection(outputColumn.CustomPropertyCollection, ConfigKeys.CmpPropManuallyAdded);
                        if (prop != null)
                            outputColumn.CustomPropertyCollection.RemoveObjectByID(prop.ID);
                    }

                    // Every property of the IColumnInfo is created on the output column, or its
                    // value is overwritten if it already exists. Properties present only on the
                    // output column are left in place.
                    foreach ( var prop in col.Properties.Values)
                    {
                        CreateOrUpdateProperty(outputColumn.CustomPropertyCollection, prop.Name, prop.Description, prop.Value);
                    }

                    // Linking happens only if the output used external metadata on entry. Without
                    // extColInfoList, a new external column is created and linked for each output
                    // column. With it, the column is linked by ExternalColumnName, falling back to
                    // col.Name.
                    if (hasExtOutput)
                    {
                        if (extColInfoList == null)
                        {
                            IDTSExternalMetadataColumn100 extColl = AddExternalColFromIColumnInfo(output, col, outputColumn, false);
                        }
                        else
                        {
                            string extCol = col.ExternalColumnName;
                            if (string.IsNullOrEmpty(extCol)) extCol = col.Name;

                            if (externalCols.ContainsKey(extCol))
                            {
                                outputColumn.ExternalMetadataColumnID = externalCols[extCol].ID;
                            }
                            else
                            {
                                //We shuld not come here
                                AddExternalColFromIColumnInfo(output, col, outputColumn, false);
                            }
                        }
                    }
                }
                catch (COMException comEx)
                {
                    string comErrMsg =
                        output.Component.GetErrorDescription(
                            comEx.ErrorCode);

                    throw new Exception(string.Format("Error while saving output column [{0}] (Length:{2}) Type:{1}  {3}",
                        col.Name, col.DataTypeBase.ToString(),col.Length, comErrMsg), comEx);
                }
                catch (Exception ex2)
                {
                    throw new Exception(string.Format("Error while saving output column [{0}] (Length:{2}) Type:{1}  {3}",
                        col.Name, col.DataTypeBase.ToString(),col.Length, ex2.Message), ex2);
                }
            }

            // Changing OutputColumnCollection here is fine because only the columnUsed dictionary
            // is being enumerated, and it is not modified.
            foreach (var kvp in columnUsed)
            {
                bool isColUsed = kvp.Value;
                string columnName = kvp.Key;

                if (!isColUsed)
                {
                    IDTSOutputColumn100 unusedCol = outLoookup[columnName];

                    // Keeps an unclaimed column when it has a mapped column id above zero, unless
                    // deleteSyncedCol forces removal.
                    if (deleteSyncedCol || GetMappedColumnId(unusedCol) <= 0)
                    {
                        output.OutputColumnCollection.RemoveObjectByID(unusedCol.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the collection backwards so that removing by index does not shift entries not yet
        /// visited. Only columns whose manually-added property is true survive; a missing property
        /// counts as false.
        /// </summary>
        private static void RemoveExtCols(IDTSOutput100 output)
        {
            for (int idx = output.ExternalMetadataColumnCollection.Count - 1; idx >= 0; idx--)
            {
                if (!GetPropertyValue(output.ExternalMetadataColumnCollection[idx].CustomPropertyCollection, ConfigKeys.CmpPropManuallyAdded, false))
                    output.ExternalMetadataColumnCollection.RemoveObjectByIndex(idx);
            }
        }

        /// <summary>
        /// Uses the output's own external metadata collection and links outCol to the new column;
        /// no input column is linked.
        /// </summary>
        private static IDTSExternalMetadataColumn100 AddExternalColFromIColumnInfo(IDTSOutput100 output,IColumnInfo columnInfo, IDTSOutputColumn100 outCol, bool ignoreIColExternVal)
        {
            IDTSExternalMetadataColumnCollection100 col = output.ExternalMetadataColumnCollection;

            return AddExternalColFromIColumnInfo(columnInfo, outCol, null, ignoreIColExternVal, col);
        }

        /// <summary>
        /// Works on a bare collection, using the IColumnInfo's own name and properties and linking
        /// no column.
        /// </summary>
        private static IDTSExternalMetadataColumn100 AddExternalColFromIColumnInfo(IColumnInfo columnInfo,
            IDTSExternalMetadataColumnCollection100 extCol)
        {
            return AddExternalColFromIColumnInfo(columnInfo, null, null, true, extCol);
        }

        /// <summary>
        /// With ignoreIColExternVal true, the name and extra properties come from columnInfo
        /// itself; with false, they come from ExternalColumnName and ExternalColumn. Precision,
        /// length, scale and data type always come from columnInfo, never from ExternalColumn.
        /// </summary>
        private static IDTSExternalMetadataColumn100 AddExternalColFromIColumnInfo(IColumnInfo columnInfo, IDTSOutputColumn100 outCol, IDTSInputColumn100 inputCol, bool ignoreIColExternVal, IDTSExternalMetadataColumnCollection100 extCol)
        {
            string extName = columnInfo.ExternalColumnName;
            if (ignoreIColExternVal) extName = columnInfo.Name;

            IColumnInfo extColVals = columnInfo.ExternalColumn;
            if (ignoreIColExternVal) extColVals = columnInfo;

            //Column 'Emp_NM' cannot be mapped to external column 'Emp_NM'. An object with the same name already exists. Rename this object.
            //Hint: This comes when you have -COPY column suffix
            IDTSExternalMetadataColumn100 col = null;
            // New() adds the column to the collection before it is named.
            col = extCol.New();

            // An empty external name falls back to columnInfo.Name.
            if (string.IsNullOrEmpty(extName))
                col.Name = columnInfo.Name;
            else
                col.Name = extName;


            col.Precision = columnInfo.Precision;
            col.Length = columnInfo.Length;


            // A ColumnInfoBase carries an SSIS data type that is used directly; other
            // implementations convert DataTypeBase through ToDtsType.
            if (columnInfo is ColumnInfoBase)
            {
                ColumnInfoBase baseCol = (ColumnInfoBase) columnInfo;
                col.DataType = baseCol.DataType;
            }
            else
            {
                col.DataType = ToDtsType(columnInfo.DataTypeBase);
            }

            col.Scale = columnInfo.Scale;

            // The manually-added flag is copied only when it is true.
            if (columnInfo.IsManuallyAdded)
                CreateOrUpdateProperty(col.CustomPropertyCollection, ConfigKeys.CmpPropManuallyAdded, "Added Manually",
                    columnInfo.IsManuallyAdded);


            // Both links use the new column's ID, which exists once New() has returned.
            if (outCol != null)
                outCol.ExternalMetadataColumnID = col.ID;

            if (inputCol != null)
                inputCol.ExternalMetadataColumnID = col.ID;

            // Returns early when there is nothing to copy.
            if (extColVals == null || extColVals.Properties == null)
                return col;

            if (extColVals.Properties.Count <= 0)
                return col;

            foreach (var kvp in extColVals.Properties)
            {
                var prop = kvp.Value;
                // The manually-added flag was already handled from IsManuallyAdded above, so it is
                // skipped here.
                if (prop.Name == ConfigKeys.CmpPropManuallyAdded) continue;

                // CreateCustomPropertyInCollection leaves an existing property of the same name
                // unchanged, so values already on the column are not overwritten.
                CreateCustomPropertyInCollection(col.CustomPropertyCollection, prop.Name, prop.Description, prop.Value);
            }

            return col;
        }

        /// <summary>
        /// Returns one ListItem for each value that Enum.GetValues gives for DataType, each with
        /// its name and value, and with Tag set from ToDtsTypeGen. Eight common types get fixed
        /// keys 0 to 7, so they come first in that order. num goes up by one for every value and
        /// starts at 101, so the remaining types follow in the order Enum.GetValues returns them.
        /// Example: if the first value is not one of the eight, it gets key 101.
        /// </summary>
        public static List<ListItem> GetSsisDataTypeList()
        {
            SortedDictionary<int, ListItem> e = new SortedDictionary<int, ListItem>();
            int num = 100;
            foreach (DataType enumVal in Enum.GetValues(typeof(DataType)))
            {
                ListItem li = new ListItem(Enum.GetName(typeof(DataType), enumVal), enumVal);
                li.Tag = ToDtsTypeGen(enumVal);
                num++;
                switch (enumVal)
                {
                    case DataType.DT_STR:
                        e.Add(0, li);
                        break;
                    case DataType.DT_WSTR:
                        e.Add(1, li);
                        break;
                    case DataType.DT_I4:
                        e.Add(2, li);
                        break;
                    case DataType.DT_DBTIMESTAMP:
                        e.Add(3, li);
                        break;
                    case DataType.DT_BOOL:
                        e.Add(4, li);
                        break;
                    case DataType.DT_NUMERIC:
                        e.Add(5, li);
                        break;
                    case DataType.DT_TEXT:
                        e.Add(6, li);
                        break;
                    case DataType.DT_NTEXT:
                        e.Add(7, li);
                        break;
                    default:
                        e.Add(num, li);
                        break;
                }
            }
            List<ListItem> li2 = new List<ListItem>();
            // A SortedDictionary yields its values in ascending key order, which places the fixed
            // keys first.
            SortedDictionary<int, ListItem>.ValueCollection.Enumerator enumerator2 = e.Values.GetEnumerator();
            while (enumerator2.MoveNext())
            {
                ListItem current = enumerator2.Current;
                li2.Add(current);
            }
            return li2;
        }

        public static T GetPropertyValue<T>(IDTSComponentMetaData100 meta, string customPropertyName,
            T defaultValueIfNotFound)
        {
            return GetPropertyValue(meta.CustomPropertyCollection, customPropertyName, defaultValueIfNotFound);
        }

        /// <summary>
        /// Scans the collection for an exact, case-sensitive name and casts the first match's value
        /// to T. A boxed value of another type, such as an int read as long, throws
        /// InvalidCastException. If no property has the name, defaultValueIfNotFound is returned.
        /// </summary>
        public static T GetPropertyValue<T>(IDTSCustomPropertyCollection100 customPropertyCollection, string customPropertyName,
          T defaultValueIfNotFound)
        {
            foreach (IDTSCustomProperty100 prop in customPropertyCollection)
            {
                if (prop.Name == customPropertyName)
                {
                    return (T)prop.Value;
                }
            }

            return defaultValueIfNotFound;
        }

        /// <summary>
        /// Records the start time so the error message can take elapsed time into account.
        /// ThrowCOMConnectionError always throws, so the rethrow after it is not reached.
        /// </summary>
        public static IDbConnection GetDBConnectionFromSsisConnectionMgr(ConnectionManager connMgr)
        {
            DateTime dt1 = System.DateTime.Now;

            try
            {
                ISupportConnect checker = null;
                return GetDBConnectionFromSsisConnectionMgr(connMgr, out checker);
            }
            catch (COMException ex)
            {
                ThrowCOMConnectionError(ex, dt1, connMgr.Name, connMgr.ConnectionString);
                throw;
            }
        }

        /// <summary>
        /// Builds a message with the manager name and adds a timeout hint when more than 15 seconds
        /// passed since dt1; for example, a call started 20 seconds earlier gets the hint.
        /// FireError, if given, is called first, and then a COMException wrapping the original
        /// error is thrown.
        /// </summary>
        public static void ThrowCOMConnectionError(COMException ex, DateTime dt1, string connMgrName, string connStr, Action<string> FireError = null)
        {
            TimeSpan dtTime = System.DateTime.Now - dt1;
            string reason = "";
            if (dtTime.TotalSeconds > 15)
            {
                reason = "If connection timeout occured you can increase it via ConnectTimeout property";
            }

            string msg = "Unable to Open Connection. ErrorCode=9C4A14E7. ConnectionManager=" + connMgrName + ". " + reason + "  " +
                         ".";
            if (FireError != null)
            {
                FireError.Invoke(msg);
            }

            throw new COMException(msg, ex);
        }

        /// <summary>
        /// Picks the route from the upper-cased CreationName. A name containing "ADO" uses
        /// AcquireConnection cast to IDbConnection. "ORACLE…" and "MSSQL" use
        /// GetConnectionForSchema on the inner object; the as cast can return null. Anything else
        /// goes through ISupportConnect, and innerConnection is set so the caller receives that
        /// object. When no route gives a connection, an exception is thrown.
        /// </summary>
        public static IDbConnection GetDBConnectionFromSsisConnectionMgr(ConnectionManager connMgr,
            out ISupportConnect innerConnection)
        {
            innerConnection = null;

            // A null manager gives null, with innerConnection left null.
            if (connMgr == (DtsObject)null)
                return null;

            string connType = "";
            try
            {
                // A null CreationName is turned into a readable message instead of a
                // NullReferenceException.
                connType = connMgr.CreationName.ToUpperInvariant();
            }
            catch (NullReferenceException)
            {
                throw new Exception("NULL OR EMPTY CONNECTION! PLEASE SET VALUE CORRECTLY!");
            }

            // The checks run in order, so a name that contains "ADO" takes this branch even if it
            // starts with "ORACLE".
            if (connType.IndexOf("ADO", StringComparison.Ordinal) >= 0)
            {
                return (IDbConnection)connMgr.AcquireConnection((object)null);
            }

            if (connType.StartsWith("ORACLE"))
            {
                return ((IDTSConnectionManagerDatabaseParameters100)connMgr.InnerObject).GetConnectionForSchema() as
                    IDbConnection;
            }

            if (connType == "MSSQL")
            {
                return ((IDTSConnectionManagerDatabaseParameters100)connMgr.InnerObject).GetConnectionForSchema() as
                    IDbConnection;
            }


            ISupportConnect checker =
                connMgr.AcquireConnection((object)null) as ISupportConnect;
            if (checker != null)
            {
                innerConnection = checker;

                IDbConnection thisConn = (checker.Connect() as IDbConnection);
                if (thisConn != null) return thisConn;
            }

            throw new Exception("Connection can not be created.  Please contact support.");
        }

        /// <summary>
        /// Looks up the runtime connection through the collection indexer with the given key and
        /// returns the connection manager's COM interface. It throws when metaData is null or the
        /// entry is null. GetConnectionManagerFromRuntimeConnection below does the same but wraps
        /// the result as a runtime ConnectionManager.
        /// </summary>
        public static IDTSConnectionManager100 GetConnectionManagerFromRuntimeConnection2(object runtimeConnectionName,
            IDTSComponentMetaData100 metaData)
        {
            if (metaData != null)
            {
                if (metaData.RuntimeConnectionCollection[runtimeConnectionName] != null)
                    return metaData.RuntimeConnectionCollection[runtimeConnectionName].ConnectionManager;
            }

            throw new Exception("Connection Manager not found!");
        }

        public static ConnectionManager GetConnectionManagerFromRuntimeConnection(object runtimeConnectionName,
            IDTSComponentMetaData100 metaData)
        {
            if (metaData != null)
            {
                if (metaData.RuntimeConnectionCollection[runtimeConnectionName] != null)
                    return
                        DtsConvert.GetWrapper(metaData.RuntimeConnectionCollection[runtimeConnectionName]
                            .ConnectionManager);
            }

            throw new Exception("Connection Manager not found!");
        }

        /// <summary>
        /// Hidden means no type converter and no place in the expression list; if a property with
        /// this name exists, it is returned unchanged.
        /// </summary>
        public static IDTSCustomProperty100 CreateHiddenProperty(IDTSComponentMetaData100 metaData, string propname
            , string propdesc, object propval)
        {
            return CreatePropertySafe(metaData.CustomPropertyCollection, propname, propdesc, propval, "", false);
        }

        public static IDTSCustomProperty100 CreatePropertySafe(IDTSComponentMetaData100 metaData, string propname
            , string propdesc, object propval, string typeConverter = "", bool showInExprList = true)
        {
            return CreatePropertySafe(metaData.CustomPropertyCollection, propname, propdesc, propval, typeConverter,
                showInExprList);
        }

        /// <summary>
        /// A type converter named by the enum's assembly-qualified type name lets the designer show
        /// a picker of that enum's values.
        /// </summary>
        public static void SetPropEditor_EnumPicker(IDTSCustomProperty100 prop, Type type)
        {
            prop.TypeConverter = type.AssemblyQualifiedName;
        }

        public static void SetPropEditor_VariablePicker(IDTSCustomProperty100 prop)
        {
            prop.TypeConverter = GetVariableEditor();
        }

        /// <summary>
        /// Works as an extension method; it sets the UI editor, not the type converter.
        /// </summary>
        public static void SetPropEditor_MultiLineEdit(this IDTSCustomProperty100 prop)
        {
            prop.UITypeEditor = GetTextEditor();
        }

        /// <summary>
        /// The editor getters return assembly-qualified type names. Those built with typeof follow
        /// the loaded assembly, while this one, GetTextEditor and GetFileEditor return fixed
        /// strings.
        /// </summary>
        public static string GetVariableEditor()
        {
            return "Microsoft.DataTransformationServices.Controls.ModalMultilineStringEditor, " +
                   "Microsoft.DataTransformationServices.Design, Version=10.0.0.0, Culture=neutral, " +
                   "PublicKeyToken=b03f5f7f11d50a3a";
        }

        public static string GetCharSetEditor()
        {
            return typeof(Converters.VariableEditor.CharsetEditor).AssemblyQualifiedName;
        }

        public static string GetTableEditor()
        {
            return typeof(Converters.TableEditor).AssemblyQualifiedName;
        }

        public static string GetTableWriteEditor()
        {
            return typeof(Converters.TableWriteEditor).AssemblyQualifiedName;
        }

        public static string GetQueueEditor()
        {
            return typeof(Converters.QueueEditor).AssemblyQualifiedName;
        }

        public static string GetKeyColumnsEditor()
        {
            return typeof(Converters.KeyColumnsEditor).AssemblyQualifiedName;
        }

        public static string GetTextEditor()
        {
            return
                "TelriTor.PowerPack.Common.Editors.General.TextEditor, PowerPackCommon, Version=1.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";
        }

        public static string GetFileEditor()
        {
            return "TelriTor.PowerPack.Common.Editors.General.FilePathEditor, PowerPackCommon, Version=1.0.0.0, " +
                   "Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a";
        }

        /// <summary>
        /// Returns an existing property without changing its value. The only change made is to
        /// reset the enum type converter when the property already has a converter and it names a
        /// type other than propval's enum. Otherwise a new property is created with all the given
        /// settings.
        /// </summary>
        public static IDTSCustomProperty100 CreatePropertySafe(IDTSCustomPropertyCollection100 propertyCollection,
            string propname
            , string propdesc, object propval, string typeConverter = "", bool showInExprList = true)
        {
            IDTSCustomProperty100 cp = GetCustPropFromCollection(propertyCollection, propname);
            if (cp == null)
                return CreateCustomProperty(propertyCollection, propname, propdesc, propval, typeConverter,
                    showInExprList);

            if (propval is Enum)
            {
                Type t = propval.GetType();
                if (cp.TypeConverter != null)
                {
                    if (!cp.TypeConverter.Equals(t.AssemblyQualifiedName))
                    {
                        SetPropEditor_EnumPicker(cp, t);
                    }
                }
            }

            return cp;
        }

        public static IDTSCustomProperty100 CreateCustomProperty(IDTSComponentMetaData100 componentMetaData,
            string customPropertyName, string description, object defaultValue = null,
            string typeconverter = "", bool showinexpressionlist = true)
        {
            return CreateCustomProperty(componentMetaData.CustomPropertyCollection, customPropertyName, description,
                defaultValue, typeconverter, showinexpressionlist);
        }

        public static IDTSCustomProperty100 CreateCustomProperty(
            IDTSCustomPropertyCollection100 propertyCollection, string customPropertyName, string description,
            object defaultValue = null,
            string typeconverter = "", bool showinexpressionlist = true)
        {
            return CreateCustomPropertyInCollection(propertyCollection, customPropertyName, description, defaultValue,
                typeconverter, showinexpressionlist);
        }

        /// <summary>
        /// An existing property is returned as is; its description, value and converter are left
        /// untouched. A new one gets an empty description in place of null. An explicit type
        /// converter wins; otherwise an enum default value gets the enum picker. CPET_NOTIFY makes
        /// the property available to expressions.
        /// </summary>
        public static IDTSCustomProperty100 CreateCustomPropertyInCollection(
            IDTSCustomPropertyCollection100 customPropertyCollection, string customPropertyName,
            string description, object defaultValue, string typeconverter = "",
            bool showinexpressionlist = true)
        {
            IDTSCustomProperty100 cp = GetCustPropFromCollection(customPropertyCollection, customPropertyName);
            if (cp != null) return cp;
            cp = customPropertyCollection.New();

            cp.Name = customPropertyName;
            cp.Description = NullToEmpty(description);
            cp.Value = defaultValue;

            if (!string.IsNullOrEmpty(typeconverter))
            {
                cp.TypeConverter = typeconverter;
            }
            else if (defaultValue != null)
            {
                if (defaultValue is Enum)
                {
                    SetPropEditor_EnumPicker(cp, defaultValue.GetType());
                }
            }

            if (showinexpressionlist)
                cp.ExpressionType = DTSCustomPropertyExpressionType.CPET_NOTIFY;
            return cp;
        }

        public static string NullToEmpty(string s)
        {
            // Both null and "" give string.Empty.
            if (string.IsNullOrEmpty(s)) return string.Empty;
            return s;
        }

        public static void CreateOrUpdateProperty(IDTSComponentMetaData100 metaData, string propname, string propdesc,
            object propval, string typeConverter = "", bool showInExprList = true)
        {
            CreateOrUpdateProperty(metaData.CustomPropertyCollection, propname, propdesc, propval, typeConverter,
                showInExprList);
        }

        /// <summary>
        /// A missing property is created with all the given settings. For an existing one only
        /// Value changes; its description, converter and expression setting are kept.
        /// </summary>
        public static void CreateOrUpdateProperty(IDTSCustomPropertyCollection100 propertyCollection, string propname,
            string propdesc,
            object propval, string typeConverter = "", bool showInExprList = true)
        {
            IDTSCustomProperty100 cp = GetCustPropFromCollection(propertyCollection, propname);
            if (cp == null)
            {
                IDTSCustomProperty100 p = CreateCustomProperty(propertyCollection, propname, propdesc, propval,
                    typeConverter, showInExprList);
            }
            else
            {
                cp.Value = propval;
            }
        }

        public static XmlElement CreateElement(XmlDocument doc, string elementName, string data)
        {
            // The element has no namespace, and setting InnerText escapes any markup in data.
            // CreateElement does not insert the element, so the caller has to append it where it
            // belongs.
            XmlElement ele = doc.CreateElement(null, elementName, null);
            ele.InnerText = data;
            return ele;
        }

        public static XmlElement CreateSensitiveElement(XmlDocument doc, string elementName,
            string data)
        {
            XmlAttribute sensitive;
            XmlElement output = doc.CreateElement(null, elementName, null);
            output.InnerText = data;
            sensitive = doc.CreateAttribute("Sensitive");
            // Sensitive="1" marks the element for the host's package protection, which encrypts
            // the inner text when the package is saved and decrypts it before loading.
            sensitive.Value = "1";
            // The returned element is not yet part of the document; the caller has to append it.
            XmlAttribute attrib = output.Attributes.Append(sensitive);
            return output;
        }
    }
}
