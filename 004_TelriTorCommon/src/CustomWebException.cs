/*
 * A WebException subclass keeps a WebResponse handed over with the message and exposes it as
 * CustomResponse. RetryReturnInfo holds an exception, error text, a return object and a flag; its
 * WebException property gives the exception only when it is a WebException, otherwise null.
 */
using System;
using System.Net;

namespace TelriTor.Common
{
    public class CustomWebException : System.Net.WebException
    {
        private WebResponse _customResponse;

        public CustomWebException(string message, WebResponse response)
            : base(message)
        {
            _customResponse = response;
        }

        public WebResponse CustomResponse
        {
            get { return _customResponse; }
        }
    }
    public class RetryReturnInfo
    {
        public WebException WebException { get { return this.Exception as WebException; } }
        public string CustomError;
        public object CustomReturnObject;
        public bool ReturnFlag;
        public Exception Exception;
    }

}
