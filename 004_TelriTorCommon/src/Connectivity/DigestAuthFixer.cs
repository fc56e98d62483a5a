/*
 * Performs HTTP Digest authentication for GET requests against one host and returns each response
 * body as text. GrabResponse sends a request, and on a 401 it reads realm, nonce, opaque and qop
 * from the WWW-Authenticate challenge, makes a fresh client nonce and repeats the request with an
 * Authorization header built by GetDigestHeader. The challenge values, the client nonce, its
 * creation time and the nonce count are kept in fields. Later calls within an hour therefore send
 * the header at once, and all calls on one instance share and change this state.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Text.RegularExpressions;
using System.IO;
using System.Security.Cryptography;


namespace TelriTor.Common.Connectivity
{
    /// <summary>
    /// Each instance keeps its own host, login and nonce state.
    /// </summary>
    public class DigestAuthFixer
    {
       
        string _host;
        string _user;
        string _password;

        /// <summary>
        /// These are filled only from a 401 challenge in GrabResponse, and until then no
        /// Authorization header is sent.
        /// </summary>
        string _realm;
        string _nonce;
        string _qop;
        string _opaque;
        string _cnonce;
        DateTime _cnonceDate;
        /// <summary>
        /// The nonce count is reset to 0 on each challenge and raised before each header, so the
        /// first header after a challenge carries nc=00000001.
        /// </summary>
        int _nc;

        public DigestAuthFixer(string host, string user, string password)
        {
            _host = host;
            _user = user;
            _password = password;
        }

        //Calculate MD5 Hash - Helper function
        string CalculateMD5Hash(string input)
        {
            // ASCII encoding turns any non-ASCII character in the user name or password into '?'
            // before hashing.
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(inputBytes);
            StringBuilder sb = new StringBuilder();
            // Each hash byte becomes two lowercase hex digits, giving the 32-character form that
            // Digest compares.
            foreach (byte b in hash)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        //Helper function
        string GetHeaderVariable(string variable, string header)
        {
            // The name goes into the pattern unescaped, only a double-quoted value matches, and
            // the first occurrence wins, so realm="x" yields x.
            var reVariableHeader = new Regex(string.Format(@"{0}=\""([^\""]*)\""", variable), RegexOptions.CultureInvariant);

            var reMatch = reVariableHeader.Match(header);

            if (reMatch.Success)
            {
                return reMatch.Groups[1].Value;
            }
            else
            {
                // A value that is absent or unquoted, such as qop=auth, ends the login with this
                // exception.
                throw new ApplicationException(string.Format("Header {0} not found", variable));
            }
        }

        string GetDigestHeader(string dir)
        {
            // The count is raised first, so every header sent with the same nonce carries a new
            // nc.
            _nc++;

            string ha1 = CalculateMD5Hash(string.Format("{0}:{1}:{2}", _user, _realm, _password));
            string ha2 = CalculateMD5Hash(string.Format("{0}:{1}", "GET", dir));
            // The response is MD5(HA1:nonce:nc:cnonce:qop:HA2) with nc as eight hex digits, and
            // HA2 always uses GET and the dir as given.
            string digestResponse = CalculateMD5Hash(string.Format("{0}:{1}:{2:x8}:{3}:{4}:{5}", ha1, _nonce, _nc, _cnonce, _qop, ha2));

            return string.Format("Digest username=\"{0}\", realm=\"{1}\", nonce=\"{2}\", uri=\"{3}\", response=\"{4}\", qop={5}, nc={6:x8}, cnonce=\"{7}\"", _user, _realm, _nonce, dir, digestResponse,  _qop, _nc, _cnonce)
                + (_opaque != null ? string.Format(", opaque=\"{0}\"", _opaque) : "");
        }

        public string GrabResponse(string dir)
        {
            string fullLink = _host + dir;

            var uri = new Uri(fullLink);

            // The first request goes out without a header when no challenge has been seen or the
            // client nonce is at least an hour old, and the server's 401 then refreshes the state.
            var request = (HttpWebRequest)WebRequest.Create(uri);

            // If we've got a recent Auth header, re-use it!
            if (!string.IsNullOrEmpty(_cnonce))
                if (DateTime.Now.Subtract(_cnonceDate).TotalHours < 1.0)    // cnonce is still valid
                    request.Headers.Add("Authorization", GetDigestHeader(dir));


            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                // Any failure other than a 401 that carries a response is rethrown unchanged.
                if (ex.Response == null || ((HttpWebResponse)ex.Response).StatusCode != HttpStatusCode.Unauthorized) throw;

                // Obtain the values from the WWW-Authenticate header
                var authenticateHeader = ex.Response.Headers["WWW-Authenticate"];

                _realm = GetHeaderVariable("realm", authenticateHeader);
                _nonce = GetHeaderVariable("nonce", authenticateHeader);
                // Opaque, when the challenge carries it, is sent back unchanged.
                _opaque = authenticateHeader.Contains("opaque=\"") ? GetHeaderVariable("opaque", authenticateHeader) : null;
                _qop = GetHeaderVariable("qop", authenticateHeader);

                // A new challenge restarts the count and the client nonce together, and the
                // timestamp starts the one-hour reuse window.
                _nc = 0;
                _cnonce = CreateClientNonce();
                _cnonceDate = DateTime.Now;

                var request2 = (HttpWebRequest)WebRequest.Create(uri);
                request2.Headers.Add("Authorization", GetDigestHeader(dir));
                // This retry is not caught, so a second 401 leaves the method as a WebException.
                response = (HttpWebResponse) request2.GetResponse();
            }

            var reader = new StreamReader(response.GetResponseStream());

            return reader.ReadToEnd();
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
