namespace TelriTor.PowerPack.Adapter
{
    /// <summary>
    /// Marks a destination that has an Operation property; the operations it offers are marked by
    /// the interfaces below (NoSQLComponentBase checks them when it validates the operation).
    /// </summary>
    public interface ISupportDestinationOperation { }
    public interface ISupportReload { }
    public interface ISupportUpdate { }
    public interface ISupportUpsert { }
    public interface ISupportDelete { }
    public interface ISupportReplace { }
    /// <summary>Lookup columns (ColumnsForLookup) find the target record of an update/upsert/delete.</summary>
    public interface ISupportJoinColumns { }
    /// <summary>The lookup of an update/upsert/delete may come as a query in the document column.</summary>
    public interface ISupportCustomLookupQuery { }
    /// <summary>An update needs only the key columns mapped, not a document.</summary>
    public interface ISupportSingleMapForUpdate { }
    /// <summary>The component has a RequestDelay property: milliseconds to wait before each request.</summary>
    public interface ISupportRequestDelay { }
}
