/*
 * Declares an exception that carries a message and the inner exception that caused it.
 */
using System;
using System.Xml.XPath;
using Microsoft.SqlServer.Server;
using System.Data.SqlTypes;

namespace TelriTor.Common.Data
{
    public class XmlNamespaceUndefinedException : Exception
    {
        public XmlNamespaceUndefinedException(string message, Exception innerex) : base(message, innerex) { }
    }
}
