using System;
using System.Runtime.Serialization;

namespace CsvHelper
{
    /// <summary>
    /// An error while reading records (CsvReader).
    /// </summary>
    [Serializable]
    public class CsvReaderException : CsvHelperException
    {
        public CsvReaderException()
        {
        }

        public CsvReaderException(string message)
            : base(message)
        {
        }

        public CsvReaderException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor for the [Serializable] type; it passes the stored data on to
        /// CsvHelperException.
        /// </summary>
        public CsvReaderException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
