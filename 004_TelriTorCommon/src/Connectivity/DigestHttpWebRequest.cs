/*
 * Builds HttpWebRequests with HTTP Digest authentication for a configurable method, content type
 * and body, and returns the server's response. GetResponse sends the cached Authorization header
 * while a client nonce less than an hour old exists. On a 401 it parses the challenge, resets the
 * nonce count and client nonce, and resends once with a header from ComputeDigestHeader. OK,
 * Accepted and other 2xx answers are returned, and redirects restart with the Location URI. Realm,
 * nonce, qop, opaque, client nonce and count live in fields shared by all calls on one instance,
 * and Method feeds both the HTTP verb and the hash, so it must be set before requests are built.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace TelriTor.Common.Connectivity
{
    public class DigestHttpWebRequest
    {
        string _user;
        string _password;
        string _realm;
        string _nonce;
        string _qop;
        /// <summary>
        /// The default is GET, and the same value serves as the request verb and inside HA2, so the
        /// two always agree.
        /// </summary>
        string _method = "GET";
        string _opaque;
        string _cnonce;
        DateTime _cnonceDate;
        /// <summary>
        /// The nonce count is reset to 0 on each challenge and raised before each header, so it
        /// reads 00000001 first and 00000002 on the next reuse.
        /// </summary>
        int _nc;
        string _contentType;
        byte[] _PostData;

        public DigestHttpWebRequest(string user, string password)
        {
            _user = user;
            _password = password;
        }
        /// <summary>
        /// A realm given here is kept only until a 401 is parsed, and then the challenge's realm
        /// replaces it.
        /// </summary>
        public DigestHttpWebRequest(string user, string password,string realm)
        {
            _user = user;
            _password = password;
            _realm = realm;
        }
       

        public string Method { get { return _method; } set { _method = value; } }
        public string ContentType { get { return _contentType; } set { _contentType = value; } }
        public byte[] PostData { get { return _PostData; } set { _PostData = value; } }
        /// <summary>
        /// This path does no retry on a 401; the cached header is added only when a client nonce
        /// under an hour old exists.
        /// </summary>
        public HttpWebRequest GetRequestWithoutRetry(Uri uri)
        {
            var res = CreateWebRequestInternal(uri);

            if (!string.IsNullOrEmpty(_cnonce))
                    if (DateTime.Now.Subtract(_cnonceDate).TotalHours < 1.0) // cnonce is still valid
                        res.Headers.Add("Authorization", ComputeDigestHeader(uri));
            return res;
        }
        /// <summary>
        /// Only a 401 challenge leads to a retry; any other WebException propagates. Two challenges
        /// without a success (2xx) response end in the ERR_DIGEST_REQUEST_FAILED exception.
        /// </summary>
        public HttpWebResponse GetResponse(Uri uri)
        {
            HttpWebResponse resp = null;

            int retryCount = 0;
            int maxRetryCount = 2;

            // Each pass that gets a response counts once toward the limit of two, and a redirect
            // takes its count back.
            while ((resp == null || resp.StatusCode != HttpStatusCode.Accepted) && retryCount < maxRetryCount)
            {
                try
                {
                    var req = CreateWebRequestInternal(uri);

                    // Reusing a fresh client nonce avoids the extra 401 round trip, and each reuse
                    // raises the nonce count inside ComputeDigestHeader.
                    if (!string.IsNullOrEmpty(_cnonce))
                        if (DateTime.Now.Subtract(_cnonceDate).TotalHours < 1.0) // cnonce is still valid
                            req.Headers.Add("Authorization", ComputeDigestHeader(uri));

                    try
                    {
                        resp = (HttpWebResponse)req.GetResponse();
                    }
                    catch (WebException e)
                    {
                        // Only a 401 that carries a response is handled here; anything else is
                        // rethrown.
                        if (e.Response == null || ((HttpWebResponse) e.Response).StatusCode != HttpStatusCode.Unauthorized)
                            throw e;

                        var authenticateHeader = e.Response.Headers["WWW-Authenticate"];

                        _realm = ExtractQuotedValueFromHeader("realm", authenticateHeader);
                        _nonce = ExtractQuotedValueFromHeader("nonce", authenticateHeader);
                        _qop = ExtractQuotedValueFromHeader("qop", authenticateHeader);
                        _opaque = authenticateHeader.Contains("opaque=\"") ? ExtractQuotedValueFromHeader("opaque", authenticateHeader) : null;

                        // A new challenge restarts the count and the client nonce, and the
                        // timestamp opens a one-hour reuse window.
                        _nc = 0;
                        _cnonce = CreateClientNonce();
                        _cnonceDate = DateTime.Now;

                        // Passing true adds the Authorization header before
                        // CreateWebRequestInternal writes any body, because HttpWebRequest headers
                        // cannot change once the request stream is open.
                        req = CreateWebRequestInternal(uri,true);

                        // Second request with own username/password
                        resp = (HttpWebResponse)req.GetResponse();
                    }

                    retryCount++;

                    // test next for status code
                    switch (resp.StatusCode)
                    {
                        case HttpStatusCode.OK:
                        case HttpStatusCode.Accepted:
                            return resp;

                        case HttpStatusCode.MovedPermanently:
                        case HttpStatusCode.Redirect:
                            // Location is parsed as an absolute URI, and on the next pass the
                            // cached header is hashed over the new path.
                            uri = new Uri(resp.Headers["Location"]); // this request should gettting digest again;	
                            retryCount--;
                            break;

                        default:
                            // Any other success status, such as Created or NoContent, is an
                            // answer too, so the request is not sent again.
                            if ((int)resp.StatusCode >= 200 && (int)resp.StatusCode < 300)
                                return resp;
                            break;
                    }
                }
                catch (WebException ex)
                {
                    throw ex;
                }
            }

            throw new Exception("ERR_DIGEST_REQUEST_FAILED");
        }

        private HttpWebRequest CreateWebRequestInternal(Uri uri, bool addDigestHeader = false
            , HttpWebRequest newInstance = null)
        {
            // ensure new instance of web request is returned for each call. try setting newInstance 
            newInstance = (HttpWebRequest)WebRequest.Create(uri);
            newInstance.AllowAutoRedirect = true;
            // PreAuthenticate lets the framework resend credentials it holds on later requests to
            // the same URI.
            newInstance.PreAuthenticate = true;
            newInstance.Method = Method;

            if (!string.IsNullOrEmpty(ContentType))
                newInstance.ContentType = ContentType;
            
            if (addDigestHeader)
                newInstance.Headers.Add("Authorization", ComputeDigestHeader(uri));

            // ContentLength is set before GetRequestStream and the body is written in full here,
            // so each built request already carries its payload.
            if (PostData != null && PostData.Length > 0)
            {
                newInstance.ContentLength = PostData.Length;
                var postStream = newInstance.GetRequestStream();

                postStream.Write(PostData, 0, PostData.Length);
                postStream.Close();
            }
            else if (Method == "POST" && (PostData == null || PostData.Length == 0))
            {
                newInstance.ContentLength = 0;
            }

            return newInstance;
        }

        private HttpWebRequest CreateWebRequestInternal(Uri uri)
        {
            return CreateWebRequestInternal(uri, false);
        }

        public string ComputeDigestHeader(Uri uri)
        {
            _nc++;

            string ha1 = GetMd5HashBinHex(String.Format("{0}:{1}:{2}", _user, _realm, _password));
            // HA2 hashes the method with the path and query only, for example "POST:/api/x?a=1",
            // and the uri field carries the same string.
            string ha2 = GetMd5HashBinHex(String.Format("{0}:{1}", _method, uri.PathAndQuery));
            // The response is MD5(HA1:nonce:nc:cnonce:qop:HA2) with nc as eight hex digits,
            // matching the nc value in the header.
            string digestResponse = GetMd5HashBinHex(String.Format("{0}:{1}:{2:x8}:{3}:{4}:{5}", ha1, _nonce, _nc, _cnonce, _qop, ha2));

            return String.Format("Digest username=\"{0}\", realm=\"{1}\", nonce=\"{2}\", uri=\"{3}\", response=\"{4}\", qop={5}, nc={6:x8}, cnonce=\"{7}\"", _user, _realm, _nonce, uri.PathAndQuery, digestResponse, _qop, _nc, _cnonce)
                + (_opaque != null ? String.Format(", opaque=\"{0}\"", _opaque) : "");
        }

        string ExtractQuotedValueFromHeader(string variable, string header)
        {
            // Matches only quoted values. It throws ApplicationException when the name is absent,
            // so a challenge without a quoted qop fails.
            var reVariableHeader = new Regex(string.Format(@"{0}=\""([^\""]*)\""", variable), RegexOptions.CultureInvariant);

            var reMatch = reVariableHeader.Match(header);

            if (reMatch.Success)
            {
                return reMatch.Groups[1].Value;
            }
            else
            {
                throw new ApplicationException(string.Format("Header {0} not found", variable));
            }
        }


        string GetMd5HashBinHex(string toBeHashed)
        {
            // ASCII encoding turns any non-ASCII character into '?' before hashing, and each hash
            // byte then becomes two lowercase hex digits.
            byte[] ba = System.Text.Encoding.ASCII.GetBytes(toBeHashed);

            byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(ba);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
                sb.Append(b.ToString("x2"));

            return sb.ToString();
        }

        static string CreateClientNonce()
        {
            byte[] bytes = new byte[4];
            using (var rng = new RNGCryptoServiceProvider())
                rng.GetBytes(bytes);
            // The remainder is below 9876599, so the client nonce is a decimal string from 123400
            // to 9999998.
            return (123400 + (int)(BitConverter.ToUInt32(bytes, 0) % (9999999u - 123400u))).ToString();
        }
    }
}
