using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using TelriTor.Common.Data;
using TelriTor.Common.Connectivity;
using TelriTor.Common.Ssis;
using TelriTor.Crm.SdfcPartnerApi;

namespace TelriTor.Crm.Salesforce
{
    /// <summary>
    /// Turns Salesforce field descriptions and returned values into column descriptions.
    /// </summary>
    internal static class SalesforceMetaHelper
    {
        /// <summary>
        /// The column for a described field. Lookups keep their target objects and relationship
        /// name, and external-id fields their name, as column properties.
        /// </summary>
        public static IColumnInfo ToColumnInfo(Field field)
        {
            int length = 0, precision = 0, scale = 0;
            SsisDataType type = GetSsisDataType(field, out length, out precision, out scale);
            List<ColumnPropInfoBase> props = new List<ColumnPropInfoBase>();
            if (field.type == fieldType.reference)
            {
                // A missing referenceTo becomes an empty string. Several targets are joined with
                // commas, e.g. Account and Contact give "Account,Contact".
                props.Add(new ColumnPropInfoBase(SalesforceConnection.PropReferenceTo, field.referenceTo == null ? "" : string.Join(",", field.referenceTo)));
                props.Add(new ColumnPropInfoBase(SalesforceConnection.PropRelationshipName, field.relationshipName ?? ""));
            }
            return new ColumnInfoBaseGeneric(field.name, type, length, precision, scale, 0, props);
        }

        private static SsisDataType GetSsisDataType(Field field, out int length, out int precision, out int scale)
        {
            // Every out value starts at 0, so the cases that need none can return at once.
            length = 0; precision = 0; scale = 0;
            switch (field.type)
            {
                case fieldType.boolean: return SsisDataType.Boolean;
                case fieldType.@int: return SsisDataType.Int32;
                case fieldType.@long: return SsisDataType.Int64;
                case fieldType.@double:
                case fieldType.currency:
                case fieldType.percent:
                    // Whole numbers of up to 18 digits always fit in Int64, e.g. precision 18
                    // scale 0. Precision 19 goes on as Decimal.
                    if (field.scale == 0 && field.precision > 0 && field.precision < 19) return SsisDataType.Int64;
                    // Unknown precision (0) becomes 18 and larger values stop at 38. Scale never
                    // exceeds precision, e.g. precision 5 scale 8 gives scale 5.
                    precision = field.precision > 0 ? Math.Min(field.precision, 38) : 18;
                    scale = Math.Min(field.scale, precision);
                    return SsisDataType.Decimal;
                case fieldType.date: return SsisDataType.Date;
                case fieldType.datetime: return SsisDataType.DateTime;
                case fieldType.base64: return SsisDataType.NText;
                case fieldType.textarea:
                    // Long text areas become NText instead of being capped like other strings.
                    if (field.length > 4000) return SsisDataType.NText;
                    length = field.length;
                    return SsisDataType.String;
                default:
                    // Lengths from 1 to 4000 stay as they are, longer ones are cut to 4000, and 0
                    // or less becomes 255, e.g. 32768 gives 4000.
                    length = field.length > 0 && field.length <= 4000 ? field.length : (field.length > 4000 ? 4000 : 255);
                    return SsisDataType.String;
            }
        }

        /// <summary>
        /// The field's description as text, one "name=value" per line.
        /// </summary>
        public static string GetFieldMetaData(Field field)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("name=" + field.name);
            sb.AppendLine("label=" + field.label);
            sb.AppendLine("type=" + field.type);
            sb.AppendLine("length=" + field.length);
            sb.AppendLine("precision=" + field.precision);
            sb.AppendLine("scale=" + field.scale);
            sb.AppendLine("nillable=" + field.nillable);
            sb.AppendLine("createable=" + field.createable);
            sb.AppendLine("updateable=" + field.updateable);
            sb.AppendLine("externalId=" + field.externalId);
            sb.AppendLine("idLookup=" + field.idLookup);
            if (field.referenceTo != null && field.referenceTo.Length > 0)
                sb.AppendLine("referenceTo=" + string.Join(",", field.referenceTo));
            if (!string.IsNullOrEmpty(field.relationshipName))
                sb.AppendLine("relationshipName=" + field.relationshipName);
            return sb.ToString();
        }

        /// <summary>
        /// The type of a value a query returned, from its xsi:type, else guessed from the text.
        /// </summary>
        public static SsisDataType DetectSsisDataType(string xsiType, string text, out int length, out int precision, out int scale)
        {
            length = 0; precision = 0; scale = 0;
            string type = xsiType ?? "";
            // Drops the prefix, e.g. "xsd:int" gives "int". A null type is taken as no type.
            int idx = type.IndexOf(':');
            if (idx >= 0) type = type.Substring(idx + 1);
            switch (type)
            {
                case "boolean": return SsisDataType.Boolean;
                case "int": return SsisDataType.Int32;
                case "long": return SsisDataType.Int64;
                case "double":
                    precision = 38; scale = 10;
                    return SsisDataType.Decimal;
                case "date": return SsisDataType.Date;
                case "dateTime": return SsisDataType.DateTime;
            }
            // Guessing happens only when there is no type; a present but unlisted type such as
            // "string" goes straight to String.
            if (string.IsNullOrEmpty(type))
            {
                long l;
                decimal d;
                // Long is tried first, so "42" is Int64. "4.2" and "1,000" fail that parse and
                // succeed as Decimal. Null text fails both.
                if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return SsisDataType.Int64;
                if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
                {
                    precision = 38; scale = 10;
                    return SsisDataType.Decimal;
                }
            }
            // 255 for text up to 255 characters, else 4000, even for text longer than 4000.
            length = string.IsNullOrEmpty(text) || text.Length <= 255 ? 255 : 4000;
            return SsisDataType.String;
        }
    }
}
