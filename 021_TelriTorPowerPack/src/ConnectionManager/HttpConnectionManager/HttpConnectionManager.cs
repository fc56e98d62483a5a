/*
 * Exposes an HTTP connection to SSIS packages by wrapping one HttpConnection object that holds
 * every setting. Each setting property on the manager reads and writes straight through
 * InnerConnection, which creates that object on first access; the constructor then registers it
 * with SetPropBag. At run time AcquireConnection either hands out a freshly cloned and connected
 * HttpConnection per call or, when RetainSameConnection is on, defers to a base overload that
 * shares lastActiveConnection. ReleaseConnection makes the same split, so both should see the same
 * flag value. Validate runs the base checks, then requires a Url and, for Basic credentials, some
 * user name or password. LoadFromXML and SaveToXML persist the connection string as an attribute
 * and the password as a separate element.
 */
using System;
using System.Linq;
using Microsoft.SqlServer.Dts.Runtime;
using TelriTor.PowerPack.Common;
using TelriTor.Common.Connectivity;
using System.ComponentModel;
using System.Xml;
using TelriTor.Common.Web;
using A;

namespace TelriTor.PowerPack.ConnectionManager.HttpConnectionManager
{
    /// <summary>
    /// Registers the class as an SSIS connection manager. UITypeName names the editor class by its
    /// full strong name in a separate assembly, so its assembly name, version and token must match
    /// that assembly exactly or the designer cannot open the editor. ConnectionType is the value
    /// packages use to refer to connections of this kind, so changing it keeps saved packages from
    /// binding to this class. DisplayName and Description only affect what the designer shows.
    /// </summary>
    [DtsConnection(UITypeName = "TelriTor.PowerPack.ConnectionManager.HttpConnectionManager.HttpConnectionManagerUI,TelriTor.PowerPack150.UI,Version=1.0.0.0,Culture=neutral,PublicKeyToken=1903265a93eae502"
           , DisplayName = "HTTP"
           , ConnectionContact = "HTTP; TelriTor LLC (c) All Rights Reserved; SSIS PowerPack; http://www.telritor.com/support"
           , IconResource = "TelriTor.PowerPack.Resources.Connection.Generic.ico"
           , ConnectionType = "ZS-HTTP"
       , Description = "Connection manager for HTTP Web Request/Response")]
    public class HttpConnectionManager : HttpConnectionManagerBase, ISupportUrl, IDTSComponentPersist, ISupportRetainConnection
    {
        /// <summary>
        /// Holds the connection shared across calls when RetainSameConnection is on. It is touched
        /// only in the retain branches of AcquireConnection and ReleaseConnection, where it is
        /// passed by ref, so the base overloads can assign or clear it and the value persists on
        /// this manager instance between calls.
        /// </summary>
        HttpConnection lastActiveConnection;
        public HttpConnectionManager()
        {
            // Calling the InnerConnection getter here creates the HttpConnection, with DisableTest
            // set, before SetPropBag receives it. That way every property setter on a new manager
            // writes into an object that already exists.
            SetPropBag(InnerConnection);
        }
        /// <summary>
        /// Chooses the branch taken by both AcquireConnection and ReleaseConnection. Each method
        /// reads the flag at the moment it is called. If it is toggled between an acquire and its
        /// release, the release takes the other branch. For example, a cloned connection could then
        /// be handed to the shared-connection release path.
        /// </summary>
        public bool RetainSameConnection
        {
            // Stored on the inner connection rather than in a field here, so it travels with the
            // rest of the HttpConnection settings.
            get { return InnerConnection.RetainSameConnection; }
            set { InnerConnection.RetainSameConnection = value; }
        }
        /// <summary>
        /// This getter is the single access point for the settings object. Every property below,
        /// plus Validate, the XML methods and AcquireConnection, goes through it.
        /// </summary>
        public HttpConnection InnerConnection
        {
            get
            {
                // ConnectionPropBag is created only when it is still null. After that, the same
                // instance is returned on every access, so all setters accumulate into one shared
                // object instead of replacing it.
                if (ConnectionPropBag == null) {
                    ConnectionPropBag = new HttpConnection();
                    // DisableTest is set only at creation time. Nothing in this class changes it
                    // later, so a connection supplied to ConnectionPropBag by other means keeps
                    // whatever value it already had.
                    ConnectionPropBag.DisableTest = true;
                }
                // Precondition: ConnectionPropBag must hold an HttpConnection. Any other object
                // stored there makes this cast throw InvalidCastException on the next property
                // access.
                return (HttpConnection)ConnectionPropBag;
            }
        }

        /// <summary>
        /// Validate requires this value. A null or empty Url makes validation fail before any
        /// credential check runs.
        /// </summary>
        public string Url
        {
            get { return InnerConnection.Url; }
            set { InnerConnection.Url = value; }
        }

        /// <summary>
        /// CategoryAttribute groups this property under Token in the designer's property grid. The
        /// other Category attributes below group HMAC and Client Certificate settings the same way.
        /// </summary>
        [Category("Token")]
        [Description("Authorization Header Name for Security Token. Default AuthHeader name is Authorization if you leave this field blank")]
        public string TokenAuthHeader
        {
            get { return InnerConnection.TokenAuthHeader; }
            set { InnerConnection.TokenAuthHeader = value; }
        }
        /// <summary>
        /// Has no CategoryAttribute, so the property grid lists it under its default group instead
        /// of with the Token settings. The value is stored as given. No prefix handling happens in
        /// this class.
        /// </summary>
        [Description("Auth scheme is a prefix in the Authorization header value. e.g. Authorization: Bearer xxxxxxxxxx. Default prefix is Bearer if you dont specify this property. To use blank prefix set this to {none} (including curly brackets). If your prefix has space then another space is not appended otherwise space automatically appended after prefix.")]
        public string AuthScheme
        {
            get { return InnerConnection.AuthScheme; }
            set { InnerConnection.AuthScheme = value; }
        }
        /// <summary>
        /// Stored unchanged. Neither this setter nor Validate checks that the name is a usable
        /// algorithm, so a bad name is not reported at validation time.
        /// </summary>
        [Category("HMAC")]
        [Description("Hashing Algorithm to be used to generate HMAC signature. You can use value like md5, sha1, sha256, sha512 or any other valid Hashing algorithms installed on your system (Name must be valid e.g. see some valid HMAC Algo names here https://docs.microsoft.com/en-us/dotnet/api/system.security.cryptography.hmac.create).")]
        public string HashAlgorithm
        {
            get { return InnerConnection.HashAlgorithm; }
            set { InnerConnection.HashAlgorithm = value; }
        }
        /// <summary>
        /// This class only stores the format string on InnerConnection. Nothing here expands
        /// placeholders or checks the format, and Validate ignores it, so a malformed template
        /// passes validation.
        /// </summary>
        [Category("HMAC")]
        [Description("Format for String to Sign to generate HMAC Signature. This string is hashed with password / secret key and then passed via Header. You can use any of the following placeholders (except [$signature$] ) to build dynamic string. \r\nNOTE:   Adding -lc after [$sometag$] will give you lowercase value (e.g. [$host$]-lc will give lowercase HOST)\r\n  Adding -enc after [$sometag$] will give you URL encoded value (e.g. [$host$]-enc will give URL encoded value)\r\n[$cr$]           - Indicates Carriage Return Character (same as \\r)\r\n[$lf$]           - Indicates Line Feed Character (same as \\n)\r\n[$tab$]           - Indicates Tab Character (same as \\t)\r\n[$userid$]  - Your userid or account id entered in UserName property\r\n[$http-method$]  - Indicates HTTP Verb for current request (e.g GET, POST, PUT, HEAD, DELETE)\r\n[$host$]         - Host name part from URL (e.g. returns www.telritor.com for https://www.telritor.com/someapi) \r\n[$host-noport$]         - Host name without port number (e.g. returns myserver for https://myserver:8888 ) \r\n[$port$]         - Port number from host name (e.g. returns 8888 for https://myserver:8888 ) \r\n[$url-relative$] - Indicates URL path of current request. This part is after host name and before ? if parameters used (e.g /api/v1/customers  for http://a.com/api/v1/customers?id=123)\r\n[$url-query$]           - URL parameters (key and value pairs) (e.g. for http://a.com/api/v1/customers?z=123&a=true it will return z=123&a=true) \r\n[$url-path-query$] - Indicates URL path and query portion of current request. (e.g returns /api/v1/customers?id=123  for http://a.com/api/v1/customers?id=123)\r\n[$url-part-[left|right]-N1-[N2]$] - URL part from left or right.  Where N1 is start position, N2 is end position. \r\n   When calling part-right function N1 starts from right (1=first) and N2 starts from left (1=first). \r\n   When calling part-left function N1 starts from left (1=first) and N2 starts from right (0=first). \r\n   Notice that [N2] is zero based index when using part-left else start at 1.\r\n   ***** See below examples **** for URL http://abc.com/api/v1/customers?z=123&a=true \r\n   [$url-part-right-1$] returns..... customers\r\n   [$url-part-right-2$] returns..... v1\r\n   [$url-part-right-1-1$] returns... http://abc.com/api/v1/customers\r\n   [$url-part-right-1-2$] returns... http://abc.com/api/v1\r\n   [$url-part-right-1-4$] returns... api/v1/customers (all parts except domain and query)\r\n   [$url-part-left-1$] returns...... http:\r\n   [$url-part-left-3$] returns...... abc.com\r\n   [$url-part-left-3-1$] returns.... abc.com/api/v1/customers (3rd from left till last part)\r\n   [$url-part-left-1-0$] returns.... http://abc.com/api/v1/customers (all parts except query)\r\n   [$url-part-left-1-1$] returns.... http://abc.com/api/v1\r\n   [$url-part-left-1-2$] returns.... http://abc.com/api\r\n   [$url-part-left-4-0$] returns.... api/v1/customers (all parts except first 3 parts from left)\r\n   [$url-part-left-4-1$] returns.... api/v1\r\n   [$url-part-left-4-2$] returns.... api \r\n[$url-query-canonical] - URL parameters in Canonical Format (key and value pairs are sorted by key. Key is returned as lowercase and both key+value URL encoded) (e.g. for http://a.com/api/v1/customers?Zebra=Good&Apple Cake=Yummy ...it will return apple%20cake=Yummy&zebra=Good) \r\n[$timestamp$]    - Indicates Current Timestamp in UTC (Use TimestampFormat property to change default Date Format which is ISO. To use Unix based time enter epoch, for custom format use something like yyyy-MM-ddTHH:mm:ss.fffZ for ISO. For Date specifier visit https://docs.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings)\r\n[$nounce$]       - A unique random string (e.g. nonce). This is sometimes asked by provider to put in signature to avoid replay attack.\r\n[$body$]         - Body text for the request.\r\n[$body-hash-ALGORITHM[-hex][-ke]$] - (example: [$body-hash-sha256-hex$] or [$body-hash-sha256$]) This placeholder is for HASH of supplied body for current request. Replace ALGORITHM with valid name (e.g. md5, sha1, sha256, sha512). Also to Output Hash as lowercase Alphanumeric Hex suffix by -hex (e.g. [$body-hash-sha256-hex$] ). By default this placeholder is not included for GET / HEAD requests (We remove HASH and trailing \\n for GET / HEAD requests). To include Body HASH regardless request Method you need to add -ke (Keep Empty) suffix. e.g. [$body-hash-sha256-ke$]  \r\n[$content-type[-ke]$] - (example: [$content-type$] or [$content-type-ke$]) This placeholder is to indicate request COntent-Type (e.g. application/json). By default this placeholder is not included for GET / HEAD requests (We remove content-type from String Format along with trailing \\n for GET / HEAD requests). To include Body content-type regardless request method you need to add -ke (Keep Empty) suffix. e.g. [$content-type-ke$]  \r\n[$signature$] - Signature in base64 format. This is calculated based on HashSignatureFormat string.  \r\n[$signature-hex$] - Signature in lowercase Hex format. This is calculated based on HashSignatureFormat string.  \r\n[$token$] - If you using DynamicToken method to login first and then extract token to call next API then you can use this placeholder for Headers. \r\n")]
        public string HashSignatureFormat
        {
            get { return InnerConnection.HashSignatureFormat; }
            set { InnerConnection.HashSignatureFormat = value; }
        }
        /// <summary>
        /// Kept in its own field on InnerConnection, separate from HashSignatureFormat. Setting one
        /// does not change the other.
        /// </summary>
        [Description("Format for String to Sign to generate HMAC Signature For DynamicToken Login call. This string is hashed with password / secret key and then passed via Header. You can use any of the following placeholders (except [$signature$] ) to build dynamic string. \r\nNOTE:   Adding -lc after [$sometag$] will give you lowercase value (e.g. [$host$]-lc will give lowercase HOST)\r\n  Adding -enc after [$sometag$] will give you URL encoded value (e.g. [$host$]-enc will give URL encoded value)\r\n[$cr$]           - Indicates Carriage Return Character (same as \\r)\r\n[$lf$]           - Indicates Line Feed Character (same as \\n)\r\n[$tab$]           - Indicates Tab Character (same as \\t)\r\n[$userid$]  - Your userid or account id entered in UserName property\r\n[$http-method$]  - Indicates HTTP Verb for current request (e.g GET, POST, PUT, HEAD, DELETE)\r\n[$host$]         - Host name part from URL (e.g. returns www.telritor.com for https://www.telritor.com/someapi) \r\n[$host-noport$]         - Host name without port number (e.g. returns myserver for https://myserver:8888 ) \r\n[$port$]         - Port number from host name (e.g. returns 8888 for https://myserver:8888 ) \r\n[$url-relative$] - Indicates URL path of current request. This part is after host name and before ? if parameters used (e.g /api/v1/customers  for http://a.com/api/v1/customers?id=123)\r\n[$url-query$]           - URL parameters (key and value pairs) (e.g. for http://a.com/api/v1/customers?z=123&a=true it will return z=123&a=true) \r\n[$url-path-query$] - Indicates URL path and query portion of current request. (e.g returns /api/v1/customers?id=123  for http://a.com/api/v1/customers?id=123)\r\n[$url-part-[left|right]-N1-[N2]$] - URL part from left or right.  Where N1 is start position, N2 is end position. \r\n   When calling part-right function N1 starts from right (1=first) and N2 starts from left (1=first). \r\n   When calling part-left function N1 starts from left (1=first) and N2 starts from right (0=first). \r\n   Notice that [N2] is zero based index when using part-left else start at 1.\r\n   ***** See below examples **** for URL http://abc.com/api/v1/customers?z=123&a=true \r\n   [$url-part-right-1$] returns..... customers\r\n   [$url-part-right-2$] returns..... v1\r\n   [$url-part-right-1-1$] returns... http://abc.com/api/v1/customers\r\n   [$url-part-right-1-2$] returns... http://abc.com/api/v1\r\n   [$url-part-right-1-4$] returns... api/v1/customers (all parts except domain and query)\r\n   [$url-part-left-1$] returns...... http:\r\n   [$url-part-left-3$] returns...... abc.com\r\n   [$url-part-left-3-1$] returns.... abc.com/api/v1/customers (3rd from left till last part)\r\n   [$url-part-left-1-0$] returns.... http://abc.com/api/v1/customers (all parts except query)\r\n   [$url-part-left-1-1$] returns.... http://abc.com/api/v1\r\n   [$url-part-left-1-2$] returns.... http://abc.com/api\r\n   [$url-part-left-4-0$] returns.... api/v1/customers (all parts except first 3 parts from left)\r\n   [$url-part-left-4-1$] returns.... api/v1\r\n   [$url-part-left-4-2$] returns.... api \r\n[$url-query-canonical] - URL parameters in Canonical Format (key and value pairs are sorted by key. Key is returned as lowercase and both key+value URL encoded) (e.g. for http://a.com/api/v1/customers?Zebra=Good&Apple Cake=Yummy ...it will return apple%20cake=Yummy&zebra=Good) \r\n[$timestamp$]    - Indicates Current Timestamp in UTC (Use TimestampFormat property to change default Date Format which is ISO. To use Unix based time enter epoch, for custom format use something like yyyy-MM-ddTHH:mm:ss.fffZ for ISO. For Date specifier visit https://docs.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings)\r\n[$nounce$]       - A unique random string (e.g. nonce). This is sometimes asked by provider to put in signature to avoid replay attack.\r\n[$body$]         - Body text for the request.\r\n[$body-hash-ALGORITHM[-hex][-ke]$] - (example: [$body-hash-sha256-hex$] or [$body-hash-sha256$]) This placeholder is for HASH of supplied body for current request. Replace ALGORITHM with valid name (e.g. md5, sha1, sha256, sha512). Also to Output Hash as lowercase Alphanumeric Hex suffix by -hex (e.g. [$body-hash-sha256-hex$] ). By default this placeholder is not included for GET / HEAD requests (We remove HASH and trailing \\n for GET / HEAD requests). To include Body HASH regardless request Method you need to add -ke (Keep Empty) suffix. e.g. [$body-hash-sha256-ke$]  \r\n[$content-type[-ke]$] - (example: [$content-type$] or [$content-type-ke$]) This placeholder is to indicate request COntent-Type (e.g. application/json). By default this placeholder is not included for GET / HEAD requests (We remove content-type from String Format along with trailing \\n for GET / HEAD requests). To include Body content-type regardless request method you need to add -ke (Keep Empty) suffix. e.g. [$content-type-ke$]  \r\n[$signature$] - Signature in base64 format. This is calculated based on HashSignatureFormat string.  \r\n[$signature-hex$] - Signature in lowercase Hex format. This is calculated based on HashSignatureFormat string.  \r\n[$token$] - If you using DynamicToken method to login first and then extract token to call next API then you can use this placeholder for Headers. \r\n")]
        [Category("HMAC")]
        public string HashSignatureFormatForLogin
        {
            get { return InnerConnection.HashSignatureFormatForLogin; }
            set { InnerConnection.HashSignatureFormatForLogin = value; }
        }
        
        /// <summary>
        /// Stored as a single string, exactly as typed. This class does not split the double-bar
        /// list or resolve placeholders.
        /// </summary>
        [Category("HMAC")]
        [Description("Extra Headers to include along with each requests (Key value pairs separated by double bar. Example... X-MyHeader:some-value||X-TimeStamp:[$timestamp$]||X-Signature:[$signature$] ). Your API may need to include additional headers such as Timestamp, Signature, Hash for Body. In such case you can specify header(s) in this property. You can use following Placeholders anywhere in your Header list.\r\nNOTE:   Adding -lc after [$sometag$] will give you lowercase value (e.g. [$host$]-lc will give lowercase HOST)\r\n  Adding -enc after [$sometag$] will give you URL encoded value (e.g. [$host$]-enc will give URL encoded value)\r\n[$cr$]           - Indicates Carriage Return Character (same as \\r)\r\n[$lf$]           - Indicates Line Feed Character (same as \\n)\r\n[$tab$]           - Indicates Tab Character (same as \\t)\r\n[$userid$]  - Your userid or account id entered in UserName property\r\n[$http-method$]  - Indicates HTTP Verb for current request (e.g GET, POST, PUT, HEAD, DELETE)\r\n[$host$]         - Host name part from URL (e.g. returns www.telritor.com for https://www.telritor.com/someapi) \r\n[$host-noport$]         - Host name without port number (e.g. returns myserver for https://myserver:8888 ) \r\n[$port$]         - Port number from host name (e.g. returns 8888 for https://myserver:8888 ) \r\n[$url-relative$] - Indicates URL path of current request. This part is after host name and before ? if parameters used (e.g /api/v1/customers  for http://a.com/api/v1/customers?id=123)\r\n[$url-query$]           - URL parameters (key and value pairs) (e.g. for http://a.com/api/v1/customers?z=123&a=true it will return z=123&a=true) \r\n[$url-path-query$] - Indicates URL path and query portion of current request. (e.g returns /api/v1/customers?id=123  for http://a.com/api/v1/customers?id=123)\r\n[$url-part-[left|right]-N1-[N2]$] - URL part from left or right.  Where N1 is start position, N2 is end position. \r\n   When calling part-right function N1 starts from right (1=first) and N2 starts from left (1=first). \r\n   When calling part-left function N1 starts from left (1=first) and N2 starts from right (0=first). \r\n   Notice that [N2] is zero based index when using part-left else start at 1.\r\n   ***** See below examples **** for URL http://abc.com/api/v1/customers?z=123&a=true \r\n   [$url-part-right-1$] returns..... customers\r\n   [$url-part-right-2$] returns..... v1\r\n   [$url-part-right-1-1$] returns... http://abc.com/api/v1/customers\r\n   [$url-part-right-1-2$] returns... http://abc.com/api/v1\r\n   [$url-part-right-1-4$] returns... api/v1/customers (all parts except domain and query)\r\n   [$url-part-left-1$] returns...... http:\r\n   [$url-part-left-3$] returns...... abc.com\r\n   [$url-part-left-3-1$] returns.... abc.com/api/v1/customers (3rd from left till last part)\r\n   [$url-part-left-1-0$] returns.... http://abc.com/api/v1/customers (all parts except query)\r\n   [$url-part-left-1-1$] returns.... http://abc.com/api/v1\r\n   [$url-part-left-1-2$] returns.... http://abc.com/api\r\n   [$url-part-left-4-0$] returns.... api/v1/customers (all parts except first 3 parts from left)\r\n   [$url-part-left-4-1$] returns.... api/v1\r\n   [$url-part-left-4-2$] returns.... api \r\n[$url-query-canonical] - URL parameters in Canonical Format (key and value pairs are sorted by key. Key is returned as lowercase and both key+value URL encoded) (e.g. for http://a.com/api/v1/customers?Zebra=Good&Apple Cake=Yummy ...it will return apple%20cake=Yummy&zebra=Good) \r\n[$timestamp$]    - Indicates Current Timestamp in UTC (Use TimestampFormat property to change default Date Format which is ISO. To use Unix based time enter epoch, for custom format use something like yyyy-MM-ddTHH:mm:ss.fffZ for ISO. For Date specifier visit https://docs.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings)\r\n[$nounce$]       - A unique random string (e.g. nonce). This is sometimes asked by provider to put in signature to avoid replay attack.\r\n[$body$]         - Body text for the request.\r\n[$body-hash-ALGORITHM[-hex][-ke]$] - (example: [$body-hash-sha256-hex$] or [$body-hash-sha256$]) This placeholder is for HASH of supplied body for current request. Replace ALGORITHM with valid name (e.g. md5, sha1, sha256, sha512). Also to Output Hash as lowercase Alphanumeric Hex suffix by -hex (e.g. [$body-hash-sha256-hex$] ). By default this placeholder is not included for GET / HEAD requests (We remove HASH and trailing \\n for GET / HEAD requests). To include Body HASH regardless request Method you need to add -ke (Keep Empty) suffix. e.g. [$body-hash-sha256-ke$]  \r\n[$content-type[-ke]$] - (example: [$content-type$] or [$content-type-ke$]) This placeholder is to indicate request COntent-Type (e.g. application/json). By default this placeholder is not included for GET / HEAD requests (We remove content-type from String Format along with trailing \\n for GET / HEAD requests). To include Body content-type regardless request method you need to add -ke (Keep Empty) suffix. e.g. [$content-type-ke$]  \r\n[$signature$] - Signature in base64 format. This is calculated based on HashSignatureFormat string.  \r\n[$signature-hex$] - Signature in lowercase Hex format. This is calculated based on HashSignatureFormat string.  \r\n[$token$] - If you using DynamicToken method to login first and then extract token to call next API then you can use this placeholder for Headers. \r\n")]
        public string ExtraHeaders
        {
            get { return InnerConnection.ExtraHeaders; }
            set { InnerConnection.ExtraHeaders = value; }
        }
        /// <summary>
        /// A separate field from ExtraHeaders. Each setter writes only its own value, and this
        /// class contains no fallback between the two.
        /// </summary>
        [Description("For DynamicToken mode when you enable Signature Hash, you can supply different set of Extra Headers just for login API call to include along with each requests (Key value pairs separated by double bar. Example... X-MyHeader:some-value||X-TimeStamp:[$timestamp$]||X-Signature:[$signature$] ). Your API may need to include additional headers such as Timestamp, Signature, Hash for Body. In such case you can specify header(s) in this property. You can use following Placeholders anywhere in your Header list. To supply Extra Headers for non-login calls you can set ExtraHeaders. If this property is NULL or blank then value from ExtraHeaders is used for both Login and Data calls.\r\nNOTE:   Adding -lc after [$sometag$] will give you lowercase value (e.g. [$host$]-lc will give lowercase HOST)\r\n  Adding -enc after [$sometag$] will give you URL encoded value (e.g. [$host$]-enc will give URL encoded value)\r\n[$cr$]           - Indicates Carriage Return Character (same as \\r)\r\n[$lf$]           - Indicates Line Feed Character (same as \\n)\r\n[$tab$]           - Indicates Tab Character (same as \\t)\r\n[$userid$]  - Your userid or account id entered in UserName property\r\n[$http-method$]  - Indicates HTTP Verb for current request (e.g GET, POST, PUT, HEAD, DELETE)\r\n[$host$]         - Host name part from URL (e.g. returns www.telritor.com for https://www.telritor.com/someapi) \r\n[$host-noport$]         - Host name without port number (e.g. returns myserver for https://myserver:8888 ) \r\n[$port$]         - Port number from host name (e.g. returns 8888 for https://myserver:8888 ) \r\n[$url-relative$] - Indicates URL path of current request. This part is after host name and before ? if parameters used (e.g /api/v1/customers  for http://a.com/api/v1/customers?id=123)\r\n[$url-query$]           - URL parameters (key and value pairs) (e.g. for http://a.com/api/v1/customers?z=123&a=true it will return z=123&a=true) \r\n[$url-path-query$] - Indicates URL path and query portion of current request. (e.g returns /api/v1/customers?id=123  for http://a.com/api/v1/customers?id=123)\r\n[$url-part-[left|right]-N1-[N2]$] - URL part from left or right.  Where N1 is start position, N2 is end position. \r\n   When calling part-right function N1 starts from right (1=first) and N2 starts from left (1=first). \r\n   When calling part-left function N1 starts from left (1=first) and N2 starts from right (0=first). \r\n   Notice that [N2] is zero based index when using part-left else start at 1.\r\n   ***** See below examples **** for URL http://abc.com/api/v1/customers?z=123&a=true \r\n   [$url-part-right-1$] returns..... customers\r\n   [$url-part-right-2$] returns..... v1\r\n   [$url-part-right-1-1$] returns... http://abc.com/api/v1/customers\r\n   [$url-part-right-1-2$] returns... http://abc.com/api/v1\r\n   [$url-part-right-1-4$] returns... api/v1/customers (all parts except domain and query)\r\n   [$url-part-left-1$] returns...... http:\r\n   [$url-part-left-3$] returns...... abc.com\r\n   [$url-part-left-3-1$] returns.... abc.com/api/v1/customers (3rd from left till last part)\r\n   [$url-part-left-1-0$] returns.... http://abc.com/api/v1/customers (all parts except query)\r\n   [$url-part-left-1-1$] returns.... http://abc.com/api/v1\r\n   [$url-part-left-1-2$] returns.... http://abc.com/api\r\n   [$url-part-left-4-0$] returns.... api/v1/customers (all parts except first 3 parts from left)\r\n   [$url-part-left-4-1$] returns.... api/v1\r\n   [$url-part-left-4-2$] returns.... api \r\n[$url-query-canonical] - URL parameters in Canonical Format (key and value pairs are sorted by key. Key is returned as lowercase and both key+value URL encoded) (e.g. for http://a.com/api/v1/customers?Zebra=Good&Apple Cake=Yummy ...it will return apple%20cake=Yummy&zebra=Good) \r\n[$timestamp$]    - Indicates Current Timestamp in UTC (Use TimestampFormat property to change default Date Format which is ISO. To use Unix based time enter epoch, for custom format use something like yyyy-MM-ddTHH:mm:ss.fffZ for ISO. For Date specifier visit https://docs.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings)\r\n[$nounce$]       - A unique random string (e.g. nonce). This is sometimes asked by provider to put in signature to avoid replay attack.\r\n[$body$]         - Body text for the request.\r\n[$body-hash-ALGORITHM[-hex][-ke]$] - (example: [$body-hash-sha256-hex$] or [$body-hash-sha256$]) This placeholder is for HASH of supplied body for current request. Replace ALGORITHM with valid name (e.g. md5, sha1, sha256, sha512). Also to Output Hash as lowercase Alphanumeric Hex suffix by -hex (e.g. [$body-hash-sha256-hex$] ). By default this placeholder is not included for GET / HEAD requests (We remove HASH and trailing \\n for GET / HEAD requests). To include Body HASH regardless request Method you need to add -ke (Keep Empty) suffix. e.g. [$body-hash-sha256-ke$]  \r\n[$content-type[-ke]$] - (example: [$content-type$] or [$content-type-ke$]) This placeholder is to indicate request COntent-Type (e.g. application/json). By default this placeholder is not included for GET / HEAD requests (We remove content-type from String Format along with trailing \\n for GET / HEAD requests). To include Body content-type regardless request method you need to add -ke (Keep Empty) suffix. e.g. [$content-type-ke$]  \r\n[$signature$] - Signature in base64 format. This is calculated based on HashSignatureFormat string.  \r\n[$signature-hex$] - Signature in lowercase Hex format. This is calculated based on HashSignatureFormat string.  \r\n[$token$] - If you using DynamicToken method to login first and then extract token to call next API then you can use this placeholder for Headers. \r\n")]
        [Category("HMAC")]
        public string ExtraHeadersForLogin
        {
            get { return InnerConnection.ExtraHeadersForLogin; }
            set { InnerConnection.ExtraHeadersForLogin = value; }
        }
        /// <summary>
        /// A plain flag forwarded to InnerConnection. This class does not read it to change
        /// behavior.
        /// </summary>
        [Category("HMAC")]
        [Description("Enable this option to add hashed signature part of request header. For now this option is only valid when you choose DynamicToken method. If you Choose HashSignature then this option is ignored.")]
        public bool EnableRequestHashing
        {
            get { return InnerConnection.EnableRequestHashing; }
            set { InnerConnection.EnableRequestHashing = value; }
        }
        /// <summary>
        /// Stored as given. Whether the text is a valid format is not checked here.
        /// </summary>
        [Category("HMAC")]
        [Description("Timestamp format for Signature calculation. Default format for timestamp is ISO (e.g. yyyy-MM-ddTHH:mm:ss.fffZ) If you want to use Unix based format then enter word [epoch] without bracket. You can use any of these custom date format specifiers https://docs.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings")]
        public string HashTimestampFormat
        {
            get { return InnerConnection.HashTimestampFormat; }
            set { InnerConnection.HashTimestampFormat = value; }
        }
        /// <summary>
        /// Forwarded unchanged. This flag and the two below only configure how signing is done.
        /// None of them affects Validate or the acquire and release logic here.
        /// </summary>
        [Category("HMAC")]
        [Description("Treat HMAC secret / signing key as non-base64 string. By default secret is treated as base64 encoded string (see also HashSignWithApiKey). You can also suffix your key or secret with --non-base64 word and its same effect as using this option.")]
        public bool HashTreatSecretAsNonBase64
        {
            get { return InnerConnection.HashTreatSecretAsNonBase64; }
            set { InnerConnection.HashTreatSecretAsNonBase64 = value; }
        }
        [Category("HMAC")]
        [Description("User ApiKey / UserId to sign payload rather than ApiSecret/Password. By default ApiSecret/Password is used to sign your string to generate signature (i.e. [$signature$] or [$signature-hex$]) .")]
        public bool HashSignWithApiKey
        {
            get { return InnerConnection.HashSignWithApiKey; }
            set { InnerConnection.HashSignWithApiKey = value; }
        }
        [Category("HMAC")]
        [Description("Do not sign data with Key or Secret and just HASH data to produce signature. By default HMAC is performed (HASH + SIGN) on data when you choose CredentialType = HashSignature. If you have usecase like producing PasswordDigest which doesnt need to be signed using SecretKey then use this option.")]
        public bool HashDoNotSign
        {
            get { return InnerConnection.HashDoNotSign; }
            set { InnerConnection.HashDoNotSign = value; }
        }

        
        /// <summary>
        /// An int stored as given with no range check, so zero or negative values reach
        /// InnerConnection unchanged.
        /// </summary>
        [Category("Token")]
        public int TokenExpirationTimeInSeconds
        {
            get { return InnerConnection.TokenExpirationTimeInSeconds; }
            set { InnerConnection.TokenExpirationTimeInSeconds = value; }
        }
        /// <summary>
        /// The Token group from here through TokenFunction is pure pass-through. Each property
        /// reads and writes the matching member of InnerConnection, and Validate checks none of
        /// them.
        /// </summary>
        [Category("Token")]
        public HttpRequestContentType TokenRequestContentType
        {
            get { return InnerConnection.TokenRequestContentType; }
            set { InnerConnection.TokenRequestContentType = value; }
        }
        [Category("Token")]
        public bool TokenRequestIsMultiPart
        {
            get { return InnerConnection.TokenRequestIsMultiPart; }
            set { InnerConnection.TokenRequestIsMultiPart = value; }
        }
        [Category("Token")]
        public string TokenRequestData
        {
            get { return InnerConnection.TokenRequestData; }
            set { InnerConnection.TokenRequestData = value; }
        }
        [Category("Token")]
        public string TokenRequestHeaders
        {
            get { return InnerConnection.TokenRequestHeaders; }
            set { InnerConnection.TokenRequestHeaders = value; }
        }
        [Category("Token")]
        public string TokenRequestMethod
        {
            get { return InnerConnection.TokenRequestMethod; }
            set { InnerConnection.TokenRequestMethod = value; }
        }
        [Category("Token")]
        public string TokenResponseContentFilter
        {
            get { return InnerConnection.TokenResponseContentFilter; }
            set { InnerConnection.TokenResponseContentFilter = value; }
        }
        [Category("Token")]
        public HttpResponseContentType TokenResponseContentType
        {
            get { return InnerConnection.TokenResponseContentType; }
            set { InnerConnection.TokenResponseContentType = value; }
        }
        [Category("Token")]
        public string TokenResponseCookie
        {
            get { return InnerConnection.TokenResponseCookie; }
            set { InnerConnection.TokenResponseCookie = value; }
        }
        [Category("Token")]
        public string TokenResponseHeader
        {
            get { return InnerConnection.TokenResponseHeader; }
            set { InnerConnection.TokenResponseHeader = value; }
        }
        [Category("Token")]
        public ResponseValueExtractMode TokenResponseValueExtractMode
        {
            get { return InnerConnection.TokenResponseValueExtractMode; }
            set { InnerConnection.TokenResponseValueExtractMode = value; }
        }
        /// <summary>
        /// Not checked by Validate, even though Url is. An empty TokenUrl therefore passes
        /// validation.
        /// </summary>
        [Category("Token")]
        public string TokenUrl
        {
            get { return InnerConnection.TokenUrl; }
            set { InnerConnection.TokenUrl = value; }
        }
        [Category("Token")]
        public string TokenFunction
        {
            get { return InnerConnection.TokenFunction; }
            set { InnerConnection.TokenFunction = value; }
        }

        /// <summary>
        /// Forwarded to InnerConnection. The cookie handling itself is not in this class.
        /// </summary>
        [Category("Token")]
        [Description("Enable this option to pass on login Cookies to next call when using DynamicToken Method. Some API may require you to pass session cookies along with extracted token.")]
        public bool RetainCookies
        {
            get { return InnerConnection.RetainCookies; }
            set { InnerConnection.RetainCookies = value; }
        }

        [Description("UseClientCertificate")]
        [Category("Client Certificate")]
        public bool UseClientCertificate
        {
            // This property and the four after it go through the nested ClientCertificateInfo
            // object rather than InnerConnection's own members. All client certificate settings
            // therefore live together in that object.
            get { return InnerConnection.ClientCertificateInfo.EnableCertificate; }
            set { InnerConnection.ClientCertificateInfo.EnableCertificate = value; }
        }
        [Description("CertificateStorageType")]
        [Category("Client Certificate")]
        public CertificateStorageType ClientCertificateStorageType
        {
            get { return InnerConnection.ClientCertificateInfo.StorageType; }
            set { InnerConnection.ClientCertificateInfo.StorageType = value; }
        }
        [Description("CertificateStoreName")]
        [Category("Client Certificate")]
        public CertificateStoreName ClientCertificateStoreName
        {
            get { return InnerConnection.ClientCertificateInfo.StoreName; }
            set { InnerConnection.ClientCertificateInfo.StoreName = value; }
        }
        [Description("CertificateThumbprint")]
        [Category("Client Certificate")]
        public string ClientCertificateThumbPrint
        {
            get { return InnerConnection.ClientCertificateInfo.Thumbprint; }
            set { InnerConnection.ClientCertificateInfo.Thumbprint = value; }
        }
        [Description("CertificatePath")]
        [Category("Client Certificate")]
        public string ClientCertificatePath
        {
            get { return InnerConnection.ClientCertificateInfo.CertificatePath; }
            set { InnerConnection.ClientCertificateInfo.CertificatePath = value; }
        }
        /// <summary>
        /// PasswordPropertyText makes the designer's property grid mask the value. The property has
        /// only a setter, so code outside can assign it but never read it back through the manager.
        /// LoadFromXML is the place in this class that sets it.
        /// </summary>
        [PasswordPropertyText(true)]
        public string ClientCertificatePassword
        {
            // Writes into ClientCertificateInfo alongside the thumbprint and path. The value stays
            // there and is not copied anywhere else by this class.
            set { InnerConnection.ClientCertificateInfo.CertificatePassword = value; }
        }

        /// <summary>
        /// Stored without a range check, so zero or negative values are passed on to
        /// InnerConnection as they are.
        /// </summary>
        [Description("Connection Timeout in Milliseconds.")]
        public int Timeout
        {
            get { return InnerConnection.Timeout; }
            set { InnerConnection.Timeout = value; }
        }

        /// <summary>
        /// Read by Validate only when CredentialType is Basic.
        /// </summary>
        public string UserName
        {
            get { return InnerConnection.UserName; }
            set { InnerConnection.UserName = value; }
        }

        [Description("Password type for SOAP WSS Header. By default password is sent in plain text. You can change to Hash mode for better security if your server supports it.")]
        public SoapWssPasswordType SoapWssPasswordType
        {
            get { return InnerConnection.SoapWssPasswordType; }
            set { InnerConnection.SoapWssPasswordType = value; }
        }
        public TelriTor.Common.Web.SslVersion SslVersion
        {
            get { return InnerConnection.SslVersion; }
            set { InnerConnection.SslVersion = value; }
        }
        /// <summary>
        /// Decides whether Validate runs its credential check. Only Basic triggers it; every other
        /// credential type skips straight to Success.
        /// </summary>
        public TelriTor.Common.Connectivity.CredentialType CredentialType
        {
            get { return InnerConnection.CredentialType; }
            set { InnerConnection.CredentialType = value; }
        }

        /// <summary>
        /// Stored as raw text. This class does not parse it or check the JSON-like format.
        /// </summary>
        [Description("Additional JWT Claims to be passed along with standard claims (e.g. iss, exp). To pass multiple claims use JSON like format except opening and closing brackets { and } (Example: \"prop1\": \"YourVal1\"\"prop2\": \"YourVal2\"  ). This option is only valid if you set CredentialType=TokenJwt  ")]
        public string JwtCustomClaims
        {
            get { return InnerConnection.JwtCustomClaims; }
            set { InnerConnection.JwtCustomClaims = value; }
        }


        /// <summary>
        /// Write-only at the manager level. Validate and SaveToXML read InnerConnection.Password
        /// directly because there is no getter here.
        /// </summary>
        [PasswordPropertyText(true)]
        public string Password
        {
            set { InnerConnection.Password = value; }
        }
        /// <summary>
        /// Stores the whole connection string on InnerConnection, which does the parsing and
        /// formatting. LoadFromXML assigns it before the password and the secure properties.
        /// </summary>
        public override string ConnectionString
        {
            get { return InnerConnection.ConnectionString; }
            set { InnerConnection.ConnectionString = value; }
        }
        /// <summary>
        /// Checks run in a fixed order, and the first failure returns at once, so at most one error
        /// is fired per call. Example: with Url set, CredentialType Basic, UserName "" and Password
        /// "", the result is Failure. With UserName "u" and Password "", the result is Success.
        /// </summary>
        public override DTSExecResult Validate(IDTSInfoEvents infoEvents)
        {
            // The base rules run first. Any result other than Success is returned as is, and the
            // Url and credential checks below are skipped.
            var baseResult = base.Validate(infoEvents);
            if (baseResult != DTSExecResult.Success)
                return baseResult;

            // Both null and "" count as missing.
            if (string.IsNullOrEmpty(InnerConnection.Url))
            {
                // Fires error code 0, with the subcomponent and description text taken from _g.dc
                // calls on resource entries, an empty help file and help context 0.
                infoEvents.FireError(0, _g.dc(BaseResource.str_s_1075), _g.dc(BaseResource.str_s_1085), string.Empty, 0);
                return DTSExecResult.Failure;
            }
            // Only Basic credentials get a check. Other types skip from here straight to Success.
            if (InnerConnection.CredentialType == CredentialType.Basic)
            {
                // The checks are nested, so failure needs both values empty. A user name with no
                // password, or a password with no user name, passes.
                if (string.IsNullOrEmpty(InnerConnection.UserName))
                {
                    if (string.IsNullOrEmpty(InnerConnection.Password))
                    {
                        // Uses the same subcomponent text as the Url error but a different
                        // description entry, so the two failures can be told apart in the error
                        // list.
                        infoEvents.FireError(0, _g.dc(BaseResource.str_s_1075), _g.dc(BaseResource.str_s_1128), string.Empty, 0);
                        return DTSExecResult.Failure;
                    }
                }
            }


            // Reached only when the base rules passed, Url is non-empty, and the Basic check
            // either did not apply or found a value.
            return DTSExecResult.Success;
        }
        /// <summary>
        /// Returns an HttpConnection-typed object to the SSIS caller. The RetainSameConnection flag
        /// read at call time decides whether the connection is shared or new.
        /// </summary>
        public override object AcquireConnection(object txn)
        {
            if (RetainSameConnection)
            {
                // Hands the base overload this manager's InnerConnection and the
                // lastActiveConnection field by ref. Any reuse or replacement of the shared
                // connection happens there, and whatever that overload returns is passed through
                // unchanged.
                return AcquireConnection(txn, InnerConnection, ref lastActiveConnection);
            }
            else
            {
                // Clones the configured InnerConnection, so the caller gets its own object rather
                // than the manager's settings instance. A second call produces another clone.
                var newConn = (HttpConnection)InnerConnection.Clone();
                // Connect runs on the clone before it is returned. If Connect throws, the
                // exception propagates, nothing is returned, and no reference to the clone is
                // kept.
                var dumpConn = newConn.Connect();
                // The caller receives the clone itself, not the value Connect returned.
                // ReleaseConnection later expects that same HttpConnection.
                return newConn;
            }

        }

        /// <summary>
        /// Mirrors AcquireConnection. The flag is read again here, so it must have the same value
        /// it had at acquire time for the release to take the matching path.
        /// </summary>
        public override void ReleaseConnection(object connection)
        {
            if (RetainSameConnection)
            {
                // Passes lastActiveConnection by ref, so the base overload can clear or keep the
                // shared connection it handed out earlier.
                ReleaseConnection(connection, ref lastActiveConnection);
            }
            else
            {
                // A null argument is ignored silently rather than raising an error.
                if (connection == null) return;
                // Objects that are not HttpConnection are also ignored silently. Only connections
                // produced by the non-retained branch are disconnected here.
                if (!(connection is HttpConnection)) return;
                var m = (connection as HttpConnection);
                // Disconnects only the object passed in. InnerConnection and lastActiveConnection
                // are not touched on this path.
                m.Disconnect();
            }
        }

        /// <summary>
        /// Called through IDTSComponentPersist when the package loads. It rebuilds state in a fixed
        /// order: connection string, then password, then client certificate password, then the
        /// secure properties.
        /// </summary>
        public void LoadFromXML(XmlElement rootElement, IDTSInfoEvents events)
        {
            // Runs before any value is read, so a wrong root element stops the load before
            // anything is assigned.
            AssertRootElement(rootElement);
            // Assigned first. Everything read afterwards is written on top of what the connection
            // string set.
            ConnectionString = GetConnectionStringAttribute(rootElement);
            // Written after ConnectionString, so the element's value, or "" when the element is
            // absent, is the last write to the password. The element name must match the one
            // SaveToXML uses.
            Password = GetElement(rootElement, _g.dc(BaseResource.prop_n_p_s), "");
            // Read with the same "" default, so a missing element leaves an empty certificate
            // password rather than null.
            ClientCertificatePassword = GetElement(rootElement, _g.dc(BaseResource.clientcert_cert_password_prop), "");
            // Runs last, after the plain properties are in place.
            LoadSecureProps(rootElement);
        }

        /// <summary>
        /// Called through IDTSComponentPersist when the package is saved. It writes the root
        /// element, the connection string attribute, an optional password element and the secure
        /// properties, the reverse of what LoadFromXML reads.
        /// </summary>
        public void SaveToXML(XmlDocument doc, IDTSInfoEvents events)
        {
            // The root comes from a base helper, presumably so it matches what AssertRootElement
            // accepts during load.
            XmlElement root = CreateRootElement(doc);
            // The attribute holds the current ConnectionString as read from InnerConnection.
            XmlAttribute connAttr = CreateConnectionStringAttribute(doc, root, ConnectionString);

            // An empty or null password writes no element. On load, the "" default then restores
            // an empty password, so a blank password survives the round trip without being stored.
            if (!string.IsNullOrEmpty(InnerConnection.Password))
            {
                // Uses the same resource key that LoadFromXML reads. If the two keys ever
                // differed, a saved password would silently come back as "".
                CreateSensetiveElement(doc, root, _g.dc(BaseResource.prop_n_p_s), InnerConnection.Password);
            }
            // Written last, matching LoadSecureProps running last in LoadFromXML.
            SaveSecureProps(doc, root);
        }
    }
}
