using System;
using System.Collections.ObjectModel;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Wrapper;

namespace TelriTor.PowerPack.Common
{
    /// <summary>
    /// Wraps the native expression evaluator. Errors reported through events while evaluating are
    /// turned into an ExpressionException that carries the collected messages. One instance keeps
    /// one event buffer, so a single instance must not be shared across threads.
    /// </summary>
    public sealed class ExpressionEvaluator
    {
        private ExpressionEvaluatorClass evaluator = new ExpressionEvaluatorClass();
        private EventCapturer eventCapturer;
        private string expression;

        /// <summary>
        /// Initializes a new instance of the ExpressionEvaluator class.
        /// </summary>
        public ExpressionEvaluator()
        {
            eventCapturer = new EventCapturer();
            // The capturer must be attached before any evaluation, or error events fired during
            // Evaluate would not be recorded.
            evaluator.Events = eventCapturer;
        }

        /// <summary>
        /// Gets or sets the expression to evaluate.
        /// </summary>
        public string Expression
        {
            get { return expression; }
            set { expression = value; }
        }

        /// <summary>
        /// Returns the object that is the result of evaluating the expression.
        /// </summary>
        /// <param name="variableDispenser">A VariableDispenser that can lock variables for read.</param>
        /// <returns>An Object that is the result of evaluating the expression.</returns>
        public object Evaluate(VariableDispenser variableDispenser)
        {
            // The managed dispenser is converted to the native interface that the wrapper
            // evaluator expects.
            IDTSVariableDispenser100 variables = GetVariableDispenser(variableDispenser);
            return Evaluate(variables);
        }

        /// <summary>
        /// Returns the object that is the result of evaluating the expression.
        /// </summary>
        /// <param name="variableDispenser">A VariableDispenser that can lock variables for read.</param>
        /// <returns>An Object that is the result of evaluating the expression.</returns>
        [CLSCompliant(false)]
        public object Evaluate(IDTSVariableDispenser100 variableDispenser)
        {
            object result;
            try
            {
                // Clear events that may be left over from previous evaluate or validate calls.
                eventCapturer.Clear();
                // The expression is set on every call, so changes to Expression take effect on the
                // next evaluation.
                evaluator.Expression = expression;
                // Pass true to force SSIS wrapper to Evaluate. This throws an exception if evaluation fails.
                evaluator.Evaluate(variableDispenser, out result, true);
            }
            catch
            {
                // The buffer is checked only after a failure. Messages captured during a
                // successful call are ignored and cleared on the next Evaluate or Validate.
                if (eventCapturer.ErrorCount > 0)
                {
                    // SSIS fired error events that must have been thrown during evaluation. Make these beautiful.
                    throw new ExpressionException(eventCapturer.GetMessage(), eventCapturer.Events);
                }
                else
                {
                    // SSIS did not fire error events, but something else went wrong. Throw what we got.
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the object that is the result of evaluating the expression.
        /// </summary>
        /// <param name="variableDispenser">A VariableDispenser that can lock variables for read.</param>
        /// <returns>An Object that is the result of evaluating the expression.</returns>
        public object Validate(VariableDispenser variableDispenser)
        {
            IDTSVariableDispenser100 variables = GetVariableDispenser(variableDispenser);
            return Validate(variables);
        }

        /// <summary>
        /// Returns the object that is the result of evaluating the expression.
        /// </summary>
        /// <param name="variableDispenser">A VariableDispenser that can lock variables for read.</param>
        /// <returns>An Object that is the result of evaluating the expression.</returns>
        [CLSCompliant(false)]
        public object Validate(IDTSVariableDispenser100 variableDispenser)
        {
            object result;
            try
            {
                // Clear events that may be left over from previous evaluate or validate calls.
                eventCapturer.Clear();
                // Validate shares the buffer and error mapping with Evaluate. Only the last
                // argument differs.
                evaluator.Expression = expression;
                // Pass false to verify the expression contains an expression that can be evaluated.
                evaluator.Evaluate(variableDispenser, out result, false);
            }
            catch
            {
                if (eventCapturer.ErrorCount > 0)
                {
                    // SSIS fired error events that must have been thrown during evaluation. Make these beautiful.
                    throw new ExpressionException(eventCapturer.GetMessage(), eventCapturer.Events);
                }
                else
                {
                    // SSIS did not fire error events, but something else went wrong. Throw what we got.
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Indicates whether the expression is true or false. Returns true if the expression evaluates to
        /// true; otherwise, false.
        /// </summary>
        /// <param name="variableDispenser">A VariableDispenser that can lock variables for read.</param>
        /// <returns>A Boolean that indicates whether the expression is true or false</returns>
        public bool IsBoolean(VariableDispenser variableDispenser)
        {
            IDTSVariableDispenser100 variables = GetVariableDispenser(variableDispenser);
            return IsBoolean(variables);
        }

        /// <summary>
        /// Indicates whether the expression is true or false. Returns true if the expression evaluates to
        /// true; otherwise, false.
        /// </summary>
        /// <param name="variableDispenser">A VariableDispenser that can lock variables for read.</param>
        /// <returns>A Boolean that indicates whether the expression is true or false</returns>
        [CLSCompliant(false)]
        public bool IsBoolean(IDTSVariableDispenser100 variableDispenser)
        {
            bool isBoolean;
            try
            {
                // Unlike Evaluate and Validate, this method does not clear the buffer first.
                // Messages left over from an earlier call still count toward ErrorCount here.
                evaluator.Expression = expression;
                evaluator.IsBooleanExpression(variableDispenser, out isBoolean);
            }
            catch
            {
                if (eventCapturer.ErrorCount > 0)
                {
                    // SSIS fired error events that must have been thrown during evaluation. Make these beautiful.
                    throw new ExpressionException(eventCapturer.GetMessage(), eventCapturer.Events);
                }
                else
                {
                    // SSIS did not fire error events, but something else went wrong. Throw what we got.
                    throw;
                }
            }
            return isBoolean;
        }

        private static IDTSVariableDispenser100 GetVariableDispenser(VariableDispenser dispenser)
        {
            return DtsConvert.GetExtendedInterface(dispenser);
        }
    }

    internal sealed partial class EventCapturer : IDTSInfoEvents100
    {
        /// <summary>
        /// Holds the description of every error and warning fired since the last Clear.
        /// </summary>
        Collection<string> events =
        new Collection<string>();

        public int ErrorCount
        {
            // This is the total of all captured messages. FireWarning adds to the same collection
            // as FireError.
            get { return events.Count; }
        }

        public Collection<string> Events
        {
            get { return events; }
        }

        public void FireError(int errorCode, string subComponent,
            string description, string helpFile, int helpContext, out bool cancel)
        {
            // Never asks the engine to cancel, so evaluation keeps running and more errors can be
            // collected.
            cancel = false;
            events.Add(description);
        }

        /// <summary>
        /// Information events are dropped and never reach the message buffer.
        /// </summary>
        public void FireInformation(int informationCode,
            string subComponent, string description,
            string helpFile, int helpContext, ref bool fireAgain) { }

        public void FireWarning(int warningCode, string subComponent,
            string description, string helpFile, int helpContext)
        {
            events.Add(description);
        }
    }
}
