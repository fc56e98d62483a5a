using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TelriTor.Common.Data;

namespace TelriTor.Common.Ssis
{
    /// <summary>
    /// Rules of the SSIS column types: which settings a type uses, their defaults, the CLR type of
    /// a column and how a column type widens when a value of another type arrives.
    /// </summary>
    public static partial class SsisCommonUtil
    {
        /// <summary>
        /// The value a setting takes in its access mode: the direct value, the variable's value as
        /// text, or the connection's connection string (for a file connection, its path).
        /// </summary>
        public static string GetSelectedValue(ValueAccessMode mode, string directValue, string variableName, string connNameOrId,
            Func<string, object> readVariable, Func<string, string> getConnectionString)
        {
            switch (mode)
            {
                case ValueAccessMode.Variable:
                    return Convert.ToString(readVariable(variableName), CultureInfo.InvariantCulture);
                case ValueAccessMode.Connection:
                    return getConnectionString(connNameOrId);
                default:
                    return directValue;
            }
        }

        public const int MaxWStrLength = 4000;
        public const int MaxStrLength = 8000;

        /// <summary>
        /// Whether the mode reads a path or URL (typed in or from a variable) rather than a value.
        /// </summary>
        public static bool IsPathMode(FileValueAccessMode mode)
        {
            return mode == FileValueAccessMode.DirectPath || mode == FileValueAccessMode.PathFromVariable;
        }

        public static bool IsStringDataType(this SsisDataType dt)
        {
            return dt == SsisDataType.DT_WSTR || dt == SsisDataType.DT_STR || dt == SsisDataType.DT_NTEXT || dt == SsisDataType.DT_TEXT;
        }

        /// <summary>
        /// Per column, whether an empty value means NULL: every column that is not of a string type.
        /// </summary>
        public static bool[] GetNullableColumns(List<IColumnInfo> columns)
        {
            return columns.Select(c => !c.DataTypeBase.IsStringDataType()).ToArray();
        }

        public static bool IsNumericDataType(this SsisDataType dt)
        {
            switch (dt)
            {
                case SsisDataType.DT_I1:
                case SsisDataType.DT_I2:
                case SsisDataType.DT_I4:
                case SsisDataType.DT_I8:
                case SsisDataType.DT_UI1:
                case SsisDataType.DT_UI2:
                case SsisDataType.DT_UI4:
                case SsisDataType.DT_UI8:
                case SsisDataType.DT_R4:
                case SsisDataType.DT_R8:
                case SsisDataType.DT_CY:
                case SsisDataType.DT_DECIMAL:
                case SsisDataType.DT_NUMERIC:
                    return true;
            }
            return false;
        }

        public static bool IsDateTimeDataType(this SsisDataType dt)
        {
            switch (dt)
            {
                case SsisDataType.DT_DATE:
                case SsisDataType.DT_DBDATE:
                case SsisDataType.DT_DBTIME:
                case SsisDataType.DT_DBTIME2:
                case SsisDataType.DT_DBTIMESTAMP:
                case SsisDataType.DT_DBTIMESTAMP2:
                case SsisDataType.DT_DBTIMESTAMPOFFSET:
                case SsisDataType.DT_FILETIME:
                    return true;
            }
            return false;
        }

        public static bool IsBoolDataType(this SsisDataType dt)
        {
            return dt == SsisDataType.DT_BOOL;
        }

        /// <summary>
        /// Only DT_STR, DT_WSTR and DT_BYTES have a length.
        /// </summary>
        public static bool DataTypeLengthIgnored(SsisDataType dt)
        {
            return !(dt == SsisDataType.DT_STR || dt == SsisDataType.DT_WSTR || dt == SsisDataType.DT_BYTES);
        }

        /// <summary>
        /// Only the ANSI types DT_STR and DT_TEXT have a code page.
        /// </summary>
        public static bool CodePageIgnored(SsisDataType dt)
        {
            return !(dt == SsisDataType.DT_STR || dt == SsisDataType.DT_TEXT);
        }

        /// <summary>
        /// Only DT_NUMERIC has a precision.
        /// </summary>
        public static bool PrecisionIgnored(SsisDataType dt)
        {
            return dt != SsisDataType.DT_NUMERIC;
        }

        /// <summary>
        /// DT_NUMERIC and DT_DECIMAL have a scale, and so have the time types with fractional
        /// seconds (DT_DBTIME2, DT_DBTIMESTAMP2, DT_DBTIMESTAMPOFFSET).
        /// </summary>
        public static bool ScaleIgnored(SsisDataType dt)
        {
            switch (dt)
            {
                case SsisDataType.DT_NUMERIC:
                case SsisDataType.DT_DECIMAL:
                case SsisDataType.DT_DBTIME2:
                case SsisDataType.DT_DBTIMESTAMP2:
                case SsisDataType.DT_DBTIMESTAMPOFFSET:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The largest length of the type (4000 for DT_WSTR, 8000 for DT_STR and DT_BYTES); 0
        /// for types without a length.
        /// </summary>
        public static int GetDefaultDataTypeLength(SsisDataType dt)
        {
            if (dt == SsisDataType.DT_WSTR) return MaxWStrLength;
            if (dt == SsisDataType.DT_STR || dt == SsisDataType.DT_BYTES) return MaxStrLength;
            return 0;
        }

        /// <summary>
        /// The ANSI code page of the current culture.
        /// </summary>
        public static int GetDefaultCodePage()
        {
            return CultureInfo.CurrentCulture.TextInfo.ANSICodePage;
        }

        /// <summary>
        /// 38 (the largest) for DT_NUMERIC, else 0.
        /// </summary>
        public static int GetDefaultPrecision(SsisDataType dt)
        {
            return PrecisionIgnored(dt) ? 0 : 38;
        }

        /// <summary>
        /// 7 digits of fractional seconds for the time types; for DT_NUMERIC and DT_DECIMAL half
        /// the precision (DT_DECIMAL: of 28), so 38 gives 19.
        /// </summary>
        public static int GetDefaultScale(SsisDataType dt, int precision)
        {
            if (ScaleIgnored(dt)) return 0;
            if (dt == SsisDataType.DT_NUMERIC) return precision / 2;
            if (dt == SsisDataType.DT_DECIMAL) return 28 / 2;
            return 7;
        }

        /// <summary>
        /// The CLR type a value of the column has; object for a type with none.
        /// </summary>
        public static Type ToDotnetType(this SsisDataType dt)
        {
            switch (dt)
            {
                case SsisDataType.DT_STR:
                case SsisDataType.DT_WSTR:
                case SsisDataType.DT_TEXT:
                case SsisDataType.DT_NTEXT:
                    return typeof(string);
                case SsisDataType.DT_BYTES:
                case SsisDataType.DT_IMAGE:
                    return typeof(byte[]);
                case SsisDataType.DT_DATE:
                case SsisDataType.DT_DBDATE:
                case SsisDataType.DT_DBTIMESTAMP:
                case SsisDataType.DT_DBTIMESTAMP2:
                case SsisDataType.DT_FILETIME:
                    return typeof(DateTime);
                case SsisDataType.DT_DBTIMESTAMPOFFSET:
                    return typeof(DateTimeOffset);
                case SsisDataType.DT_DBTIME:
                case SsisDataType.DT_DBTIME2:
                    return typeof(TimeSpan);
                case SsisDataType.DT_NUMERIC:
                case SsisDataType.DT_DECIMAL:
                case SsisDataType.DT_CY:
                    return typeof(decimal);
                case SsisDataType.DT_GUID:
                    return typeof(Guid);
                case SsisDataType.DT_BOOL:
                    return typeof(bool);
                case SsisDataType.DT_I1:
                    return typeof(sbyte);
                case SsisDataType.DT_I2:
                    return typeof(short);
                case SsisDataType.DT_I4:
                    return typeof(int);
                case SsisDataType.DT_I8:
                    return typeof(long);
                case SsisDataType.DT_UI1:
                    return typeof(byte);
                case SsisDataType.DT_UI2:
                    return typeof(ushort);
                case SsisDataType.DT_UI4:
                    return typeof(uint);
                case SsisDataType.DT_UI8:
                    return typeof(ulong);
                case SsisDataType.DT_R4:
                    return typeof(float);
                case SsisDataType.DT_R8:
                    return typeof(double);
            }
            return typeof(object);
        }

        private static readonly SsisDataType[] GuessOrder =
        {
            SsisDataType.DT_BOOL, SsisDataType.DT_UI1, SsisDataType.DT_I1, SsisDataType.DT_I2, SsisDataType.DT_UI2,
            SsisDataType.DT_I4, SsisDataType.DT_UI4, SsisDataType.DT_I8, SsisDataType.DT_UI8, SsisDataType.DT_R4,
            SsisDataType.DT_R8, SsisDataType.DT_NUMERIC, SsisDataType.DT_DBTIMESTAMP, SsisDataType.DT_DBTIMESTAMPOFFSET,
            SsisDataType.DT_DBTIME2, SsisDataType.DT_GUID, SsisDataType.DT_IMAGE
        };

        /// <summary>
        /// The column type of a value from its CLR type (the reverse of ToDotnetType), with that
        /// type's default precision and scale. Text and any other value get the string rule of
        /// NoSQLColumnBase.GetSsisDataTypeForString (DT_WSTR of its length, DT_NTEXT past 4000).
        /// </summary>
        public static void GuessSsisDataType(object value, out SsisDataType type, out int length, out int precision, out int scale, out int codePage)
        {
            length = 0;
            codePage = 0;
            type = Array.Find(GuessOrder, dt => value != null && dt.ToDotnetType() == value.GetType());
            if (type == SsisDataType.DT_EMPTY)
                type = TelriTor.Common.NoSql.NoSQLColumnBase.GetSsisDataTypeForString(value, ref length);
            precision = GetDefaultPrecision(type);
            scale = GetDefaultScale(type, precision);
        }

        /// <summary>
        /// As above, but a text value is read as well (DataHelper.GuessDataType: whole numbers give
        /// DT_I4 or DT_I8, other numbers DT_R8, dates DT_DBTIMESTAMP; a number kept as text, e.g.
        /// with leading zeros, stays text). TreatAsUnicodeString keeps every value text.
        /// </summary>
        public static void GuessSsisDataType(object value, out SsisDataType type, out int length, out int precision, out int scale, out int codePage, MetaDataScanMode mode)
        {
            GuessSsisDataType(value, out type, out length, out precision, out scale, out codePage);
            if (!(value is string) || mode == MetaDataScanMode.TreatAsUnicodeString)
                return;
            Type clrType = DataHelper.GuessDataType(value, DateParseHandling.DateTime, true);
            if (clrType == typeof(string))
                return;
            type = Array.Find(GuessOrder, dt => dt.ToDotnetType() == clrType);
            length = 0;
            precision = GetDefaultPrecision(type);
            scale = GetDefaultScale(type, precision);
        }

        /// <summary>
        /// Widens col so that a value of newType (with the given length, precision and scale) fits
        /// it, and returns true when col changed. A column that had no data yet (its name is not
        /// in colHasData) takes the new type as it is. The same type keeps the larger length,
        /// precision and scale; two integer types give the larger one, integer and floating point
        /// give DT_R8, and a numeric type with DT_NUMERIC or DT_DECIMAL gives that one. Any other
        /// pair becomes a string when toStringOnMismatch is set (DT_WSTR, or DT_NTEXT beyond
        /// 4000 characters), else col is left as it is.
        /// </summary>
        public static bool UpdateDataTypeIfCanConvert(Dictionary<string, bool> colHasData, IColumnInfo col, SsisDataType newType, object value,
            int length, int precision, int scale, int codePage, bool toStringOnMismatch)
        {
            SsisDataType oldType = col.DataTypeBase;
            int oldLength = col.Length, oldPrecision = col.Precision, oldScale = col.Scale;

            if (colHasData != null && col.Name != null && !colHasData.ContainsKey(col.Name))
            {
                SetType(col, newType, length, precision, scale, codePage);
            }
            else if (oldType == newType)
            {
                col.Length = Math.Max(col.Length, length);
                col.Precision = Math.Max(col.Precision, precision);
                col.Scale = Math.Max(col.Scale, scale);
            }
            else if (IsNumericDataType(oldType) && IsNumericDataType(newType))
            {
                SsisDataType wider = WiderNumericType(oldType, newType);
                SetType(col, wider, 0, Math.Max(col.Precision, precision), Math.Max(col.Scale, scale), 0);
            }
            else if (IsStringDataType(oldType) && IsStringDataType(newType))
            {
                bool blob = oldType == SsisDataType.DT_NTEXT || oldType == SsisDataType.DT_TEXT || newType == SsisDataType.DT_NTEXT || newType == SsisDataType.DT_TEXT;
                bool unicode = oldType == SsisDataType.DT_WSTR || oldType == SsisDataType.DT_NTEXT || newType == SsisDataType.DT_WSTR || newType == SsisDataType.DT_NTEXT;
                SetString(col, blob, unicode, Math.Max(col.Length, length));
            }
            else if (toStringOnMismatch)
            {
                int valueLength = value == null ? 0 : Convert.ToString(value, CultureInfo.InvariantCulture).Length;
                int newLength = Math.Max(IsStringDataType(newType) ? length : valueLength, IsStringDataType(oldType) ? col.Length : 0);
                bool blob = oldType == SsisDataType.DT_NTEXT || oldType == SsisDataType.DT_TEXT || newType == SsisDataType.DT_NTEXT || newType == SsisDataType.DT_TEXT;
                SetString(col, blob, true, Math.Max(newLength, 1));
            }

            return col.DataTypeBase != oldType || col.Length != oldLength || col.Precision != oldPrecision || col.Scale != oldScale;
        }

        private static void SetType(IColumnInfo col, SsisDataType dt, int length, int precision, int scale, int codePage)
        {
            col.DataTypeBase = dt;
            col.Length = DataTypeLengthIgnored(dt) ? 0 : length;
            col.Precision = PrecisionIgnored(dt) ? 0 : precision;
            col.Scale = ScaleIgnored(dt) ? 0 : scale;
            if (CodePageIgnored(dt))
                col.CodePage = 0;
            else if (codePage > 0)
                col.CodePage = codePage;
            else if (col.CodePage <= 0)
                col.CodePage = GetDefaultCodePage();
        }

        private static void SetString(IColumnInfo col, bool blob, bool unicode, int length)
        {
            if (!blob && length > (unicode ? MaxWStrLength : MaxStrLength))
                blob = true;
            SsisDataType dt = blob ? (unicode ? SsisDataType.DT_NTEXT : SsisDataType.DT_TEXT) : (unicode ? SsisDataType.DT_WSTR : SsisDataType.DT_STR);
            SetType(col, dt, length, 0, 0, col.CodePage);
        }

        private static readonly SsisDataType[] IntegerOrder =
        {
            SsisDataType.DT_UI1, SsisDataType.DT_I1, SsisDataType.DT_I2, SsisDataType.DT_UI2, SsisDataType.DT_I4,
            SsisDataType.DT_UI4, SsisDataType.DT_I8, SsisDataType.DT_UI8
        };

        private static SsisDataType WiderNumericType(SsisDataType a, SsisDataType b)
        {
            foreach (var exact in new[] { SsisDataType.DT_NUMERIC, SsisDataType.DT_DECIMAL, SsisDataType.DT_CY })
            {
                if (a == exact || b == exact) return exact;
            }
            if (a == SsisDataType.DT_R8 || b == SsisDataType.DT_R8 || a == SsisDataType.DT_R4 || b == SsisDataType.DT_R4)
                return SsisDataType.DT_R8;
            return Array.IndexOf(IntegerOrder, a) >= Array.IndexOf(IntegerOrder, b) ? a : b;
        }
    }
}
