/*
 * Converts a table column into a storage EntityProperty, choosing the typed constructor from the
 * runtime type of the chosen value.
 */
using System;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Table;
using TelriTor.Common.NoSql;

namespace TelriTor.Azure.Storage
{
    public static class AzureTableStorageExtensions
    {
        public static EntityProperty ToAzureEntityProp(this INoSQLColumn propNosql, bool useParsedVal = false)
        {
            // Any column that is not an AzureTableColumn makes this cast throw
            // InvalidCastException.
            var propAzure = (AzureTableColumn)propNosql;

            // A null value is written as an empty string rather than as a null property.
            if (propAzure.Value == null)
                return new EntityProperty("");

            var val = useParsedVal ? propAzure.ValueForSsis : propAzure.Value;  //This is handled for GUID , Binary etc

            if (val is string) return new EntityProperty((string)val);
            if (val is Int32) return new EntityProperty((Int32?)val);
            if (val is Int64) return new EntityProperty((Int64?)val);
            if (val is DateTime) return new EntityProperty((DateTime?)val);
            if (val is Boolean) return new EntityProperty((Boolean?)val);
            if (val is Double) return new EntityProperty((Double?)val);
            if (val is Guid) return new EntityProperty((Guid?)val);
            if (val is Byte[]) return new EntityProperty(((Byte[])val));
            if (val is DateTimeOffset) return new EntityProperty((DateTimeOffset?)val);

            // Types not listed above, such as float or decimal, are written as their ToString
            // text, so 1.5f becomes the string "1.5".
            return new EntityProperty(val.ToString());
        }
    }
}
