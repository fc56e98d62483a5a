/*
 * Exposes the attribute list and logical name of the entity metadata held in DescribeResult. Both
 * return null while DescribeResult is null.
 */
using System.Collections;
using System.Collections.Generic;
using TelriTor.Crm.DynamicsCrm.Organization2011;

namespace TelriTor.Crm.DynamicsCrm
{
    internal class DynamicsCrmTableMetadataInfo : TableMetadataInfo, IEntityCache 
    {
        public DynamicsCrmTableMetadataInfo()
                {
        }

        public IEnumerable<object> AttributesCache
        {
            get            {
                // Casts DescribeResult to EntityMetadata, so any other stored type throws
                // InvalidCastException here.
                if (DescribeResult != null) return ((EntityMetadata)DescribeResult).Attributes;
                return null;
            }
        }

        public string LogicalNameCached
        {
            get
            {
                if (DescribeResult != null) return ((EntityMetadata)DescribeResult).LogicalName;
                return null;
            }
        }
    }
}
