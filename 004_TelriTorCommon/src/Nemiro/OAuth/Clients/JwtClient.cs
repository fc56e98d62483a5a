/*
 * Obtains OAuth 2 access tokens by building a signed JSON Web Token and posting it to the token
 * endpoint. RefreshToken calls GetJwt, then reads the same ExtraTokenAttr key/value string to
 * choose the grant form and extra POST fields. GetJwt signs in one of three ways: HMAC with the
 * client secret, an RSA key in a PEM file (PKCS#8 or PKCS#1), or the private key of a certificate
 * loaded through ClientCertificateInfo. Keys in ExtraTokenAttr that match the jwt_ constants steer
 * this behavior and are kept out of claims and POST fields, while every other key becomes both a
 * claim and a POST parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web.Script.Serialization;
using Nemiro.OAuth;
using TelriTor.Common;
using TelriTor.Common.OAuth.Clients;
using TelriTor.OAuth;
using TelriTor.Common.Util;

using TelriTor.Common.Web;
//https://developers.google.com/accounts/docs/OAuth2ServiceAccount#overview

namespace Nemiro.OAuth.Clients
{
    public class JwtClient : OAuth2Client
    {
        /// <summary>
        /// Read by GetJwt: when set to SignWithClientSecret and no PEM file is used, the token is
        /// HMAC-signed with the client secret even if a certificate loaded.
        /// </summary>
        public JwtSignMode JwtSignMode { get; set; }
       
        /// <summary>
        /// Names of control keys recognised in ExtraTokenAttr; IsJwtReservedAttr checks all seven,
        /// so none of them reach the claims or the POST parameters.
        /// </summary>
        public const string CLAIM_FORCE_KEY_FROM_FILE = "jwt_force_key_from_file";
        public const string CLAIM_USER_GRANT = "jwt_user_grant";
        public const string CLAIM_PKCS_VERSION = "jwt_pkcs_version";
        public const string CLAIM_EXPIRES_IN_SEC = "jwt_expires_in_sec";
        public const string CLAIM_ALGO = "jwt_algo";
        public const string CLAIM_INCLUDE_CLIENT_ID_SECRET = "jwt_include_client_id_secret";
        public const string CLAIM_JWT_ATTR = "jwt_custom_attr";

        private ClientCertificateInfo _certificateInfo;
        private bool _userGrant;
        /// <summary>
        /// When true, GetJwt throws if no certificate loads and no PEM file is configured, instead
        /// of falling back to HMAC. The jwt_force_key_from_file key overrides it per call.
        /// </summary>
        private bool _forceKeyFromCert = true;

        /// <summary>
        /// Passes client_credentials as the grant type to the base; the parameters RefreshToken
        /// posts set grant_type explicitly in both branches.
        /// </summary>
        public JwtClient(string clientId, string clientSecret, string authUrl, string tokenUrl, ClientCertificateInfo certificateInfo, string scope, bool userGrant = false, bool forceKeyFromCert = true, JwtSignMode jwtSignMode = JwtSignMode.Default)
            : base(authUrl, tokenUrl, clientId, clientSecret, "client_credentials")
        {
            this.JwtSignMode = jwtSignMode;

            this.Scope = scope;
            _certificateInfo = certificateInfo;
            _userGrant = userGrant;
            _forceKeyFromCert = forceKeyFromCert;
        }

        public override string ProviderName { get { return "Jwt"; } }

        /// <summary>
        /// Exact, case-sensitive match: "jwt_algo" is reserved, but "JWT_ALGO" is not and would be
        /// sent as a claim and as a parameter.
        /// </summary>
        private bool IsJwtReservedAttr(string attrName)
        {
            if (attrName == CLAIM_USER_GRANT ||
                attrName == CLAIM_PKCS_VERSION ||
                attrName == CLAIM_FORCE_KEY_FROM_FILE ||
                attrName == CLAIM_EXPIRES_IN_SEC ||
                attrName == CLAIM_ALGO ||
                attrName == CLAIM_INCLUDE_CLIENT_ID_SECRET ||
                attrName == CLAIM_JWT_ATTR)
                return true;

            return false;
        }

        /// <summary>
        /// Delegates to RefreshToken with no prior token, so each access-token request mints a
        /// fresh JWT.
        /// </summary>
        protected override void GetAccessToken()
        {
            AccessToken = RefreshToken();
        }

        /// <summary>
        /// The JWT is built first, so signing errors throw before anything is posted; the given
        /// token is returned unchanged if no JWT was produced.
        /// </summary>
        public override AccessToken RefreshToken(AccessToken token = null)
        {
            string signedJwt = GetJwt();

            if (signedJwt == null) return token;

            NameValueCollection parameters;

            Dictionary<string, string> attrLookup = null;
            bool userGrant = _userGrant;
            

            if (!string.IsNullOrEmpty(ExtraTokenAttr))
            {
                // GetJwt parses ExtraTokenAttr separately with the same delimiters, so both
                // methods see the same control keys.
                attrLookup = CommonUtil.GetKeyValueLookup(ExtraTokenAttr, FIELD_DELIMITER, NAME_VALUE_DELIMITER);

            }

            // Only the exact string "1" enables this flag; "true" leaves it off, unlike
            // jwt_force_key_from_file, which is parsed as a boolean.
            var includeClientIdSecret = false;
            if(attrLookup!=null)
                if(attrLookup.ContainsKey(CLAIM_INCLUDE_CLIENT_ID_SECRET))
                    if (attrLookup[CLAIM_INCLUDE_CLIENT_ID_SECRET] == "1") includeClientIdSecret = true;

            // Name of an extra POST field that also carries the signed JWT; for example, a value
            // of token adds a token field holding the JWT.
            string jwtVar = string.Empty;

            if (attrLookup != null)
            {
                if (attrLookup.ContainsKey(CLAIM_JWT_ATTR))
                    jwtVar = attrLookup[CLAIM_JWT_ATTR];
            }
            

            // The key can only switch the user grant on; a userGrant of true from the constructor
            // can't be turned off through ExtraTokenAttr.
            if (attrLookup != null)
                if (attrLookup.ContainsKey(CLAIM_USER_GRANT))
                    if (attrLookup[CLAIM_USER_GRANT] == "1") userGrant = true;

            // The user grant sends the JWT as the grant itself (jwt-bearer assertion). Otherwise a
            // client_credentials request authenticates the client with the JWT as client_assertion
            // and adds client_id and scope.
            if (userGrant)
            {
                parameters = new NameValueCollection
                {
                     {"assertion", signedJwt}, 
                     {"grant_type","urn:ietf:params:oauth:grant-type:jwt-bearer"}
                };

                if (includeClientIdSecret)
                    parameters.Add("client_id", ApplicationId);
            }
            else
            {
                parameters = new NameValueCollection
                {
                     {"grant_type","client_credentials"}, 
                     {"client_id",ApplicationId},
                     {"scope",Scope},
                     {"client_assertion", signedJwt}, 
                     {"client_assertion_type","urn:ietf:params:oauth:client-assertion-type:jwt-bearer"}
                };
            }

            // Applies to both branches, so the secret travels alongside the JWT only when
            // jwt_include_client_id_secret is 1.
            if (includeClientIdSecret)
                parameters.Add("client_secret", ApplicationSecret);

            if (!string.IsNullOrEmpty(jwtVar)) parameters.Add(jwtVar, signedJwt);


            if (attrLookup != null)
            {
                foreach (var attr in attrLookup) // add all reaming claims as POST parameters
                {
                    var attrName = attr.Key;

                    if (IsJwtReservedAttr(attrName)) continue;



                    // Extra keys win over built-in fields: a key named grant_type or scope
                    // replaces the value set above instead of being appended to it.
                    if (parameters.AllKeys.Contains(attrName))
                        parameters[attrName] = attr.Value;
                    else
                    parameters.Add(attrName, attr.Value);
                }
            }

            // request to get the token
            return new OAuth2AccessToken(Post(AccessTokenUrl, parameters, null, null, null, token));
        }

        /// <summary>
        /// Assembles header and claims, base64url-encodes each, joins them with a dot and appends a
        /// signature. The signing path depends on the PEM setting, whether a certificate loaded,
        /// and JwtSignMode.
        /// </summary>
        private string GetJwt()
        {
            var clientId = ApplicationId;
            var clientSecret = ApplicationSecret;
            var tokenUrl = AccessTokenUrl;
            var scope = Scope;
            var extraAttr = ExtraTokenAttr; //Used to supply custom claims (attributes in json token)

            string pass;
            
            bool forceKeyFromCert= _forceKeyFromCert;

            // Null when there is no certificate info or loading failed; pass then holds the load
            // error text that is used in the exception below.
            X509Certificate2 cert = GetCertificate(out pass); // Load Certificate using password (Key file is byte[])


           
            
            Dictionary<string, string> attrLookup = null;
            if (!string.IsNullOrEmpty(extraAttr))
            {
                attrLookup = CommonUtil.GetKeyValueLookup(extraAttr, FIELD_DELIMITER, NAME_VALUE_DELIMITER);

            }

            if (attrLookup != null && attrLookup.ContainsKey(CLAIM_FORCE_KEY_FROM_FILE))
            {//Check if we have to force it and ignore oauth parameters like client secret/pass
                forceKeyFromCert = attrLookup[CLAIM_FORCE_KEY_FROM_FILE].ParseBoolEx();
            }

            // A PEM file replaces the certificate for signing only when the info is enabled and
            // its storage type is PemFile; in that case the file path must be set.
            var useFileCert = _certificateInfo != null && _certificateInfo.EnableCertificate && _certificateInfo.StorageType == CertificateStorageType.PemFile;

            if (useFileCert)
            {
                if (string.IsNullOrEmpty(_certificateInfo.CertificatePath)) throw new Exception("PEM file path is required but empty.");
            }

            
            // With the force flag on, a missing certificate is fatal unless a PEM file will sign.
            // With it off, the client secret must be non-empty for HMAC unless a PEM file is used.
            if (forceKeyFromCert && cert == null && !useFileCert)
            {
                throw new Exception("PKCS12 File open error " + pass);
            }
            if (!forceKeyFromCert && cert == null)
            {//Don't have cert file
                if (string.IsNullOrEmpty(clientSecret) && !useFileCert)
                    throw new Exception("PKCS13 File open error Invalid Client Secret");
            }

            // RS256 by default, or HS256 when neither a certificate nor a PEM file is available or
            // the certificate is disabled. jwt_algo overrides either choice, and the same string
            // selects the HMAC or RSA hash below.
            var algo = "RS256";

            if (cert == null && !useFileCert || (_certificateInfo != null && !_certificateInfo.EnableCertificate))
            {
                algo = "HS256";
            }

            DateTime dtIssued = DateTime.UtcNow;

            if (attrLookup != null && attrLookup.ContainsKey(CLAIM_ALGO))
            {//Check if we have to force it and ignore oauth parameters like client secret/pass
                algo = attrLookup[CLAIM_ALGO];
            }

            Dictionary<string, object> hdr = new Dictionary<string, object>
            {
                { "alg", algo},
                { "typ", "JWT"},
            };
            // x5t carries the certificate's SHA-1 thumbprint from GetCertHash, base64url-encoded.
            if (cert != null)
            {
                hdr.Add("x5t", Base64Url(cert.GetCertHash()));
            }

            double pkcsVersion = 0;
            if (attrLookup != null && attrLookup.ContainsKey(CLAIM_PKCS_VERSION))
            {
                pkcsVersion = Convert.ToDouble(attrLookup[CLAIM_PKCS_VERSION]);
            }

            int expiresInSec = 0;
            if (attrLookup != null && attrLookup.ContainsKey(CLAIM_EXPIRES_IN_SEC))
            {
                expiresInSec = Convert.ToInt32(attrLookup[CLAIM_EXPIRES_IN_SEC]);
            }
            // Missing, zero or negative lifetimes fall back to 600 seconds; for example,
            // jwt_expires_in_sec of -5 passes 600 to GetExpiryAndIssueDate, whose first element
            // becomes exp and second iat.
            if (expiresInSec <= 0)
            {
                expiresInSec = 600;
            }

            int[] expiryAndIssue = WebUtil.GetExpiryAndIssueDate(expiresInSec);

            // iss and sub are both the client id and aud is the token URL; nbf comes from
            // dtIssued, while exp and iat come from the WebUtil pair.
            Dictionary<string, object> clm =
             new Dictionary<string, object>
             {
                {"aud",tokenUrl},
                {"iss",clientId},
                {"sub",clientId},
                {"jti",Guid.NewGuid().ToString()}, // must be unique string per request (uuid)
                {"nbf",GetJwtNumericDate(dtIssued)},
                {"exp",expiryAndIssue[0]},
                {"iat",expiryAndIssue[1]},
             };
            if (!string.IsNullOrEmpty(scope))
            {
                clm.Add("scope", scope);
            }

            // Non-reserved extra keys become string claims and overwrite standard ones of the same
            // name; for example, an aud key replaces the token URL.
            if (attrLookup != null)
            {
                foreach (var attr in attrLookup)
                {
                    var attrName = attr.Key;
                    if (attrName == CLAIM_ALGO) algo = attr.Value;

                    if (IsJwtReservedAttr(attrName)) continue;


                    if (clm.ContainsKey(attrName))
                        clm[attrName] = attr.Value;
                    else
                        clm.Add(attrName,attr.Value);
                }
            }

            // Both parts are serialized by JavaScriptSerializer and then UTF-8 base64url encoded;
            // the signature covers exactly s1, the header and claims joined by a dot.
            var sh = Base64Url(new JavaScriptSerializer().Serialize(hdr));
            var sc = Base64Url(new JavaScriptSerializer().Serialize(clm));


            var s1 = sh + "." + sc;

            // HMAC path: used only without a PEM file, when no certificate loaded or JwtSignMode
            // asks for the secret. Unrecognised algo names, including RS256, fall through to
            // HMAC-SHA256.
            if (!useFileCert)
            {
                if (cert == null || JwtSignMode.SignWithClientSecret.Equals(JwtSignMode))
                {
                    HMAC hmac;
                    if (algo == "HS1") hmac = new HMACSHA1(Encoding.UTF8.GetBytes(clientSecret));
                    else if (algo == "HS384") hmac = new HMACSHA384(Encoding.UTF8.GetBytes(clientSecret));
                    else if (algo == "HS512") hmac = new HMACSHA512(Encoding.UTF8.GetBytes(clientSecret));
                    else if (algo == "MD5") hmac = new HMACMD5(Encoding.UTF8.GetBytes(clientSecret));
                    else hmac = new HMACSHA256(Encoding.UTF8.GetBytes(clientSecret));

                    var s3 = Base64Url(hmac.ComputeHash(Encoding.UTF8.GetBytes(s1)));

                    return s1 + "." + s3;
                }
            }

            //Else we have cert 

            string signature;

            // PEM path: jwt_pkcs_version 1 or 8 picks the parser directly; any other value tries
            // PKCS#8 first and retries as PKCS#1 on any exception.
            if (useFileCert)
            {
                byte[] certSignature;
                if (pkcsVersion == 1) certSignature = SignDataUsePemPkcs1(_certificateInfo.CertificatePath, s1, algo);
                else if (pkcsVersion == 8) certSignature = SignDataUsePemPkcs8(_certificateInfo.CertificatePath, s1, algo);
                else
                {
                    try
                    {
                        certSignature = SignDataUsePemPkcs8(_certificateInfo.CertificatePath, s1, algo);
                    }
                    catch (Exception)
                    {
                        certSignature = SignDataUsePemPkcs1(_certificateInfo.CertificatePath, s1, algo);
                    }
                }
                signature = Base64Url(certSignature);
            }
            else
            {
                // SignDataUsePfx already returns base64url text, so no further encoding is needed
                // here.
                signature = SignDataUsePfx(cert, algo, s1);
            }

            return s1 + "." + signature;
        }

        /// <summary>
        /// Maps the JWT algo to a hash name (RS256 becomes SHA256) and then to its OID for
        /// SignData. The key's parameters are exported and re-imported through
        /// CryptUtil.TryImportKey, so the key must be exportable, as GetCertificate requests. The
        /// cast throws if the key isn't an RSACryptoServiceProvider.
        /// </summary>
        private static string SignDataUsePfx(X509Certificate2 cert, string algo, string raw)
        {
            algo = GetAlgoForRSA(algo);

            var privateKey = (RSACryptoServiceProvider)cert.PrivateKey;

            var rsa = CryptUtil.TryImportKey(privateKey.ExportParameters(true));

            var sh256 = CryptoConfig.MapNameToOID(algo);

            var this3 = Encoding.UTF8.GetBytes(raw);
            var signData = rsa.SignData(this3, sh256);

            return Base64Url(signData);
        }


        /// <summary>
        /// Whole seconds since the Unix epoch, truncated. dateTime should be UTC because the epoch
        /// constant has no kind; for example, 100.9 seconds after the epoch gives 100.
        /// </summary>
        private static long GetJwtNumericDate(DateTime dateTime)
        {
            var issueDateUnixTimeStamp = (dateTime - new DateTime(1970, 1, 1)).TotalSeconds;
            return (long)issueDateUnixTimeStamp;
        }
        
        private static string Base64Url(string encoded)
        {
            return Base64Url(Encoding.UTF8.GetBytes(encoded));
        }

        /// <summary>
        /// Standard Base64 with / replaced by _, + replaced by - and padding stripped; for example,
        /// bytes FB FF give "+/8=" and then "-_8".
        /// </summary>
        private static string Base64Url(byte[] input)
        {
            string encoded = Convert.ToBase64String(input).
              Replace("/", "_").
              Replace("+", "-").
              TrimEnd(new[] { '=' });

            return encoded;
        }

        /// <summary>
        /// Passes a null password when none is configured and requests MachineKeySet and Exportable
        /// storage; SignDataUsePfx needs Exportable. Any error message turns the result into null,
        /// even if a certificate object came back.
        /// </summary>
        private X509Certificate2 GetCertificate(out string keyErrorMsg)
        {
            X509Certificate2 cert = null;
            keyErrorMsg = null;
            if (_certificateInfo == null) return null;

            cert = _certificateInfo.Load(out keyErrorMsg, _certificateInfo.CertificatePassword.IsNullOrEmpty()?null:_certificateInfo.CertificatePassword, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable);

            if (cert == null || !string.IsNullOrEmpty(keyErrorMsg))
            {
                return null;
            }
            return cert;
        }

        /// <summary>
        /// Signs the given unsigned token with the given pem filename.
        /// Use this method when using pkcs1 
        /// </summary>
        /// <param name="pemFilePath">Path/File of the pem file</param>
        /// <param name="unsignedJwt">Raw string that needs to be signed</param>
        /// <returns>Signature of the token</returns>
        public static byte[] SignDataUsePemPkcs1(string pemFilePath, string unsignedJwt, string algo="SHA256")
        {
            // Through GetAlgoForRSA, both JWT names like RS256 and hash names like SHA256 work
            // here. The whole PEM file is read on every call.
            algo = GetAlgoForRSA(algo);

            var pemFile = File.ReadAllText(pemFilePath);
            RSACryptoServiceProvider rsa = LoadRsaPrivateKeyPkcs1(pemFile);

            var signData = Encoding.UTF8.GetBytes(unsignedJwt);
            var signedBytes = rsa.SignData(signData, CryptoConfig.MapNameToOID(algo)); //to sign raw data

            return signedBytes;
        }

        /// <summary>
        /// Only the listed spellings are translated: empty, RS256 and rs256 to SHA256, rsa1/rs1 to
        /// SHA1, and rsa8/rs8 to SHA384. Anything else, such as SHA512, is returned unchanged and
        /// used as a hash name.
        /// </summary>
        public static string GetAlgoForRSA(string algo)
        {
            if (string.IsNullOrEmpty(algo) || algo == "RS256" || algo == "rs256") return "SHA256";
            else if (algo == "rsa1" || algo == "rs1") return "SHA1";
            else if (algo == "rsa8" || algo == "rs8") return "SHA384";

            return algo;
        }

        /// <summary>
        /// Use this method when using pkcs8 PEM file 
        /// </summary>
        public static byte[] SignDataUsePemPkcs8(string pemFilePath, string unsignedJwt, string algo=null)
        { 
            // algo is passed through unmapped, unlike on the PKCS#1 path.
            var pemFile = File.ReadAllText(pemFilePath);
            return GoogleClientHelper.SignWithPrivateKey(unsignedJwt, pemFile, algo);
        }

        /// <summary>
        /// Loads PKCS1 string into crypto object ( 
        /// https://stackoverflow.com/questions/19727699/rsa-pkcs15-and-with-c-sharp/19729704#19729704
        /// </summary>
        /// <param name="pem"></param>
        /// <returns></returns>
        public static RSACryptoServiceProvider LoadRsaPrivateKeyPkcs1(string pem)
        {
            // Decodes the PEM text to DER bytes, then parses them as a PKCS#1 RSAPrivateKey.
            var privKey = GoogleClientHelper.ConvertFromPem(pem, false);
            return LoadRsaPrivateKeyPkcs1(privKey);
        }
        /// <summary>
        /// Hand-parses the DER SEQUENCE: the outer length, the version INTEGER, then the eight key
        /// INTEGERs in order.
        /// </summary>
        private static RSACryptoServiceProvider LoadRsaPrivateKeyPkcs1(byte[] privKey)
        {
            using (BinaryReader binr = new BinaryReader(new MemoryStream(privKey)))
            {
                ushort twobytes = 0;
                // ReadUInt16 is little-endian, so bytes 30 81 read as 0x8130 (SEQUENCE with a
                // one-byte length) and 30 82 as 0x8230 (two-byte length). A short-form length
                // below 128 is not accepted and throws.
                twobytes = binr.ReadUInt16();
                if (twobytes == 0x8130)
                {
                    binr.ReadByte();

                }
                else
                {
                    if (twobytes == 0x8230)
                    {
                        binr.ReadInt16();
                    }
                    else
                        throw new Exception("Unexpected value read binr.readUInt16()");
                }

                // Version INTEGER: its length byte is read and that many bytes are skipped.
                if (binr.ReadByte() != 0x02)
                    throw new Exception("Expected binr.readByte() == 0x02");

                int bt = binr.ReadByte();

                binr.ReadBytes(bt);

                // The order matches RSAPrivateKey: modulus, public exponent, private exponent,
                // prime1, prime2, exponent1, exponent2, coefficient.
                RSAParameters rsap = new RSAParameters
                {
                    Modulus = ReadNumByteArray(binr),
                    Exponent = ReadNumByteArray(binr),
                    D = ReadNumByteArray(binr),
                    P = ReadNumByteArray(binr),
                    Q = ReadNumByteArray(binr),
                    DP = ReadNumByteArray(binr),
                    DQ = ReadNumByteArray(binr),
                    InverseQ = ReadNumByteArray(binr)
                };



                RSACryptoServiceProvider rsa = CryptUtil.TryImportKey(rsap);


                return rsa;
            }
        }

        /// <summary>
        /// Reads one DER INTEGER and returns its unsigned big-endian magnitude.
        /// </summary>
        private static byte[] ReadNumByteArray(BinaryReader binr)
        {
            if (binr.ReadByte() != 0x02)
                throw new Exception("Expected binr.readByte() == 0x02");


            int byteCount = binr.ReadByte();

            // 0x81 means the next byte is the length and 0x82 means the next two bytes, big-endian
            // (01 01 gives 257); any other value is itself a short-form length.
            if (byteCount == 0x81)
                byteCount = binr.ReadByte();
            else if (byteCount == 0x82)
                byteCount = (256 * binr.ReadByte()) + binr.ReadByte();

            var data = binr.ReadBytes(byteCount);

            //Some keys are generating 1 extra second byte 0 which is not part of actual number. Remove it if needed
            if (data.Length > 0 && data[0] == 0)
            {
                // DER prefixes 0x00 when the top bit is set so the number stays positive, so a
                // 257-byte modulus becomes 256 bytes here. Only one leading zero is dropped.
                var data2 = new byte[data.Length - 1];
                Array.Copy(data, 1, data2, 0, data2.Length);
                return data2;
            }

            return data;


        }
    }
}
