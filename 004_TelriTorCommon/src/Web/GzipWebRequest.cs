/*
 * Wraps another WebRequest so that the request body is sent gzip-compressed while properties,
 * response calls and async begin calls pass straight through to the inner request. The constructor
 * adds an Accept-Encoding header; the first call to GetRequestStream or EndGetRequestStream builds
 * one compressing stream over the inner request stream and caches it for later calls. Every byte
 * written through it is also copied, uncompressed, into a MemoryStream, which GetBody reads back
 * as text once the caller has disposed the request stream.
 */
#region Using Directives

using System;
using System.Text;
using System.Net;
using System.Net.Cache;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using System.IO;
using System.IO.Compression;

#endregion

namespace TelriTor.Common.Web
{
    public class GzipWebRequest : WebRequest
    {
        #region Constructors

        public GzipWebRequest(WebRequest request)
        {
            _Request = request;
            // Asks the server for gzip responses, but GetResponse and EndGetResponse return the
            // inner response unchanged, so any decoding is left to whoever reads that response.
            _Request.Headers["Accept-Encoding"] = "gzip";
        }
        #endregion

        #region Properties

        public WebRequest InnerRequest { get { return _Request; } }
        public override IWebProxy Proxy
        {
            get
            {
                return _Request.Proxy;
            }
            set
            {
                _Request.Proxy = value;
            }
        }
        public override long ContentLength
        {
            get
            {
                return _Request.ContentLength;
            }
            set
            {
                _Request.ContentLength = value;
            }
        }
        public override int Timeout
        {
            get
            {
                return _Request.Timeout;
            }
            set
            {
                _Request.Timeout = value;
            }
        }
        public override string ContentType
        {
            get
            {
                return _Request.ContentType;
            }
            set
            {
                _Request.ContentType = value;
            }
        }
        public override ICredentials Credentials
        {
            get
            {
                return _Request.Credentials;
            }
            set
            {
                _Request.Credentials = value;
            }
        }
        public override WebHeaderCollection Headers
        {
            get
            {
                return _Request.Headers;
            }
            set
            {
                _Request.Headers = value;
            }
        }
        public override string Method
        {
            get
            {
                return _Request.Method;
            }
            set
            {
                _Request.Method = value;
            }
        }
        public override bool PreAuthenticate
        {
            get
            {
                return _Request.PreAuthenticate;
            }
            set
            {
                _Request.PreAuthenticate = value;
            }
        }

        public override Uri RequestUri
        {
            get { return _Request.RequestUri; }
        }

        #endregion

        #region Methods
        public override IAsyncResult BeginGetRequestStream(AsyncCallback callback, object state)
        {
            return _Request.BeginGetRequestStream(callback, state);
        }
        public override IAsyncResult BeginGetResponse(AsyncCallback callback, object state)
        {
            return _Request.BeginGetResponse(callback, state);
        }
        public override Stream EndGetRequestStream(IAsyncResult asyncResult)
        {
            System.IO.Stream outStream = _Request.EndGetRequestStream(asyncResult);
            return WrapStreamZip(outStream);
        }
        public override System.Net.WebResponse EndGetResponse(IAsyncResult asyncResult)
        {
            return _Request.EndGetResponse(asyncResult);
        }
        public override Stream GetRequestStream()
        {
            // Calls WebUtil.SetAllowUnsafeHeaderParsing before the inner request is touched;
            // GetResponse does the same, while the async End methods do not.
            WebUtil.SetAllowUnsafeHeaderParsing(true);
            System.IO.Stream outStream = _Request.GetRequestStream();
            return WrapStreamZip(outStream);
        }
        public override System.Net.WebResponse GetResponse()
        {
            WebUtil.SetAllowUnsafeHeaderParsing(true);
            return _Request.GetResponse();
        }

        /// <summary>
        /// The StreamReader is left undisposed because disposing it would also close the
        /// MemoryStream and break later calls. Called before the request stream is disposed, the
        /// position still sits after the last write, so it returns an empty string and then
        /// rewinds; it returns null if no request stream was ever requested.
        /// </summary>
        public string GetBody()
        {
            if (requestBody != null)
            {
                string requestbody;
                var reader = new StreamReader(requestBody);
                requestbody = reader.ReadToEnd();
                requestBody.Position = 0L;

                return requestbody;
            }

            return null;
        }

        private Stream WrapStreamZip(Stream response)
        {
            // Only the first call creates the pair; later calls return the same stream, so a
            // second GetRequestStream never stacks another GZipStream on the inner stream.
            if (_RequestStream == null)
            {
                // Without leaveOpen, disposing the GZipStream also closes the inner request
                // stream. What the caller writes is kept, uncompressed, for GetBody.
                requestBody = new MemoryStream();
                _RequestStream = new BodyGZipStream(response, requestBody);
            }
            return _RequestStream;
        }

        /// <summary>
        /// Compresses into the request stream and copies each write into the body; disposing it
        /// rewinds the body so GetBody reads it from the start.
        /// </summary>
        private class BodyGZipStream : GZipStream
        {
            private readonly MemoryStream _body;

            public BodyGZipStream(Stream stream, MemoryStream body) : base(stream, CompressionMode.Compress)
            {
                _body = body;
            }

            public override void Write(byte[] array, int offset, int count)
            {
                // Compresses into the inner stream first, then copies the same uncompressed slice
                // into the body, so the body grows only for writes the base accepted.
                base.Write(array, offset, count);
                _body.Write(array, offset, count);
            }

            protected override void Dispose(bool disposing)
            {
                // The base dispose writes the gzip footer and closes the inner request stream; the
                // body itself is not disposed here, so rewinding it keeps it readable for GetBody.
                base.Dispose(disposing);
                _body.Position = 0L;
            }
        }


        #endregion

        #region Fields
        private readonly WebRequest _Request;
        /// <summary>
        /// Null until the first request stream call; after that it holds the one compressing stream
        /// handed out.
        /// </summary>
        private Stream _RequestStream;
        private MemoryStream requestBody = null;
        #endregion
    }
}
