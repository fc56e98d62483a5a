using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TelriTor.Common.Data;
using TelriTor.Common.Ssis;
using TelriTor.Crm.DynamicsCrm.Discovery2011;
using TelriTor.Crm.DynamicsCrm.Organization2011;

namespace TelriTor.Crm.DynamicsCrm
{
    /// <summary>
    /// Turns organization-service metadata into what the connection offers: column descriptions
    /// of attributes, readable attribute properties and the organization list.
    /// </summary>
    internal static class DynamicsCrmMetadataHelper
    {
        /// <summary>
        /// Null counts as false.
        /// </summary>
        public static bool IsTrue(bool? value)
        {
            return value.HasValue && value.Value;
        }

        /// <summary>
        /// The column for an attribute: its logical name and the data type its values arrive in
        /// (lookups as Guid, option sets as Int32, money as currency, text with its length).
        /// </summary>
        public static IColumnInfo GetAsIColumnInfo(AttributeMetadata attribute)
        {
            SsisDataType type = SsisDataType.String;
            int length = 0, precision = 0, scale = 0;
            // A missing type code is handled as String.
            switch (attribute.AttributeType ?? AttributeTypeCode.String)
            {
                case AttributeTypeCode.Boolean: type = SsisDataType.Boolean; break;
                case AttributeTypeCode.Integer:
                case AttributeTypeCode.Picklist:
                case AttributeTypeCode.State:
                case AttributeTypeCode.Status: type = SsisDataType.Int32; break;
                case AttributeTypeCode.BigInt: type = SsisDataType.Int64; break;
                case AttributeTypeCode.Double: type = SsisDataType.Double; break;
                case AttributeTypeCode.Money: type = SsisDataType.Currency; break;
                case AttributeTypeCode.Decimal:
                    type = SsisDataType.Decimal;
                    // The attribute's Precision becomes the column scale, or 2 when unset, and
                    // precision stays 0. Example: Precision 4 gives scale 4. The cast throws if
                    // the metadata is not DecimalAttributeMetadata.
                    scale = ((DecimalAttributeMetadata)attribute).Precision ?? 2;
                    break;
                case AttributeTypeCode.DateTime: type = SsisDataType.DateTime; break;
                case AttributeTypeCode.Uniqueidentifier:
                case AttributeTypeCode.Lookup:
                case AttributeTypeCode.Customer:
                case AttributeTypeCode.Owner: type = SsisDataType.Guid; break;
                case AttributeTypeCode.Memo:
                    // This is a hard cast, so metadata of another class throws
                    // InvalidCastException. An unset MaxLength gives 4000, and larger lengths are
                    // capped below.
                    length = ((MemoAttributeMetadata)attribute).MaxLength ?? 4000;
                    break;
                case AttributeTypeCode.String:
                    StringAttributeMetadata stringAttr = attribute as StringAttributeMetadata;
                    length = stringAttr != null && stringAttr.MaxLength.HasValue ? stringAttr.MaxLength.Value : 4000;
                    break;
                // Any other type code becomes a 4000-character string column.
                default:
                    length = 4000;
                    break;
            }
            // Only strings are capped. Example: 0 or a negative length becomes 4000, 10000 becomes
            // 4000, and 100 stays 100.
            if (type == SsisDataType.String && (length <= 0 || length > 4000)) length = 4000;
            return new ColumnInfoBaseGeneric(attribute.LogicalName, type, length, precision, scale, 0);
        }

        /// <summary>
        /// The attribute's set properties, one "Name=Value" per line.
        /// </summary>
        public static string GetExtendedProperties(AttributeMetadata attribute)
        {
            StringBuilder sb = new StringBuilder();
            // Sorting by name keeps the output the same between runs, since reflection gives no
            // order guarantee.
            foreach (PropertyInfo prop in attribute.GetType().GetProperties().OrderBy(p => p.Name))
            {
                // Indexers need arguments to be read, and ExtensionData only holds unknown
                // members.
                if (prop.GetIndexParameters().Length > 0 || prop.Name == "ExtensionData") continue;
                object val = prop.GetValue(attribute, null);
                if (val == null) continue;
                Label label = val as Label;
                if (label != null)
                {
                    // A label without a user-localized entry is left out. Other values print
                    // through ToString.
                    if (label.UserLocalizedLabel == null) continue;
                    val = label.UserLocalizedLabel.Label;
                }
                sb.AppendLine(prop.Name + "=" + val);
            }
            return sb.ToString();
        }

        public static List<DynamicsCrmOrgList> ToOrgList(OrganizationDetailCollection details)
        {
            List<DynamicsCrmOrgList> list = new List<DynamicsCrmOrgList>();
            if (details == null) return list;
            foreach (OrganizationDetail org in details)
            {
                string url = null;
                if (org.Endpoints != null)
                    url = org.Endpoints.Where(e => e.Key == EndpointType.OrganizationService).Select(e => e.Value).FirstOrDefault();
                list.Add(new DynamicsCrmOrgList() { FriendlyName = org.FriendlyName, UniqueName = org.UniqueName, OrgServiceUrl = url });
            }
            return list;
        }
    }
}
