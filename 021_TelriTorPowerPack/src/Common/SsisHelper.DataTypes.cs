/*
 * Sets SSIS runtime and pipeline object properties by name, builds lookups of output columns,
 * copies column type settings onto external and output columns, and validates length, precision,
 * scale and code page for SSIS data types. SetProperty picks its branch from the object's runtime
 * type, while SetTaskProperty and SetTaskExpression both go through SetTaskMember, which picks
 * loop, sequence or task host from the type's full name. The column lookups keep the first column
 * they meet for each key. Each validator returns false if any of its checks fails, and its out
 * message holds the text of the last check that failed.
 */
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.PowerPack.Common;
using TelriTor.Common;

namespace TelriTor.PowerPack.Common
{
	public static partial class SsisHelper
	{
		#region SSIS Property Methods

		/// <summary>
		/// Matches names case-sensitively and stops at the first match, so only the first of any
		/// duplicate names is updated. A name that is not found is added as a new custom property,
		/// so a second call with the same name updates that property instead of adding another.
		/// </summary>
		public static void SetPropertySafe(string propName, object propValue, IDTSCustomPropertyCollection100 props)
		{
			foreach (IDTSCustomProperty100 item in props)
			{
				if (item.Name == propName)
				{
					item.Value = propValue;
					return;
				}
			}
			var cp = props.New();
			cp.Name = propName;
			cp.Value = propValue;
		}

		/// <summary>
		/// The branches are tested in order: properties provider, input column, output column,
		/// component metadata, configuration. Any other type throws. A null object fails every test
		/// and reaches the last branch, where GetType throws NullReferenceException.
		/// </summary>
		public static void SetProperty(object anyoObject, string propName, object propValue)
		{

			if (anyoObject is Microsoft.SqlServer.Dts.Runtime.IDTSPropertiesProvider)
			{
				IDTSPropertiesProvider oComp = (IDTSPropertiesProvider)anyoObject;

				// Replace removes the text wherever it occurs in the name, so
				// "ForEachEnumerator.Directory" becomes "Directory". For a ForEachLoop, the target
				// then becomes the loop's enumerator.
				if (propName.StartsWith("ForEachEnumerator."))
				{
					propName = propName.Replace("ForEachEnumerator.", ""); //Enumerator.PackageConnection

					if (oComp is Microsoft.SqlServer.Dts.Runtime.ForEachLoop)
					{
						oComp = ((Microsoft.SqlServer.Dts.Runtime.ForEachLoop)oComp).ForEachEnumerator;
					}

				}
				// This tests the original object, not oComp, so a ForEachLoop reaches this branch
				// even after oComp has been switched to its enumerator. If setting the value
				// throws, the same name is tried on the loop's enumerator, and any exception from
				// that second try goes to the caller.
				if (anyoObject is Microsoft.SqlServer.Dts.Runtime.ForEachLoop)
				{
					try
					{
						oComp.Properties[propName].SetValue(oComp, propValue);
					}
					catch (Exception)
					{
						oComp = (IDTSPropertiesProvider)((Microsoft.SqlServer.Dts.Runtime.ForEachLoop)oComp).ForEachEnumerator;
						oComp.Properties[propName].SetValue(oComp, propValue);
					}
				}
				else
				{
					oComp.Properties[propName].SetValue(oComp, propValue);
				}
			}
			else if (anyoObject is Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSInputColumn100)
			{
				// The input column's custom property is created when it does not exist yet.
				IDTSInputColumn100 ic = anyoObject as IDTSInputColumn100;
				if(ic != null)
				{
					IDTSCustomPropertyCollection100 icp = ic.CustomPropertyCollection;
					SetPropertySafe(propName, propValue, icp);
				}

			}
			else if (anyoObject is Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSOutputColumn100)
			{
				IDTSCustomPropertyCollection100 icp = ((Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSOutputColumn100)anyoObject).CustomPropertyCollection;
				SetPropertySafe(propName, propValue, icp);
			}
			else if (anyoObject is Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100)
			{
				// Five property names map to typed members and are cast directly, so propValue
				// must already have the exact type. For example, LocaleID needs a boxed Int32, and
				// a boxed long throws InvalidCastException.
				IDTSComponentMetaData100 cmp = (Microsoft.SqlServer.Dts.Pipeline.Wrapper.IDTSComponentMetaData100)anyoObject;

				if (propName == "Description")
				{
					cmp.Description = (string)propValue;
				}
				else if (propName == "LocaleID")
				{
					cmp.LocaleID = (Int32)propValue;
				}
				else if (propName == "Name")
				{
					cmp.Name = (string)propValue;
				}
				else if (propName == "ValidateExternalMetadata")
				{
					cmp.ValidateExternalMetadata = (bool)propValue;
				}
				else if (propName == "UsesDispositions")
				{
					cmp.UsesDispositions = (bool)propValue;
				}
				else
				{
					// Unlike SetPropertySafe, a custom property that is missing from a component
					// is not created, and the call throws.
					foreach (IDTSCustomProperty100 cp in cmp.CustomPropertyCollection)
					{

						if (cp.Name == propName)
						{
							cp.Value = propValue;
							return;
						}
					}
					throw new Exception(string.Format("There is no custom property with that name '{0}'", propName));
				}


			}
			else if (anyoObject is Microsoft.SqlServer.Dts.Runtime.Configuration)
			{
				// Only these five names are supported on a configuration, and any other name
				// throws.
				Microsoft.SqlServer.Dts.Runtime.Configuration cfg = (Microsoft.SqlServer.Dts.Runtime.Configuration)anyoObject;

				if (propName == "ConfigurationString")
				{
					cfg.ConfigurationString = (string)propValue;
				}
				else if (propName == "ConfigurationType")
				{
					cfg.ConfigurationType = (DTSConfigurationType)propValue;
				}
				else if (propName == "Description")
				{
					cfg.Description = (string)propValue;
				}
				else if (propName == "PackagePath")
				{
					cfg.PackagePath = (string)propValue;
				}
				else if (propName == "Name")
				{
					cfg.Name = (string)propValue;
				}
				else
				{
					throw new Exception("Variable " + propName + " not found in Configuration object");
				}
			}
			else
			{
				throw new Exception("Object Type not supported : " + anyoObject.GetType().ToString());
			}
		}
		/// <summary>
		/// Sets a property value by name through SetTaskMember.
		/// </summary>
		public static void SetTaskProperty(Executable oExe, string sName, object oValue)
		{
			SetTaskMember(oExe, sName, oValue, "SetProperty");
		}

		/// <summary>
		/// Sets a property expression through SetTaskMember. The value must be a string, because
		/// SetTaskMember casts it.
		/// </summary>
		public static void SetTaskExpression(Executable oExe, string sName, object oValue)
		{
			SetTaskMember(oExe, sName, oValue, "SetExpression");
		}

		/// <summary>
		/// Finds the container kind by comparing the upper-cased full type name with a prefix. Any
		/// executable that is not a ForEachLoop, ForLoop or Sequence is cast to TaskHost, so other
		/// container types throw InvalidCastException. With "SetExpression" the value is cast to
		/// string, and with any other operation it is set as a plain value.
		/// </summary>
		private static void SetTaskMember(Executable executable, string name, object value, string operation)
		{

			TaskHost th = null;
			if (executable.GetType().ToString().ToUpperInvariant().StartsWith("MICROSOFT.SQLSERVER.DTS.RUNTIME.FOREACHLOOP"))
			{
				ForEachLoop fe = executable as ForEachLoop;
				// The loop's own properties are tried before its enumerator's. If neither has the
				// name, the call does nothing and throws nothing.
				if (fe.Properties.Contains(name))
				{
					if (operation == "SetExpression")
					{
						fe.SetExpression(name, (string)value);
					}
					else
					{
						fe.Properties[name].SetValue(fe, value);
					}
				}
				else if (fe.ForEachEnumerator.Properties.Contains(name))
				{
					if (operation == "SetExpression")
					{
						fe.ForEachEnumerator.SetExpression(name, (string)value);
					}
					else
					{
						fe.ForEachEnumerator.Properties[name].SetValue(fe.ForEachEnumerator, value);
					}
				}
			}
			else if (executable.GetType().ToString().ToUpperInvariant().StartsWith("MICROSOFT.SQLSERVER.DTS.RUNTIME.FORLOOP"))
			{
				ForLoop fl = executable as ForLoop;
				if (operation == "SetExpression")
				{
					fl.SetExpression(name, (string)value);
				}
				else
				{
					fl.Properties[name].SetValue(fl, value);
				}
			}
			else if (executable.GetType().ToString().ToUpperInvariant().StartsWith("MICROSOFT.SQLSERVER.DTS.RUNTIME.SEQUENCE"))
			{
				Sequence fl = executable as Sequence;
				if (operation == "SetExpression")
				{
					fl.SetExpression(name, (string)value);
				}
				else
				{
					fl.Properties[name].SetValue(fl, value);
				}
			}
			else
			{
				th = (TaskHost)executable;

				if (operation == "SetExpression")
				{
					th.SetExpression(name, (string)value);
				}
				else
				{
					th.Properties[name].SetValue(th, value);
				}
			}
		}
		#endregion

		#region Meta Data Helpers
		/// <summary>
		/// Returns null for a missing name instead of throwing KeyNotFoundException.
		/// </summary>
		public static IDTSOutputColumn100 GetOutputColumnFromLookupSafe(Dictionary<string, IDTSOutputColumn100> list, string colname)
		{
			if (list.ContainsKey(colname)) return list[colname];
			return null;
		}

		/// <summary>
		/// Returns null for a missing id instead of throwing KeyNotFoundException.
		/// </summary>
		public static IDTSOutputColumn100 GetOutputColumnFromLookupSafe(Dictionary<int, IDTSOutputColumn100> list, int id)
		{
			if (list.ContainsKey(id)) return list[id];
			return null;
		}

		/// <summary>
		/// Keys use the dictionary's default case-sensitive comparer. When two columns share a
		/// name, the first one in the collection is kept.
		/// </summary>
		public static Dictionary<string, IDTSOutputColumn100> GetOutputColumnLookup(IDTSOutput100 output)
		{
			var dicColumns = new Dictionary<string, IDTSOutputColumn100>();


			foreach (IDTSOutputColumn100 col in output.OutputColumnCollection)
			{
				string key = col.Name;
				if (!dicColumns.ContainsKey(key)) dicColumns.Add(key, col);
			}

			return dicColumns;
		}

		/// <summary>
		/// Columns are keyed by ExternalMetadataColumnID. If several columns share an external id,
		/// only the first is kept.
		/// </summary>
		public static Dictionary<int, IDTSOutputColumn100> GetOutputColumnLookupByExternalColumnId(IDTSOutput100 output)
		{
			return GetOutputColumnLookupById(output, c => Convert.ToInt32(c.ExternalMetadataColumnID));
		}
		public static Dictionary<int, IDTSOutputColumn100> GetOutputColumnLookupByOutputColumnId(IDTSOutput100 output)
		{
			return GetOutputColumnLookupById(output, c => Convert.ToInt32(c.ID));
		}

		/// <summary>
		/// Skips columns whose own ID is 0, whatever key func computes, so this filter also applies
		/// to the external-id lookup. For duplicate keys, the first column wins.
		/// </summary>
		public static Dictionary<int, IDTSOutputColumn100> GetOutputColumnLookupById(IDTSOutput100 output, Func<IDTSOutputColumn100, int> func)
		{
			var dicColumns = new Dictionary<int, IDTSOutputColumn100>();


			foreach (IDTSOutputColumn100 col in output.OutputColumnCollection)
			{
				if (col.ID != 0)
				{
					int key = func(col);
					if (!dicColumns.ContainsKey(key))
						dicColumns.Add(key, col);
				}
			}

			return dicColumns;
		}

		/// <summary>
		/// A linear scan that returns the first exact name match, or null. Use it for one-off
		/// lookups where building a dictionary is not worth it.
		/// </summary>
		public static IDTSOutputColumn100 GetOutputColumnSafe(IDTSOutput100 output, string columnName)
		{
			foreach (IDTSOutputColumn100 col in output.OutputColumnCollection)
			{
				if (col.Name == columnName)
					return col;
			}

			return null;
		}

		/// <summary>
		/// When add is true, a new external column is created on the input and given the input
		/// column's name, type, length, precision, scale and code page. Otherwise, the existing
		/// external column with the same name is looked up. When map is true, the input column's
		/// lineage id is then mapped to that external column's ID.
		/// </summary>
		public static IDTSExternalMetadataColumn100 SetDataTypeForExternalColumnWithAddAndMap(IDTSComponentMetaData100 metadata, IDTSDesigntimeComponent100 instance, IDTSInput100 input, IDTSInputColumn100 inCol, bool add, bool map)
		{
			IDTSExternalMetadataColumn100 extCol;

			if (add)
			{
				extCol = input.ExternalMetadataColumnCollection.New();
				SetDataTypeForExternalColumn(extCol, new ColumnInfoBase(inCol.Name, inCol.DataType, inCol.Length, inCol.Precision, inCol.Scale, inCol.CodePage));
			}
			else
			{
				extCol = SsisHelper.GetExternalColumnByName(input, inCol.Name);
			}


			if (map)
			{
				bool found = MapInputColumnToExternalColumn(instance, metadata, inCol.LineageID, extCol.ID);
			}

			return extCol;
		}

		/// <summary>
		/// A ColumnInfoBase supplies its SSIS DataType directly. Any other IColumnInfo is converted
		/// from DataTypeBase through ToDtsType. The other settings are copied without going through
		/// FixLength or FixPrecision.
		/// </summary>
		public static void SetDataTypeForExternalColumn(IDTSExternalMetadataColumn100 extCol, IColumnInfo column, bool useCustomProps = false)
		{
			var col = column as ColumnInfoBase;


			extCol.Name = column.Name;

			if (col != null)
			{
				extCol.DataType = col.DataType;
			}
			else
			{
				extCol.DataType = ToDtsType(column.DataTypeBase);
			}

			extCol.Length = column.Length;
			extCol.Precision = column.Precision;
			extCol.Scale = column.Scale;
			extCol.CodePage = column.CodePage;

			// With useCustomProps, every existing custom property is removed first, then one is
			// created per entry in column.Properties, using the entry's key and inner Value. A
			// null Properties leaves the collection empty. Without the flag, existing custom
			// properties are kept.
			if (useCustomProps)
			{
				extCol.CustomPropertyCollection.RemoveAll();

				if (column.Properties != null)
				{
					foreach (var prop in column.Properties)
					{
						var tmp = SsisHelper.CreateCustomPropertyInCollection(extCol.CustomPropertyCollection, prop.Key, "", prop.Value.Value, "");
					}
				}
			}

		}

		public static void SetDataTypeForOutputColumn(IDTSOutputColumn100 outCol, IColumnInfo col)
		{
			// This is a direct cast, so an IColumnInfo that is not a ColumnInfoBase throws
			// InvalidCastException.
			var colInfo = (ColumnInfoBase)col;
			SetDataTypeForOutputColumn(outCol, colInfo.DataType, colInfo.Length, colInfo.Precision, colInfo.Scale, colInfo.CodePage);
		}

		public static void SetDataTypeForOutputColumn(IDTSOutputColumn100 outCol, DataType dataType, int length, int precision, int scale, int codePage)
		{
			// A code page of 0 or less is replaced with the default code page, but only for types
			// whose code page is not ignored.
			if (!SsisHelper.CodePageIgnored(dataType) && codePage <= 0)
			{
				codePage = SsisHelper.GetDefaultCodePage();
			}

			// Both precision and scale go through FixPrecision here, so both are capped at 38 for
			// DT_NUMERIC. For example, DT_WSTR with length 0 is set to 4000, and DT_NUMERIC with
			// precision 50 is set to 38.
			outCol.SetDataTypeProperties(dataType,
			SsisHelper.FixLength(dataType, length),
			SsisHelper.FixPrecision(dataType, precision),
			SsisHelper.FixPrecision(dataType, scale),
			codePage);
		}

		/// <summary>
		/// Only DT_NUMERIC values above 38 are capped. Negative values and every other type pass
		/// through unchanged.
		/// </summary>
		public static int FixPrecision(DataType dataType, int precision)
		{
			if (dataType == DataType.DT_NUMERIC)
			{
				if (precision > 38)
				{
					return 38;
				}
			}

			return precision;
		}

		/// <summary>
		/// Same rule as FixPrecision: DT_NUMERIC values above 38 become 38, and everything else is
		/// returned as is.
		/// </summary>
		public static int FixScale(DataType dataType, int scale)
		{
			if (dataType == DataType.DT_NUMERIC)
			{
				if (scale > 38)
					return 38;
			}

			return scale;
		}

		/// <summary>
		/// Only a DT_WSTR length of 0 or less is replaced, for example -1 becomes 4000. Positive
		/// lengths are not capped, so 5000 stays 5000.
		/// </summary>
		public static int FixLength(DataType dataType, int length)
		{
			if (dataType == DataType.DT_WSTR && length <= 0)
				return 4000;

			return length;
		}

		/// <summary>
		/// Applies the same 4000 default for the SsisDataType enum.
		/// </summary>
		public static int FixLength(SsisDataType dataType, int length)
		{
			if (dataType == SsisDataType.DT_WSTR && length <= 0)
				return 4000;

			return length;
		}

		/// <summary>
		/// Fails when a positive length is given for a type whose length DataTypeLengthIgnored says
		/// is ignored. DT_STR and DT_BYTES must be 1 to 8000, and DT_WSTR must be 1 to 4000. For
		/// example, DT_STR with length 9000 returns false with the 8000 message, and DT_WSTR with
		/// length 0 returns false with the 4000 message.
		/// </summary>
		public static bool ValidateForLength(DataType colDataType, int colLength, out string validateErrorMsg)
		{
			bool valid = true;
			validateErrorMsg = "";

			if (SsisHelper.DataTypeLengthIgnored(colDataType))
			{
				if (colLength > 0)
				{
					validateErrorMsg = string.Format("Length Setting only applies to String and boolean type but found {0}", colDataType.ToString());
					valid = false;
				}
			}

			if (colDataType == DataType.DT_WSTR || colDataType == DataType.DT_STR || colDataType == DataType.DT_BYTES)
			{
				bool error = false;
				//Length must be between 0 and 8000
				if (colDataType == DataType.DT_STR || colDataType == DataType.DT_BYTES)
				{
					if (colLength <= 0 || colLength > 8000)
					{
						validateErrorMsg = "Length must between 1 and 8000";
						error = true;
						// The DT_WSTR check cannot apply to DT_STR or DT_BYTES, so jumping
						// straight to the result keeps the length message as it is.
						goto Validate;
					}
				}

				//Length must be between 0 and 4000
				if (colDataType == DataType.DT_WSTR)
				{
					if (colLength <= 0 || colLength > 4000)
					{
						validateErrorMsg = "Length must between 1 and 4000";
						error = true;
					}
				}

				Validate:
				if (error)
				{
					valid = false;
				}

			}

			return valid;
		}

		/// <summary>
		/// Date and time types with fractional seconds need a scale of 0 to 7, DT_NUMERIC needs
		/// scale no larger than precision, and DT_DECIMAL needs 0 to 28. For example, DT_NUMERIC
		/// with scale 12 and precision 10 returns false.
		/// </summary>
		public static bool ValidateForScale(DataType colDataType, int colScale, int colPrecision, out string validateErrorMsg)
		{

			bool valid = true;
			validateErrorMsg = "";

			if (SsisHelper.ScaleIgnored(colDataType))
			{
				if (colScale > 0)
				{
					validateErrorMsg = string.Format("Scale Setting only applies to Date and Numeric type but found {0}", colDataType.ToString());
					valid = false;
				}
			}


			if (colDataType == DataType.DT_DBTIMESTAMPOFFSET || colDataType == DataType.DT_DBTIME2 || colDataType == DataType.DT_DBTIMESTAMP2)
			{
				bool error = false;

				//Scale is between 0 and 7
				//Scale 0 to 7
				if (colScale < 0 || colScale > 7)
				{
					validateErrorMsg = "Scale must be between 0 and 7";
					error = true;
				}


				if (error)
				{
					valid = false;
				}


			}

			//Scale will be treated specially here
			//for numeric/decimal Scale 0 to Precision
			//for date scale 0 to 7
			if (colDataType == DataType.DT_NUMERIC || colDataType == DataType.DT_DECIMAL)
			{
				bool error = false;

				//Scale is between 0 and precision
				if (colDataType == DataType.DT_NUMERIC)
				{
					// Only the upper bound against precision is tested here, so this check does
					// not reject a negative scale.
					if (colScale > colPrecision)
					{
						validateErrorMsg = "Scale must be between 0 and Precision i.e. Between 0 and " + colPrecision.ToString();
						error = true;
					}
				}

				//Scale is between 0 and 28
				if (colDataType == DataType.DT_DECIMAL)
				{
					// For DT_DECIMAL, a scale from 0 to 28 is accepted here, as the message
					// "between 0 and 28" says.
					if (colScale < 0 || colScale > 28)
					{
						validateErrorMsg = "Scale must be between 0 and 28";
						error = true;
					}
				}


				if (error)
				{
					valid = false;
				}

			}

			return valid;
		}

		/// <summary>
		/// Fails on a positive precision for types where PrecisionIgnored is true. DT_NUMERIC
		/// precision must be 1 to 38, so 0 or 39 returns false.
		/// </summary>
		public static bool ValidateForPrecision(DataType colDataType, int colPrecision, out string validateErrorMsg)
		{
			bool valid = true;
			validateErrorMsg = "";

			if (SsisHelper.PrecisionIgnored(colDataType))
			{
				if (colPrecision > 0)
				{
					validateErrorMsg = string.Format("Precision Setting only applies to Date and Numeric type but found {0}", colDataType.ToString());
					valid = false;
				}
			}

			if (colDataType == DataType.DT_NUMERIC || colDataType == DataType.DT_DECIMAL)
			{
				//Precision
				bool error = false;
				if (colDataType == DataType.DT_NUMERIC)
				{
					if (colPrecision <= 0 || colPrecision > 38)
					{
						validateErrorMsg = "Precision must be between 1 and 38";
						error = true;
					}
				}

				if (error)
				{
					valid = false;
				}

			}

			return valid;
		}

		/// <summary>
		/// Passes through to StringHelper.GetDefaultCodePage, so the same default is used here and
		/// in SetDataTypeForOutputColumn.
		/// </summary>
		public static int GetDefaultCodePage()
		{
			return StringHelper.GetDefaultCodePage();
		}

		/// <summary>
		/// Fails on a positive code page for types where CodePageIgnored is true. For DT_STR, only
		/// exactly 0 is rejected.
		/// </summary>
		public static bool ValidateForCodePage(DataType colDataType, int colCodePage, out string validateErrorMsg)
		{
			bool valid = true;
			validateErrorMsg = "";

			if (SsisHelper.CodePageIgnored(colDataType))
			{
				if (colCodePage > 0)
				{
					validateErrorMsg = string.Format("CodePage Setting only applies to blob/string type but found {0}", colDataType.ToString());
					valid = false;
				}
			}

			//Codepage
			if (colDataType == DataType.DT_STR || colDataType == DataType.DT_BYTES || colDataType == DataType.DT_WSTR)
			{
				bool error = false;

				//Should not be 0
				if (colDataType == DataType.DT_STR || colDataType == DataType.DT_TEXT)
				{
					if (colCodePage == 0)
					{
						validateErrorMsg = "Code Page must not be 0";
						error = true;
					}
				}

				if (error)
				{
					valid = false;
				}
			}

			return valid;
		}

		/// <summary>
		/// Runs all the single-setting checks in sequence. Any failure makes the result false, and
		/// the message comes from the last check that failed.
		/// </summary>
		public static bool ValidateForDatatype(DataType colDataType, int colLength, int colPrecision, int colScale, int colCodePage, out string validateErrorMsg)
		{
			bool valid = true;
			validateErrorMsg = "";

			if (SsisHelper.CodePageIgnored(colDataType))
			{
				if (colCodePage > 0)
				{
					validateErrorMsg = string.Format("CodePage Setting only applies to blob/string type but found {0}", colDataType.ToString());
					valid = false;
				}
			}

			if (SsisHelper.DataTypeLengthIgnored(colDataType))
			{
				if (colLength > 0)
				{
					validateErrorMsg = string.Format("Length Setting only applies to String and boolean type but found {0}", colDataType.ToString());
					valid = false;
				}
			}

			if (SsisHelper.ScaleIgnored(colDataType))
			{
				if (colScale > 0)
				{
					validateErrorMsg = string.Format("Scale Setting only applies to Date and Numeric type but found {0}", colDataType.ToString());
					valid = false;
				}
			}

			if (SsisHelper.PrecisionIgnored(colDataType))
			{
				if (colPrecision > 0)
				{
					validateErrorMsg = string.Format("Precision Setting only applies to Date and Numeric type but found {0}", colDataType.ToString());
					valid = false;
				}
			}

			if (colDataType == DataType.DT_DBTIMESTAMPOFFSET || colDataType == DataType.DT_DBTIME2 || colDataType == DataType.DT_DBTIMESTAMP2)
			{
				bool error = false;

				//Scale is between 0 and 7
				//Scale 0 to 7
				if (colScale < 0 || colScale > 7)
				{
					validateErrorMsg = "Scale must be between 0 and 7";
					error = true;
				}


				if (error)
				{
					valid = false;
				}


			}

			//Scale will be treated specially here
			//for numeric/decimal Scale 0 to Precision
			//for date scale 0 to 7
			if (colDataType == DataType.DT_NUMERIC || colDataType == DataType.DT_DECIMAL)
			{
				bool error = false;

				//Precision
				if (colDataType == DataType.DT_NUMERIC)
				{
					if (colPrecision <= 0 || colPrecision > 38)
					{
						validateErrorMsg = "Precision must be between 1 and 38";
						error = true;
					}
				}


				//Scale is between 0 and precision
				if (!error && colDataType == DataType.DT_NUMERIC)
				{
					if (colScale > colPrecision)
					{
						validateErrorMsg = "Scale must be between 0 and Precision i.e. Between 0 and " + colPrecision.ToString();
						error = true;
					}
				}

				//Scale is between 0 and 28
				if (colDataType == DataType.DT_DECIMAL)
				{
					if (colScale < 0 || colScale > 28)
					{
						validateErrorMsg = "Scale must be between 0 and 28";
						error = true;
					}
				}


				if (error)
				{
					valid = false;
				}

			}

			if (colDataType == DataType.DT_WSTR || colDataType == DataType.DT_STR || colDataType == DataType.DT_BYTES)
			{
				bool error = false;
				//Length must be between 0 and 8000
				if (colDataType == DataType.DT_STR || colDataType == DataType.DT_BYTES)
				{
					if (colLength <= 0 || colLength > 8000)
					{
						validateErrorMsg = "Length must between 1 and 8000";
						error = true;
						// Jumping past the code page test means a bad DT_STR length hides a zero
						// code page. For example, length 0 with code page 0 reports only the
						// length message.
						goto Validate;
					}
				}

				//Length must be between 0 and 4000
				if (colDataType == DataType.DT_WSTR)
				{
					if (colLength <= 0 || colLength > 4000)
					{
						validateErrorMsg = "Length must between 1 and 4000";
						error = true;
						// Ends the DT_WSTR check early, so nothing after it runs for a column
						// already marked invalid.
						goto Validate;
					}
				}

				//Should not be 0
				if (colDataType == DataType.DT_STR)
				{
					// This zero code page test runs only for DT_STR columns whose length has
					// already passed.
					if (colCodePage == 0)
					{
						validateErrorMsg = "Code Page must not be 0";
						error = true;
					}
				}

				Validate:
				if (error)
				{
					valid = false;
				}

			}

			return valid;
		}

		public static Type ToDotnetType(DataType dt)
		{
			return ToDtsTypeGen(dt).ToDotnetType();
		}
		#endregion
	}
}
