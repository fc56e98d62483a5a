/*
 * Describes one MongoDB value as a column for SSIS output. The constructor takes a BSON type and a
 * value and fills the base class's original value, data type name, CLR type, SSIS type, length and
 * SSIS-ready value. Non-binary values go straight through GetType and GetSsisType. Binary values
 * branch on three questions: whether the options ask for Base64 text, whether BsonHelper
 * recognises the binary subtype, and whether the value is a byte array. GetSsisType also sets
 * Length to 24 for ObjectId.
 */
using MongoDB.Bson;
using System;
using TelriTor.Common.NoSql;
using TelriTor.Common.Ssis;
using TelriTor.Common.Util;
using TelriTor.Json;
using TelriTor.MongoDB;

namespace MongoTestSupport
{
    class MongoNoSqlColumn : NoSQLColumnBase, INoSQLColumn
    {
        private bool _sysCol = false;

        public MongoNoSqlColumn(string colName, BsonType bsonType, object value, NoSqlColumnOptions options = null) : base(colName, value)
        {
            // A null options object is replaced with defaults, so the Base64 check below always
            // has an object to read.
            if (options == null)
            {
                options = new MongoDBColumnOptions();
            }
            BsonBinarySubType binSubType;
            BsonBinaryData binData;
            bool isKnownBinaryType;

            if (bsonType == BsonType.Binary)
            {
                // The subtype and data are looked up only for Binary values. Later code uses them
                // only where isKnownBinaryType is true.
                isKnownBinaryType = BsonHelper.TryGetBinaryInfoFromBsonValue(value, out binSubType, out binData);
                // With Base64 output the column becomes text. A recognised subtype is rendered by
                // BsonHelper, a byte array is Base64 encoded, and anything else falls back to
                // ToString.
                if (options.OutputBinaryDataAsBase64)
                {
                    string finalValue;
                    if (isKnownBinaryType)
                        finalValue = BsonHelper.GetRawDataFromBsonBytes(value, binSubType, binData);
                    else if(value is byte[])
                        finalValue = CryptUtil.Base64Encode((byte[])Value);
                    else
                        finalValue = value.ToString();

                    OriginalValueBase = finalValue;
                    // Length is the character count of the final text, for example 8 for an
                    // eight-character string.
                    Length = finalValue.Length;
                    var bsonTypeName = bsonType.ToString();
                    DBDataTypeName = bsonTypeName;
                    // "Binary" is not a listed case, so GetType gives string, and GetSsisType
                    // falls to GetSsisDataTypeForString over Value, which is now the text just
                    // stored.
                    ClrType = GetType(bsonTypeName);
                    DtsType = GetSsisType(bsonTypeName);
                    ValueForSsis = finalValue;
                }
                else
                {
                    if (value is byte[])
                    {
                        // Without Base64 output, a byte array keeps its raw bytes as the original
                        // value.
                        OriginalValueBase = value;

                        var bsonTypeName = bsonType.ToString();
                        DBDataTypeName = bsonTypeName;

                        // A recognised subtype is exposed to SSIS as string text. An unrecognised
                        // one is passed as DT_IMAGE with the byte array as both the value and the
                        // CLR type source.
                        if (isKnownBinaryType)
                        {
                            ClrType = typeof(string);
                            DtsType = SsisDataType.DT_STR;
                            Length = 40; //This is for tooltip info only
                            ValueForSsis = BsonHelper.GetRawDataFromBsonBytes(value, binSubType, binData);
                        }
                        else
                        {
                            ClrType = value.GetType();
                            DtsType = SsisDataType.DT_IMAGE;
                            ValueForSsis = value;
                        }
                    }
                    else
                    {
                        // A binary value that is not a byte array takes its length from its text
                        // form and its types from the "Binary" name, which maps to string and to
                        // the default SSIS branch.
                        var bsonTypeName = bsonType.ToString();
                        DBDataTypeName = bsonTypeName;
                        Length = value.ToString().Length;
                        ClrType = GetType(bsonTypeName);
                        DtsType = GetSsisType(bsonTypeName);
                        if (isKnownBinaryType)
                        {
                            ValueForSsis = BsonHelper.GetRawDataFromBsonBytes(value, binSubType, binData);
                            OriginalValueBase = ValueForSsis;//We dont want to save bytes because we have text in ValueForSsis already
                        }
                        else
                        {
                            ValueForSsis = GetValueForSsis(DtsType, value, true);
                        }
                    }

                }

            }
            else
            {
                // Every other BSON type maps by its enum name, for example Int32 gives int and
                // DT_I4.
                var bsonTypeName = bsonType.ToString();
                DBDataTypeName = bsonTypeName;
                ClrType = GetType(bsonTypeName);
                DtsType = GetSsisType(bsonTypeName);
                ValueForSsis = GetValueForSsis(DtsType, value, true);
            }



        }

        public object Value
        {
            get { return OriginalValueBase; }
        }

        public bool SysCol
        {
            get
            {
                return _sysCol;
            }

            set
            {
                _sysCol = value;
            }
        }

        /// <summary>
        /// Maps a BSON type name to a CLR type. ObjectId and any unlisted name become string.
        /// </summary>
        public Type GetType(string type)
        {
            switch (type)
            {
                case "ObjectId":
                    return typeof(string);
                case "String":
                case "Documment":
                    return typeof(string);
                case "Int32":
                    return typeof(int);
                case "Int64":
                    return typeof(long);
                case "Boolean":
                    return typeof(bool);
                case "DateTime":
                    return typeof(DateTime);
                case "Double":
                    return typeof(double);
                default:
                    return typeof(string);
            }


        }

        /// <summary>
        /// Maps a BSON type name to an SSIS type, with Undefined mapped to DT_NTEXT. Any unlisted
        /// name is decided by GetSsisDataTypeForString over the current Value, so the result
        /// depends on what OriginalValueBase holds at the time of the call.
        /// </summary>
        public SsisDataType GetSsisType(string type)
        {
            switch (type)
            {
                case "ObjectId":
                    Length = 24;
                    return SsisDataType.DT_STR;
                case "String":
                    return SsisDataType.DT_STR;
                case "Int32":
                    return SsisDataType.DT_I4;
                case "Int64":
                    return SsisDataType.DT_I8;
                case "Boolean":
                    return SsisDataType.DT_BOOL;
                case "DateTime":
                    return SsisDataType.DT_DBTIMESTAMP;
                case "Double":
                    return SsisDataType.DT_R8;
                case "Undefined":
                    return SsisDataType.DT_NTEXT;
                default:
                    return GetSsisDataTypeForString(Value);
            }
        }
    }
}
