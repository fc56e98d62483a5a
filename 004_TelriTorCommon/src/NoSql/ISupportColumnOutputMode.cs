/*
 * Lets an implementer take a JSON column output mode and an indent flag.
 */
using TelriTor.Common.Util;
using System.Linq.Expressions;

namespace TelriTor.Common.NoSql
{
    public interface ISupportColumnOutputMode
    {
        JsonColumnOutputMode ColumnOutputMode { get; set; }
        bool IndentOutput { get; set; }
    }
}
