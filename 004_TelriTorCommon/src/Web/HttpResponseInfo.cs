/*
 * Holds the outcome of one web request as plain settable properties: the request and response
 * objects, the numeric status code, the body as text and as bytes, a seekable stream over the
 * response, and two flags recording that an error was ignored or that the URL was not found. It
 * has no logic of its own. Every value stays null, zero or false until something assigns it, and
 * nothing here keeps the different forms of the body in step.
 */
using Rebex.Net;
using HttpWebResponse=System.Net.HttpWebResponse;
using WebResponse = System.Net.WebResponse;
using WebRequest = System.Net.WebRequest;
using IO=System.IO;

namespace TelriTor.Common.Web
{
    public class HttpResponseInfo
    {
        private System.IO.Stream _responseSeekableStream;

        public System.IO.Stream ResponseSeekableStream
        {
            get { return _responseSeekableStream; }
            set { _responseSeekableStream = value; }
        }

        private WebRequest _requestObject;

        public WebRequest RequestObject
        {
            get { return _requestObject; }
            set { _requestObject = value; }
        }

        private WebResponse _responseObject;

        public WebResponse ResponseObject
        {
            get { return _responseObject; }
            set { _responseObject = value; }
        }

        private int _responseStatusCode;

        public int ResponseStatusCode
        {
            get { return _responseStatusCode; }
            set { _responseStatusCode = value; }
        }

        /// <summary>
        /// The text form and the byte form of the body are separate fields. Setting one leaves the
        /// other unchanged, so a reader must check whichever form was actually filled.
        /// </summary>
        private string _responseData;

        public string ResponseData
        {
            get { return _responseData; }
            set { _responseData = value; }
        }

        private byte[] _responseDataBytes;

        public byte[] ResponseDataBytes
        {
            get { return _responseDataBytes; }
            set { _responseDataBytes = value; }
        }


        private bool _errorIgnored;

        public bool ErrorIgnored
        {
            get { return _errorIgnored; }
            set { _errorIgnored = value; }
        }

        private bool _urlNotFoundFlag;

        public bool UrlNotFoundFlag
        {
            get { return _urlNotFoundFlag; }
            set { _urlNotFoundFlag = value; }
        }

    }
}
