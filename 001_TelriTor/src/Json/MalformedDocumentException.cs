/*
 * Exception type carrying a message, optionally wrapping the exception that caused it.
 */
using System;

namespace TelriTor.Json
{
    public class MalformedDocumentException : Exception
    {
        public MalformedDocumentException(string message) : base(message)
        {
        }

        /// <summary>
        /// Passes exInner to the base class, which exposes it as InnerException.
        /// </summary>
        public MalformedDocumentException(string message, Exception exInner) : base(message, exInner)
        {
        }
    }
}
