using System.Collections.Generic;

namespace TelriTor.Crm.DynamicsCrm
{
    /// <summary>
    /// The describe result of one CRM table with its columns. The entity cache that holds the
    /// result gives the table's name and attributes.
    /// </summary>
    internal abstract class TableMetadataInfo : SsisProcessWrapper
    {
        public string TableName { get { return ((IEntityCache)this).LogicalNameCached; } }

        public IEnumerable<object> Fields { get { return ((IEntityCache)this).AttributesCache; } }
    }

    /// <summary>
    /// Reads a table's name and attributes out of its describe result.
    /// </summary>
    internal interface IEntityCache
    {
        IEnumerable<object> AttributesCache { get; }
        string LogicalNameCached { get; }
    }
}
