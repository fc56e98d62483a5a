/*
 * Moves values into SSIS data-flow buffers and reads or writes SSIS object properties for the
 * pack's components. The main SetBufferValue picks a typed buffer setter from the target DataType
 * and can turn empty strings into nulls. It hands numeric columns to SetBufferNumeric for a
 * read-back precision check, and blob or Base64 inputs to a private SetBufferValue overload.
 * GetDtsProperty and SetDtsProperty search a DtsProperties collection by name, and the
 * connection-manager wrappers delegate to them. AddComponent creates and instantiates a pipeline
 * component, adjusts its locale and may bind its first runtime connection through
 * SetRuntimeConnection; the remaining helpers walk container parents, test variable scope from
 * package paths and read properties from several SSIS object kinds.
 */
using Microsoft.SqlServer.Dts.Pipeline;
using Microsoft.SqlServer.Dts.Pipeline.Wrapper;
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Globalization;

using TelriTor.Common.Data;
using TelriTor.Common;
using TelriTor.Common.Util; //Most of the utilities are here
using DataType = Microsoft.SqlServer.Dts.Runtime.Wrapper.DataType;

namespace TelriTor.PowerPack.Common
{
    using ConnectionManager = Microsoft.SqlServer.Dts.Runtime.ConnectionManager;
    public static partial class SsisHelper
    {
        /// <summary>
        /// Writes one value into column bufferColIndex of the current buffer row, converting it for
        /// targetDataType. Each fix...WhenEmpty flag affects only an empty string, and only for its
        /// own family of types: with fixNumberWhenEmpty true, "" bound for DT_I4 becomes null
        /// instead of reaching Convert.ToInt32, which throws FormatException on an empty string.
        /// dtConvertInfo is used only by DT_DBTIMESTAMP, culture only by the DT_CY, DT_R4, DT_R8
        /// and DT_NUMERIC parsers, and colInfo only by DT_NUMERIC.
        /// </summary>
        internal static void SetBufferValue(PipelineBuffer buffer, int bufferColIndex, object value, DataType targetDataType, DateTimeConversionArg dtConvertInfo = null, CultureInfo culture = null, ColumnInfoBase colInfo = null, bool fixDateWhenEmpty = false, bool fixNumberWhenEmpty = false, bool fixBooleanWhenEmpty = false)
        {
            // DataHelper.IsNull decides what counts as missing; such values are written as null
            // for every target type, so no conversion below ever sees them.
            if (DataHelper.IsNull(value))
            {
                buffer.SetNull(bufferColIndex);
                return;
            }

            // Conversion failures in most cases surface as the unwrapped exceptions of Convert,
            // Parse or the parse extensions; only DT_DBTIMESTAMP rewraps FormatException, and
            // DT_NUMERIC rewraps OverflowException inside SetBufferNumeric.
            switch (targetDataType)
            {
                // DT_WSTR and DT_STR take ToString() of any value as is; no empty-string flag
                // applies, so "" stays an empty string rather than null.
                case DataType.DT_WSTR:
                    buffer.SetString(bufferColIndex, value.ToString());
                    break;
                case DataType.DT_I4:
                    // This guard is repeated for every numeric type: only a string of length zero
                    // is nulled, while whitespace such as " " still goes to the conversion and
                    // fails there.
                    if (fixNumberWhenEmpty && value is String && value.ToString().Length == 0)
                    {
                        buffer.SetNull(bufferColIndex);
                        break;
                    }
                    // Convert.ToInt32 accepts strings, other numeric types and booleans; a double
                    // such as 2.5 is rounded to even (giving 2) rather than rejected, and values
                    // outside the Int32 range throw OverflowException.
                    buffer.SetInt32(bufferColIndex, Convert.ToInt32(value));
                    break;
                case DataType.DT_STR:
                    buffer.SetString(bufferColIndex, value.ToString());
                    break;
                case DataType.DT_DBTIMESTAMP:
                    {
                        if (fixDateWhenEmpty && value is String && value.ToString().Length == 0)
                        {
                            buffer.SetNull(bufferColIndex);
                            break;
                        }

                        try
                        {
                            // Order of the date paths: an explicit conversion mode wins, then
                            // DateTimeOffset, then boxed int or long epoch values, then plain
                            // Convert.ToDateTime.
                            if (dtConvertInfo != null)
                            {
                                // The raw value goes to the ConvertDateTimeToDateTime extension
                                // with the mode taken from dtConvertInfo, so how each input type
                                // is handled is up to that extension.
                                DateTime x = value.ConvertDateTimeToDateTime(dtConvertInfo.Mode);
                                buffer.SetDateTime(bufferColIndex, x);
                            }
                            else if (value is DateTimeOffset)
                            {
                                // Only the offset's clock time is stored and the offset itself is
                                // dropped, so 10:00 at +02:00 is written as 10:00.
                                buffer.SetDateTime(bufferColIndex, ((DateTimeOffset)value).DateTime);
                            }
                            else
                            {
                                // Only boxed int and long are treated as epoch numbers; a numeric
                                // string skips this block and is handed to Convert.ToDateTime as
                                // text.
                                if (value is long || value is int)
                                {
                                    // WebUtil.IsUnixTimestampInMilliseconds chooses between the
                                    // millisecond and the second converter, so the same long is
                                    // read at one of two scales depending on that check.
                                    if (WebUtil.IsUnixTimestampInMilliseconds(Convert.ToInt64(value)))
                                        value = WebUtil.UnixTimeStampToDateTimeMilliSec(Convert.ToInt64(value));
                                    else
                                        value = WebUtil.UnixTimeStampToDateTime(Convert.ToInt64(value));
                                }
                                // Reached by DateTime values, converted epoch values and strings;
                                // Convert.ToDateTime parses strings with the current thread
                                // culture, not with the culture argument.
                                buffer.SetDateTime(bufferColIndex, Convert.ToDateTime(value));
                            }
                            break;
                        }
                        catch (FormatException fe)
                        {
                            // Only FormatException is rewrapped here, with the offending value
                            // appended to the message; InvalidCastException or other errors from
                            // the paths above propagate unchanged.
                            throw new FormatException(fe.Message + " Error while convering date value from " + value.ToString());

                        }

                    }
                case DataType.DT_BOOL:
                    {
                        if (fixBooleanWhenEmpty && value is String && value.ToString().Length == 0)
                        {
                            buffer.SetNull(bufferColIndex);
                            break;
                        }

                        // Convert.ToBoolean takes "True" or "false" text in any letter case and
                        // treats nonzero numbers as true; text such as "1" or "yes" throws
                        // FormatException.
                        buffer.SetBoolean(bufferColIndex, Convert.ToBoolean(value));
                        break;
                    }
                // Non-array input goes to the four-argument private overload, which overload
                // resolution prefers here because it needs no optional parameters; that overload
                // decodes Base64 strings or copies a BlobColumn.
                case DataType.DT_BYTES://OLE DB type DBTYPE_BYTES
                    if (value is byte[])
                        buffer.SetBytes(bufferColIndex, (byte[])value);
                    else
                        SetBufferValue(buffer, bufferColIndex, value, targetDataType);
                    break;
                case DataType.DT_CY:
                    if (fixNumberWhenEmpty && value is String && value.ToString().Length == 0)
                    {
                        buffer.SetNull(bufferColIndex);
                        break;
                    }
                    // Currency goes through the ParseDecimal extension with culture, unlike
                    // DT_DECIMAL below, which uses Convert.ToDecimal and therefore the current
                    // thread culture.
                    buffer.SetDecimal(bufferColIndex, value.ParseDecimal(culture));
                    break;
                case DataType.DT_DATE:
                    {
                        if (fixDateWhenEmpty && value is String && value.ToString().Length == 0)
                        {
                            buffer.SetNull(bufferColIndex);
                            break;
                        }

                        // DT_DATE has no DateTimeOffset or epoch handling; it relies on
                        // Convert.ToDateTime alone.
                        buffer.SetDateTime(bufferColIndex, Convert.ToDateTime(value));
                        break;
                    }
                case DataType.DT_DBDATE:
                    {
                        if (fixDateWhenEmpty && value is String && value.ToString().Length == 0)
                        {
                            buffer.SetNull(bufferColIndex);
                            break;
                        }

                        // Uses the same conversion as DT_DATE but writes through SetDate.
                        buffer.SetDate(bufferColIndex, Convert.ToDateTime(value));
                        break;
                    }
                case DataType.DT_DBTIME:
                case DataType.DT_DBTIME2:
                    {
                        if (fixDateWhenEmpty && value is String && value.ToString().Length == 0)
                        {
                            buffer.SetNull(bufferColIndex);
                            break;
                        }

                        // A DateTime contributes only its TimeOfDay; anything else is parsed from
                        // text with TimeSpan.Parse, so "13:45:30" becomes 13h45m30s and
                        // "1.02:00:00" becomes one day and two hours.
                        if (value is DateTime)
                            buffer.SetTime(bufferColIndex, ((DateTime)value).TimeOfDay);
                        else
                            buffer.SetTime(bufferColIndex, TimeSpan.Parse(value.ToString()));
                        break;
                    }
                case DataType.DT_DBTIMESTAMPOFFSET:
                    {
                        if (fixDateWhenEmpty && value is String && value.ToString().Length == 0)
                        {
                            buffer.SetNull(bufferColIndex);
                            break;
                        }

                        // A DateTime becomes a DateTimeOffset according to its Kind: Utc gets
                        // offset zero, while Local and Unspecified get the local machine offset.
                        // Strings go through DateTimeOffset.Parse, which also assumes the local
                        // offset when the text has none.
                        if (value is DateTime)
                            buffer.SetDateTimeOffset(bufferColIndex, new DateTimeOffset(((DateTime)value)));
                        else if (value is DateTimeOffset)
                            buffer.SetDateTimeOffset(bufferColIndex, ((DateTimeOffset)value));
                        else
                            buffer.SetDateTimeOffset(bufferColIndex, DateTimeOffset.Parse(value.ToString()));
                        break;
                    }
                case DataType.DT_R8:
                    {
                        if (fixNumberWhenEmpty && value is String && value.ToString().Length == 0)
                        {
                            buffer.SetNull(bufferColIndex);
                            break;
                        }

                        buffer.SetDouble(bufferColIndex, value.ParseDouble(culture));
                        break;
                    }
                case DataType.DT_I8:
                    {
                        if (fixNumberWhenEmpty && value is String && value.ToString().Length == 0)
                        {
                            buffer.SetNull(bufferColIndex);
                            break;
                        }

                        buffer.SetInt64(bufferColIndex, Convert.ToInt64(value));
                        break;
                    }
                case DataType.DT_DECIMAL:
                    {
                        if (fixNumberWhenEmpty && value is String && value.ToString().Length == 0)
                        {
                            buffer.SetNull(bufferColIndex);
                            break;
                        }

                        buffer.SetDecimal(bufferColIndex, Convert.ToDecimal(value));
                        break;
                    }
                case DataType.DT_FILETIME:
                    // DT_FILETIME gets no conversion here; the value is assigned through the
                    // buffer indexer as given.
                    buffer[bufferColIndex] = value;
                    break;
                case DataType.DT_GUID:
                    // Even a Guid value goes through ToString and back; the text must be in a form
                    // the Guid constructor accepts, such as 32 hex digits with or without hyphens,
                    // or FormatException is thrown.
                    buffer.SetGuid(bufferColIndex, new Guid(value.ToString()));
                    break;
                // SByte holds -128 to 127, so 200 throws OverflowException from Convert.ToSByte.
                case DataType.DT_I1:
                    if (fixNumberWhenEmpty && value is String && value.ToString().Length == 0)
                    {
                        buffer.SetNull(bufferColIndex);
                        break;
                    }
                    buffer.SetSByte(bufferColIndex, Convert.ToSByte(value));
                    break;
                case DataType.DT_I2:
                    if (fixNumberWhenEmpty && value is String && value.ToString().Length == 0)
                    {
                        buffer.SetNull(bufferColIndex);
                        break;
                    }
                    buffer.SetInt16(bufferColIndex, Convert.ToInt16(value));
                    break;
                case DataType.DT_IMAGE:
                    // DT_IMAGE appends the bytes with AddBlobData rather than SetBytes; other
                    // values take the same private fallback as DT_BYTES.
                    if (value is byte[])
                        buffer.AddBlobData(bufferColIndex, (byte[])value);
                    else
                        SetBufferValue(buffer, bufferColIndex, value, targetDataType);
                    break;
                case DataType.DT_TEXT:
                case DataType.DT_NTEXT:
                    {
                        // Strings and most other values are written with SetString; a BlobColumn
                        // goes to the private overload, which copies its bytes with AddBlobData.
                        if (value is string)
                            buffer.SetString(bufferColIndex, (string)value);
                        else if (value is BlobColumn)
                            SetBufferValue(buffer, bufferColIndex, (BlobColumn)value, targetDataType);
                        else
                            buffer.SetString(bufferColIndex, value.ToString());
                        break;
                    }
                case DataType.DT_NULL:
                    // A DT_NULL column is set to null whatever non-null value arrived.
                    buffer.SetNull(bufferColIndex);
                    break;
                case DataType.DT_NUMERIC:
                    {
                        if (fixNumberWhenEmpty && value is String && value.ToString().Length == 0)
                        {
                            buffer.SetNull(bufferColIndex);
                            break;
                        }

                        // colInfo may be null here; SetBufferNumeric then checks only the 28-digit
                        // total precision limit.
                        SetBufferNumeric(colInfo, buffer, bufferColIndex, value, culture);
                        break;
                    }
                case DataType.DT_R4:
                    {
                        if (fixNumberWhenEmpty && value is String && value.ToString().Length == 0)
                        {
                            buffer.SetNull(bufferColIndex);
                            break;
                        }

                        buffer.SetSingle(bufferColIndex, value.ParseSingle(culture));
                        break;
                    }
                // Unsigned targets throw OverflowException for negatives, for example -1 bound for
                // DT_UI1.
                case DataType.DT_UI1:
                    if (fixNumberWhenEmpty && value is String && value.ToString().Length == 0)
                    {
                        buffer.SetNull(bufferColIndex);
                        break;
                    }
                    buffer.SetByte(bufferColIndex, Convert.ToByte(value));
                    break;
                case DataType.DT_UI2:
                    if (fixNumberWhenEmpty && value is String && value.ToString().Length == 0)
                    {
                        buffer.SetNull(bufferColIndex);
                        break;
                    }
                    buffer.SetUInt16(bufferColIndex, Convert.ToUInt16(value));
                    break;
                case DataType.DT_UI4:
                    if (fixNumberWhenEmpty && value is String && value.ToString().Length == 0)
                    {
                        buffer.SetNull(bufferColIndex);
                        break;
                    }
                    buffer.SetUInt32(bufferColIndex, Convert.ToUInt32(value));
                    break;
                case DataType.DT_UI8:
                    if (fixNumberWhenEmpty && value is String && value.ToString().Length == 0)
                    {
                        buffer.SetNull(bufferColIndex);
                        break;
                    }
                    buffer.SetUInt64(bufferColIndex, Convert.ToUInt64(value));
                    break;
                default:
                    // Types without a case, DT_DBTIMESTAMP2 among them, get the raw value through
                    // the indexer with no conversion here.
                    buffer[bufferColIndex] = value;
                    break;
            }
        }

        /// <summary>
        /// Stores value as a decimal, then reads the cell back to see whether the buffer kept it
        /// unchanged. Only when the read-back differs does it measure the value's digits, throwing
        /// a descriptive Exception if they exceed the column's integer room or 28 digits in total;
        /// a value that differs but fits stays as the buffer stored it. Text that ParseDecimal
        /// rejects with FormatException is retried as a double.
        /// </summary>
        public static void SetBufferNumeric(IColumnInfo colInfo, PipelineBuffer outputBuffer, int outputBufferIndex, object value, CultureInfo culture = null)
        {
            try
            {
                // ParseDecimal is called with culture; an OverflowException from here is rewrapped
                // by the last catch, with the original kept as inner exception.
                decimal v = value.ParseDecimal(culture);

                outputBuffer.SetDecimal(outputBufferIndex, v);
                // The indexer returns the boxed stored value; if the buffer stored anything other
                // than v, v.Equals(x) is false, and a decimal compared with a non-decimal box is
                // also false.
                object x = outputBuffer[outputBufferIndex];

                if (!v.Equals(x))
                {
                    // Digit counts come from the GetPrecision and GetScale extensions; their
                    // difference below is taken as the number of digits before the decimal point.
                    int precTarget = v.GetPrecision();
                    int scalTarget = v.GetScale();


                    int defaultIntPrecision = 0;

                    // Allowed integer digits are the larger of the column precision and 28, minus
                    // the scale. Example: a (18, 4) column gives 28 - 4 = 24, and a (38, 10)
                    // column gives 38 - 10 = 28. Without colInfo, or when the scale uses up all
                    // the digits, the value is 0 and only the total-precision check runs.
                    if (colInfo != null)
                        defaultIntPrecision = Math.Max(colInfo.Precision, 28) - colInfo.Scale;


                    if (defaultIntPrecision > 0) // if we are checking Int Digits
                    {
                        // Example: if GetPrecision returns 7 and GetScale 3 for 1234.567, it has 4
                        // integer digits, within 24, so it passes; 25 integer digits against a
                        // (18, 4) column throw, naming the column and its metadata.
                        int intDigits = (precTarget - scalTarget); // take total digit - decimal digits to get whole number digits
                                                                   // if whole numbers are out of range

                        if (intDigits > defaultIntPrecision)
                        {
                            throw new Exception("The value stored in Column " + colInfo.Name + " of the table must not exceed " +
                                                        defaultIntPrecision + " Int digits. Current Int digits=" + intDigits + ". " +
                                                        "The value you are trying to set is " + value + ". " +
                                                        " Actual DB Column Meta Data = (" + colInfo.Precision + ", " + colInfo.Scale + ")");
                        }

                        // This runs after the integer-digit test, so a value that fails both
                        // reports only the integer-digit message.
                        if (precTarget > 28)
                        {
                            throw new Exception("Maximum Numeric Precision allowed is " + 28 + ". Current Precision=" + precTarget + ".");
                        }
                    }
                    else
                    {
                        if (precTarget > 28)
                        {
                            throw new Exception("Maximum Numeric Precision allowed is " + 28 + ". Current Precision=" + precTarget + ".");
                        }
                    }
                }
            }
            catch (FormatException)//If unable to convert then try double
            {
                // The double fallback is converted with Convert.ToDecimal and written without the
                // read-back check; a FormatException from ParseDouble is not caught here and
                // leaves this method.
                double dValue = value.ParseDouble(culture);
                outputBuffer.SetDecimal(outputBufferIndex, Convert.ToDecimal(dValue));

            }
            catch (OverflowException oe)
            {
                // The descriptive Exceptions thrown above are plain Exception, so they pass
                // through both catches unchanged; only a real OverflowException is wrapped here.
                throw new Exception("Value is out of the range of Int32/Int64 OR You passed blank string where number expected. Check inner exception for more details", oe);
            }

        }

        /// <summary>
        /// Fallback for blob-like targets: for DT_IMAGE and DT_BYTES a string is decoded from
        /// Base64 into a byte array and assigned through the indexer. Any other value must be a
        /// BlobColumn, whose whole content is copied with AddBlobData, or the column is set to null
        /// when the source blob is null. A value of any other type fails the cast with
        /// InvalidCastException.
        /// </summary>
        private static void SetBufferValue(PipelineBuffer buffer, int bufferColIndex, object value, DataType targetDataType)
        {
            try
            {
                if (targetDataType == DataType.DT_IMAGE ||
                    targetDataType == DataType.DT_BYTES)
                {
                    if (value is string)
                    {
                        buffer[bufferColIndex] = CryptUtil.ByteArrayFromBase64String((string)value);
                        return;
                    }
                }

                // Reached for DT_TEXT or DT_NTEXT BlobColumns and for image or byte values that
                // are neither strings nor byte arrays.
                BlobColumn blobp = (BlobColumn)value;

                if (blobp.IsNull)
                {
                    buffer.SetNull(bufferColIndex);
                }
                else
                {
                    // The whole blob is read in one call from offset 0; Length is cast to int, so
                    // the source length must fit in an int.
                    buffer.AddBlobData(bufferColIndex, blobp.GetBlobData(0, (int)blobp.Length));
                }
            }
            catch (COMException ae)
            {
                // Only this exact COM message, matched as text, is replaced by an Exception naming
                // the 1-based column position and buffer.CurrentRow; the COMException's message is
                // copied into it, but the COMException is not attached as inner exception.
                if (ae.Message.Contains("The dynamic length of the column is too long for its maximum length."))
                {
                    throw new Exception(
                        String.Format(
                            "Exception occured while setting value to column {0} of the row {1} which has size not fix and might be larger than BLOB value or BLOB value could not be castable. COM Error={2}",
                            bufferColIndex + 1, buffer.CurrentRow, ae.Message));
                }
                // Any other COMException is rethrown as is, keeping its stack trace.
                throw;
            }
        }


        /// <summary>
        /// Reads a property by name. Case-sensitive mode indexes the collection directly and calls
        /// GetValue without checking Get, so its errors reach the caller. Case-insensitive mode
        /// returns the first readable match and turns any GetValue exception into null; a missing
        /// property also yields null.
        /// </summary>
        public static object GetDtsProperty(IDTSPropertiesProvider oDtsObject, DtsProperties oDtsProperties, string oPropName, bool bCaseSensitive = false)
        {

            if (bCaseSensitive)
            {
                DtsProperty p1 = (DtsProperty)oDtsProperties[oPropName];
                return p1.GetValue(oDtsObject);
            }

            PropertyEnumerator l1;
            l1 = oDtsProperties.GetEnumerator();
            while (l1.MoveNext())
            {
                DtsProperty p = (DtsProperty)l1.Current;
                // ToLowerInvariant on both sides makes "NAME" match "Name".
                if (p.Name.ToLowerInvariant() == oPropName.ToLowerInvariant())
                {
                    try
                    {
                        // A matching property without Get does not stop the loop; the scan goes on
                        // and ends in null unless another entry matches.
                        if (p.Get)
                        {
                            return p.GetValue(oDtsObject);
                        }
                    }
                    catch (Exception)
                    {
                        return null;
                    }

                }
            }

            return null;
        }

        /// <summary>
        /// Writes a property by name, using the same two lookup modes as GetDtsProperty. The
        /// case-insensitive search stops at the first name match and writes only if Set is true, so
        /// a read-only or unknown name is ignored without any error; exceptions from SetValue are
        /// not caught in either mode.
        /// </summary>
        public static void SetDtsProperty(IDTSPropertiesProvider oDtsObject, DtsProperties oDtsProperties, string oPropName, object oValue, bool bCaseSensitive = false)
        {
            if (bCaseSensitive)
            {
                DtsProperty p1 = (DtsProperty)oDtsProperties[oPropName];
                p1.SetValue(oDtsObject, oValue);
                return;
            }

            PropertyEnumerator l1;
            l1 = oDtsProperties.GetEnumerator();
            while (l1.MoveNext())
            {
                DtsProperty p = (DtsProperty)l1.Current;
                if (p.Name.ToLowerInvariant() == oPropName.ToLowerInvariant())
                {
                    if (p.Set) { p.SetValue(oDtsObject, oValue); }
                    break;
                }
            }
        }

        /// <summary>
        /// The connection manager serves both as the object being changed and as the owner of the
        /// property collection that is searched.
        /// </summary>
        public static void SetConectionProperty(ConnectionManager oConnMgr, string oPropName, object oValue, bool bCaseSensitive = false)
        {
            SetDtsProperty(oConnMgr, oConnMgr.Properties, oPropName, oValue, bCaseSensitive);
        }

        public static object GetConnectionProperty(ConnectionManager oConnMgr, string oPropName, bool bCaseSensitive = false)
        {
            return GetDtsProperty(oConnMgr, oConnMgr.Properties, oPropName, bCaseSensitive);
        }

        /// <summary>
        /// Adds a new component to the data flow, binds it to ComponentClassID, instantiates its
        /// design-time wrapper (returned in oInstance) and lets the wrapper create its default
        /// properties, then sets name, description and locale. COM failures in these steps are
        /// rethrown as an Exception carrying the component's own description of the error code;
        /// this method does not remove the entry that New() added.
        /// </summary>
        public static IDTSComponentMetaData100 AddComponent(MainPipe oDataFlow, string ComponentClassID, string Name, out CManagedComponentWrapper oInstance, string Description = "", ConnectionManager oConnMgr1 = null)
        {
            IDTSComponentMetaData100 newComponent = oDataFlow.ComponentMetaDataCollection.New();

            try
            {

                // The class ID has to be set before Instantiate, which creates the wrapper for
                // that class; ProvideComponentProperties then fills in the component's default
                // properties, inputs and outputs.
                newComponent.ComponentClassID = ComponentClassID;

                oInstance = newComponent.Instantiate();
                oInstance.ProvideComponentProperties();

                // Name and Description are assigned after ProvideComponentProperties, so any
                // defaults it set for them are overwritten; an empty Description keeps the
                // component's default.
                newComponent.Name = Name;
                if (!String.IsNullOrEmpty(Description))
                {
                    newComponent.Description = Description;
                }

                // When the component's LocaleID holds one of the language codes labelled below, it
                // is replaced by the current culture's LCID if that LCID is in the set listed for
                // the same language, and otherwise by that language's fixed default. Any other
                // LocaleID is left unchanged.
                int oCountryCode = CultureInfo.CurrentCulture.LCID;

                // Example: with LocaleID 9 and a current culture LCID of 2057, which is listed,
                // LocaleID becomes 2057; an LCID of 1031 is not listed here, so LocaleID becomes
                // 1033.
                if (newComponent.LocaleID == 9) //LOCALE_ENUS
                {
                    switch (oCountryCode)
                    {
                        //English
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
                            newComponent.LocaleID = oCountryCode;
                            break;
                        default:
                            //Use US English
                            newComponent.LocaleID = 1033;
                            break;
                    }
                }
                else if (newComponent.LocaleID == 10) // LOCALE_ESES
                {
                    switch (oCountryCode)
                    {
                        //Spanish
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
                            newComponent.LocaleID = oCountryCode;
                            break;
                        default:
                            newComponent.LocaleID = 2058;
                            break;
                    }
                }
                else if (newComponent.LocaleID == 12) // LOCALE_FRFR
                {
                    switch (oCountryCode)
                    {
                        //French
                        case 1036:
                        case 2060:
                        case 3084:
                        case 4108:
                        case 5132:
                        case 6156:
                            newComponent.LocaleID = oCountryCode;
                            break;
                        default:
                            newComponent.LocaleID = 3084;
                            break;
                    }
                }
                else if (newComponent.LocaleID == 29) // LOCALE_SVSE
                {
                    switch (oCountryCode)
                    {
                        //Swedish 
                        case 1053:
                        case 2077:
                            newComponent.LocaleID = oCountryCode;
                            break;
                        default:
                            newComponent.LocaleID = 1053;
                            break;
                    }

                }
                else if (newComponent.LocaleID == 0x1) //LOCALE_ARSA
                {
                    switch (oCountryCode)
                    {
                        //Arabic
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
                            newComponent.LocaleID = oCountryCode;
                            break;
                        default:
                            newComponent.LocaleID = 14337;
                            break;
                    }
                }
                else if (newComponent.LocaleID == 0x7804) //LOCALE_ZH_CHT
                {
                    switch (oCountryCode)
                    {
                        //Chinese
                        case 0x0004:
                        case 0x0404:
                        case 0x0804:
                        case 0x0c04:
                        case 0x1004:
                        case 0x1404:
                        case 31748:
                            newComponent.LocaleID = oCountryCode;
                            break;
                        default:
                            newComponent.LocaleID = 0x0004;
                            break;
                    }
                }
                else if (newComponent.LocaleID == 7) //LOCALE_DEDE
                {
                    switch (oCountryCode)
                    {
                        //German
                        case 1031:
                        case 2055:
                        case 3079:
                        case 4103:
                        case 5127:
                            newComponent.LocaleID = oCountryCode;
                            break;
                        default:
                            newComponent.LocaleID = 1031;
                            break;
                    }
                }

                // Binding is skipped unless a connection manager is given and the component has at
                // least one runtime connection slot; only slot 0 is set, and no slot is created
                // here.
                if (oConnMgr1 != null)
                {
                    if (newComponent.RuntimeConnectionCollection.Count > 0)
                    {
                        SetRuntimeConnection(0, newComponent, oConnMgr1, false);
                    }
                }
            }
            catch (COMException ex)
            {
                // GetErrorDescription turns the HRESULT into the component's error text, and the
                // original COMException is kept as inner exception.
                throw new Exception(newComponent.GetErrorDescription(ex.ErrorCode), ex);
            }

            return newComponent;
        }

        /// <summary>
        /// Binds the runtime connection at index, which is passed to the collection indexer as
        /// given, to oConnMgr1. With createMissing, a component with no runtime connection first
        /// gets one named runtimeConnName through CreateRuntimeConnection. The extended
        /// connection-manager interface and the manager's ID are both written to the slot.
        /// </summary>
        public static void SetRuntimeConnection(Object index, IDTSComponentMetaData100 oComponent, ConnectionManager oConnMgr1,
            bool createMissing = false, string runtimeConnName = "Connection", string runtimeConnDesc = "")
        {
            if (createMissing)
            {
                if (oComponent.RuntimeConnectionCollection.Count == 0)//Add default runtime connection - I don't use sort of default connection managers so no need to worry.
                    CreateRuntimeConnection(oComponent, runtimeConnName, runtimeConnDesc, false);
            }

            // The null check comes after the optional creation, so a null manager with
            // createMissing true can leave a new empty slot behind before the Exception is thrown.
            if (oConnMgr1 == null)
                throw new Exception("EmptyConnectionManager passed to function SetRuntimeConnection() . Connection Manager must be assigned.");
            oComponent.RuntimeConnectionCollection[index].ConnectionManager = DtsConvert.GetExtendedInterface(oConnMgr1);
            oComponent.RuntimeConnectionCollection[index].ConnectionManagerID = oConnMgr1.ID;
        }

        /// <summary>
        /// Climbs Parent links until it reaches a Package, returning the starting container itself
        /// if it is already a Package. A container with no Package ancestor reaches a null parent
        /// and throws NullReferenceException.
        /// </summary>
        public static Package GetPackageFromContainer(DtsContainer container)
        {
            while (!(container is Package)) container = container.Parent;
            return (Package)container;
        }

        /// <summary>
        /// Reports whether varname is a User variable defined on the container itself. Because a
        /// container's Variables collection can include variables visible from enclosing scopes,
        /// the method inspects the variable's package path. That path must contain "\&lt;container
        /// name&gt;.Variables[User::", or for a Package "\Package.Variables[User::", or for an
        /// event handler "\Package.EventHandlers[&lt;name&gt;].Variables[User::". Matching is
        /// ordinal, so letter case must agree; System variables and absent names return false.
        /// </summary>
        public static bool VariableFoundInLocalScope(DtsContainer container, string varname)
        {
            Variable var = null;
            if (container.Variables.Contains(varname))
            {
                var = container.Variables[varname];
            }

            if (var != null)
            {
                // Example: container "Loop1" matches a path containing
                // "\Loop1.Variables[User::Count]"; the leading backslash keeps it from matching
                // "\OuterLoop1.Variables[User::Count]".
                if (var.GetPackagePath().IndexOf("\\" + container.Name + ".Variables[User::",
                        StringComparison.Ordinal) >= 0)
                {
                    return true;
                }

                if ((container is Package) &&
                    var.GetPackagePath().IndexOf(@"\Package.Variables[User::",
                        StringComparison.Ordinal) >= 0)
                {
                    return true;
                }


            }
            // Event handlers are matched by their name inside the EventHandlers brackets of the
            // package-level path.
            if (var != null && container is DtsEventHandler)
            {
                if (var.GetPackagePath().IndexOf(@"\Package.EventHandlers[" + container.Name + "].Variables[User::",
                    StringComparison.Ordinal) >= 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads sProperty from a loop, sequence or task host, choosing the branch by an
        /// upper-cased prefix test on the runtime type name. Neither "ForEachLoop" nor "ForLoop" is
        /// a prefix of the other, so the order of those two tests does not change results.
        /// Executables matching no branch, and failed as-casts, return null.
        /// </summary>
        public static object GetTaskProperty(Executable oExe, string sProperty)
        {
            if (oExe.GetType().ToString().ToUpperInvariant().StartsWith("Microsoft.SqlServer.Dts.Runtime.ForEachLoop".ToUpperInvariant()))
            {
                ForEachLoop foreachExe = oExe as ForEachLoop;
                if (foreachExe != null)
                {
                    return foreachExe.Properties[sProperty].GetValue(foreachExe);
                }
            }
            else if (oExe.GetType().ToString().ToUpperInvariant().StartsWith("Microsoft.SqlServer.Dts.Runtime.ForLoop".ToUpperInvariant()))
            {
                ForLoop forExe = oExe as ForLoop;
                if (forExe != null)
                {
                    return forExe.Properties[sProperty].GetValue(forExe);
                }
            }
            else if (oExe.GetType().ToString().ToUpperInvariant().StartsWith("Microsoft.SqlServer.Dts.Runtime.Sequence".ToUpperInvariant()))
            {
                Sequence sqexe = (Sequence)oExe;
                return sqexe.Properties[sProperty].GetValue(sqexe);
            }
            else
            {
                // Everything not matched above is tried as a TaskHost; an executable that is not a
                // TaskHost falls through to null.
                TaskHost taskhostExe = oExe as TaskHost;
                if (taskhostExe != null)
                {
                    return taskhostExe.Properties[sProperty].GetValue(taskhostExe);
                }

            }

            return null;
        }

        /// <summary>
        /// Return value of the property
        /// </summary>
        /// <param name="anyoObject">Pass object for which you want to get value e.g ForEachLoop, ConntionString, Precedence, Package etc.</param>
        /// <param name="propName">Property name you want to get value</param>
        /// <returns></returns>
        public static object GetProperty(object anyoObject, string propName)
        {
            // The first matching kind wins: property providers go through their Properties
            // collection, while PrecedenceConstraint, IDTSComponentMetaData100 and Configuration
            // use fixed, case-sensitive name switches. Unknown names throw an Exception naming the
            // property, and an unsupported object throws naming its type; a null object reaches
            // GetType and throws NullReferenceException.
            var providerObject = anyoObject as IDTSPropertiesProvider;
            if (providerObject != null)
            {

                var exe = providerObject;
                // The "ExecutableCursor." prefix addresses the loop's enumerator: the prefix is
                // removed, so "ExecutableCursor.Foo" becomes "Foo", and a ForEachLoop is swapped
                // for its ForEachEnumerator. Replace removes every occurrence of that text, not
                // only the leading one.
                if (propName.StartsWith("ExecutableCursor."))
                {
                    propName = propName.Replace("ExecutableCursor.", "");
                    if (exe is ForEachLoop)
                        exe = ((ForEachLoop)exe).ForEachEnumerator;
                }

                //ForEach items in an ADO enumerator are not properties??!! Setting anyoObject = ((ForEachADOEnumerator)((ForEachLoop) anyoObject).ForEachEnumerator); says that ForEachEnumerator is not a property and so is invalid.
                // As such we need this check and special setting for that use case.
                if (anyoObject is ForEachLoop)
                {
                    // For a ForEachLoop given without the prefix, the loop's own Properties are
                    // tried first, and any exception switches the lookup to its ForEachEnumerator;
                    // an error on that second attempt is not caught.
                    try
                    {
                        return exe.Properties[propName].GetValue(exe);
                    }
                    catch (Exception)
                    {
                        exe = ((ForEachLoop)exe).ForEachEnumerator;
                        return exe.Properties[propName].GetValue(exe);
                    }
                }

                // Other providers read the property directly, and errors from the indexer or
                // GetValue propagate to the caller.
                return exe.Properties[propName].GetValue(exe);
            }

            var precedenceObject = anyoObject as PrecedenceConstraint;
            if (precedenceObject != null)
            {
                PrecedenceConstraint pc = precedenceObject;

                // Names are matched exactly and case-sensitively here, unlike GetDtsProperty's
                // default mode.
                switch (propName)
                {
                    case "ConstrainedExecutable":
                        return pc.ConstrainedExecutable;
                    case "CreationName":
                        return pc.CreationName;
                    case "Description":
                        return pc.Description;
                    case "EvalOp":
                        return pc.EvalOp;
                    case "Name":
                        return pc.Name;
                    case "EvaluatesTrue":
                        return pc.EvaluatesTrue;
                    case "ID":
                        return pc.ID;
                    case "LogicalAnd":
                        return pc.LogicalAnd;
                    case "PrecedenceExecutable":
                        return pc.PrecedenceExecutable;
                    case "Value":
                        return pc.Value;
                    default:
                        throw new Exception("Object does not have support for property : " + propName + ".");
                }
            }

            var componentMetaData = anyoObject as IDTSComponentMetaData100;
            if (componentMetaData != null)
            {
                IDTSComponentMetaData100 component = componentMetaData;
                switch (propName)
                {
                    case "Description":
                        return component.Description;
                    case "LocaleID":
                        return component.LocaleID;
                    case "Name":
                        return component.Name;


                    // RuntimeConnection yields the ID of the first runtime connection only, or
                    // null when the component has none.
                    case "RuntimeConnection":
                        if (component.RuntimeConnectionCollection.Count > 0)
                            return component.RuntimeConnectionCollection[0].ConnectionManagerID;
                        return null;

                    case "ValidateExternalMetadata":
                        return component.ValidateExternalMetadata;

                    case "UsesDispositions":
                        return component.UsesDispositions;

                    default:

                        // Any other name is looked up among the component's custom properties by
                        // exact name, and the first match's Value is returned.
                        foreach (IDTSCustomProperty100 customProp in component.CustomPropertyCollection)
                        {
                            if (customProp.Name == propName)
                            {
                                return customProp.Value;
                            }
                        }

                        throw new Exception("Object does not have support for property : " + propName + ".");
                }
            }

            if (anyoObject is Configuration)
            {
                // Configuration supports six property names here; any other name throws.
                Configuration configuration = (Configuration)anyoObject;
                switch (propName)
                {
                    case "ConfigurationString":
                        return configuration.ConfigurationString;
                    case "ConfigurationType":
                        return configuration.ConfigurationType;
                    case "Description":
                        return configuration.Description;
                    case "PackagePath":
                        return configuration.PackagePath;
                    case "Name":
                        return configuration.Name;
                    case "ID":
                        return configuration.ID;
                    default:
                        throw new Exception("Object does not have support for property : " + propName + ".");

                }

            }


            // Reached only when the object is none of the four kinds handled above.
            throw new Exception("Unsupported object type=" + anyoObject.GetType());

        }
    }
}
