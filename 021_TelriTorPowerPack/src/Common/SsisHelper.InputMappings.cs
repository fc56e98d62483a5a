/*
 * Builds DataTables and column lookups from SSIS component inputs, manages a component's inputs,
 * converts input, output and external metadata columns into column-info objects, sets the
 * process-wide HTTPS protocol, and sets column usage types and external mappings. Design-time and
 * runtime callers differ: at runtime only selected input columns are read, at design time every
 * virtual (upstream) column is. SaveMappings depends on a fixed order: ignore unsourced virtual
 * columns, populate input columns, then mark each sourced column read-only and link it to its
 * external column. SetSecurityProtocol writes ServicePointManager.SecurityProtocol, which all code
 * in the process shares.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using TelriTor.Common;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Data.MapFile;

namespace TelriTor.PowerPack.Common
{
	public static partial class SsisHelper
	{
		#region DataTable Maker

		/// <summary>
		/// At runtime walks the input's selected input columns; at design time walks the virtual
		/// input, which lists every upstream column whether selected or not. Each column with a
		/// positive lineage ID becomes a DataTable column and an entry in both out dictionaries
		/// through AddInputColumnToDt.
		/// </summary>
		public static DataTable GetDataTableForInput(IDTSInput100 input, out Dictionary<string, KeyColumnInfo> lookupByColName, out Dictionary<int, KeyColumnInfo> lookupByColLineage, bool runtime, MapInfo map)
		{
			// The table name carries the input ID, e.g. input 42 gives "Input_42".
			var dt = new DataTable("Input_" + input.ID);

			// Both out dictionaries are created before any loop, so callers get empty dictionaries
			// rather than null when no column qualifies.
			lookupByColName = new Dictionary<string, KeyColumnInfo>();
			lookupByColLineage = new Dictionary<int, KeyColumnInfo>();
			var cols = new List<KeyColumnInfo>();

			if (runtime)
			{
				foreach (IDTSInputColumn100 ci in input.InputColumnCollection)
				{
					// Columns with a zero or negative lineage ID get no DataTable column and no
					// lookup entry.
					if (ci.LineageID <= 0)
						continue;

					AddInputColumnToDt(lookupByColName, lookupByColLineage, ci.Name, ci.DataType, ci.ID, ci.LineageID, ci.Length, dt, cols);
				}
			}
			else
			{
				foreach (IDTSVirtualInputColumn100 dtsVirtualInputColumn100 in input.GetVirtualInput().VirtualInputColumnCollection)
				{
					if (dtsVirtualInputColumn100.LineageID <= 0)
						continue;

					AddInputColumnToDt(lookupByColName, lookupByColLineage, dtsVirtualInputColumn100.Name, dtsVirtualInputColumn100.DataType, dtsVirtualInputColumn100.ID, dtsVirtualInputColumn100.LineageID, dtsVirtualInputColumn100.Length, dt, cols);
				}
			}

			return dt;
		}

		/// <summary>
		/// Acts only on Complex-format maps with at least one column map, rebuilding the column
		/// list in ColumnMaps order. Existing columns are matched by Caption against
		/// RowElementName; columns absent from the map are dropped and map entries with no column
		/// become new string columns. Example: columns A, B, C with map entries C, X give C (the
		/// original DataColumn) then a new string column X.
		/// </summary>
		private static void ReorderDataTableColumns(DataTable dt, MapInfo map)
		{
			if (map == null || map.Format != FileFormat.Complex) return;
			if (map.ColumnMaps == null || map.ColumnMaps.Count == 0) return;

			// Remove extra columns not in Complex file mapping
			var colByName = new Dictionary<string, DataColumn>();

			foreach (DataColumn dc in dt.Columns)
			{
				// Caption falls back to ColumnName when not set; on duplicate captions the first
				// column is kept.
				if (!colByName.ContainsKey(dc.Caption))
					colByName.Add(dc.Caption, dc);
			}

			// The collection is cleared before re-adding because a DataColumn can belong to only
			// one table's collection at a time.
			dt.Columns.Clear();

			if (map.ColumnMaps.Count == 0) return;


			foreach (ColumnMapInfo colMap in map.ColumnMaps)
			{
				if (colByName.ContainsKey(colMap.RowElementName))
				{
					dt.Columns.Add(colByName[colMap.RowElementName]);
					continue;
				}

				dt.Columns.Add(new DataColumn(colMap.RowElementName, typeof(string))); //Unmapped columns can be added
			}
		}
		#endregion
		#region Header File need RowElement part for Complex File Format
		private static void AddInputColumnToDt(Dictionary<string, KeyColumnInfo> lookupByColName, Dictionary<int, KeyColumnInfo> lookupByColLineage, string ciName,
			DataType dataType, int ciID, int ciLineageID, int ciLength, DataTable dt, List<KeyColumnInfo> cols)
		{
			KeyColumnInfo keyCol = new KeyColumnInfo(ciName) { ColumnType = ToDotnetType(dataType), LineageId = ciLineageID };
			if (keyCol.ColumnType == typeof(byte[]))
			{
				keyCol.ColumnType = typeof(string);
				keyCol.ColumnSize = ciLength * 2; //Byte Array allowed Char is 2 bytes?
			}
			else
				keyCol.ColumnSize = ciLength;

			DataColumn dtC= dt.Columns.Add(keyCol.ColumnName, keyCol.ColumnType);

			cols.Add(keyCol);
			lookupByColName.Add(keyCol.ColumnName, keyCol);
			lookupByColLineage.Add(keyCol.LineageId, keyCol);

		}

		#region From Map - Complex file RowElement
		/// <summary>
		/// Returns the row element short name as is; the ID and sort key position do not affect the
		/// result.
		/// </summary>
		internal static string GetStringForBinderXml(int ciID, int ciSortKeyPosition, string ciRowElementShortName)
		{
			return ciRowElementShortName;
		}
		#endregion
		#endregion



		#region Helpers - New Input and Remove


		/// <summary>
		/// With keepUnattachedCount above zero the input is removed only when more unattached
		/// inputs exist than that count. Example: keep 1 with 2 unattached inputs removes it, with
		/// 1 unattached it stays. The count covers all unattached inputs, whether or not inputID is
		/// one of them.
		/// </summary>
		public static void RemoveInput(IDTSComponentMetaData100 componentMetaData, int inputID, int keepUnattachedCount = 0)
		{
			if (keepUnattachedCount > 0)
			{
				var unAttachedInputs = GetUnAttachedInputs(componentMetaData);
				if (unAttachedInputs.Count > keepUnattachedCount) //always/at least keep atleast 1 unattached input
				{
					componentMetaData.InputCollection.RemoveObjectByID(inputID);
				}
			}
			else
				componentMetaData.InputCollection.RemoveObjectByID(inputID);
		}

		public static List<IDTSInput100> GetUnAttachedInputs(IDTSComponentMetaData100 componentMetaData)
		{
			return GetInputs(componentMetaData, false, true);
		}

		public static List<IDTSInput100> GetAttachedInputs(IDTSComponentMetaData100 componentMetaData)
		{
			return GetInputs(componentMetaData, true, false);
		}

		public static List<IDTSInput100> GetInputs(IDTSComponentMetaData100 componentMetaData)
		{
			return GetInputs(componentMetaData, true, true);
		}


		/// <summary>
		/// Filters InputCollection by IsAttached, keeping collection order; with both flags false
		/// the result is empty.
		/// </summary>
		private static List<IDTSInput100> GetInputs(IDTSComponentMetaData100 componentMetaData, bool incAttached = true, bool incUnAttached = true)
		{
			List<IDTSInput100> res = new List<IDTSInput100>();
			foreach (IDTSInput100 input in componentMetaData.InputCollection)
			{
				if (incAttached && input.IsAttached)
				{
					res.Add(input);
				}
				else if (incUnAttached && !input.IsAttached)
				{
					res.Add(input);
				}
			}

			return res;
		}

		/// <summary>
		/// Destination adapter inputs are marked HasSideEffects, which the SSIS data flow uses to
		/// keep a component that has no downstream consumer when it prunes unused components.
		/// </summary>
		public static IDTSInput100 CreateInput(IDTSComponentMetaData100 componentMetaData, ComponentType componentType)
		{
			var input = componentMetaData.InputCollection.New();
			if (componentType == ComponentType.DestinationAdapter)
				input.HasSideEffects = true;
			return input;
		}

		/// <summary>
		/// When skipCreateIfUnattachedFound is set, the first unattached input found makes the
		/// method return without creating anything. Otherwise a new input is added and named from
		/// namePrefix through CommonUtil.GetUniqueName.
		/// </summary>
		public static void CreateInput(IDTSComponentMetaData100 componentMetaData, string namePrefix, bool skipCreateIfUnattachedFound, ComponentType compType)
		{
			var names = new List<string>();
			var allInputNames = new List<string>();
			foreach (IDTSInput100 input in componentMetaData.InputCollection)
			{
				allInputNames.Add(input.Name);
				if (skipCreateIfUnattachedFound && !input.IsAttached)
					return; //skip; don't create input
				names.Add(input.Name);
			}

			IDTSInput100 newInput = CreateInput(componentMetaData, compType);

			try
			{
				// allInputNames was gathered before the new input was added, so the generated name
				// is checked only against the inputs that existed before.
				newInput.Name = CommonUtil.GetUniqueName(allInputNames, namePrefix);
			}
			catch (Exception)
			{
				//Ensure name is unique
				newInput.Name = CommonUtil.GetUniqueName(allInputNames, namePrefix);
			}

		}

		#endregion

		#region GetColumnInfo

		/// <summary>
		/// Copies name, type, length, precision, scale, code page and custom properties, plus
		/// MappedColumnID and ID; the output-column version copies ID but has no mapped ID, and the
		/// external version sets neither.
		/// </summary>
		public static IColumnInfo ToColumnInfoFromInCol(this IDTSInputColumn100 col)
		{
			var customProps = GetCustomPropsFromInCol(col);

			return new ColumnInfoBase(col.Name, col.DataType, col.Length, col.Precision, col.Scale, col.CodePage, customProps)
			{
                MappedColumnId=col.MappedColumnID,
				Id = col.ID
 
			};
		}

		public static IColumnInfo ToColumnInfoFromOutCol(this IDTSOutputColumn100 col)
		{
			var customProps = GetCustomPropsFromOutCol(col);

			return new ColumnInfoBase(col.Name, col.DataType, col.Length, col.Precision, col.Scale, col.CodePage, customProps)
			{
				Id = col.ID
			};
		}

		public static IColumnInfo ToColumnInfoFromExtCol(this IDTSExternalMetadataColumn100 extcol)
		{
			return ConvertExternalMetadataColumnToColumnInfo(extcol);
		}

		public static IColumnInfo ConvertExternalMetadataColumnToColumnInfo(this IDTSExternalMetadataColumn100 extcol)
		{
			var customProps = GetCustomPropsFromExtCol(extcol);

			return new ColumnInfoBase(extcol.Name, extcol.DataType, extcol.Length, extcol.Precision, extcol.Scale, extcol.CodePage, customProps);
		}

		/// <summary>
		/// Returns null, not an empty list, when the column has no custom properties; the output
		/// and external versions below follow the same rule.
		/// </summary>
		private static List<ColumnPropInfoBase> GetCustomPropsFromInCol(IDTSInputColumn100 col)
		{
			List<ColumnPropInfoBase> customProps = null;
			if (col.CustomPropertyCollection.Count > 0)
			{
				customProps = new List<ColumnPropInfoBase>();
				foreach (IDTSCustomProperty100 customProp in col.CustomPropertyCollection)
				{
					customProps.Add(new ColumnPropInfoBase(customProp.Name, customProp.Value) { Description = customProp.Description });
				}
			}

			return customProps;
		}
		private static List<ColumnPropInfoBase> GetCustomPropsFromOutCol(IDTSOutputColumn100 col)
		{
			List<ColumnPropInfoBase> customProps = null;
			if (col.CustomPropertyCollection.Count > 0)
			{
				customProps = new List<ColumnPropInfoBase>();
				foreach (IDTSCustomProperty100 customProp in col.CustomPropertyCollection)
				{
					customProps.Add(new ColumnPropInfoBase(customProp.Name, customProp.Value) { Description = customProp.Description });
				}
			}

			return customProps;
		}
		private static List<ColumnPropInfoBase> GetCustomPropsFromExtCol(IDTSExternalMetadataColumn100 col)
		{
			List<ColumnPropInfoBase> customProps = null;
			if (col.CustomPropertyCollection.Count > 0)
			{
				customProps = new List<ColumnPropInfoBase>();
				foreach (IDTSCustomProperty100 customProp in col.CustomPropertyCollection)
				{
					customProps.Add(new ColumnPropInfoBase(customProp.Name, customProp.Value) { Description = customProp.Description });
				}
			}

			return customProps;
		}

		#endregion

		#region SSL

		/// <summary>
		/// IsSsis2012 returns false, so this always passes net45Plus as false. The assignment
		/// replaces the whole protocol set for the process and applies to connections opened
		/// afterwards.
		/// </summary>
		public static void SetSecurityProtocol(HttpsSecurityProtocolType protocol)
		{
			if (IsSsis2012() &&  ReflectionHelper.IsNet45OrNewer())
				DoSetSecurityProtocolIfSupported(protocol, true);
			else
				DoSetSecurityProtocolIfSupported(protocol, false);
        }

		public static bool IsSsis2012()
		{
			return false;
		}

		/// <summary>
		/// Converts GlobalConsts.FriendlyVersion to an int on every read.
		/// </summary>
		public static int SsisVersion
		{
			get
			{
				return Convert.ToInt32(GlobalConsts.FriendlyVersion);
			}
		}

		/// <summary>
		/// Maps the requested option onto SecurityProtocolType flags: Default gives SystemDefault,
		/// letting the OS choose; Ssl3Plus gives Ssl3, Tls, Tls11 and Tls12; TlsPlus gives Tls,
		/// Tls11 and Tls12; Tls11Plus gives Tls11 and Tls12. Each assignment replaces the previous
		/// flags rather than adding to them.
		/// </summary>
		private static void DoSetSecurityProtocolIfSupported(HttpsSecurityProtocolType protocol, bool net45Plus)
		{
			switch (protocol)
			{
				case HttpsSecurityProtocolType.Default:
					// Both branches of each net45Plus check in this switch assign the same value,
					// so the flag does not change the result.
					if (net45Plus) //.NET 4.5 Only
					{
						//NOTE: SystemDefault lets the operating system choose the protocol versions
						ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
					}
					else
					{
						ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
					}

					break;
				case HttpsSecurityProtocolType.Ssl3:
#pragma warning disable SYSLIB0039 // Type or member is obsolete
					ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3;
#pragma warning restore SYSLIB0039 // Type or member is obsolete
					break;
				case HttpsSecurityProtocolType.Ssl3Plus:
					if (net45Plus) //.NET 4.5 Only
					{
						//NOTE: Tls13 is only available on .NET 4.8, °NET 5.0 or later
#pragma warning disable SYSLIB0039 // Type or member is obsolete
						ServicePointManager.SecurityProtocol =
							SecurityProtocolType.Ssl3 |
							SecurityProtocolType.Tls |
							SecurityProtocolType.Tls11 |
							SecurityProtocolType.Tls12;
#pragma warning restore SYSLIB0039 // Type or member is obsolete
					}
					else
					{
#pragma warning disable SYSLIB0039 // Type or member is obsolete
						ServicePointManager.SecurityProtocol =
							SecurityProtocolType.Ssl3 |
							SecurityProtocolType.Tls |
							SecurityProtocolType.Tls11 |
							SecurityProtocolType.Tls12;
#pragma warning restore SYSLIB0039 // Type or member is obsolete
					}

					break;
				case HttpsSecurityProtocolType.Tls:
#pragma warning disable SYSLIB0039 // Type or member is obsolete
					ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
#pragma warning restore SYSLIB0039 // Type or member is obsolete
					break;
				case HttpsSecurityProtocolType.TlsPlus:
					if (net45Plus) //.NET 4.5 Only
					{
						//NOTE: Tls13 is only available on .NET 4.8, °NET 5.0 or later
#pragma warning disable SYSLIB0039 // Type or member is obsolete
						ServicePointManager.SecurityProtocol =
							SecurityProtocolType.Tls |
							SecurityProtocolType.Tls11 |
							SecurityProtocolType.Tls12;
#pragma warning restore SYSLIB0039 // Type or member is obsolete
					}
					else
					{
#pragma warning disable SYSLIB0039 // Type or member is obsolete
						ServicePointManager.SecurityProtocol =
							SecurityProtocolType.Tls |
							SecurityProtocolType.Tls11 |
							SecurityProtocolType.Tls12;
#pragma warning restore SYSLIB0039 // Type or member is obsolete
					}

					break;
				case HttpsSecurityProtocolType.Tls11:
					if (net45Plus) //.NET 4.5 Only
					{
#pragma warning disable SYSLIB0039 // Type or member is obsolete
						ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11;
#pragma warning restore SYSLIB0039 // Type or member is obsolete
					}
					else
					{
#pragma warning disable SYSLIB0039 // Type or member is obsolete
						ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11;
#pragma warning restore SYSLIB0039 // Type or member is obsolete
					}

					break;
				case HttpsSecurityProtocolType.Tls11Plus:
					if (net45Plus) //.NET 4.5 Only
					{
#pragma warning disable SYSLIB0039 // Type or member is obsolete
						ServicePointManager.SecurityProtocol =
							SecurityProtocolType.Tls11 |
							SecurityProtocolType.Tls12;
#pragma warning restore SYSLIB0039 // Type or member is obsolete
					}
					else
					{
#pragma warning disable SYSLIB0039 // Type or member is obsolete
						ServicePointManager.SecurityProtocol =
							SecurityProtocolType.Tls11 |
							SecurityProtocolType.Tls12;
#pragma warning restore SYSLIB0039 // Type or member is obsolete
					}

					break;
				case HttpsSecurityProtocolType.Tls12:
				case HttpsSecurityProtocolType.Tls12Plus:
				// Tls12, Tls12Plus and Tls13 all end up with Tls12 alone; no Tls13 flag is set.
				case HttpsSecurityProtocolType.Tls13:
					if (net45Plus) //.NET 4.5 Only
					{
						//NOTE: Tls13 is only available on .NET 4.8, °NET 5.0 or later
#pragma warning disable SYSLIB0039 // Type or member is obsolete
						ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
#pragma warning restore SYSLIB0039 // Type or member is obsolete
					}
					else
					{
#pragma warning disable SYSLIB0039 // Type or member is obsolete
						ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
#pragma warning restore SYSLIB0039 // Type or member is obsolete
					}

					break;



				// Any enum value not listed above throws NotSupportedException with the value's
				// name.
				default: throw new NotSupportedException("Not Supported : " + protocol.ToString());
			}
		}

		#endregion

		#region SetUsageType / Mapping

		/// <summary>
		/// An empty name returns before clearAll runs, so nothing is removed. Every virtual column
		/// whose name matches exactly (case-sensitive) and whose usage type is not already
		/// UT_READONLY gets the new usage type; with clearAll, all previously selected input
		/// columns are removed first.
		/// </summary>
		public static void SetUsageTypeByName(IDTSInput100 input, DTSUsageType dtsUsageType, string name,
			bool clearAll, Dictionary<string, object> customProps = null)
		{
            if (string.IsNullOrEmpty(name))
                return;

			if(clearAll)
				input.InputColumnCollection.RemoveAll();

			var virtualInput = input.GetVirtualInput();
			
			foreach (IDTSVirtualInputColumn100 dtsVirtualInputColumn100 in virtualInput.VirtualInputColumnCollection)
			{
				if (dtsVirtualInputColumn100.Name == name && dtsVirtualInputColumn100.UsageType != DTSUsageType.UT_READONLY)
				{
                    //Remove old Add new
                    int newLineageId = virtualInput.SetUsageType(dtsVirtualInputColumn100.LineageID, dtsUsageType);

					if (customProps != null)
					{
						if (customProps.Count > 0)
						{
							// SetUsageType creates the input column, so it is looked up afterwards
							// by the virtual column's lineage ID to receive the custom properties.
							IDTSInputColumn100 inputColumn100 = input.InputColumnCollection.GetInputColumnByLineageID(dtsVirtualInputColumn100.LineageID);
							foreach (var item in customProps)
							{
								IDTSCustomProperty100 cp = CreateCustomPropertyInCollection(
									inputColumn100.CustomPropertyCollection, item.Key, "",
									item.Value, "", true);
							}
						}
					}
				}
			}
		}
	
		/// <summary>
		/// A positive lid sets only that column's usage type and applies no custom properties. A
		/// zero or negative lid applies the type to every virtual column not already UT_READONLY
		/// and adds customProps to each. Example: lid 0 with three non-read-only virtual columns
		/// selects all three.
		/// </summary>
		public static void SetUsageTypeByLineageId(IDTSInput100 input, DTSUsageType dtsUsageType, int lid,
			bool clearAll, Dictionary<string, object> customProps = null)
		{
			if (clearAll)
				input.InputColumnCollection.RemoveAll();

			var virtualInput = input.GetVirtualInput();

			if (lid > 0)
			{
				int lineageId = virtualInput.SetUsageType(lid, dtsUsageType);
			}
			else
			{
				foreach (IDTSVirtualInputColumn100 dtsVirtualInputColumn100 in virtualInput
					.VirtualInputColumnCollection)
				{
					if (dtsVirtualInputColumn100.UsageType != DTSUsageType.UT_READONLY)
					{
						virtualInput.SetUsageType(dtsVirtualInputColumn100.LineageID, dtsUsageType);

						if ((customProps != null) && (customProps.Count > 0))
						{
							IDTSInputColumn100 inputColumn100 = input.InputColumnCollection.GetInputColumnByLineageID(dtsVirtualInputColumn100.LineageID);

							foreach (var item in customProps)
							{
								IDTSCustomProperty100 cp = CreateCustomPropertyInCollection(
									inputColumn100.CustomPropertyCollection, item.Key, @"",
									item.Value, @"", true);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Works on the first input only, and the input column for inColLineageId must already
		/// exist. If extColID is not positive, the external column is looked up by extColName. If
		/// still not found, it throws or returns false depending on throwErrIfNotfound; otherwise
		/// MapInputColumn links the two columns.
		/// </summary>
		public static bool MapInputColumnToExternalColumn(IDTSDesigntimeComponent100 instance,
			IDTSComponentMetaData100 component, int inColLineageId, int extColID, string extColName = "", bool throwErrIfNotfound = true)
		{
			IDTSInput100 input = component.InputCollection[0];
			var inputColumn100 = input.InputColumnCollection.GetInputColumnByLineageID(inColLineageId);

			if (extColID <= 0)
			{
				var col = GetExternalColumnByName(input, extColName, false);
				if (col != null)
					extColID = col.ID;
			}

			if (extColID <= 0)
			{
				if (throwErrIfNotfound)
				{
					throw new Exception("MapInputColumnToExternalColumn error - one of the column id or column name is required");
				}
				else
					return false;
			}

			var externalColumn = instance.MapInputColumn(input.ID, inputColumn100.ID, extColID);
			int id = inputColumn100.ExternalMetadataColumnID;//after mapping you will find external mapping column ID
			return true;
		}

		/// <summary>
		/// Instantiates a design-time component when none is passed. Virtual columns that no
		/// mapping sources are ignored first, input columns are then populated from the mappings,
		/// and finally each mapping is applied against lookups of non-ignored input columns by
		/// lineage ID and external columns by name.
		/// </summary>
		public static void SaveMappings(IDTSComponentMetaData100 metadata, List<IColumnMappingInfo> mappings, bool reloadExtMeta, IDTSDesigntimeComponent100 instance)
		{
			if (instance == null)
				instance = metadata.Instantiate();

			IDTSInput100 input = metadata.InputCollection[0];
			IDTSVirtualInput100 virtualInput = input.GetVirtualInput();

			DeactiveRedundantColumns(mappings, instance, input, virtualInput);

			PopulateInputColumns(input, mappings.Select(m => (IColumnInfo)m).ToList(), reloadExtMeta, true, true, false);

			var inputCols = input.InputColumnCollection.Cast<IDTSInputColumn100>().Where(vc => vc.UsageType != DTSUsageType.UT_IGNORED).ToDictionary(c => c.LineageID);


			Dictionary<string, IDTSExternalMetadataColumn100> extCols = new Dictionary<string, IDTSExternalMetadataColumn100>();

			foreach (IDTSExternalMetadataColumn100 extMetacol in input.ExternalMetadataColumnCollection)
			{
                try
                {
				// Add throws on a duplicate external column name; the rethrown message reports how
				// many were added before it, e.g. a duplicate third of five columns reports "[2 of
				// 5]".
				extCols.Add(extMetacol.Name, extMetacol);
                }
				catch (Exception )
				{
					throw new Exception(string.Format("Ext Col [{0}] Not Found Tried until [{1} of {2}]", extMetacol.Name,extCols.Count,input.ExternalMetadataColumnCollection.Count));
                }
			}

			foreach (IColumnMappingInfo map in mappings)
			{

				// A mapping with no Source is an unmapped target; it becomes UT_IGNORED only if
				// inputCols has a key equal to the target's Id.
				if (map.Source == null) //UnMapped have not Source
				{
					if (inputCols.ContainsKey(map.Target.Id))
					{
						IDTSInputColumn100 inputColumn = instance.SetUsageType(input.ID, virtualInput, inputCols[map.Target.Id].LineageID, DTSUsageType.UT_IGNORED);
					}
				}
				else //Mapped - Not Ignored
				{
					// A sourced mapping selects the source column as read-only, then links it by
					// target Id when positive, else by target name, and throws if neither
					// resolves.
					var inputColumn = instance.SetUsageType(input.ID, virtualInput, map.Source.LineageId, DTSUsageType.UT_READONLY);

					if (map.Target.Id > 0)
						inputColumn.ExternalMetadataColumnID = map.Target.Id;
					else if (extCols.ContainsKey(map.Target.Name))
						inputColumn.ExternalMetadataColumnID = extCols[map.Target.Name].ID;
					else
						throw new Exception(string.Format("Saving Output Mapping error - Couldn't find target column in input [{0}]", map.Target.Name));
				}
			}


		}

		/// <summary>
		/// Sets to UT_IGNORED every virtual column whose lineage ID matches no mapping's Source;
		/// mappings without a Source never match. The loop runs over a copied list so that usage
		/// changes made inside it do not act on the collection being walked.
		/// </summary>
		private static void DeactiveRedundantColumns(List<IColumnMappingInfo> mappings, IDTSDesigntimeComponent100 instance, IDTSInput100 input,
			IDTSVirtualInput100 virtualInput)
		{
			foreach (IDTSVirtualInputColumn100 vCol in virtualInput.VirtualInputColumnCollection.Cast<IDTSVirtualInputColumn100>().ToList())
			{
				bool found = false;
				foreach (IColumnMappingInfo map in mappings)
				{
					if (map.Source != null)
					{
						if (map.Source.LineageId == vCol.LineageID)
						{
							found = true;
							break;
						}
					}
				}

				if (!found)
				{

					IDTSInputColumn100 inputColumn = instance.SetUsageType(input.ID, virtualInput, vCol.LineageID, DTSUsageType.UT_IGNORED);
				}
			}
		}
		#endregion
	}

}
