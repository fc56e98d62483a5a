// Stand-in for the Nemiro.OAuth library (values of OAuth responses and tokens), which no
// registry serves here. JSON, XML and form bodies are read with Newtonsoft.Json.
using System;
using System.Globalization;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Nemiro.OAuth
{
    /// <summary>
    /// A value from a response: a scalar, or a collection of named values. A missing value has no
    /// value and reads as an empty string.
    /// </summary>
    public class UniValue : IConvertible
    {
        private JToken _value;

        public UniValue() { }

        internal UniValue(JToken value)
        {
            _value = value;
        }

        internal JToken Token { get { return _value; } }

        /// <summary>
        /// JSON and XML bodies are read as documents, a body with '=' as form pairs, anything else as
        /// one string.
        /// </summary>
        public static UniValue Parse(string source)
        {
            if (source == null) return new UniValue();
            string s = source.Trim();
            if (s.StartsWith("{") || s.StartsWith("["))
                return new UniValue(JToken.Parse(s));
            if (s.StartsWith("<"))
            {
                var doc = new XmlDocument();
                doc.LoadXml(s);
                return new UniValue(JToken.Parse(JsonConvert.SerializeXmlNode(doc.DocumentElement, Newtonsoft.Json.Formatting.None, true)));
            }
            if (s.Contains("="))
            {
                var obj = new JObject();
                foreach (string pair in s.Split('&'))
                {
                    if (pair.Length == 0) continue;
                    int i = pair.IndexOf('=');
                    string key = Unescape(i < 0 ? pair : pair.Substring(0, i));
                    obj[key] = i < 0 ? "" : Unescape(pair.Substring(i + 1));
                }
                return new UniValue(obj);
            }
            return new UniValue(new JValue(source));
        }

        private static string Unescape(string value)
        {
            return Uri.UnescapeDataString(value.Replace("+", " "));
        }

        public bool HasValue
        {
            get { return RawString != null && (_value.Type != JTokenType.String || RawString.Length > 0); }
        }

        internal string RawString
        {
            get
            {
                if (_value == null || _value.Type == JTokenType.Null) return null;
                var v = _value as JValue;
                if (v != null) return Convert.ToString(v.Value, CultureInfo.InvariantCulture);
                return _value.ToString(Newtonsoft.Json.Formatting.None);
            }
        }

        public bool ContainsKey(string key)
        {
            var obj = _value as JObject;
            return obj != null && obj.Property(key) != null;
        }

        public UniValue this[string key]
        {
            get
            {
                var obj = _value as JObject;
                return new UniValue(obj == null ? null : obj[key]);
            }
            set
            {
                var obj = _value as JObject;
                if (obj == null) _value = obj = new JObject();
                obj[key] = value == null || value._value == null ? JValue.CreateNull() : value._value;
            }
        }

        public override string ToString()
        {
            return RawString ?? string.Empty;
        }

        public static implicit operator UniValue(string value)
        {
            return new UniValue(value == null ? null : new JValue(value));
        }

        public static bool operator ==(UniValue a, string b)
        {
            return (ReferenceEquals(a, null) ? null : a.RawString) == b;
        }

        public static bool operator !=(UniValue a, string b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            var other = obj as UniValue;
            return RawString == (ReferenceEquals(other, null) ? obj as string : other.RawString);
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        TypeCode IConvertible.GetTypeCode() { return TypeCode.Object; }
        bool IConvertible.ToBoolean(IFormatProvider p) { return Convert.ToBoolean(ToString(), p); }
        byte IConvertible.ToByte(IFormatProvider p) { return Convert.ToByte(ToString(), p); }
        char IConvertible.ToChar(IFormatProvider p) { return Convert.ToChar(ToString(), p); }
        DateTime IConvertible.ToDateTime(IFormatProvider p) { return Convert.ToDateTime(ToString(), p); }
        decimal IConvertible.ToDecimal(IFormatProvider p) { return Convert.ToDecimal(ToString(), p ?? CultureInfo.InvariantCulture); }
        double IConvertible.ToDouble(IFormatProvider p) { return Convert.ToDouble(ToString(), p ?? CultureInfo.InvariantCulture); }
        short IConvertible.ToInt16(IFormatProvider p) { return Convert.ToInt16(ToString(), p); }
        int IConvertible.ToInt32(IFormatProvider p) { return Convert.ToInt32(ToString(), p); }
        long IConvertible.ToInt64(IFormatProvider p) { return Convert.ToInt64(ToString(), p); }
        sbyte IConvertible.ToSByte(IFormatProvider p) { return Convert.ToSByte(ToString(), p); }
        float IConvertible.ToSingle(IFormatProvider p) { return Convert.ToSingle(ToString(), p ?? CultureInfo.InvariantCulture); }
        string IConvertible.ToString(IFormatProvider p) { return ToString(); }
        object IConvertible.ToType(Type t, IFormatProvider p) { return Convert.ChangeType(ToString(), t, p); }
        ushort IConvertible.ToUInt16(IFormatProvider p) { return Convert.ToUInt16(ToString(), p); }
        uint IConvertible.ToUInt32(IFormatProvider p) { return Convert.ToUInt32(ToString(), p); }
        ulong IConvertible.ToUInt64(IFormatProvider p) { return Convert.ToUInt64(ToString(), p); }
    }

    /// <summary>
    /// The body of a response with its values read from it.
    /// </summary>
    public class RequestResult
    {
        public RequestResult(string contentType, string source) : this(200, contentType, source) { }

        public RequestResult(int statusCode, string contentType, string source)
        {
            StatusCode = statusCode;
            ContentType = contentType;
            Source = source;
            Result = UniValue.Parse(source);
        }

        public int StatusCode { get; private set; }
        public string ContentType { get; private set; }
        public string Source { get; private set; }
        public UniValue Result { get; private set; }

        public UniValue this[string key] { get { return Result[key]; } }

        public bool ContainsKey(string key)
        {
            return Result.ContainsKey(key);
        }

        public override string ToString()
        {
            return Source ?? string.Empty;
        }
    }

    /// <summary>
    /// A response that reports an error.
    /// </summary>
    public class ErrorResult : RequestResult
    {
        public ErrorResult(RequestResult result) : base(result.StatusCode, result.ContentType, result.Source) { }
    }

    /// <summary>
    /// A token and all fields of the response it came from. Its text is the access_token field.
    /// </summary>
    public class AccessToken
    {
        public AccessToken()
        {
            CollectionItems = new UniValue(new JObject());
        }

        public AccessToken(RequestResult result)
        {
            CollectionItems = new UniValue(result.Result.Token is JObject ? result.Result.Token.DeepClone() : new JObject());
        }

        public UniValue CollectionItems { get; private set; }

        protected virtual string ValueKey { get { return "access_token"; } }

        public string Value { get { return this[ValueKey].RawString; } }

        public bool HasValue { get { return this[ValueKey].HasValue; } }

        public UniValue this[string key]
        {
            get { return CollectionItems[key]; }
            set { CollectionItems[key] = value; }
        }

        public bool ContainsKey(string key)
        {
            return CollectionItems.ContainsKey(key);
        }

        /// <summary>
        /// Reads a token of type T from the text that format makes of data.
        /// </summary>
        public static T Parse<T>(string data, string format) where T : AccessToken
        {
            return (T)Activator.CreateInstance(typeof(T), new RequestResult("application/json", string.Format(format, data)));
        }

        public override string ToString()
        {
            return Value ?? string.Empty;
        }

        public static implicit operator AccessToken(string value)
        {
            if (value == null) return null;
            var token = new AccessToken();
            token["access_token"] = value;
            return token;
        }

        public static bool operator ==(AccessToken a, string b)
        {
            if (ReferenceEquals(a, null)) return b == null;
            return b != null && a.Value == b;
        }

        public static bool operator !=(AccessToken a, string b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// An OAuth 2.0 token with its refresh token and lifetime.
    /// </summary>
    public class OAuth2AccessToken : AccessToken
    {
        public OAuth2AccessToken() { }

        public OAuth2AccessToken(RequestResult result) : base(result) { }

        public OAuth2AccessToken(AccessToken source) : base(new RequestResult("application/json", source.CollectionItems.ToString())) { }

        public OAuth2AccessToken(string accessToken, string refreshToken, string tokenType)
        {
            this["access_token"] = accessToken;
            this["refresh_token"] = refreshToken;
            this["token_type"] = tokenType;
        }

        public string RefreshToken { get { return this["refresh_token"].ToString(); } }

        public string TokenType { get { return this["token_type"].ToString(); } }

        /// <summary>
        /// Seconds from issue; 0 when the response gives none.
        /// </summary>
        public long ExpiresIn
        {
            get
            {
                long v;
                return long.TryParse(this["expires_in"].ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
            }
        }
    }

    /// <summary>
    /// An OAuth 1.0 token; its text is the oauth_token field.
    /// </summary>
    public class OAuthAccessToken : AccessToken
    {
        public OAuthAccessToken() { }

        public OAuthAccessToken(RequestResult result) : base(result) { }

        protected override string ValueKey { get { return "oauth_token"; } }

        public string TokenSecret { get { return this["oauth_token_secret"].ToString(); } }
    }

    /// <summary>
    /// The temporary OAuth 1.0 token used to ask for an access token.
    /// </summary>
    public class OAuthRequestToken : OAuthAccessToken
    {
        public OAuthRequestToken() { }

        public OAuthRequestToken(RequestResult result) : base(result) { }
    }

    /// <summary>
    /// Names of UserInfo properties and the response fields they are read from.
    /// </summary>
    public class ApiDataMapping : System.Collections.Generic.List<ApiDataMapping.Item>
    {
        public class Item
        {
            public string DestinationName;
            public string SourceName;
            public Type Type;
        }

        public void Add(string destinationName, string sourceName, Type type = null)
        {
            Add(new Item { DestinationName = destinationName, SourceName = sourceName, Type = type ?? typeof(string) });
        }
    }

    /// <summary>
    /// The user profile a provider returns; the mapping fills the named properties.
    /// </summary>
    public class UserInfo
    {
        public UserInfo(RequestResult result, ApiDataMapping mapping) : this(result.Result, mapping) { }

        public UserInfo(string source, ApiDataMapping mapping) : this(UniValue.Parse(source), mapping) { }

        private UserInfo(UniValue items, ApiDataMapping mapping)
        {
            Items = items;
            foreach (var m in mapping)
            {
                var prop = GetType().GetProperty(m.DestinationName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
                if (prop != null && prop.CanWrite && items[m.SourceName].HasValue)
                    prop.SetValue(this, items[m.SourceName].ToString(), null);
            }
        }

        public UniValue Items { get; private set; }
        public string Id { get; set; }
        public string UserName { get; set; }
        public string DisplayName { get; set; }
        public string Url { get; set; }
    }
}
