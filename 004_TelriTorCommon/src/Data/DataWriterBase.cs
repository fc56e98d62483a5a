using System;

namespace TelriTor.Common.Data
{
    /// <summary>
    /// Base of the file writers: keeps the target path and the generation arguments.
    /// </summary>
    public class DataWriterBase : IDisposable
    {
        protected string _path;
        protected CsvGenArgs _arg;
        protected bool _closed;

        public DataWriterBase(string path, CsvGenArgs arg)
        {
            _path = path;
            _arg = arg;
        }

        /// <summary>
        /// Set when appending to a file that already has content, so no second header is written.
        /// </summary>
        public bool SkipHeaderForAppend { get; set; }

        /// <summary>
        /// Bytes output so far; writers that count add to it.
        /// </summary>
        public int BytesWritten { get; protected set; }

        /// <summary>
        /// Runs once; later calls do nothing.
        /// </summary>
        protected virtual void Close()
        {
            _closed = true;
        }

        public void Dispose()
        {
            if (!_closed)
                Close();
        }
    }
}
