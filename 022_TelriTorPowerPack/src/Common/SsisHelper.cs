/*
 * Writes .NET values into SSIS pipeline buffer columns, converting each value according to the
 * column's SSIS data type, and wraps common operations on the SSIS runtime object model.
 * SetBufferValue chooses a conversion per type. It passes DT_NUMERIC to SetBufferNumeric, which
 * checks precision, and passes base64 or BlobColumn values to SetBufferBlobValue. The property
 * helpers read and write DtsProperties by name, with an optional case-insensitive match, and the
 * connection wrappers delegate to them. AddComponent builds a data-flow component, adjusts its
 * LocaleID and may attach a connection through SetRuntimeConnection. The class keeps no state of
 * its own, so the helpers can be called in any order.
 */
using System;
using System.Globalization;
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.Common.Data;
using TelriTor.Common.Util;
using TelriTor.PowerPack;
using DataType = Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType;

namespace TelriTor.PowerPack.Common
{
	public static partial class SsisHelper
	{
		/// <summary>
		/// Handles the current row of buffer only. The treatEmpty flags act only when value is a
		/// string of length zero, so " " still reaches conversion and may throw. dateTimeConversion
		/// is consulted only for DT_DBTIMESTAMP, columnInfo only for DT_NUMERIC, and culture only
		/// for DT_R4, DT_R8, DT_CY and DT_NUMERIC.
		/// </summary>
		internal static void SetBufferValue(PipelineBuffer buffer, int columnIndex, object value, DataType dataType, DateTimeConversionArg dateTimeConversion = null, CultureInfo culture = null, ColumnInfoBase columnInfo = null, bool treatEmptyDateAsNull = false, bool treatEmptyNumberAsNull = false, bool treatEmptyBoolAsNull = false)
		{
			// Whatever DataHelper.IsNull reports as null becomes a database null whatever dataType
			// is, so every case below can call methods on value.
			if (TelriTor.Common.DataHelper.IsNull(value))
			{
				buffer.SetNull(columnIndex);
				return;
			}
			switch (dataType)
			{
				case DataType.DT_NULL:
					buffer.SetNull(columnIndex);
					return;
				case DataType.DT_I2:
					// Without the flag an empty string reaches Convert.ToInt16, which throws
					// FormatException.
					if (treatEmptyNumberAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					// Convert parses strings with the current culture and throws OverflowException
					// outside the Int16 range, e.g. for 40000.
					buffer.SetInt16(columnIndex, System.Convert.ToInt16(value));
					return;
				case DataType.DT_I4:
					if (treatEmptyNumberAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					buffer.SetInt32(columnIndex, System.Convert.ToInt32(value));
					return;
				case DataType.DT_R4:
					if (treatEmptyNumberAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					// Real types go through CommonUtil.ParseSingle/ParseDouble with the caller's
					// culture instead of Convert, so the text format follows that argument.
					buffer.SetSingle(columnIndex, TelriTor.Common.CommonUtil.ParseSingle(value, culture));
					return;
				case DataType.DT_R8:
					if (treatEmptyNumberAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					buffer.SetDouble(columnIndex, TelriTor.Common.CommonUtil.ParseDouble(value, culture));
					return;
				// DT_CY applies the same empty-as-null check before calling
				// ParseDecimal.
				case DataType.DT_CY:
					if (treatEmptyNumberAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					buffer.SetDecimal(columnIndex, TelriTor.Common.CommonUtil.ParseDecimal(value, culture));
					return;
				case DataType.DT_DATE:
					if (treatEmptyDateAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					// DT_DATE uses Convert.ToDateTime with the current culture; neither culture
					// nor dateTimeConversion affects it.
					buffer.SetDateTime(columnIndex, System.Convert.ToDateTime(value));
					return;
				case DataType.DT_BOOL:
					if (treatEmptyBoolAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					// Convert.ToBoolean accepts only "True"/"False" text (any case) or numbers,
					// where zero is false; other strings throw FormatException.
					buffer.SetBoolean(columnIndex, System.Convert.ToBoolean(value));
					return;
				case DataType.DT_DECIMAL:
					if (treatEmptyNumberAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					// Unlike DT_CY and DT_NUMERIC, DT_DECIMAL uses Convert.ToDecimal and ignores
					// culture.
					buffer.SetDecimal(columnIndex, System.Convert.ToDecimal(value));
					return;
				case DataType.DT_I1:
					if (treatEmptyNumberAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					buffer.SetSByte(columnIndex, System.Convert.ToSByte(value));
					return;
				case DataType.DT_UI1:
					if (treatEmptyNumberAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					buffer.SetByte(columnIndex, System.Convert.ToByte(value));
					return;
				case DataType.DT_UI2:
					if (treatEmptyNumberAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					buffer.SetUInt16(columnIndex, System.Convert.ToUInt16(value));
					return;
				case DataType.DT_UI4:
					if (treatEmptyNumberAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					buffer.SetUInt32(columnIndex, System.Convert.ToUInt32(value));
					return;
				case DataType.DT_I8:
					if (treatEmptyNumberAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					buffer.SetInt64(columnIndex, System.Convert.ToInt64(value));
					return;
				case DataType.DT_UI8:
					if (treatEmptyNumberAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					buffer.SetUInt64(columnIndex, System.Convert.ToUInt64(value));
					return;
				case DataType.DT_FILETIME:
					// FILETIME values go through the indexer unconverted, leaving any conversion
					// to the buffer.
					buffer[columnIndex] = value;
					return;
				case DataType.DT_GUID:
					// The value is turned into text and parsed as a Guid, so malformed text throws
					// FormatException.
					buffer.SetGuid(columnIndex, new System.Guid(value.ToString()));
					return;
				case DataType.DT_BYTES:
					// Raw byte arrays are written directly; base64 strings and BlobColumn values
					// go through SetBufferBlobValue.
					if (value is byte[])
					{
						buffer.SetBytes(columnIndex, (byte[])value);
						return;
					}
					SetBufferBlobValue(buffer, columnIndex, value, dataType);
					return;
				case DataType.DT_STR:
					// Numbers and dates reach string columns through ToString, formatted with the
					// current culture.
					buffer.SetString(columnIndex, value.ToString());
					return;
				case DataType.DT_WSTR:
					buffer.SetString(columnIndex, value.ToString());
					return;
				case DataType.DT_NUMERIC:
					if (treatEmptyNumberAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					// The numeric path checks the stored value's digits against columnInfo.
					SetBufferNumeric(columnInfo, buffer, columnIndex, value, culture);
					return;
				case DataType.DT_DBDATE:
					if (treatEmptyDateAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					buffer.SetDate(columnIndex, System.Convert.ToDateTime(value));
					return;
				case DataType.DT_DBTIME:
				case DataType.DT_DBTIME2:
					if (treatEmptyDateAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					if (value is System.DateTime)
					{
						// Only the time of day is kept, e.g. a DateTime at 14:30 stores 14:30:00.
						buffer.SetTime(columnIndex, ((System.DateTime)value).TimeOfDay);
						return;
					}
					// Other values must parse as TimeSpan text, e.g. "08:15:00"; unparsable text
					// throws FormatException.
					buffer.SetTime(columnIndex, System.TimeSpan.Parse(value.ToString()));
					return;
				case DataType.DT_DBTIMESTAMP:
					if (treatEmptyDateAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					// Only FormatException is rewrapped here, with the value's text appended to
					// the message; other exceptions propagate unchanged.
					try
					{
						// A supplied conversion argument takes precedence over the offset and
						// Unix-timestamp handling below.
						if (dateTimeConversion != null)
						{
							System.DateTime convertedDate = TelriTor.Common.DataHelper.ConvertDateTimeToDateTime(value, dateTimeConversion.Mode);
							buffer.SetDateTime(columnIndex, convertedDate);
						}
						else if (value is System.DateTimeOffset)
						{
							// The offset is dropped and the clock reading of the DateTimeOffset is
							// kept.
							buffer.SetDateTime(columnIndex, ((System.DateTimeOffset)value).DateTime);
						}
						else
						{
							// Only boxed int and long count as Unix timestamps.
							// IsUnixTimestampInMilliseconds picks milliseconds or seconds; other
							// numeric types go straight to Convert.ToDateTime.
							if (value is long || value is int)
							{
								long timestamp = System.Convert.ToInt64(value);
								if (TelriTor.Common.WebUtil.IsUnixTimestampInMilliseconds(timestamp))
								{
									value = TelriTor.Common.WebUtil.UnixTimeStampToDateTimeMilliSec(timestamp);
								}
								else
								{
									value = TelriTor.Common.WebUtil.UnixTimeStampToDateTime(timestamp);
								}
							}

							buffer.SetDateTime(columnIndex, System.Convert.ToDateTime(value));
						}
					}
					catch (System.FormatException formatException)
					{
						// value may already hold the DateTime converted from a timestamp, so the
						// message shows that instead of the number.
						throw new System.FormatException(formatException.Message + A.a.dc(129807) + value.ToString());
					}
					return;
				case DataType.DT_DBTIMESTAMPOFFSET:
					if (treatEmptyDateAsNull && value is string)
					{
						if (value.ToString().Length == 0)
						{
							buffer.SetNull(columnIndex);
							return;
						}
					}
					if (value is System.DateTime)
					{
						// The DateTimeOffset constructor takes the offset from DateTime.Kind: UTC
						// gives zero, and Local or Unspecified get the local zone's offset.
						buffer.SetDateTimeOffset(columnIndex, new System.DateTimeOffset((System.DateTime)value));
						return;
					}
					if (value is System.DateTimeOffset)
					{
						buffer.SetDateTimeOffset(columnIndex, (System.DateTimeOffset)value);
						return;
					}
					// Text without an offset parses with the local zone's offset.
					buffer.SetDateTimeOffset(columnIndex, System.DateTimeOffset.Parse(value.ToString()));
					return;
				case DataType.DT_IMAGE:
					if (value is byte[])
					{
						// DT_IMAGE appends byte arrays as blob data, while DT_BYTES uses SetBytes.
						buffer.AddBlobData(columnIndex, (byte[])value);
						return;
					}
					SetBufferBlobValue(buffer, columnIndex, value, dataType);
					return;
				case DataType.DT_TEXT:
				case DataType.DT_NTEXT:
					// Strings are written as text, a BlobColumn is copied as a blob, and any other
					// value is converted with ToString.
					if (value is string)
					{
						buffer.SetString(columnIndex, (string)value);
						return;
					}
					if (value is BlobColumn)
					{
						SetBufferBlobValue(buffer, columnIndex, value, dataType);
						return;
					}
					buffer.SetString(columnIndex, value.ToString());
					return;
				default:
					// Types not listed are handed to the buffer indexer as they are.
					buffer[columnIndex] = value;
					return;
			}
		}

		/// <summary>
		/// Parses value to decimal with culture, writes it, then reads the cell back to see whether
		/// the buffer changed the value. Precision checks run only when the read-back differs, so a
		/// value stored unchanged never raises the digit errors.
		/// </summary>
		public static void SetBufferNumeric(TelriTor.Common.Data.IColumnInfo colInfo, PipelineBuffer outputBuffer, int outputBufferIndex, object value, CultureInfo culture = null)
		{
			try
			{
				System.Decimal decimalValue = TelriTor.Common.CommonUtil.ParseDecimal(value, culture);
				outputBuffer.SetDecimal(outputBufferIndex, decimalValue);
				// decimal.Equals(object) compares numeric value, so a scale-only change such as
				// 1.50 against 1.5 counts as equal.
				object storedValue = outputBuffer[outputBufferIndex];
				if (!decimalValue.Equals(storedValue))
				{
					int precision = TelriTor.Common.DataHelper.GetPrecision(decimalValue);
					int scale = TelriTor.Common.DataHelper.GetScale(decimalValue);
					int maxIntegerDigits = 0;
					if (colInfo != null)
					{
						// Digits allowed left of the point: NumberExtensions.Max of
						// colInfo.Precision and 28, minus colInfo.Scale.
						maxIntegerDigits = TelriTor.Common.NumberExtensions.Max(colInfo.Precision, 28) - colInfo.Scale;
					}
					// With no colInfo the limit stays 0 and only the 28-digit check below applies.
					if (maxIntegerDigits > 0)
					{
						// Precision minus scale counts the digits left of the point, e.g. 8 and 3
						// give 5.
						int integerDigits = precision - scale;
						if (integerDigits > maxIntegerDigits)
						{
							throw new System.Exception(A.a.dc(129828) + colInfo.Name + A.a.dc(129901) + maxIntegerDigits.ToString() + A.a.dc(129924) + integerDigits.ToString() + A.a.dc(130021) + ((value != null) ? value.ToString() : (string)null) + A.a.dc(130048) + colInfo.Precision.ToString() + A.a.dc(130298) + colInfo.Scale.ToString() + A.a.dc(130315));
						}
						// The 28-digit limit is applied after the integer-digit check, so a value
						// can fail either one.
						if (precision > 28)
						{
							throw new System.Exception(A.a.dc(130473) + 28.ToString() + A.a.dc(130532) + precision.ToString() + A.a.dc(130633));
						}
					}
					else if (precision > 28)
					{
						throw new System.Exception(A.a.dc(130473) + 28.ToString() + A.a.dc(130532) + precision.ToString() + A.a.dc(130633));
					}
				}
			}
			catch (System.FormatException)
			{
				// Text that ParseDecimal rejects gets a second try through ParseDouble. An
				// OverflowException from Convert.ToDecimal here is not caught by the sibling catch
				// below, because it is thrown inside a catch clause.
				System.Double doubleValue = TelriTor.Common.CommonUtil.ParseDouble(value, culture);
				outputBuffer.SetDecimal(outputBufferIndex, System.Convert.ToDecimal(doubleValue));
			}
			catch (System.OverflowException ex)
			{
				// Overflow from the first parse or from SetDecimal is wrapped, keeping the
				// original as the inner exception.
				throw new System.Exception(A.a.dc(130650), ex);
			}
		}

		/// <summary>
		/// Called only for values that are not already in final form. For DT_BYTES and DT_IMAGE a
		/// string is decoded as base64; otherwise value must be a BlobColumn, and any other type
		/// throws InvalidCastException at the cast.
		/// </summary>
		private static void SetBufferBlobValue(PipelineBuffer buffer, int columnIndex, object value, DataType dataType)
		{
			try
			{
				switch (dataType)
				{
					case DataType.DT_BYTES:
					case DataType.DT_IMAGE:
						if (value is string)
						{
							buffer[columnIndex] = TelriTor.Common.Util.CryptUtil.ByteArrayFromBase64String((string)value);
							return;
						}
						break;
				}
				// Text types with a BlobColumn, and byte types with non-string values, arrive
				// here.
				BlobColumn blobColumn = (BlobColumn)value;
				if (blobColumn.IsNull)
				{
					buffer.SetNull(columnIndex);
				}
				else
				{
					// The whole blob is read from offset 0 in one call and appended to the cell.
					buffer.AddBlobData(columnIndex, blobColumn.GetBlobData(0, (int)blobColumn.Length));
				}
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				// COM errors whose message contains the marker text are rethrown with the 1-based
				// column position and buffer.CurrentRow. Other COM errors are rethrown with their
				// stack trace intact.
				if (ex.Message.Contains(A.a.dc(129384)))
				{
					throw new System.Exception(string.Format(A.a.dc(130908), columnIndex + 1, buffer.CurrentRow, ex.Message));
				}
				throw;
			}
		}

		/// <summary>
		/// The case-sensitive path indexes the collection directly, and any lookup or read error
		/// propagates. The case-insensitive path compares invariant lower-case names. It returns
		/// null when nothing matches or a read throws, and skips matches that are not readable.
		/// </summary>
		public static object GetDtsProperty(IDTSPropertiesProvider oDtsObject, DtsProperties oDtsProperties, string oPropName, bool bCaseSensitive = false)
		{
			if (bCaseSensitive)
			{
				return oDtsProperties[(object)oPropName].GetValue((object)oDtsObject);
			}
			PropertyEnumerator enumerator = oDtsProperties.GetEnumerator();
			while (enumerator.MoveNext())
			{
				DtsProperty current = enumerator.Current;
				if (current.Name.ToLowerInvariant() == oPropName.ToLowerInvariant())
				{
					try
					{
						if (current.Get)
						{
							return current.GetValue((object)oDtsObject);
						}
					}
					catch (System.Exception)
					{
						return null;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The case-insensitive path stops at the first name match and sets the value only if the
		/// property is writable. Unmatched or read-only names are silently ignored; on the
		/// case-sensitive path, indexer and SetValue errors propagate.
		/// </summary>
		public static void SetDtsProperty(IDTSPropertiesProvider oDtsObject, DtsProperties oDtsProperties, string oPropName, object oValue, bool bCaseSensitive = false)
		{
			if (bCaseSensitive)
			{
				oDtsProperties[(object)oPropName].SetValue((object)oDtsObject, oValue);
				return;
			}
			PropertyEnumerator enumerator = oDtsProperties.GetEnumerator();
			while (enumerator.MoveNext())
			{
				DtsProperty current = enumerator.Current;
				if (current.Name.ToLowerInvariant() == oPropName.ToLowerInvariant())
				{
					if (current.Set)
					{
						current.SetValue((object)oDtsObject, oValue);
					}
					break;
				}
			}
		}

		/// <summary>
		/// The ConnectionManager is both the target object and the source of the Properties
		/// collection passed to the generic helper.
		/// </summary>
		public static void SetConectionProperty(ConnectionManager oConnMgr, string oPropName, object oValue, bool bCaseSensitive = false)
		{
			SsisHelper.SetDtsProperty(oConnMgr, oConnMgr.Properties, oPropName, oValue, bCaseSensitive);
		}

		public static object GetConnectionProperty(ConnectionManager oConnMgr, string oPropName, bool bCaseSensitive = false)
		{
			return SsisHelper.GetDtsProperty(oConnMgr, oConnMgr.Properties, oPropName, bCaseSensitive);
		}

		/// <summary>
		/// Builds the component in this order: create its metadata, set the class ID, instantiate
		/// the design-time wrapper, then call ProvideComponentProperties to fill in default
		/// metadata. Name and Description are assigned only after that call.
		/// </summary>
		public static IDTSComponentMetaData100 AddComponent(MainPipe oDataFlow, string ComponentClassID, string Name, out CManagedComponentWrapper oInstance, string Description = "", ConnectionManager oConnMgr1 = null)
		{
			IDTSComponentMetaData100 component = ((IDTSPipeline100)oDataFlow).ComponentMetaDataCollection.New();
			try
			{
				component.ComponentClassID = ComponentClassID;
				oInstance = component.Instantiate();
				((IDTSDesigntimeComponent100)oInstance).ProvideComponentProperties();
				component.Name = Name;
				if (!System.String.IsNullOrEmpty(Description))
				{
					component.Description = Description;
				}
				// When LocaleID is one of the listed group values, the current culture's LCID
				// replaces it only if the LCID is in that group's list; otherwise the group's
				// fixed default is used. Other LocaleID values are left alone.
				int lCID = System.Globalization.CultureInfo.CurrentCulture.LCID;
				if (component.LocaleID == 9)
				{
					switch (lCID)
					{
						case 1033:
						case 2057:
						case 3081:
						case 4105:
						case 5129:
						case 6153:
						case 7177:
						case 8201:
						case 9225:
						case 10249:
						case 11273:
						case 12297:
						case 13321:
						case 16393:
						case 17417:
						case 18441:
							component.LocaleID = lCID;
							break;
						default:
							component.LocaleID = 1033;
							break;
					}
				}
				else if (component.LocaleID == 10)
				{
					switch (lCID)
					{
						case 2058:
						case 3082:
						case 4106:
						case 5130:
						case 6154:
						case 7178:
						case 8202:
						case 9226:
						case 10250:
						case 11274:
						case 12298:
						case 13322:
						case 14346:
						case 15370:
						case 16394:
						case 17418:
						case 18442:
						case 19466:
						case 20490:
						case 21514:
							component.LocaleID = lCID;
							break;
						default:
							component.LocaleID = 2058;
							break;
					}
				}
				else if (component.LocaleID == 12)
				{
					switch (lCID)
					{
						case 1036:
						case 2060:
						case 3084:
						case 4108:
						case 5132:
						case 6156:
							component.LocaleID = lCID;
							break;
						default:
							component.LocaleID = 3084;
							break;
					}
				}
				else if (component.LocaleID == 29)
				{
					// E.g. with LocaleID 29, a current LCID of 2077 is kept, and any other LCID
					// becomes 1053.
					if (lCID == 1053 || lCID == 2077)
					{
						component.LocaleID = lCID;
					}
					else
					{
						component.LocaleID = 1053;
					}
				}
				else
				{
					if (component.LocaleID == 1)
					{
						switch (lCID)
						{
							case 1025:
							case 2049:
							case 3073:
							case 4097:
							case 5121:
							case 6145:
							case 7169:
							case 8193:
							case 9217:
							case 10241:
							case 11265:
							case 12289:
							case 13313:
							case 14337:
							case 15361:
							case 16385:
								component.LocaleID = lCID;
								break;
							default:
								component.LocaleID = 14337;
								break;
						}
					}
					else if (component.LocaleID == 30724)
					{
						switch (lCID)
						{
							case 4:
							case 1028:
							case 2052:
							case 3076:
							case 4100:
							case 5124:
							case 31748:
								component.LocaleID = lCID;
								break;
							default:
								component.LocaleID = 4;
								break;
						}
					}
					else if (component.LocaleID == 7)
					{
						switch (lCID)
						{
							case 1031:
							case 2055:
							case 3079:
							case 4103:
							case 5127:
								component.LocaleID = lCID;
								break;
							default:
								component.LocaleID = 1031;
								break;
						}
					}
				}
				
				// A connection is attached only when one is passed and the component declares at
				// least one runtime connection; it goes to index 0 and missing entries are not
				// created.
				if ((DtsObject)oConnMgr1 != (DtsObject)null)
				{
					if (component.RuntimeConnectionCollection.Count > 0)
					{
						SetRuntimeConnection((object)0, component, oConnMgr1, false, A.a.dc(89026), "");
					}
				}
			}
			catch (System.Runtime.InteropServices.COMException comException)
			{
				// COM failures are turned into the component's own error description, with the
				// original as the inner exception.
				throw new System.Exception(component.GetErrorDescription(comException.ErrorCode), comException);
			}
			return component;
		}

		/// <summary>
		/// index may be a position or a name, as accepted by the RuntimeConnectionCollection
		/// indexer. createMissing adds an entry through CreateRuntimeConnection only when the
		/// collection is empty. The connection's extended interface and its ID are both stored on
		/// the entry.
		/// </summary>
		public static void SetRuntimeConnection(object index, IDTSComponentMetaData100 oComponent, ConnectionManager oConnMgr1, bool createMissing = false, string runtimeConnName = "Connection", string runtimeConnDesc = "")
		{
			if (createMissing)
			{
				if (oComponent.RuntimeConnectionCollection.Count == 0)
				{
					CreateRuntimeConnection(oComponent, runtimeConnName, runtimeConnDesc, false);
				}
			}
			oComponent.RuntimeConnectionCollection[index].ConnectionManager = DtsConvert.GetExtendedInterface(oConnMgr1);
			if ((DtsObject)oConnMgr1 == (DtsObject)null)
			{
				throw new System.Exception(A.a.dc(131226));
			}
			oComponent.RuntimeConnectionCollection[index].ConnectionManagerID = oConnMgr1.ID;
		}

		/// <summary>
		/// Follows Parent links until it reaches a Package. If container has no Package above it,
		/// the walk reaches null and container.Parent throws NullReferenceException.
		/// </summary>
		public static Package GetPackageFromContainer(DtsContainer container)
		{
			while (!((object)container is Package))
			{
				DtsContainer parent = container.Parent;
				container = parent;
			}
			return (Package)(object)container;
		}

		/// <summary>
		/// Returns true only when varname exists in container.Variables and its package path, found
		/// by ordinal substring tests built from container.Name, places it in this container. A
		/// Package and an event handler each have an extra path pattern that also counts.
		/// </summary>
		public static bool VariableFoundInLocalScope(DtsContainer container, string varname)
		{
			Variable variable = null;
			// Testing Contains first leaves variable null for unknown names, so the method returns
			// false instead of failing in the indexer.
			if (container.Variables.Contains((object)varname))
			{
				variable = container.Variables[(object)varname];
			}
			if ((DtsObject)variable != (DtsObject)null)
			{
				if (variable.GetPackagePath().IndexOf(A.a.dc(22529) + container.Name + A.a.dc(131335), StringComparison.Ordinal) >= 0 || (object)container is Package && variable.GetPackagePath().IndexOf(A.a.dc(131358), StringComparison.Ordinal) >= 0)
				{
					return true;
				}
			}
			if ((DtsObject)variable != (DtsObject)null && (object)container is DtsEventHandler && variable.GetPackagePath().IndexOf(A.a.dc(131397) + container.Name + A.a.dc(131428), StringComparison.Ordinal) >= 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Picks the executable's kind by the upper-cased prefix of its runtime type name, then
		/// casts it. It returns null when no branch matches or the as-cast fails; an unknown
		/// property name is passed to the Properties indexer without a catch.
		/// </summary>
		public static object GetTaskProperty(Executable oExe, string sProperty)
		{
			if (((object)oExe).GetType().ToString().ToUpperInvariant().StartsWith(A.a.dc(131453)))
			{
				ForEachLoop forEachLoop = oExe as ForEachLoop;
				if ((DtsObject)forEachLoop != (DtsObject)null)
				{
					return forEachLoop.Properties[(object)sProperty].GetValue((object)forEachLoop);
				}
			}
			else if (((object)oExe).GetType().ToString().ToUpperInvariant().StartsWith(A.a.dc(131540)))
			{
				ForLoop forLoop = oExe as ForLoop;
				if ((DtsObject)forLoop != (DtsObject)null)
				{
					return forLoop.Properties[(object)sProperty].GetValue((object)forLoop);
				}
			}
			else
			{
				Sequence sequence;
				if (((object)oExe).GetType().ToString().ToUpperInvariant().StartsWith(A.a.dc(131619)))
				{
					// A direct cast, unlike the other branches, so a type whose name matches the
					// prefix but is not a Sequence throws InvalidCastException.
					sequence = (Sequence)(object)oExe;
					return sequence.Properties[(object)sProperty].GetValue((object)sequence);
				}
				TaskHost taskHost = oExe as TaskHost;
				if ((DtsObject)taskHost != (DtsObject)null)
				{
					return taskHost.Properties[(object)sProperty].GetValue((object)taskHost);
				}
			}
			return null;
		}
	}
}
