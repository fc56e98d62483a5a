/*
 * An exception that carries a list of error message strings beside its message. Only the
 * constructor taking a collection fills that list, so the other constructors leave Errors null and
 * ErrorCount zero; serialization writes the list under the "errors" key.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace TelriTor.PowerPack.Common
{
    [Serializable]
    public sealed class ExpressionException : Exception
    {
        // Fields
        private Collection<string> errors;

        public ExpressionException(string message, Collection<string> errors)
            : base(message)
        {
            // Keeps the caller's collection by reference, so later changes the caller makes to it
            // show through Errors.
            this.errors = errors;
        }

        public ExpressionException()
        {
        }

        public ExpressionException(string message)
            : base(message)
        {
        }

        public ExpressionException(string message, Exception exception)
            : base(message, exception)
        {
        }

        // Properties

        public int ErrorCount
        {
            // Reports zero when built by a constructor that does not take an errors collection,
            // because the field then stays null.
            get { return this.errors == null ? 0 : this.errors.Count; }
        }

        public Collection<string> Errors
        {
            // Null unless built with an errors collection, so check before iterating.
            get { return this.errors; }
        }

        // Methods

        private ExpressionException(SerializationInfo e, StreamingContext s) : base(e, s)
        {
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info,
            StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Written after the base fields.
            info.AddValue("errors", this.errors);
        }
    }
}
