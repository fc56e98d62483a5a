/*
 * Write operation modes, numbered from Insert (0) to SyncIn (7). Only Insert, Lookup, Upsert and
 * Select have a Description.
 */
using System.ComponentModel;

namespace TelriTor.Common.Connectivity.Api
{
    public enum ApiDataWriteMode
    {
        [Description("Insert (i.e. Create New)")]
        Insert,
        Update,
        Delete,
        [Description("Lookup")]
        Lookup,
        [Description("Upsert (Update or Insert)")]
        Upsert,
        [Description("Select")]
        Select,
        Normal,
        SyncIn
    }
}
