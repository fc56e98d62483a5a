using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    ///     Represents errors that occur during expression evaluation.
    /// </summary>
    /// <example>
    ///     Call the Expression.Evaluate() method to demonstrate this functionality...
    ///     <code>
    /// 			try
    /// 			{
    /// 				string result = exp.Evaluate();
    /// 			}
    /// 			catch (ExpressionException ex)
    /// 			{
    ///                 Console.WriteLine("Expression Errors:");
    /// 				foreach (string val in ex.Errors)
    /// 					Console.WriteLine(val);
    /// 			}
    /// 		</code>
    /// </example>
    [Serializable]
    public sealed class ExpressionException : Exception
    {
        /// <style isprivate="true" />
        private Collection<string> errors;

        /// <param name="message">
        /// A <see cref="string"/> that describes the error.
        /// </param>
        /// <param name="errors">
        /// A <see cref="Collection{T}"/> that contains a list of the errors parsed.
        /// </param>
        /// <summary>
        ///     Represents errors that occur during expression evaluation.
        /// </summary>
        /// <example>
        ///     Call the Expression.Evaluate() method to demonstrate this functionality...
        ///     <code>
        /// 			try
        /// 			{
        /// 				string result = exp.Evaluate();
        /// 			}
        /// 			catch (ExpressionException ex)
        /// 			{
        ///                 Console.WriteLine("Expression Errors:");
        /// 				foreach (string val in ex.Errors)
        /// 					Console.WriteLine(val);
        /// 			}
        /// 		</code>
        /// </example>
        public ExpressionException(string message, Collection<string> errors) : base(message)
        {
            // The list is stored as given, not copied, so later changes by the caller show through
            // Errors and ErrorCount.
            this.errors = errors;
        }

        /// <summary>
        ///     Represents errors that occur during expression evaluation.
        /// </summary>
        /// <example>
        ///     Call the Expression.Evaluate() method to demonstrate this functionality...
        ///     <code>
        /// 			try
        /// 			{
        /// 				string result = exp.Evaluate();
        /// 			}
        /// 			catch (ExpressionException ex)
        /// 			{
        ///                 Console.WriteLine("Expression Errors:");
        /// 				foreach (string val in ex.Errors)
        /// 					Console.WriteLine(val);
        /// 			}
        /// 		</code>
        /// </example>
        public ExpressionException()
        {
        }

        /// <param name="message">
        /// A <see cref="string"/> that describes the error.
        /// </param>
        /// <summary>
        ///     Represents errors that occur during expression evaluation.
        /// </summary>
        /// <example>
        ///     Call the Expression.Evaluate() method to demonstrate this functionality...
        ///     <code>
        /// 			try
        /// 			{
        /// 				string result = exp.Evaluate();
        /// 			}
        /// 			catch (ExpressionException ex)
        /// 			{
        ///                 Console.WriteLine("Expression Errors:");
        /// 				foreach (string val in ex.Errors)
        /// 					Console.WriteLine(val);
        /// 			}
        /// 		</code>
        /// </example>
        public ExpressionException(string message) : base(message)
        {
        }

        /// <param name="message">
        /// A <see cref="string"/> that describes the error.
        /// </param>
        /// <param name="exception">
        /// An <see cref="Exception"/> instance that caused the current exception.
        /// </param>
        /// <summary>
        ///     Represents errors that occur during expression evaluation.
        /// </summary>
        /// <example>
        ///     Call the Expression.Evaluate() method to demonstrate this functionality...
        ///     <code>
        /// 			try
        /// 			{
        /// 				string result = exp.Evaluate();
        /// 			}
        /// 			catch (ExpressionException ex)
        /// 			{
        ///                 Console.WriteLine("Expression Errors:");
        /// 				foreach (string val in ex.Errors)
        /// 					Console.WriteLine(val);
        /// 			}
        /// 		</code>
        /// </example>
        public ExpressionException(string message, Exception exception) : base(message, exception)
        {
        }

        /// <param name="info">
        /// A <see cref="SerializationInfo"/> that holds the serialized object data about the exception thrown.
        /// </param>
        /// <param name="context">
        /// A <see cref="StreamingContext"/> that contains contextual information about the source or destination.
        /// </param>
        /// <summary>
        ///     Constructor for the <see cref="ExpressionException"/> class.
        /// </summary>
        private ExpressionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <value>
        /// An <see cref="int"/> containting the number of errors.
        /// </value>
        /// <summary>
        ///     Gets the number of errors
        /// </summary>
        public int ErrorCount
        {
            // Only the constructor taking a list sets the field; after any other constructor, or
            // after deserialization, it stays null and the count is reported as zero.
            get { return this.errors == null ? 0 : this.errors.Count; }
        }

        /// <value>
        /// A <see cref="Collection{T}"/> containing a collection of parse errors.
        /// </value>
        /// <summary>
        ///     Gets a collection of errors
        /// </summary>
        /// <seealso cref="Errors"/>
        public Collection<string> Errors
        {
            // Returns the stored reference itself, so a caller can add or remove entries and
            // change what ErrorCount reports.
            get { return this.errors; }
        }

        /// <param name="info">
        /// A <see cref="SerializationInfo"/> object that holds the information that is required to serialize the <see cref="ExpressionException"/> object.
        /// </param>
        /// <param name="context">
        /// A <see cref="StreamingContext"/> object that contains contextual information about the source or destination.
        /// </param>
        /// <summary>
        ///     Sets the <see cref="SerializationInfo"/> with information about the exception.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call must come first so the message and inner exception are written before
            // the extra "errors" entry is added.
            base.GetObjectData(info, context);
            // The deserialization constructor never reads "errors" back, so a round trip restores
            // the message but leaves Errors null.
            info.AddValue("errors", this.errors);
        }
    }
}
