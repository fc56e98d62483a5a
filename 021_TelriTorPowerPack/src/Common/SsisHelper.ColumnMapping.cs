/*
 * Helpers for SSIS data flow components, used at design time and at run time. They bind upstream
 * or selected input columns to a destination's external metadata columns, list inputs and virtual
 * input columns as picker items, and report @[Column] placeholders that match no input column.
 * They also build or refresh output columns from JSON samples, tag and untag stored passwords, and
 * read or write package variables under a dispenser lock. Mapping goes through the destination's
 * first input and its design-time instance. Output columns are matched by name, so column names
 * act as keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.NoSql;
using TelriTor.Common.Util;
using TelriTor.Json;
using TelriTor.PowerPack.Adapter;

namespace TelriTor.PowerPack.Common
{
    public static partial class SsisHelper
	{

		/// <summary>
		/// Takes each output column of the source's first output and looks for the destination's
		/// external metadata column it should feed. When one is found, the column is selected
		/// read-only on the destination's virtual input and bound to that external column through
		/// the design-time instance. MapByOrdinal skips every column, so that method leaves the
		/// input with no columns.
		/// </summary>
		public static void MapSourceToTragetColumns(IDTSComponentMetaData100 srcComponent, IDTSComponentMetaData100 destComponent, Dictionary<string, string> mappings, MappingMethod method, CManagedComponentWrapper instance = null)
		{
			// A Custom mapping with no entries could map nothing, so the method returns before
			// RemoveAll and the current input columns are left as they were.
			if ((mappings == null || mappings.Count == 0) && method == MappingMethod.Custom)
				return;

			var destInput = destComponent.InputCollection[0];
			var virtualInput = destInput.GetVirtualInput();
			var destInputColumns = destInput.InputColumnCollection;
			var externalCols = destInput.ExternalMetadataColumnCollection;

			var srcOutCols = srcComponent.OutputCollection[0].OutputColumnCollection;

			// When the caller passes no wrapper, one is instantiated from the destination
			// metadata.
			if (instance == null)
				instance = destComponent.Instantiate();

			// Clearing first makes the result depend only on this pass: columns selected earlier
			// stay unselected unless they are matched again below.
			destInput.InputColumnCollection.RemoveAll();

			foreach (IDTSOutputColumn100 col in srcOutCols)
			{

				IDTSExternalMetadataColumn100 extMetaCol=null;
                if (method == MappingMethod.MapByName)
				{
                    // The name match is exact and case-sensitive, and the first external column
                    // with that name wins.
                    extMetaCol = externalCols.Cast<IDTSExternalMetadataColumn100>().FirstOrDefault(p => p.Name == col.Name);
				}
				else if (method == MappingMethod.Custom)
				{
					// Mapping keys are source column names and values are destination external
					// column names; source columns without a key are skipped.
					if (!mappings.ContainsKey(col.Name)) continue;

					var destColName = mappings[col.Name];

					extMetaCol = externalCols[destColName];
				}
				else if (method == MappingMethod.MapByOrdinal)
				{
				    // Sql command column don't have external meta columns
                    continue;
				}
				if (extMetaCol != null)
				{
					// Selecting the virtual column creates the input column that the next line
					// looks up, passing the source column ID as the lineage ID.
					int vcolId = virtualInput.SetUsageType(col.ID, DTSUsageType.UT_READONLY);

					var destInputCol = destInputColumns.GetInputColumnByLineageID(col.ID);


					if (destInputCol != null) //NOTE : Alreay mapped if != null
					{
						// A modified col input column must updated on the associated custom component.
						var mcol = ((IDTSDesigntimeComponent100)instance).MapInputColumn(destInput.ID, destInputCol.ID, extMetaCol.ID);
					}
				}
			}
		}
		/// <summary>
		/// Binds the destination's already selected input columns to external columns through
		/// MapInputColumnToExternalColumn. A column is matched by its own name, by position for
		/// MapByOrdinal, or by the mappings entry for its name. Columns that fail to map, or that
		/// are absent from a non-empty mappings dictionary, are collected. They are removed after
		/// the loop when removeUnmapped is set, so the collection is not changed while it is being
		/// enumerated.
		/// </summary>
		public static void MapInputColumnsToExtColumns(IDTSComponentMetaData100 destComponent, CManagedComponentWrapper instance
                                                        , MappingMethod method = MappingMethod.MapByName
                                                        , Dictionary<string, string> mappings = null, bool removeUnmapped = true)
		{
			if ((mappings == null || mappings.Count == 0) && method == MappingMethod.Custom)
				return;

			IDTSInput100 destInput = destComponent.InputCollection[0];
			IDTSInputColumnCollection100 destInputColumns = destInput.InputColumnCollection;
			IDTSExternalMetadataColumnCollection100 externalCols = destInput.ExternalMetadataColumnCollection;

			if (instance == null)
				instance = destComponent.Instantiate();

			int i = 0;
			List<int> idsToRemove = new List<int>();
			foreach (IDTSInputColumn100 col in destInputColumns)
			{
				String smap = col.Name;
				String dmap = col.Name;
				int lineageIDMap = 0;

				// In ordinal mode the n-th input column is paired with the n-th external column by
				// ID and the name is dropped. For example, the third input column gets
				// externalCols[2].ID.
				if (method == MappingMethod.MapByOrdinal)
				{
					lineageIDMap = externalCols[i].ID;
					dmap = null;
				}

				// The counter advances for every input column, including ones skipped below, so
				// ordinal positions follow input column order.
				i++;

				// A non-empty mappings dictionary overrides the destination name for any method,
				// and in ordinal mode it also replaces the null name.
				if (mappings != null && mappings.Count > 0)
				{
					if (!mappings.ContainsKey(smap))
					{
						if (removeUnmapped)
						{
							idsToRemove.Add(col.ID);
						}
						continue;
					}

					dmap = mappings[smap];
				}

				// A false result marks the column for removal, but only when removeUnmapped is
				// true.
				if (!MapInputColumnToExternalColumn(instance, destComponent, col.LineageID,
						lineageIDMap, dmap, false) && removeUnmapped)
				{
					idsToRemove.Add(col.ID);
				}
			}

			if (idsToRemove.Count > 0)
				foreach (var toRemoveId in idsToRemove)
					destInput.InputColumnCollection.RemoveObjectByID(toRemoveId);

		}

		/// <summary>
		/// Produces one item per input: text "Name[id]", value id, and a Tag holding
		/// "UpstreamComponent-&gt;Column" strings. Unattached inputs are skipped unless
		/// includeUnattached is set. When idProp is given, the id comes from that custom property
		/// instead of the SSIS input ID. For example, a property value of "7" gives the text
		/// "Input[7]" and the value 7.
		/// </summary>
		public static List<ListItem> GetAvailableInputList(IDTSComponentMetaData100 metadata, string idProp = null, bool includeUnattached = false)
		{
			var inputLst = new List<ListItem>();
			foreach (IDTSInput100 input in metadata.InputCollection)
			{
				if (!input.IsAttached && !includeUnattached) continue;

				var upstreamNames = new List<string>();
				foreach (IDTSVirtualInputColumn100 col in input.GetVirtualInput().VirtualInputColumnCollection)
				{
					upstreamNames.Add(col.UpstreamComponentName + "->" + col.Name);
				}

				int actualId = input.ID;

				//Custom property String Storage(Workarround)
				if (!string.IsNullOrEmpty(idProp))
				{
					var idProp_ = GetCustPropFromCollection(input.CustomPropertyCollection, idProp);

					// A missing property stops the listing with an exception rather than falling
					// back to the SSIS input ID.
					if (idProp_ == null)
						throw new Exception("Property " + idProp + " not found in upstream component. Possible Reason: SSIS version issue, Not enough engine privileges (Manage Custom SSIS Property misconfigured on Engine Instance) Unexpected(Internal SSIS Error)");

					actualId = Convert.ToInt32(idProp_.Value);
				}

				inputLst.Add(new ListItem(input.Name + "[" + actualId.ToString() + "]", actualId) { Tag = upstreamNames });

			}
			return inputLst;
		}
		/// <summary>
		/// An inputId of 0 returns the first input. Otherwise it returns the input with that ID, or
		/// null if none matches.
		/// </summary>
		public static IDTSInput100 GetInputById(IDTSComponentMetaData100 Metadata, int inputId = 0)
		{
			foreach (IDTSInput100 input in Metadata.InputCollection)
			{
				if (input.ID != inputId && inputId != 0) continue;

				return input;
			}
			return null;
		}
		/// <summary>
		/// Each item shows "[source] name [lineage]", with the lineage ID as its value and the
		/// plain column name as its Name. The placeholder check looks up that Name.
		/// </summary>
		public static List<ListItem> GetAvailableInputColumnList(IDTSInput100 input)
		{
			var inputColLst = new List<ListItem>();

			foreach (IDTSVirtualInputColumn100 col in input.GetVirtualInput().VirtualInputColumnCollection)
			{
				inputColLst.Add(new ListItem("[" + col.SourceComponent + "] " + col.Name + " [" + col.LineageID.ToString() + "]", col.LineageID, col.Name));
			}
			return inputColLst;
		}
		/// <summary>
		/// Returns true without any lookup when the text is empty or contains no "@[". Otherwise
		/// func is called once per missing-placeholder message, and the result is false if any
		/// message was produced.
		/// </summary>
		public static bool ValidateColumnPlaceholders(IDTSComponentMetaData100 meta, string requestData, string propName, Action<string> func)
		{
			bool res = true;
			if (string.IsNullOrEmpty(requestData) || !requestData.Contains("@[")) return true;

			foreach (var missing in GetMissingColumnPlaceholders(meta, requestData, propName))
			{
				func(missing);
				res = false;
			}
			return res;

		}

		/// <summary>
		/// Checks every placeholder that StringHelper extracts against the first input's virtual
		/// column names, using an exact match. Each message lists all available names to help
		/// correct the property.
		/// </summary>
		public static List<string> GetMissingColumnPlaceholders(IDTSComponentMetaData100 meta, string requestData, string propName)
		{
			List<string> errorMsg = new List<string>();
			var ic_l = SsisHelper.GetAvailableInputColumnList(meta.InputCollection[0]);

			foreach (ColumnPlaceholder colPlaceholder in StringHelper.GetColumnPlaceholderList(requestData))
			{
				var ic = ic_l.Find(o => o.Name == colPlaceholder.Name);
				if (ic == null)
					errorMsg.Add(propName + string.Format(" contains placeholder '@[{0}]' however it wasn't found in input columns. Available columns are {1}.", colPlaceholder.Name, string.Join(", ", ic_l.Select(o => o.Name))));
			}

			return errorMsg;
		}

		/// <summary>
		/// Null or empty input gives an empty string. Any other value is encrypted and prefixed
		/// with "#ENC#", which DecPwd uses to tell encrypted values from plain ones.
		/// </summary>
		public static string EncPwd(string plain)
		{
			if (String.IsNullOrEmpty(plain))
				return String.Empty;
			return "#ENC#" + CryptUtil.Encrypt(plain, "TelriTor-PowerPack-SSIS");
		}

		/// <summary>
		/// Values without the "#ENC#" prefix come back unchanged, so plain stored text still works.
		/// A bare prefix gives an empty string.
		/// </summary>
		public static string DecPwd(string enc)
		{
			if (enc.StartsWith("#ENC#"))
			{
				string txt = enc.Remove(0, "#ENC#".Length);
				if (txt.Length == 0) return String.Empty;
				else return CryptUtil.Decrypt("TelriTor-PowerPack-SSIS", txt);
			}
			else
			{
				return enc;
			}
		}

		/// <summary>
		/// Returns true when an external column with that name has at least one input column bound
		/// to it through ExternalMetadataColumnID.
		/// </summary>
		internal static bool IsExternalColumnMapped(IDTSInput100 input, string extColName)
		{
			foreach (IDTSExternalMetadataColumn100 extCol in input.ExternalMetadataColumnCollection)
			{
				if (extCol.Name != extColName) continue;

				int extColId = extCol.ID;
				foreach (IDTSInputColumn100 inCol in input.InputColumnCollection)
				{
					if (inCol.ExternalMetadataColumnID == extColId)
						return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Each JSON string is wrapped in a JsonEntity using the filter, and the first entity
		/// serves as the base sample. Everything is then passed to
		/// SsisNoSQLHelper.PopulateOutputColumnsFromNoSQLRows. A null filterInfo means CSV mode is
		/// off. Otherwise its CSV flag is copied into the scan options and also passed directly.
		/// </summary>
		public static List<TelriTor.Common.Data.IColumnInfo> PopulateOutputColumnsFromJson(List<string> jsonStrList
                                        , bool createColumns                                        
                                        , IDTSOutput100 output                                        
                                        , JsonFilterInfo filterInfo
                                        , int minLength = 0
                                        , Dictionary<string, TelriTor.Common.Data.IColumnInfo> minColLengthLookup = null
                                        , List<TelriTor.Common.Data.IColumnInfo> extraColumnsToAdd = null
                                        , MetaDataScanOptions metaScanOptions = null)
		{
		    var baseEntity = GetFistJsonEntity(jsonStrList, filterInfo);

            List<INoSQLEntity> entities = new List<INoSQLEntity>();

            foreach (string item in jsonStrList)
            {
                JsonEntity entity = new JsonEntity(item,filterInfo);
                entities.Add(entity);
            }

            if (metaScanOptions!=null && filterInfo!=null)
                metaScanOptions.IsCsvMode = filterInfo.IsCsvMode;

            return SsisNoSQLHelper.PopulateOutputColumnsFromNoSQLRows(createColumns, output, entities, baseEntity,false,null, minLength, minColLengthLookup, extraColumnsToAdd, metaScanOptions, filterInfo!=null && filterInfo.IsCsvMode);
		}

        /// <summary>
        /// Returns null for a null or empty list. When the first string starts with "[", only its
        /// first element is extracted (maxScan 1), so the base sample is one object rather than the
        /// whole array.
        /// </summary>
        private static JsonEntity GetFistJsonEntity(List<string> jsonStrList, JsonFilterInfo filterInfo)
        {
            if (jsonStrList == null || jsonStrList.Count <= 0) return null;
            string strFirst = jsonStrList.First();
            if (strFirst.StartsWith("["))
                strFirst = TelriTor.Json.JsonHelper.GetJsonStringList(strFirst, new JsonFilterInfo("",false), maxScan: 1)[0]; //Get first { } block (not entire array). This block takes care header count

            return new JsonEntity(strFirst, filterInfo);
        }

        /// <summary>
        /// When removeNotfound is set, output columns whose names are missing from the list are
        /// dropped first. Then a column is created or updated for each list entry. Duplicate names
        /// on either side make Dictionary.Add throw.
        /// </summary>
        [Obsolete("Use SaveOutputColumnsEx instead of this function")]
		public static void SaveOutputColumns(IDTSOutput100 output, List<TelriTor.Common.Data.IColumnInfo> list, bool removeNotfound)
		{
			if (removeNotfound)
			{
				IDTSOutputColumnCollection100 dtCols = output.OutputColumnCollection;
				Dictionary<string, IDTSOutputColumn100> dDic = new Dictionary<string, IDTSOutputColumn100>();

				foreach (IDTSOutputColumn100 dCol in dtCols)
					dDic.Add(dCol.Name, dCol);

				Dictionary<string, TelriTor.Common.Data.IColumnInfo> sDic = new Dictionary<string, TelriTor.Common.Data.IColumnInfo>();
				foreach (TelriTor.Common.Data.IColumnInfo sCol in list)
					sDic.Add(sCol.Name, sCol);

				// The loop runs over the dictionary copy, not dtCols, so removing by ID does not
				// change the collection being enumerated.
				foreach (IDTSOutputColumn100 dCol in dDic.Values)
				{
					if (!sDic.ContainsKey(dCol.Name))
					{
						dtCols.RemoveObjectByID(dCol.ID);
					}
				}
			}

			foreach (TelriTor.Common.Data.IColumnInfo col in list)
			{
				UpdateOrCreateOutputColumn(output, col);
			}
		}

		/// <summary>
		/// Reuses the output column with the same exact name, or creates a new one with that name.
		/// It then overwrites the data type and description and creates or updates each custom
		/// property from col. Existing custom properties that col does not list are left in place.
		/// </summary>
		public static IDTSOutputColumn100 UpdateOrCreateOutputColumn(IDTSOutput100 output, TelriTor.Common.Data.IColumnInfo col)
		{
			var sysCol = output.OutputColumnCollection.Cast<IDTSOutputColumn100>().FirstOrDefault(p => p.Name == col.Name);

			IDTSOutputColumn100 outCol = null;

			if (sysCol != null)
			{
				outCol = sysCol;
			}
			else
			{
				outCol = output.OutputColumnCollection.New();
				outCol.Name = col.Name;
			}

			SetDataTypeForOutputColumn(outCol, col);
            outCol.Description = NullToEmpty(col.Description); //NOTE: Description setting will cause mismatch if value is null (Its not closing </dts:outputcolumn> and giving some error on setting null because that function expect string)

            foreach (var prop in col.Properties.Values)
            {
                CreateOrUpdateProperty(outCol.CustomPropertyCollection, prop.Name, prop.Description, prop.Value, "", true);
            }
		    return outCol;
		}

		/// <summary>
		/// Overload for callers that do not need the value's type code.
		/// </summary>
		public static object ReadVariableForDataFlow(string varName, IDTSVariableDispenser100 variableDispenser)
		{
			TypeCode type;
			return ReadVariableForDataFlow(varName, variableDispenser, out type);
		}
		/// <summary>
		/// Locks one variable for read, copies its value, and derives a TypeCode from the value's
		/// runtime type, defaulting to String. The finally block releases the lock whether or not
		/// the read succeeds.
		/// </summary>
		public static object ReadVariableForDataFlow(string varName, IDTSVariableDispenser100 variableDispenser, out TypeCode type)
		{
			object result = null;

            IDTSVariables100 variables = null;
		    type = TypeCode.String;
			try
				{
				    variableDispenser.LockOneForRead(varName, ref variables);
				
                    if (variables == null)
                        throw new Exception("Variable '" + varName +
                                            "' Was not found. Note that you need to pass Read-Only(RO) Variable to this property. Example : @myvar should be User::MyVar variable");

                    result = variables[varName].Value;
                    // A null value makes GetType throw; the empty catch keeps the String default.
                    try { type = Type.GetTypeCode(result.GetType()); }
                    catch (Exception){}                    

				}
				catch(Exception e)
				{
                    // For names starting with "@", a "cannot find a variable" error is rethrown
                    // with a hint about read-only variables such as User::MyVar. Other errors are
                    // rethrown as they are.
                    if (varName.StartsWith("@")) //Expose user friendly error message
					    if (e.Message.ToLowerInvariant().Contains("cannot find a variable with that name"))
                            throw new Exception(e.Message + " Note that you need to pass Read-Only(RO) Variable to this property. Example : @myvar should be User::MyVar variable");
					
					throw e;
				}
				finally
				{
					if(variables != null)
						variables.Unlock();
				}

			return result;
		}
        
		/// <summary>
		/// Locks one variable for write and assigns the value; the finally block releases the lock
		/// even when the assignment fails.
		/// </summary>
		public static void WriteVariableForDataFlow(string varName, object value, IDTSVariableDispenser100 variableDispenser)
		{
            IDTSVariables100 vars = null;
            try
            {
                variableDispenser.LockOneForWrite(varName, ref vars);
                vars[varName].Value = value;
            }
			catch(Exception ex)
			{
				throw ex;
			}
			finally
			{
				if (vars != null)
					vars.Unlock();
			}
		}
	}
}
