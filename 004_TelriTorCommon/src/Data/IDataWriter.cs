using System;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// BytesWritten counts what the writer has output; dispose of it when done.
    /// </summary>
    public interface IDataWriter: IDisposable
    {
        int BytesWritten { get; }
        /// <summary>
        /// Write header for output file. NOTE: We need this because we need to call it at right time in execution process.
        /// </summary>
        /// <param name="columns">Columns available in data pipeline</param>
        void WriteHeader(string[] columns);

        /// <summary>
        /// Write footer for output file. NOTE: We need this because we need to call it at right time in execution process.
        /// </summary>
        void WriteFooter();

        /// <summary>
        /// Write plain text into file stream
        /// </summary>
        /// <param name="data">Data to write</param>
        void Write(string data);
        /// <summary>
        /// columns and values line up by index; rawvalues holds the same cells before they were
        /// converted to text.
        /// </summary>
        void WriteRow(string[] columns, string[] values, object[] rawvalues);

        void CloseWriter();
        
    }
}
