using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace TelriTor.MongoDB
{
    /// <summary>
    /// Turns the binary subtypes that have a text form (UUIDs and MD5 hashes) into that text.
    /// </summary>
    public static class BsonHelper
    {
        /// <summary>
        /// True for a UUID (Guid or UUID subtype) or an MD5 value; other binary data gives false.
        /// </summary>
        public static bool TryGetBinaryInfoFromBsonValue(object value, out BsonBinarySubType binSubType, out BsonBinaryData binData)
        {
            binSubType = BsonBinarySubType.Binary;
            binData = value as BsonBinaryData;

            if (value is Guid)
                binData = new BsonBinaryData((Guid)value, GuidRepresentation.Standard);

            if (binData == null)
                return false;

            binSubType = binData.SubType;
            return binSubType == BsonBinarySubType.UuidStandard || binSubType == BsonBinarySubType.UuidLegacy || binSubType == BsonBinarySubType.MD5;
        }

        /// <summary>
        /// A UUID becomes its Guid text, an MD5 value lower-case hex.
        /// </summary>
        public static string GetRawDataFromBsonBytes(object value, BsonBinarySubType binSubType, BsonBinaryData binData)
        {
            byte[] bytes = binData != null ? binData.Bytes : (byte[])value;

            if (binSubType == BsonBinarySubType.UuidStandard)
                return GuidConverter.FromBytes(bytes, GuidRepresentation.Standard).ToString();

            if (binSubType == BsonBinarySubType.UuidLegacy)
                return GuidConverter.FromBytes(bytes, GuidRepresentation.CSharpLegacy).ToString();

            return BitConverter.ToString(bytes).Replace("-", "").ToLowerInvariant();
        }
    }
}
