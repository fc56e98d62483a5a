/*
 * Produces column values for data generation. GetRandomData maps a column's SSIS data type to a
 * random value from RandomGen. The exception is DT_I4 and DT_I8 with useRange, which take
 * sequential values from a RangeTracker that cycles through its range. InsertSampleDataToCache
 * instead reads a column's sample-data property, splits it into an array, translates marker tokens
 * and appends exactly one entry to the caller's list, so list positions line up with the order in
 * which columns are passed. Along the way ReadPropertyTypes tags the column as JSON, XML or binary
 * and raises the caller's has-JSON and has-XML flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelriTor.Common.Connectivity;

namespace TelriTor.Common.Data
{
    public static class DataGeneratorHelper
    {
        /// <summary>
        /// Returns rangeStart plus the tracker's counter, wrapping back to rangeStart once that sum
        /// reaches rangeEnd, so rangeEnd itself is never returned. Example with start 1 and end 4:
        /// calls give 1, 2 and 3. On the next call the counter is 3 and v is 4, so it wraps,
        /// returns 1 and sets HitRange, and the call after that gives 2. If rangeEnd is not above
        /// rangeStart, every call wraps and returns rangeStart.
        /// </summary>
        static object HitRange(RangeTracker tracker, long rangeStart, long rangeEnd, Func<long, long, long> calc)
        {
            long v = rangeStart + tracker.RangeCounter;

            if (v >= rangeEnd)
            {
                // HitRange tells the caller that this call wrapped; the next call that does not
                // wrap clears it.
                tracker.HitRange = true;
                tracker.RangeCounter = 0;
                v = rangeStart;
            }
            else
            {
                tracker.HitRange = false;
            }

            // The increment comes after the wrap reset, so the value just returned is counted and
            // the next call yields the following value.
            tracker.RangeCounter++;

            return v;
        }

        /// <summary>
        /// DT_I4 uses this int overload, so its boxed result is an int, while DT_I8 gets a boxed
        /// long from the overload above.
        /// </summary>
        static object HitRange(RangeTracker tracker, int rangeStart, int rangeEnd, Func<int, int, int> calc)
        {
            int v = rangeStart + tracker.RangeCounter;

            if (v >= rangeEnd)
            {
                tracker.HitRange = true;
                tracker.RangeCounter = 0;
                v = rangeStart;
            }
            else
            {
                tracker.HitRange = false;
            }

            tracker.RangeCounter++;

            return v;
        }

        public static object GetRandomData(RandomGen rndGen, IColumnInfo ci, bool useRange, RangeTracker tracker = null)
        {
            Common.Ssis.SsisDataType dataType = ci.DataTypeBase;

            int length = ci.Length;

            int precision = ci.Precision;
            int scale = ci.Scale;

            object rangeStart = null;
            object rangeEnd = null;

            // The tracker is dereferenced here whenever useRange is true, so it must be non-null
            // in that case. With useRange false it is never touched.
            if (useRange)
            {
                rangeStart = tracker.RangeStart;
                rangeEnd = tracker.RangeEnd;
            }

            switch (dataType)
            {
                case Common.Ssis.SsisDataType.DT_I1:
                    // DT_I1 and DT_UI1 values come from RandomInt16, so the boxed value has
                    // RandomInt16's return type rather than sbyte or byte.
                    return rndGen.RandomInt16(-128, 128);

                case Common.Ssis.SsisDataType.DT_I2:
                    return rndGen.RandomInt16(short.MinValue, short.MaxValue);

                case Common.Ssis.SsisDataType.DT_I4:
                    if (useRange)
                    {
                        return HitRange(tracker, Convert.ToInt32(rangeStart), Convert.ToInt32(rangeEnd), null);
                    }
                    else
                    {
                        return rndGen.RandomInt32(int.MinValue, int.MaxValue);
                    }

                case Common.Ssis.SsisDataType.DT_I8:
                    if (useRange)
                    {
                        return HitRange(tracker, Convert.ToInt64(rangeStart), Convert.ToInt64(rangeEnd), null);
                    }
                    else
                    {
                        return rndGen.RandomInt64(long.MinValue, long.MaxValue);
                    }

                case Common.Ssis.SsisDataType.DT_R4:
                    // DT_R4 and DT_R8, like DT_DECIMAL and DT_NUMERIC, produce a decimal rather
                    // than a float or double, all drawn from the same range.
                    return rndGen.RandomDecimal(100000.000001m, 99999999.9999999m);

                case Common.Ssis.SsisDataType.DT_R8:
                    return rndGen.RandomDecimal(100000.000001m, 99999999.9999999m);

                case Common.Ssis.SsisDataType.DT_CY:
                    return rndGen.RandomDecimal(100000.001m, 99999999.999m);

                case Common.Ssis.SsisDataType.DT_BOOL:
                    // Even draws give true and odd draws give false.
                    if (rndGen.RandomInt16(0, 10) % 2 == 0)
                        return true;
                    else
                        return false;


                case Common.Ssis.SsisDataType.DT_DECIMAL:
                    return rndGen.RandomDecimal(100000.000001m, 99999999.9999999m);

                case Common.Ssis.SsisDataType.DT_UI1:
                    return rndGen.RandomInt16(byte.MinValue, byte.MaxValue);

                case Common.Ssis.SsisDataType.DT_UI2:
                    return rndGen.RandomInt16(0, short.MaxValue - 2);

                case Common.Ssis.SsisDataType.DT_UI4:
                    return rndGen.RandomInt32(0, int.MaxValue - 2);

                case Common.Ssis.SsisDataType.DT_UI8:
                    return rndGen.RandomInt64(0, long.MaxValue - 2);

                case Common.Ssis.SsisDataType.DT_GUID:
                    return Guid.NewGuid();

                case Common.Ssis.SsisDataType.DT_STR:
                case Common.Ssis.SsisDataType.DT_WSTR:
                    // Both string types use the column's Length as the generated length. DT_TEXT
                    // and DT_NTEXT below ignore Length and use a fixed 10000.
                    return rndGen.Generate(length);

                case Common.Ssis.SsisDataType.DT_NUMERIC:
                    return rndGen.RandomDecimal(100000.000001m, 99999999.9999999m);

                case Common.Ssis.SsisDataType.DT_DBDATE:
                    // Dates span the last 10000 days, about 27 years. DT_DBDATE stops at today's
                    // midnight, while the time and timestamp types run up to the current moment.
                    return rndGen.RandomDate(DateTime.Now.AddDays(-10000), DateTime.Today);

                case Common.Ssis.SsisDataType.DT_DBTIME:
                case Common.Ssis.SsisDataType.DT_DBTIME2:
                    return rndGen.RandomDate(DateTime.Now.AddDays(-10000), DateTime.Now);

                case Common.Ssis.SsisDataType.DT_DATE:
                case Common.Ssis.SsisDataType.DT_DBTIMESTAMP:
                    return rndGen.RandomDate(DateTime.Now.AddDays(-10000), DateTime.Now);

                case Common.Ssis.SsisDataType.DT_DBTIMESTAMPOFFSET:
                    // The DateTime is converted implicitly, which takes the offset from its Kind:
                    // local or unspecified values get the machine's local offset.
                    DateTimeOffset timeOffset = rndGen.RandomDate(DateTime.Now.AddDays(-10000), DateTime.Now);
                    return timeOffset;

                case Common.Ssis.SsisDataType.DT_DBTIMESTAMP2:
                    return rndGen.RandomDate(DateTime.Now.AddDays(-10000), DateTime.Now);

                case Common.Ssis.SsisDataType.DT_BYTES:
                    return rndGen.RandomBytes(length);

                case Common.Ssis.SsisDataType.DT_IMAGE:
                    // Image columns always get 12000 bytes, regardless of Length.
                    byte[] imgBytes = rndGen.RandomBytes(12000);
                    return imgBytes;

                case Common.Ssis.SsisDataType.DT_TEXT:
                    return rndGen.Generate(10000);

                case Common.Ssis.SsisDataType.DT_NTEXT:
                    return rndGen.Generate(10000);

                case Common.Ssis.SsisDataType.DT_FILETIME:
                case Common.Ssis.SsisDataType.DT_BYREF_I2:
                case Common.Ssis.SsisDataType.DT_BYREF_I4:
                case Common.Ssis.SsisDataType.DT_BYREF_R4:
                case Common.Ssis.SsisDataType.DT_BYREF_R8:
                case Common.Ssis.SsisDataType.DT_BYREF_CY:
                case Common.Ssis.SsisDataType.DT_BYREF_DATE:
                case Common.Ssis.SsisDataType.DT_BYREF_BOOL:
                case Common.Ssis.SsisDataType.DT_BYREF_DECIMAL:
                case Common.Ssis.SsisDataType.DT_BYREF_I1:
                case Common.Ssis.SsisDataType.DT_BYREF_UI1:
                case Common.Ssis.SsisDataType.DT_BYREF_UI2:
                case Common.Ssis.SsisDataType.DT_BYREF_UI4:
                case Common.Ssis.SsisDataType.DT_BYREF_I8:
                case Common.Ssis.SsisDataType.DT_BYREF_UI8:
                case Common.Ssis.SsisDataType.DT_BYREF_FILETIME:
                case Common.Ssis.SsisDataType.DT_BYREF_GUID:
                case Common.Ssis.SsisDataType.DT_BYREF_NUMERIC:
                case Common.Ssis.SsisDataType.DT_BYREF_DBDATE:
                case Common.Ssis.SsisDataType.DT_BYREF_DBTIME:
                case Common.Ssis.SsisDataType.DT_BYREF_DBTIMESTAMP:
                case Common.Ssis.SsisDataType.DT_BYREF_DBTIME2:
                case Common.Ssis.SsisDataType.DT_BYREF_DBTIMESTAMPOFFSET:
                case Common.Ssis.SsisDataType.DT_BYREF_DBTIMESTAMP2:
                    // By-reference types and DT_FILETIME give null, so callers receive a null
                    // value rather than an exception.
                    return null;

                case Common.Ssis.SsisDataType.DT_VARIANT:
                case Common.Ssis.SsisDataType.DT_IDISPATCH:
                case Common.Ssis.SsisDataType.DT_IUNKNOWN:
                case Common.Ssis.SsisDataType.DT_HIERARCHYID:
                case Common.Ssis.SsisDataType.DT_PROPVARIANT:
                default:
                    // Any type without a case above, including the variant and COM pointer types,
                    // throws instead of returning a value.
                    throw new ArgumentOutOfRangeException("Not yet supported");
            }

        }

        /// <summary>
        /// Indexes Properties["UnderlyingProviderType"] directly, so it relies on the caller having
        /// checked that the key exists, as InsertSampleDataToCache does. The ref flags are only
        /// ever set to true, never back to false, so across several columns they end up meaning at
        /// least one column was JSON or XML. Each marker property is added only when absent, so
        /// calling this twice for the same column does not add a duplicate key.
        /// </summary>
        private static void ReadPropertyTypes(IColumnInfo ci, ref bool isJsonUnderlyingProviderType,ref bool isXmlUnderlyingProviderType)
        {
            object oVal = ci.Properties["UnderlyingProviderType"].Value;

            if (oVal != null && oVal.ToString() == "json")
            {
                isJsonUnderlyingProviderType = true;
                if (!ci.Properties.ContainsKey("IsJsonColumn"))
                    ci.Properties.Add("IsJsonColumn", new ColumnPropInfoBase("IsJsonColumn", true));

                return;
            }

            if (oVal != null && oVal.ToString() == "xml")
            {
                isXmlUnderlyingProviderType = true;
                if (!ci.Properties.ContainsKey("IsXmlColumn"))
                    ci.Properties.Add("IsXmlColumn", new ColumnPropInfoBase("IsXmlColumn", true));

                return;
            }

            // Binary columns are tagged with a property but raise no caller flag.
            if (oVal != null && oVal.ToString() == "binary")
            {
                if (!ci.Properties.ContainsKey("IsBinaryColumn"))
                    ci.Properties.Add("IsBinaryColumn", new ColumnPropInfoBase("IsBinaryColumn", true));

                return;
            }

            // Only the JSON marker gets a false default; columns that fall through get no
            // IsXmlColumn or IsBinaryColumn entry.
            if (!ci.Properties.ContainsKey("IsJsonColumn")) //False by default
                ci.Properties.Add("IsJsonColumn", new ColumnPropInfoBase("IsJsonColumn", false));

            
        }

        /// <summary>
        /// Every path appends exactly one entry to _outColsValues, either a string array or null,
        /// so the nth entry belongs to the nth column processed. A column gets null if it has no
        /// UnderlyingProviderType, has no sample data, or has sample data that is not a string.
        /// </summary>
        public static void InsertSampleDataToCache(IColumnInfo ci,ref bool _hasJsonCol,ref bool _hasXmlCol, List<Object[]> _outColsValues,Func<string,string> funReplacePlaceholders  =null )
        {

            if (ci.Properties != null && ci.Properties.ContainsKey("UnderlyingProviderType"))
            {
                // The as-cast turns a non-string sample value into null, which then takes the null
                // branch below.
                string val = ci.Properties.ContainsKey(DataGenConsts.COL_PROP_SAMPLEDATA) ? ci.Properties[DataGenConsts.COL_PROP_SAMPLEDATA].Value as string : null;

                ReadPropertyTypes(ci, ref _hasJsonCol,ref _hasXmlCol);


                if (!string.IsNullOrEmpty(val))
                {
                    // Placeholders are replaced only when a replacer is supplied and the text
                    // contains one of the two row tokens; otherwise the text stays as written.
                    if (funReplacePlaceholders != null && (val.Contains("@@ROWID@@") || val.Contains("@@RECORDID@@")))
                    {
                        val = funReplacePlaceholders(val);
                    }


                    string delim = ",";

                    if (ci.Properties.ContainsKey("ArrayDelimiter"))
                        delim = (string)ci.Properties["ArrayDelimiter"].Value;

                    // Split receives the delimiter as a character array, so each character splits
                    // on its own: a delimiter of ";," splits on either character. Empty entries
                    // are kept, so "a,,b" with "," yields "a", "" and "b".
                    string[] arr = val.ToString().Split(delim.ToCharArray());

                    for (int i = 0; i < arr.Length; i++)
                    {
                        var item = arr[i];
                        // The null marker becomes a real null entry, and the other markers become
                        // the lowercase words true, false, nil and undefined. Any other item is
                        // kept unchanged.
                        if (item == ("___NULL___"))
                            arr[i] = null;
                        else if (item == ("___TRUE___"))
                            arr[i] = "true";
                        else if (item == ("___FALSE___"))
                            arr[i] = "false";
                        else if (item == ("___NIL___"))
                            arr[i] = "nil";
                        else if (item == ("___UNDEFINED___"))
                            arr[i] = "undefined";
                    }
                    _outColsValues.Add(arr);

                }
                else
                    _outColsValues.Add(null);
            }
            else
            {
                _outColsValues.Add(null);
            }


          
        }
    }
}
