using System;
using TelriTor.Common.Data;

namespace TelriTor.Common
{
    /// <summary>
    /// A value could not be put into an output column's buffer; Column names the column when it is
    /// known, and InnerException holds the conversion error.
    /// </summary>
    public class BufferException : Exception
    {
        public BufferException(string message, IColumnInfo column, Exception innerException)
            : base(message, innerException)
        {
            Column = column;
        }

        public IColumnInfo Column { get; private set; }
    }
}
