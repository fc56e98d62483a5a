/*
 * Creates an ADO.NET connection from a string, and a data adapter for a command.
 */
using System.Data;

namespace TelriTor.Common.Data
{
    public interface IDbFactory
    {
        IDbConnection CreateDataConnection(string connStr);
        IDbDataAdapter CreateDataAdapter(IDbCommand cmd);
    }
}
