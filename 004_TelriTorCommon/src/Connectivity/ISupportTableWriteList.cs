/*
 * Lists tables that accept writes, as an untyped ArrayList.
 */
using System.Collections;

namespace TelriTor.Common.Connectivity
{
    public interface ISupportTableWriteList
    {
        ArrayList GetTablesWithWriteSupport();
    }
}
