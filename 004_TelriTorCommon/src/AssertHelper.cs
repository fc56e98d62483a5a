/*
 * Throws ArgumentNullException with a readable message when a required argument is missing.
 */
using System;

namespace TelriTor.Common
{
    public class AssertHelper
    {
        public static void AssertNullArgument(object val, string argName)
        {
            if (val == null) throw new ArgumentNullException(argName, string.Format("Argument '{0}' cannot be null!", argName));
        }

        /// <summary>
        /// Null and empty both throw ArgumentNullException. A non-empty customMsg replaces the
        /// default message.
        /// </summary>
        public static void AssertNullOrEmptyArgument(string val, string argName, string customMsg=null)
        {
            if (string.IsNullOrEmpty(val))
            {
                if (string.IsNullOrEmpty(customMsg))
                {
                    throw new ArgumentNullException(argName, string.Format("Argument '{0}' cannot be null or empty!", argName));
                }
                else
                {
                    throw new ArgumentNullException(argName, customMsg);
                }
            }
        }

    }
}
