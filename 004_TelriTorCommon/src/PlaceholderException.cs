/*
 * An exception type whose constructors pass a message, and optionally a cause, to Exception.
 */
using System;

namespace TelriTor.Common
{

    public class PlaceholderException : Exception
    {
        public PlaceholderException(string message)
            : base(message)
        {

        }
        /// <summary>
        /// The causing exception becomes InnerException, so the original failure stays attached.
        /// </summary>
        public PlaceholderException(string message, Exception exInner)
            : base(message, exInner)
        {

        }
    }
}
