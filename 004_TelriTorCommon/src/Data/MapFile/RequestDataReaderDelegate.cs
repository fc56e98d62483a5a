/*
 * Delegates that return an IDataReader or a DataTable for an integer input id.
 */
using System.Data;

namespace TelriTor.Common.Data.MapFile
{
    public delegate IDataReader RequestDataReaderDelegate(int inputId);
    public delegate DataTable RequestDataTableDelegate(int inputId);
}
