/*
 * Lists tables as an untyped ArrayList, so callers must cast each element.
 */
using System.Collections;

namespace TelriTor.Common.Connectivity
{
    public interface ISupportTableList
    {
        ArrayList GetTables();
    }
}
