/*
 * Holds one column of a schemaless record: its name, the value as read, an optional raw form, and
 * the SSIS type, length, precision and scale chosen for it. Subclasses call GetSsisTypeFromClrType
 * to pick an SSIS type from a CLR type name, which for text also fills Length. They then call
 * GetValueForSsis to coerce the stored value into the .NET type that SSIS type expects.
 * UseInvariantCulture is state shared with those conversions and changes how floating and decimal
 * text is parsed, while RevertValue makes the raw form the current value.
 */
namespace TelriTor.Common.NoSql
{
    using System;
    using System.Globalization;
    using TelriTor.Common.Data;
    using TelriTor.Common.Ssis;
    using TelriTor.Common.Util;

    public class NoSQLColumnBase
    {
        public string DBDataTypeName;
        private int _length;
        private int _scale;
        private int _precision;
        private string _columnName;
        private string alias;
        private Type clrType;
        private SsisDataType _dtsType;
        private object valueForSsis;
        /// <summary>
        /// Optional second form of the value; when it is non-null, RevertValue copies it into
        /// OriginalValueBase.
        /// </summary>
        private object valueRaw;
        private object originalValueBase;
        private bool useInvariantCulture;

        public NoSQLColumnBase(string columnName, object value)
            : this(columnName, value, null)
        {
        }

        /// <summary>
        /// Length starts at 0, so a later string type lookup with a null value falls back to 20. A
        /// null valueRaw leaves RevertValue a no-op.
        /// </summary>
        public NoSQLColumnBase(string columnName, object value, object valueRaw)
        {
            ColumnName = columnName;
            Length = 0;
            OriginalValueBase = value;
            ValueRaw = valueRaw;
        }

        /// <summary>
        /// Does nothing when no raw form was given, so a column built by the two-argument
        /// constructor keeps its value. Otherwise OriginalValueBase, and with it IsNull, follow
        /// ValueRaw from now on.
        /// </summary>
        public void RevertValue()
        {
            if (ValueRaw == null)
            {
                return;
            }
           
            OriginalValueBase = ValueRaw;
        }

        public void SetColumnName(string name)
        {
            ColumnName = name;
        }

        /// <summary>
        /// Tests only OriginalValueBase; ValueRaw and ValueForSsis play no part.
        /// </summary>
        public bool IsNull
        {
            get { return OriginalValueBase == null; }
        }

        public string ColumnName
        {
            get { return _columnName; }
            private set { _columnName = value; }
        }

        public string Alias
        {
            get
            {
                return alias;
            }
            set
            {
                alias = value;
            }
        }

        public Type ClrType
        {
            get
            {
                return clrType;
            }
            set
            {
                clrType = value;
            }
        }

        public SsisDataType DtsType
        {
            get
            {
                return _dtsType;
            }
            set
            {
                _dtsType = value;
            }
        }

        public object ValueForSsis
        {
            get
            {
                return valueForSsis;
            }
            set
            {
                valueForSsis = value;
            }
        }

        public object ValueRaw
        {
            get
            {
                return valueRaw;
            }
            set
            {
                valueRaw = value;
            }
        }

        public object OriginalValueBase
        {
            get
            {
                return originalValueBase;
            }
            protected set
            {
                originalValueBase = value;
            }
        }

        public int Length
        {
            get { return _length; }
            set { _length = value; }
        }

        public int Precision
        {
            get
            {
                return _precision;
            }
            set
            {
                _precision = value;
            }
        }

        public int Scale
        {
            get { return _scale; }
            set { _scale = value; }
        }

        /// <summary>
        /// Returns the value unchanged when it already has the target .NET type, and otherwise
        /// parses its ToString text. Null passes through as null for every SSIS type. Parse
        /// failures reach the caller as the framework's FormatException or OverflowException.
        /// </summary>
        protected object GetValueForSsis(SsisDataType dtsType, object value, bool convertDecimalAsDouble = true)
        {
            if (value == null)
            {
                return null;
            }

            switch (dtsType)
            {

                case SsisDataType.DT_STR:
                case SsisDataType.DT_WSTR:
                    return value.ToString();
                case SsisDataType.DT_I4:
                    return GetAsInt32(value);
                case SsisDataType.DT_DATE:
                case SsisDataType.DT_DBTIMESTAMP:
                    return GetAsDate(value);
                case SsisDataType.DT_BOOL:
                    return GetAsBool(value);
                case SsisDataType.DT_I8:
                    return GetAsInt64(value);
                case SsisDataType.DT_R8:
                    // A decimal stays decimal only when the caller passes convertDecimalAsDouble
                    // as false; any other value, and any decimal under the default true, becomes a
                    // double.
                    if (!convertDecimalAsDouble && value is decimal)
                    {
                        return GetAsDecimal(value, UseInvariantCulture);
                    }
                    else
                    {
                        return GetAsDouble(value, UseInvariantCulture);
                    }
                case SsisDataType.DT_NUMERIC:
                    return GetAsDecimal(value, UseInvariantCulture);
                    
                case SsisDataType.DT_IMAGE:
                    return GetAsByteArray(value);
                case SsisDataType.DT_GUID:
                    return new Guid(value.ToString());
                case SsisDataType.DT_I2:
                    // Parses with the current culture whatever UseInvariantCulture says; text
                    // outside -32768..32767 throws OverflowException.
                    return short.Parse(value.ToString());
                case SsisDataType.DT_DBTIMESTAMPOFFSET:
                    return GetAsDateTimeOffset(value);      
                // Every other SSIS type, including DT_NTEXT, gets the text form.
                default:
                    return value.ToString();
            }
        }

        private static byte[] GetAsByteArray(object value)
        {
            return value as byte[] ?? CryptUtil.ByteArrayFromBase64String(value.ToString());
        }

        private static DateTimeOffset GetAsDateTimeOffset(object value)
        {
            return value is DateTimeOffset ? (DateTimeOffset)value : DateTimeOffset.Parse(value.ToString());
        }

        /// <summary>
        /// A DateTimeOffset gives its DateTime, which keeps the clock time and drops the offset, so
        /// 10:00 +02:00 becomes 10:00 with unspecified kind.
        /// </summary>
        private static DateTime GetAsDate(object value)
        {
            if (value is DateTime)
            {
                return (DateTime) value;
            }

            if (value is DateTimeOffset)
            {
                return ((DateTimeOffset) value).DateTime;
            }

            return DateTime.Parse(value.ToString());
        }

        /// <summary>
        /// Affects only the DT_R8 and DT_NUMERIC paths; integer, date, bool, GUID and short parsing
        /// always use the current culture.
        /// </summary>
        public bool UseInvariantCulture
        {
            get
            {
                return useInvariantCulture;
            }
            set
            {
                useInvariantCulture = value;
            }
        }

        private static double GetAsDouble(object value, bool useInvariant = false)
        {
            if (value is double)
            {
                return (double) value;
            }

            // Under a culture such as de-DE, where '.' separates thousands, the current-culture
            // parse reads "1.5" as 15, while the invariant parse reads 1.5.
            return useInvariant
                ? double.Parse(value.ToString(), CultureInfo.InvariantCulture)
                : double.Parse(value.ToString());
        }

        private static decimal GetAsDecimal(object value, bool useInvariant = false)
        {
            if (value is decimal)
            {
                return (decimal) value;
            }

            return useInvariant
                ? decimal.Parse(value.ToString(), CultureInfo.InvariantCulture)
                : decimal.Parse(value.ToString());
        }

        private static long GetAsInt64(object value)
        {
            if (value is long)
            {
                return (long) value;
            }

            return long.Parse(value.ToString());
        }

        private static int GetAsInt32(object value)
        {
            if (value is int)
            {
                return (int) value;
            }

            return int.Parse(value.ToString());
        }

        private static bool GetAsBool(object value)
        {
            if (value is bool)
            {
                return (bool) value;
            }

            return bool.Parse(value.ToString());
        }

        /// <summary>
        /// Passes the backing field by reference, so the computed length lands in this column's
        /// Length.
        /// </summary>
        protected SsisDataType GetSsisDataTypeForString(object val)
        {
            return GetSsisDataTypeForString(val, ref _length);
        }

        /// <summary>
        /// Text over 4000 characters becomes DT_NTEXT and Length is left as it was. Otherwise
        /// Length takes the text length, and a zero result (an empty string, or a null value with
        /// Length already 0) becomes 20. Example: "abc" gives DT_WSTR with Length 3; null with
        /// Length 50 gives DT_WSTR and keeps 50.
        /// </summary>
        public static SsisDataType GetSsisDataTypeForString(object val,ref int Length)
        {
            if (val != null && val.ToString().Length > 4000)
            {
                return SsisDataType.DT_NTEXT;
            }

            if (val != null)
            {
                Length = val.ToString().Length;
            }

            if (Length == 0)
            {
                Length = 20;
            }

            return SsisDataType.DT_WSTR;
        }

        /// <summary>
        /// Matches full CLR type names exactly. A name not listed, such as System.Decimal, or a
        /// null name, is treated as text, which also sets Length from val.
        /// </summary>
        protected SsisDataType GetSsisTypeFromClrType(string clrType, object val)
        {
            switch (clrType)
            {
                case "System.Int32":
                    return SsisDataType.DT_I4;
                case "System.Int64":
                    return SsisDataType.DT_I8;
                case "System.String":
                    return GetSsisDataTypeForString(val);
                case "System.Boolean":
                    return SsisDataType.DT_BOOL;
                case "System.DateTime":
                    return SsisDataType.DT_DBTIMESTAMP;
                case "System.Double":
                case "System.Single":
                    return SsisDataType.DT_R8;
                default:
                    return GetSsisDataTypeForString(val);
            }
        }
    }
}
