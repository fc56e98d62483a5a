/*
 * Holds merge, access, write and row compare modes, each with other names that share the main
 * members' values.
 */
using System.ComponentModel;

namespace TelriTor.Common.Data
{
    public enum MergeMode
    {
        [Description("Upsert => Insert if not matching in target else Update")]
        Upsert, 
        [Description("Sync => Upsert + Delete (Removes rows from target if not found in source)")]
        Sync,
        [Description("Bulk Delete => based on matching records on target")]
        Delete, 
        [Description("Bulk Update => based on matching records on target")]
        Update,
        [Description("Bulk Insert => all records inserted into target")]
        Insert,
        /// <summary>
        /// UpsertInsert, UpsertMerge and UpsertDelete equal Upsert (0), Sync (1) and Delete (2), so
        /// UpsertDelete selects a bulk delete.
        /// </summary>
        UpsertInsert = Upsert,
        UpsertMerge = Sync,
        UpsertDelete = Delete
    }
    public enum SqlDataAccessMode
    {
        Table, Query,
        SingleTable = Table
    }
    public enum SqlDataWriteMode
    {
        /// <summary>
        /// Values run in order: Insert 0, Reload 1, Update 2, Delete 3, UpdateOrInsert 4,
        /// ClearTableContent 5, DropTableIfExists 6.
        /// </summary>
        Insert,Reload,Update,Delete,UpdateOrInsert,
        // Queue actions: delete every message, delete the queue itself.
        ClearTableContent, DropTableIfExists,
        // Other names the parts give the same modes.
        Direct = Insert, InsertOnly = Insert, UpdateOnly = Update, DeleteOnly = Delete, UpsertDelayed = UpdateOrInsert,
        /// <summary>
        /// Here UpsertMerge equals UpdateOrInsert (4), whereas in MergeMode the same name equals
        /// Sync, so the name alone does not tell which mode is meant.
        /// </summary>
        UpsertMerge = UpdateOrInsert,
        ClearAndInsert = Reload // the Excel components' mode
    }
    public enum RowCompareMode
    {
        [Description("Compare Key (Default)")]
        Key,
        [Description("Compare Key + Other Column(s)")]
        KeyAndColumns,
        /// <summary>
        /// XXH64 equals KeyAndColumns (1), not Key (0).
        /// </summary>
        XXH64 = KeyAndColumns
    }
}
