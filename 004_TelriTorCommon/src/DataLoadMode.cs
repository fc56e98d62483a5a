namespace TelriTor.Common
{
    /// <summary>
    /// How a destination writes its rows. The parts name the modes in several ways; those names
    /// are aliases of the same modes.
    /// </summary>
    public enum DataLoadMode
    {
        Insert = 0,
        InsertOnly = Insert,
        BulkInsert = Insert,

        Update = 1,
        BulkUpdate = Update,

        Upsert = 2,
        BulkInsertOrUpdate = Upsert,

        Delete = 3,
        BulkDelete = Delete,

        Replace = 4,
        Merge = Replace,
        BulkInsertOrUpdateFast = Replace
    }
}
