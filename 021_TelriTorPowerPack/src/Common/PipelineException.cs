/*
 * An exception that can carry, besides its message, a Record and a list of int indexes; the
 * message-only constructor leaves both null, and the other sets Record and passes innerException,
 * null by default, to the base class.
 */
using System.Collections.Generic;
using TelriTor.Common.Data;

namespace TelriTor.PowerPack.Common
{
    public class PipelineException : System.Exception
    {
        /// <summary>
        ///  This exception object can hold record which triggered error for error out redirection
        /// </summary>
        private Record _record;

        /// <summary>
        /// No constructor sets this list, so it stays null until a caller assigns it.
        /// </summary>
        private List<int> _bufferIndexLookup;

        public PipelineException(string message) : base(message)
        {
        }

        public PipelineException(string message, Record record, System.Exception innerException = null)
            : base(message, innerException)
        {
            this.Record = record;
        }

        public Record Record { get { return _record; } set { _record = value; } }
        public List<int> BufferIndexLookup { get { return _bufferIndexLookup; } set { _bufferIndexLookup = value; } }
    }
}
