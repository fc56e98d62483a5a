/*
 * Defines an exception type that carries a message and, optionally, a wrapped inner exception.
 */
using System;
namespace TelriTor.Crm.Salesforce
{
   public class SalesforceException : Exception
   {
      public SalesforceException(string message) : base(message) { }
      public SalesforceException(string message, Exception innerEx) : base(message, innerEx) { }
   }
}
