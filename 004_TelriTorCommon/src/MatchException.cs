/*
 * Exception type that carries only a message and no extra data.
 */
using System;

namespace TelriTor.Common
{
    public class MatchException : Exception
    {
        public MatchException(string message) : base(message)
        {
        }
    }
}
